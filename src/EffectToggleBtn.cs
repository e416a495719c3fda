/*
 * Lets callers toggle three parts of a button: a child object named by STR_EFF_NAME, the tint of
 * the background UISprite, and whether the UIButtonMessage component is enabled. Awake looks all
 * of them up once, and each setter returns quietly if its part was not found.
 */
using UnityEngine;

//------------------------------------------------------------------------------
// EffectToggleBtn 클래스 : 버튼 클래스 
//------------------------------------------------------------------------------
public class EffectToggleBtn : MonoBehaviour 
{
    const float ORG_COLOR = 1.0f;
    const float DEACTIVE_COLOR = 0.5f;

    GameObject effectObj = null;
    UISprite BG_sprite = null;
    UIButtonMessage btnMessage = null;
    public string STR_EFF_NAME = "AUTO";
    void Awake()
    {
        // The child is looked up only here, so STR_EFF_NAME must hold its final value before Awake
        // runs; changing it later has no effect.
        Transform effTr = transform.FindChild( STR_EFF_NAME );
        if (effTr != null)
        {
            effectObj = effTr.gameObject;
        }
        BG_sprite = GetComponent<UISprite>();
        btnMessage = GetComponent<UIButtonMessage>();
    }

    public void setEffActive(bool in_isEffActive)
    { 
        if (effectObj == null)
            return;

        // SetActive is called only when the requested state differs from activeInHierarchy, which
        // also counts inactive parents.
        if (effectObj.activeInHierarchy != in_isEffActive)
        {
            effectObj.SetActive(in_isEffActive);
        }
    }

    public void setSpriteChange(bool in_isOn)
    {
        if (BG_sprite == null)
            return;
        if (in_isOn)
        {
            BG_sprite.color = new Color(ORG_COLOR, ORG_COLOR, ORG_COLOR);
        }
        else
        {
            // The off state dims the tint to half brightness; the three-argument Color keeps alpha
            // at 1.
            BG_sprite.color = new Color(DEACTIVE_COLOR, DEACTIVE_COLOR, DEACTIVE_COLOR);
        }
    }

    public void setBtnMessageEnable(bool in_isEnable)
    { 
        if (btnMessage == null){ return;}
        btnMessage.enabled = in_isEnable;
    }
}
