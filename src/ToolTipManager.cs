/*
 * Builds item and skill tooltips from data already held on the client, writing into a
 * caller-supplied object that has Text and Sprite children. A single instance, created on first
 * access, keeps the last looked-up inventory and skill entries, the tip message and its '/'-split
 * parts, and the current option's title and rise rate in fields. RequestPopupUI fills those
 * fields, calls a builder method that reads them, and then places the object by tooltip type and
 * slot. ItemOptionTitle has to run before OptionTitle and RiseValue are read, and the builders
 * call it once per option.
 */
using UnityEngine;

public sealed class ToolTipManager
{
    /// <summary>
    /// Both entries are looked up with the same index and either may be null. The tooltip type
    /// chosen in RequestPopupUI decides which one is actually used.
    /// </summary>
    private InvenData _InvenData;
    private SkillData _SkillData;

    /// <summary>
    /// RequestPopupUI sets tipmsg and tip just before a builder runs. tip is not refreshed for type
    /// 3, but that builder reads only tipmsg.
    /// </summary>
    private string tipmsg;
    private string[] tip;

    /// <summary>
    /// RiseValue and OptionTitle are outputs of ItemOptionTitle and are read right after each call.
    /// OptionTitle is public, so it also exposes the last title that was computed.
    /// </summary>
    private float RiseValue;
    public string OptionTitle = string.Empty;

    /// <summary>
    /// Because the constructor is private, the instance property is the only way to get an object.
    /// </summary>
    private ToolTipManager() { }

    private static ToolTipManager _instance = null;

