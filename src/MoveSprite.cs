/*
 * Moves a UISprite from the position it had at Awake toward a target while scaling it, then hides
 * it and calls back. moveStart resets position and scale, shows the sprite and starts a coroutine.
 * The coroutine sets one lerp step, waits updateTime and restarts itself until lerpTimeLen has
 * passed. setSpriteName swaps the image so the same object can run another move.
 */
using UnityEngine;
using System.Collections;

public class MoveSprite : MonoBehaviour 
{
    UISprite spriteIcon = null;
    public float    updateTime = 0.01f;
    public float    lerpTimeLen = 0.2f;

    Vector3 orgPos;

    public float startScale = 1f;

    void Awake()
    {
        // This world position is the fixed start point of every move.
        orgPos = transform.position;
        spriteIcon = GetComponent<UISprite>();
        if (spriteIcon != null)
        {
            spriteIcon.enabled = false;
        }
    }
    public void moveStart(Vector3 in_targetPos, float in_scale, DF_callBack in_func) 
    {
        transform.position = orgPos;
        transform.localScale = Vector3.one;
        if (spriteIcon != null)
        {
            spriteIcon.enabled = true;
        }

        // The scale lerps from the public startScale, not from the Vector3.one assigned above.
        StartCoroutine(moveUpdate(transform.position, in_targetPos, startScale, in_scale, Time.time, lerpTimeLen, in_func));
    }

    IEnumerator moveUpdate(Vector3 in_firstPos, Vector3 in_lastPos, float in_firstScale, float in_lastScale, float in_startTime, float in_timeLen, DF_callBack in_func)
    {
        float f_befDiffTime = Time.time - in_startTime;
        // The rate is elapsed time over lerpTimeLen: at 0.1 s of 0.2 s the sprite sits halfway in
        // both position and scale, and Mathf.Lerp clamps rates past 1.
        float f_rate = f_befDiffTime / in_timeLen;

        // 위치 정해지고
        transform.position = Vector3.Lerp(in_firstPos, in_lastPos, f_rate);

        // 스케일 정해지고
        float nowScale = Mathf.Lerp(in_firstScale, in_lastScale, f_rate);
        transform.localScale = new Vector3(nowScale, nowScale, nowScale);

        yield return new WaitForSeconds(updateTime);


        float f_aftDiffTime = Time.time - in_startTime;
        if (f_aftDiffTime < in_timeLen)
        {
            StartCoroutine(moveUpdate(in_firstPos, in_lastPos, in_firstScale, in_lastScale, in_startTime, in_timeLen, in_func));
        }
        else
        {
            // The sprite is hidden before the callback runs, so the callback can start another
            // move on this object.
            if (spriteIcon != null)
            {
                spriteIcon.enabled = false;
            }

            // 땡!
            if(in_func != null)
                in_func();
        }
    }

    //---------------------------------------------------
    // 재사용을 위해
    //---------------------------------------------------
    public void setSpriteName(string in_name)
    { 
        if(spriteIcon != null)
        {
            spriteIcon.spriteName = in_name;
        }
    }
}
