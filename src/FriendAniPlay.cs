/*
 * Lets a touched character or monster model be spun by dragging and play a pose when clicked.
 * OnPress records this object and picks the animation set from its tag. OnClick plays the press
 * clip, and ClickDelay blocks clicks for that clip's length before playing the follow-up clip.
 */
using UnityEngine;
using System.Collections;

public class FriendAniPlay : MonoBehaviour
{
    public CREATURE_ANI_TYPE creatureType = CREATURE_ANI_TYPE.Monster;
    public static bool ReadyAniMotion = false;
    private Transform target = null;
    private GameObject target_GameObject = null;
    /// <summary>
    /// Both arrays are indexed by (int)creatureType, so each needs an entry for every enum value
    /// that is used.
    /// </summary>
    private string[] pressAniList = new string[]
    { 
        "POSE",
        "11"
    };

    private string[] delayAniList = new string[]
    { 
        "BA",
        "01"
    };
    private float animationLength = 0.0f;
    
    private void OnPress(bool value)//터치한 대상(target)을 얻어온다.
    {
        target = transform;
        if (target != null)
        {
            target_GameObject = target.gameObject;

            if (target.tag == "Monster")
            {
                creatureType = CREATURE_ANI_TYPE.Monster;
            }
            else
            {
                creatureType = CREATURE_ANI_TYPE.Char;
            }
        }        
    }

    private void OnClick()//터치가 완료되면 각 텍스트에 맞는 동작을 보여준다.
    {        
        ReadyAniMotion = true;
        // Nothing plays until OnPress has set target.
        if (target != null)
        {
            ReadyAniMotion = true;
            target_GameObject.animation.Play(pressAniList[(int)creatureType]);
            StartCoroutine(ClickDelay(target.animation.GetClip(pressAniList[(int)creatureType]).length ));
        }        
    }
    
    private void OnDrag(Vector2 delta)//드래그하면 돌리는 기능.
    {
        if (target != null)
        {
            // Turns around the Y axis by half the horizontal drag, with the sign flipped: a
            // delta.x of 10 gives -5 degrees.
            target.Rotate(0f, -(delta.x / 2), 0f);
        }
    }

    IEnumerator ClickDelay(float delayTime)//잠깐 클릭을 막아줌.
    {
        transform.collider.enabled = false;//클릭을 못하게 막는다.

        yield return new WaitForSeconds(delayTime);//delayTime만큼 기다림.

        transform.collider.enabled = true;//클릭을 할 수 있게 해준다.

        target_GameObject.animation.Play(delayAniList[(int)creatureType]);
    }
}
