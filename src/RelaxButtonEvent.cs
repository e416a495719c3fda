/*
 * Shows this object's first child while a press is held and hides it when the press ends; the
 * object must have a child.
 */
using UnityEngine;

public class RelaxButtonEvent : MonoBehaviour
{
    public Define.ButtonEventType buttonType;
        
    void OnPress (bool isDown)
    {
        if(isDown)
        {
            this.transform.GetChild(0).transform.gameObject.SetActive(true);
        }
        else
        {
            this.transform.GetChild(0).transform.gameObject.SetActive(false);
        }
    }
}