    /// <summary>
    /// The object is created on first access, and the same one is returned on every later access.
    /// </summary>
    public static ToolTipManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ToolTipManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Shows obj and clears its label before anything else. As a result, an unhandled type or a
    /// missing entry still leaves the object active with an empty label, and an unlisted slot
    /// leaves it at its previous position. Type 1 is an inventory item that uses strengthen, types
    /// 3 and 7 are skills, and types 5 and 6 are items shown without strengthen.
    /// </summary>
    public void RequestPopupUI(GameObject obj, int index, int type, int slot, short strengthen)
    {
        obj.SetActive(true);
        obj.transform.FindChild("Text").GetComponent<UILabel>().text = string.Empty;

        // Both lookups run on every call, whatever the type.
        _InvenData = WorldData.Instance.m_playerData.GetInvenItemByXmlIndex(index);
        _SkillData = XMLSingleton.Instance.FindSkillList(index);

        switch (type)
        {
            case 1:
                {
                    if (_InvenData != null)
                    {
                        tipmsg = _InvenData.itemData.tipMsg;
                        // Splitting on '/' yields the parts the builders inspect; for example,
                        // "Sharp blade/" becomes "Sharp blade" followed by an empty string.
                        tip = tipmsg.Split('/');

                        ItemToolTipData(strengthen, obj);

                        // Each slot has a fixed local position. Slots outside 1 to 6 leave the
                        // object where it was.
                        if (slot == 1)
                            obj.transform.localPosition = new Vector3(-260, -220, -1000);
                        else if (slot == 2)
                            obj.transform.localPosition = new Vector3(-190, -220, -1000);
                        else if (slot == 3)
                            obj.transform.localPosition = new Vector3(-70, -200, -200);
                        else if (slot == 4)
                            obj.transform.localPosition = new Vector3(75, -200, -200);
                        else if (slot == 5)
                            obj.transform.localPosition = new Vector3(240, -200, -200);
                        else if (slot == 6)
                            obj.transform.localPosition = new Vector3(385, -200, -200);
                    }
                }
                break;
            case 3:
                {
                    if (_SkillData != null)
                    {
                        tipmsg = _SkillData.ST_En0Msg;

                        SkillToolTipData(obj);

                        // A Vector3 built from two arguments has a z of 0, while the item cases
                        // set z to -1000, -200 or -300. Slots 7, 8 and 9 all share one position.
                        if (slot == 1)
                            obj.transform.localPosition = new Vector3(-70, -15);
                        else if (slot == 2)
                            obj.transform.localPosition = new Vector3(-275, -15);
                        else if (slot == 3)
                            obj.transform.localPosition = new Vector3(-155, -15);
                        else if (slot == 4)
                            obj.transform.localPosition = new Vector3(145, 50);
                        else if (slot == 5)
                            obj.transform.localPosition = new Vector3(-60, 50);
                        else if (slot == 6)
                            obj.transform.localPosition = new Vector3(50, 50);
                        else if (slot == 7)
                            obj.transform.localPosition = new Vector3(370, 85);
                        else if (slot == 8)
                            obj.transform.localPosition = new Vector3(370, 85);
                        else if (slot == 9)
                            obj.transform.localPosition = new Vector3(370, 85);
                    }
                }
                break;
            case 5: //상점 툴팁
                {
                    if (_InvenData != null)
                    {
                        tipmsg = _InvenData.itemData.tipMsg;
                        tip = tipmsg.Split('/');

                        // Store tooltips ignore strengthen and show only base option values.
                        StoreItemToolTipData(obj);

                        if (slot == 1)
                            obj.transform.localPosition = new Vector3(-80, -25, -300);
                        else if (slot == 2)
                            obj.transform.localPosition = new Vector3(130, -25, -300);
                        else if (slot == 3)
                            obj.transform.localPosition = new Vector3(335, -25, -300);
                        else if (slot == 4)
                            obj.transform.localPosition = new Vector3(265, -25, -300);
                        else if (slot == 5)
                            obj.transform.localPosition = new Vector3(-80, -275, -300);
                        else if (slot == 6)
                            obj.transform.localPosition = new Vector3(130, -275, -300);
                        else if (slot == 7)
                            obj.transform.localPosition = new Vector3(335, -275, -300);
                        else if (slot == 8)
                            obj.transform.localPosition = new Vector3(265, -275, -300);
                    }
                }
                break;
            case 6: //게시판 보상 툴팁
                {
                    if (_InvenData != null)
                    {
                        tipmsg = _InvenData.itemData.tipMsg;
                        tip = tipmsg.Split('/');

                        // Board reward tooltips reuse the store builder and have only two slot
                        // positions.
                        StoreItemToolTipData(obj);

                        if (slot == 1)
                            obj.transform.localPosition = new Vector3(-150, -90, -1000);
                        else if (slot == 2)
                            obj.transform.localPosition = new Vector3(-55, -90, -1000);
                    }
                }
                break;
            case 7:
                {
                    if (_SkillData != null)
                    {
                        tipmsg = _SkillData.ST_En0Msg;
                        // tip is split here, but Cre_SkillToolTipData prints the whole of tipmsg,
                        // slashes included.
                        tip = tipmsg.Split('/');

                        Cre_SkillToolTipData(obj);

                        if (slot == 1)
                            obj.transform.localPosition = new Vector3(-135, -90, -200);
                        else if (slot == 2)
                            obj.transform.localPosition = new Vector3(-20, -90, -200);
                        else if (slot == 3)
                            obj.transform.localPosition = new Vector3(65, -170, -200);
                        else if (slot == 4)
                            obj.transform.localPosition = new Vector3(175, -170, -200);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Sets OptionTitle and RiseValue for an option code. The rate is 0.1 for codes 5, 6, 8, 17 and
    /// 18, 0.06 for code 10, 0.2 for code 11 and 0.3 for code 12. Any other code clears the title
    /// and sets the rate to 0, so strengthening leaves that option's value unchanged.
    /// </summary>
    public void ItemOptionTitle(int option)
    {
        switch (option)
        {
            case 5:
                RiseValue = 0.1f;
                OptionTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("code.296");
                break;
            case 6:
                RiseValue = 0.1f;
                OptionTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("code.297");
                break;
            case 8:
                RiseValue = 0.1f;
                OptionTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("code.295");
                break;
            case 10:
                RiseValue = 0.06f;
                OptionTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("code.301");
                break;
            case 11:
                RiseValue = 0.2f;
                OptionTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("code.299");
                break;
            case 12:
                RiseValue = 0.3f;
                OptionTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("code.298");
                break;
            case 17:
                RiseValue = 0.1f;
                OptionTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("code.293");
                break;
            case 18:
                RiseValue = 0.1f;
                OptionTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("code.294");
                break;
            default:
                RiseValue = 0f;
                OptionTitle = string.Empty;
                break;
        }
    }

    /// <summary>
    /// Builds the inventory item text. Kinds 2, 3 and 4 get a "+level" header and up to three
    /// options, each scaled by RiseValue per strengthen level. Every other kind shows only its
    /// name. The name line written first is overwritten in both branches.
    /// </summary>
    private void ItemToolTipData(short strengthen, GameObject obj)
    {
        UILabel Tip = obj.transform.FindChild("Text").GetComponent<UILabel>();
        Tip.text = string.Empty;

        Tip.text += "[FFFFFF]" + _InvenData.itemData.name + "[-]\n\n";

        Global.ColorSetting(_InvenData.itemData.value);

        switch (_InvenData.itemData.kind)
        {
            case 2:
            case 3:
            case 4:
                Tip.text = "[FFFFFF]+" + strengthen + " " + _InvenData.itemData.name + "[-]\n\n";

                // Example: option 11 with a value of 40 at strengthen 3 takes RiseValue 0.2 and
                // shows 40 + 40 * 0.2 * 3 = 64.
                if (_InvenData.itemData.option1 != 0 && _InvenData.itemData.option1Value != 0f)
                {
                    // ItemOptionTitle has to run first because the lines below read the
                    // OptionTitle and RiseValue it sets.
                    ItemOptionTitle(_InvenData.itemData.option1);

                    if (strengthen == 0)
                        Tip.text += OptionTitle + " " + Mathf.Floor(_InvenData.itemData.option1Value).ToString() + "\n";
                    else
                        Tip.text += OptionTitle + " " + Mathf.Floor(_InvenData.itemData.option1Value + _InvenData.itemData.option1Value * RiseValue * strengthen).ToString() + "\n";
                }
                if (_InvenData.itemData.option2 != 0 && _InvenData.itemData.option2Value != 0f)
                {
                    ItemOptionTitle(_InvenData.itemData.option2);

                    if (strengthen == 0)
                        Tip.text += OptionTitle + " " + Mathf.Floor(_InvenData.itemData.option2Value).ToString() + "\n";
                    else
                        Tip.text += OptionTitle + " " + Mathf.Floor(_InvenData.itemData.option2Value + _InvenData.itemData.option2Value * RiseValue * strengthen).ToString() + "\n";
                }
                if (_InvenData.itemData.option3 != 0 && _InvenData.itemData.option3Value != 0f)
                {
                    ItemOptionTitle(_InvenData.itemData.option3);

                    if (strengthen == 0)
                        Tip.text += OptionTitle + " " + Mathf.Floor(_InvenData.itemData.option3Value).ToString() + "\n";
                    else
                        Tip.text += OptionTitle + " " + Mathf.Floor(_InvenData.itemData.option3Value + _InvenData.itemData.option3Value * RiseValue * strengthen).ToString() + "\n";
                }
                break;
            default:
                Tip.text = "[FFFFFF]" + _InvenData.itemData.name + "[-]\n\n";
                break;
        }
        // Splitting a non-null string always yields at least one part, so tip[0] exists and holds
        // the text before the first '/'. A value of "0" means there is no tip; any other value is
        // added after a newline.
        if (tip[0] != "0")
            Tip.text += "\n" + tip[0].ToString();
        else
            Tip.text += string.Empty;

        // The sprite is sized to the label plus 20 units in each direction.
        obj.transform.FindChild("Sprite").GetComponent<UISprite>().width = Tip.width + 20;
        obj.transform.FindChild("Sprite").GetComponent<UISprite>().height = Tip.height + 20;
    }

    /// <summary>
    /// Writes the skill name in white, a blank line and then the whole of tipmsg.
    /// Cre_SkillToolTipData below produces the same output.
    /// </summary>
    private void SkillToolTipData(GameObject obj)
    {
        UILabel Tip = obj.transform.FindChild("Text").GetComponent<UILabel>();
        Tip.text = string.Empty;

        Tip.text += "[FFFFFF]" + _SkillData.name + "[-]\n\n";
        Tip.text += tipmsg.ToString();

        obj.transform.FindChild("Sprite").GetComponent<UISprite>().width = Tip.width + 20;
        obj.transform.FindChild("Sprite").GetComponent<UISprite>().height = Tip.height + 20;
    }

    private void Cre_SkillToolTipData(GameObject obj)
    {
        UILabel Tip = obj.transform.FindChild("Text").GetComponent<UILabel>();
        Tip.text = string.Empty;

        Tip.text += "[FFFFFF]" + _SkillData.name + "[-]\n\n";
        Tip.text += tipmsg.ToString();

        obj.transform.FindChild("Sprite").GetComponent<UISprite>().width = Tip.width + 20;
        obj.transform.FindChild("Sprite").GetComponent<UISprite>().height = Tip.height + 20;
    }
    /// <summary>
    /// Lists up to three options at their floored base values, with no strengthen header and no
    /// scaling.
    /// </summary>
    private void StoreItemToolTipData(GameObject obj)
    {
        UILabel Tip = obj.transform.FindChild("Text").GetComponent<UILabel>();
        Tip.text = string.Empty;

        Tip.text += "[FFFFFF]" + _InvenData.itemData.name + "[-]\n\n";

                if (_InvenData.itemData.option1 != 0 && _InvenData.itemData.option1Value != 0f)
                {
                    ItemOptionTitle(_InvenData.itemData.option1);
                    Tip.text += OptionTitle + " " + Mathf.Floor(_InvenData.itemData.option1Value).ToString() + "\n";
                }
                if (_InvenData.itemData.option2 != 0 && _InvenData.itemData.option2Value != 0f)
                {
                    ItemOptionTitle(_InvenData.itemData.option2);
                    Tip.text += OptionTitle + " " + Mathf.Floor(_InvenData.itemData.option2Value).ToString() + "\n";
                }
                if (_InvenData.itemData.option3 != 0 && _InvenData.itemData.option3Value != 0f)
                {
                    ItemOptionTitle(_InvenData.itemData.option3);
                    Tip.text += OptionTitle + " " + Mathf.Floor(_InvenData.itemData.option3Value).ToString() + "\n";
                }
        // The tip text is added only when the message contains a '/' and the part right after the
        // first one is empty. For example, "Sharp blade/" adds "Sharp blade", while "Sharp blade"
        // or "Sharp blade/extra" adds nothing.
        if (tip.Length > 1)
        {
            if (tip[1].ToString() == string.Empty)
                Tip.text += "\n" + tip[0].ToString();
        }

        obj.transform.FindChild("Sprite").GetComponent<UISprite>().width = Tip.width + 20;
        obj.transform.FindChild("Sprite").GetComponent<UISprite>().height = Tip.height + 20;
    }
}
