/*
 * Fades a renderer's _TintColor alpha in and then out. Start caches the tint, starts the fade-in
 * timer, and starts a coroutine that begins the fade-out timer after FadeOutStart seconds. Update
 * then writes the alpha each frame from whichever timers are running.
 */
using UnityEngine;
using System.Collections;

public class AlphaShaderCTR : MonoBehaviour
{
    private StopwatchTimer FadeInTimer;
    private StopwatchTimer FadeOutTimer;

    public float FadeInDuration;
    public float FadeOutStart;
    public float FadeOutDuration;

    private Color color;

    void Start()
    {
        FadeInTimer = new StopwatchTimer();
        FadeOutTimer = new StopwatchTimer();

        color = renderer.material.GetColor("_TintColor");

        FadeInTimer.Begin(FadeInDuration);
        
		StartCoroutine("FadeOut");
    }

    void Update()
    {
        if (FadeInTimer.IsStarted() == true)
        {
            if (FadeInTimer.IsTimedOut())
            {
                FadeInTimer.Stop();
            }
            else
            {
                // Alpha is half the timer's progress rate, and RGB always stays the cached start
                // color.
                float ab = FadeInTimer.GetTimeProgressRate()/2;

                transform.renderer.material.SetColor("_TintColor", new Color(color.r, color.g, color.b, ab));
            }
        }

        // This block runs after the fade-in block, so if both timers run in the same frame, the
        // fade-out alpha is the one that ends up on the material.
        if (FadeOutTimer.IsStarted() == true)
        {
            float ab = FadeOutTimer.GetTimeLeftRate()/2;

			transform.renderer.material.SetColor("_TintColor", new Color(color.r, color.g, color.b, ab));
        }
    }
	
	IEnumerator FadeOut()
	{
		yield return new WaitForSeconds(FadeOutStart);
		
		// The fade-out timer runs for FadeOutDuration minus FadeOutStart; for example, values of 3
		// and 1 give 2 seconds.
		FadeOutTimer.Begin(FadeOutDuration-FadeOutStart);
	}
}
