/*
 * Reads and sets Unity's global Time.timeScale, gated by a tutorial flag.
 */
using UnityEngine;


public class DunBuTime
{
    static public void setTimeScale(float in_value, bool in_forced = false)
    {
        // Ignored while the tutorial stops time, unless forced.
        if (NewTutorialManger.isStopTime == false || in_forced == true)
        {
            Time.timeScale = in_value;
        }
    }

    static public float getTimeScale()
    {
        return Time.timeScale;
    }
}
