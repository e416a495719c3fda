/*
 * Fades a UISprite's alpha back and forth between 1 and 0 for as long as the sprite stays enabled.
 * Awake caches the sprite and hides it. blinkStart shows it and launches the fade coroutine;
 * blinkStop hides it, and the coroutine ends at its next enabled check. Each step sets the alpha,
 * waits updateTime, then starts a fresh coroutine that either continues the same fade or, once
 * lerpTimeLen has passed, reverses it.
 */
using UnityEngine;
using System.Collections;

//------------------------------------------------------------------------------
// BlinkSprite 클래스 : 깜빡임 효과
//------------------------------------------------------------------------------
public class BlinkSprite : MonoBehaviour 
{
    const float     f_firstAlpha = 1f;
    const float     f_LastAlpha = 0f;

    UISprite        spriteIcon = null;
    public float    updateTime = 0.01f;
    public float    lerpTimeLen = 0.2f;

    void Awake()
    {
        spriteIcon = GetComponent<UISprite>();
        blinkStop();
    }

    void Start()
    {
        if (spriteIcon != null)
        {
            spriteIcon.MakePixelPerfect();
        }
    }
    public void blinkStart()
    {
        if (spriteIcon != null)
        {
            spriteIcon.enabled = true;
        }
        StartCoroutine(blinkUpdate(Time.time, f_firstAlpha, f_LastAlpha, lerpTimeLen));
    }
    public void blinkStop()
    {
        if (spriteIcon != null)
        {
            spriteIcon.enabled = false;
        }
    }

    #region UPDATE
    /// <summary>
    /// Each call draws one step and then chains itself with StartCoroutine rather than looping, so
    /// every blinkStart call begins its own separate chain.
    /// </summary>
    IEnumerator blinkUpdate(float in_startTime, float in_firstAlpha, float in_lastAlpha, float in_timeLen)
    {
        // 종료시키기.
        if (spriteIcon == null)
            yield break;
        if (spriteIcon.enabled == false)
            yield break;

        // The rate is elapsed time over lerpTimeLen: with 0.2 s and 0.05 s elapsed it is 0.25, so
        // a 1-to-0 fade gives alpha 0.75; Mathf.Lerp clamps rates above 1.
        float f_befDiffTime = Time.time - in_startTime;
        float f_rate = f_befDiffTime / in_timeLen;

        float f_nowAlpha = Mathf.Lerp(in_firstAlpha, in_lastAlpha ,f_rate);
        Color nowColor = new Color(1f, 1f, 1f, f_nowAlpha);
		spriteIcon.color = nowColor;

        yield return new WaitForSeconds(updateTime);


        float f_aftDiffTime = Time.time - in_startTime;
        if (f_aftDiffTime < in_timeLen)
        {
            StartCoroutine(blinkUpdate(in_startTime, in_firstAlpha, in_lastAlpha, in_timeLen));
        }else{
            // After a full length, the next fade restarts with the end points swapped and a new
            // start time, so alpha bounces 1, 0, 1 until the sprite is disabled.
            StartCoroutine(blinkUpdate(Time.time, in_lastAlpha, in_firstAlpha, in_timeLen));
        }
    }
    #endregion
}
