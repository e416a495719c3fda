/*
 * Stat panel that slides down to y = -245 when opened and back up to y = -74 when closed. Each
 * click toggles it with a 0.3 second linear iTween move in local space. SetData fills its labels
 * with item and total stats from a GameAbility.
 */
using UnityEngine;
using System.Collections;

public class HideBoxAniEvent : Singleton<HideBoxAniEvent>
{

    /// <summary>
    /// Flips as soon as a move starts, so a click during a slide reverses it toward the other end.
    /// </summary>
    private bool m_isOpened;

    public UILabel atk_value;
    public UILabel hp_value;
    public UILabel mp_value;
    public UILabel dex_value;
    public UILabel agi_value;
    public UILabel def_value;
    public UILabel atkspeed_value;
    public UILabel cri_value;

    void OnEnable()
    {
        // Snaps to the closed height without animating, so the panel always reappears closed.
        this.transform.localPosition = new Vector3(this.transform.localPosition.x, -74, this.transform.localPosition.z);
        m_isOpened = false;
    }

    void OnDestroy()
    {
        // Releases the singleton instance so a destroyed panel is not returned by later lookups.
        ReleaseInstance();
    }

    void OnClick()
    {
        if (!m_isOpened)
        {
            OpenBox();
        }
        else
        {
            CloseBox();
        }
    }

    public void OpenBox()
    {
        // Cancels any running move so two tweens do not drive the position at once.
        iTween.Stop(this.gameObject);

        Hashtable h = new Hashtable();
        h.Add("position", new Vector3(this.transform.localPosition.x, -245f, this.transform.localPosition.z));
        h.Add("time", 0.3f);
        h.Add("islocal", true);
        h.Add("easetype", iTween.EaseType.linear);
        iTween.MoveTo(this.gameObject, h);

        m_isOpened = true;
    }

    public void CloseBox()
    {
        // Stopping first lets a close interrupt an opening slide part way through.
        iTween.Stop(this.gameObject);

        Hashtable h = new Hashtable();
        h.Add("position", new Vector3(this.transform.localPosition.x, -74f, this.transform.localPosition.z));
        h.Add("time", 0.3f);
        h.Add("islocal", true);
        h.Add("easetype", iTween.EaseType.linear);
        iTween.MoveTo(this.gameObject, h);

        m_isOpened = false;
    }

    /// <summary>
    /// Each label shows the item bonus against the total through Formula.MakeUpStatFormat. Attack
    /// passes min and max pairs, and attack speed passes 0 as its item part.
    /// </summary>
    public void SetData(GameAbility ability)
    {
        atk_value.text = Formula.MakeUpStatFormat(ability.Item_minAtk, ability.Total_minAtk, ability.Item_maxAtk, ability.Total_maxAtk);
        hp_value.text = Formula.MakeUpStatFormat(ability.Item_HP, ability.Total_HP);
        mp_value.text = Formula.MakeUpStatFormat(ability.Item_MP, ability.Total_MP);
        def_value.text = Formula.MakeUpStatFormat(ability.Item_Def, ability.Total_Def);
        // dex_value shows the accuracy values.
        dex_value.text = Formula.MakeUpStatFormat(ability.Item_Acc, ability.Total_Acc);
        agi_value.text = Formula.MakeUpStatFormat(ability.Item_Agi, ability.Total_Agi);
        cri_value.text = Formula.MakeUpStatFormat(ability.Item_Cri, ability.Total_Cri);
        atkspeed_value.text = Formula.MakeUpStatFormat(0, ability.Total_AtkSpeed);
    }


}
