/*
 * Animates a short-lived popup object and destroys it half a second after Start. Start strips any
 * "(" suffix from the object name (so "Damage_M(Clone)" becomes "Damage_M"), treats only Damage_M
 * and Damage_P as damage, picks a direction from rotationY and starts Timer over the same 0.5
 * seconds. Update then drifts damage sideways with a sine wobble, and raises any other object.
 */
using UnityEngine;

public class DamageDiss : MonoBehaviour
{
    GameObject Main;
    private string m_name;
    private float S_Time;

    StopwatchTimer Timer = new StopwatchTimer();
    public float rotationY = 0.0f;

    private bool isDamage = false;
    private bool isRight = false;


    void Start()
    {
        S_Time = Time.time;
        Main = this.transform.gameObject;
        m_name = Main.name.Split('(')[0];
 
        if(m_name == "Damage_M" || m_name == "Damage_P")
        {
            isDamage = true;
            // Only values from 50 to 220 inclusive, such as 180, move right; 0 or 300 move left.
            if (rotationY >= 50 && rotationY <= 220)
                isRight = true;
        }       
        Timer.Begin(0.5f);

        Destroy(Main, 0.5f);
    }

    void Update()
    {
        if (isDamage)
        {
            if (isRight)
            {
                // The sideways step is the time since Start, so the motion speeds up each frame;
                // the sine frequency follows Timer.GetTimeLeftRate.
                Main.transform.localPosition = new Vector3(Main.transform.localPosition.x + (Time.time - S_Time), Main.transform.localPosition.y + Mathf.Sin((Time.time - S_Time) * (Timer.GetTimeLeftRate() * 10)), 0);
            }
            else
            {
                Main.transform.localPosition = new Vector3(Main.transform.localPosition.x - (Time.time - S_Time), Main.transform.localPosition.y + Mathf.Sin((Time.time - S_Time) * (Timer.GetTimeLeftRate() * 10)), 0);
            }
        }
        else
        {
            // One unit per frame, so the rise speed depends on frame rate.
            Main.transform.localPosition += new Vector3(0.0f, 1.0f, 0.0f);
        }

    }

  
    

}
