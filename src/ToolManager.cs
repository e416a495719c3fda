/*
 * Fetches item or skill details from the server and writes them into the shared tooltip box held
 * by Global.MAIN, then sizes its background sprite to the text. The three private coroutines each
 * take a UI object, start a fetch coroutine and wait for it, then place the box at an offset from
 * that object and activate it. Each fetch coroutine sends one form field through
 * NetworkConnect.Instance.nExecute, reads the first element of the JSON reply and rebuilds the
 * label only when the call succeeded with response code 100. RequestItemOption turns item option
 * codes into localized titles.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

public class ToolManager : MonoBehaviour
{
    /// <summary>
    /// Reads the item index and strengthen level from the object's Cre_ItemData, then waits for
    /// GetItemInfoAPI to fill the label before the box is moved and shown.
    /// </summary>
    IEnumerator ItemToolUI(GameObject obj)
    {
        GameUtils.GameDebug.Log(obj.GetComponent<Cre_ItemData>()._ItemIndex.ToString());
        yield return StartCoroutine(GetItemInfoAPI(obj.GetComponent<Cre_ItemData>()._ItemIndex, obj.GetComponent<Cre_ItemData>()._ItemStrengthen));
        // The box is placed 80 units above the object only after the fetch has finished. It is
        // shown even when the reply failed, and in that case the label keeps whatever text it had
        // before.
        Global.MAIN.ToolTipBox.transform.localPosition = obj.transform.localPosition + new Vector3(0, 80);
        Global.MAIN.ToolTipBox.SetActive(true);
    }
    /// <summary>
    /// Shows a reward tooltip for the index stored in ChildIndex. It uses the XML item endpoint
    /// with strengthen 0, so every option prints its base value, floored.
    /// </summary>
    IEnumerator RewardItemToolUI(GameObject obj)
    {
        yield return StartCoroutine(GetItemInfoXMLAPI(obj.GetComponent<ChildIndex>().index, (short)0));

        // This offset puts the box 180 units to the right of the object and 80 below it, whereas
        // the item and skill variants place it above.
        Global.MAIN.ToolTipBox.transform.localPosition = obj.transform.localPosition + new Vector3(180, -80);
        Global.MAIN.ToolTipBox.SetActive(true);
    }
    /// <summary>
    /// Waits for GetSkillInfoAPI with the ChildIndex index, then places the box 60 units above the
    /// object and shows it.
    /// </summary>
    IEnumerator SkillToolUI(GameObject obj)
    {
        yield return StartCoroutine(GetSkillInfoAPI(obj.GetComponent<ChildIndex>().index));
        Global.MAIN.ToolTipBox.transform.localPosition = obj.transform.localPosition + new Vector3(0, 60);
        Global.MAIN.ToolTipBox.SetActive(true);
    }

    /// <summary>
    /// Requests skill details for SkillIndex. On success it writes the skill name in white, a blank
    /// line, and then the decoded ST_En0Msg text.
    /// </summary>
    public IEnumerator GetSkillInfoAPI(int SkillIndex)
    {
        // Waits at most one frame when Caching is not ready; the request goes ahead afterward
        // whether or not it has become ready.
        if (!Caching.ready)
            yield return null;

        // The form's single field, skill_index, is what identifies the skill to the server.
        WWWForm headers = new WWWForm();
        GameUtils.GameDebug.Log("skillIndex : " + SkillIndex);
        headers.AddField("skill_index", SkillIndex);

        ResponseData responseData = new ResponseData();
        // Yielding on the nested coroutine means nExecute has finished with responseData before
        // node is read below.
        yield return StartCoroutine(NetworkConnect.Instance.nExecute(netURL.SKILL_GETSKILLINFO, responseData, headers, false));

        JSONNode node = responseData.node;

        // The label is rebuilt only when isOK is set and the response code is 100. Any other reply
        // leaves both the label and the sprite as they were.
        if (responseData.isOK && responseData.responseCode == 100)
        {
            // The box must have children named Text and Sprite. The label is cleared first so that
            // the appends below start from nothing.
            UILabel Tip = Global.MAIN.ToolTipBox.transform.FindChild("Text").GetComponent<UILabel>();
            Tip.text = string.Empty;

            // [FFFFFF] and [-] are NGUI color tags, so the name renders in white and the text
            // after it returns to the previous color.
            Tip.text += "[FFFFFF]" + Util.UnencodeJSONUnicode(node[0]["ST_SkillName"]) + "[-]\n\n";
            Tip.text += Util.UnencodeJSONUnicode(node[0]["ST_En0Msg"]);

            // The background sprite follows the label with 20 units of extra width and 25 of extra
            // height; for example, a 180 by 60 label gives a 200 by 85 sprite.
            Global.MAIN.ToolTipBox.transform.FindChild("Sprite").GetComponent<UISprite>().width = Tip.width + 20;
            Global.MAIN.ToolTipBox.transform.FindChild("Sprite").GetComponent<UISprite>().height = Tip.height + 25;
        }
    }
    /// <summary>
    /// Requests details for ItemIndex and lists up to four options, each scaled by the strengthen
    /// level, followed by the item's Tip text.
    /// </summary>
    public IEnumerator GetItemInfoAPI(int ItemIndex, short ItemStrengthen)
    {
        if (!Caching.ready)
            yield return null;

        WWWForm headers = new WWWForm();
        headers.AddField("item_index", ItemIndex);

        ResponseData responseData = new ResponseData();
        yield return StartCoroutine(NetworkConnect.Instance.nExecute(netURL.ITEM_GETITEMINFO, responseData, headers, false));

        JSONNode node = responseData.node;

        if (responseData.isOK && responseData.responseCode == 100)
        {
            UILabel Tip = Global.MAIN.ToolTipBox.transform.FindChild("Text").GetComponent<UILabel>();
            Tip.text = string.Empty;

            Tip.text += "[FFFFFF]" + Util.UnencodeJSONUnicode(node[0]["ItemName"]) + "[-]\n\n";
            // oriValue is shared by all four option blocks, and each block reassigns it before
            // reading it.
            float oriValue;

            // An option line is written only when both its code and its value are non-zero, so a
            // missing option leaves no empty line.
            if (node[0]["ItemOption1"].AsInt != 0 && node[0]["ItemOption1Value"].AsFloat != 0f)
            {
                // An unknown option code gives an empty title, so the line becomes a leading space
                // followed by the number.
                string optionTitle = RequestItemOption(node[0]["ItemOption1"].AsInt);
                oriValue = node[0]["ItemOption1Value"].AsFloat;

                // The strengthen level picks a rate per level. Level 0 keeps the base value,
                // levels 1 to 5 add 10% per level, 6 to 9 add 20% per level, and 10 adds 40% per
                // level. Any level outside 0 to 10 matches no case, and the option is not written
                // at all.
                switch (ItemStrengthen)
                {
                    case 0:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue) + "\n";
                        break;
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        // Example: a base of 50 at level 3 gives 50 + 50 * 0.1 * 3 = 65.
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.1f * ItemStrengthen) + "\n";
                        break;
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                        // Example: a base of 50 at level 7 gives 50 + 50 * 0.2 * 7 = 120. Going
                        // from level 5 (75) to level 6 (110) is therefore a bigger step than any
                        // earlier one.
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.2f * ItemStrengthen) + "\n";
                        break;
                    case 10:
                        // Example: a base of 50 at level 10 gives 50 + 50 * 0.4 * 10 = 250, which
                        // is five times the base.
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.4f * ItemStrengthen) + "\n";
                        break;
                }
            }

            // The second, third and fourth blocks repeat the same check and scaling for
            // ItemOption2 to ItemOption4, appending their lines in that order.
            if (node[0]["ItemOption2"].AsInt != 0 && node[0]["ItemOption2Value"].AsFloat != 0f)
            {
                string optionTitle = RequestItemOption(node[0]["ItemOption2"].AsInt);
                oriValue = node[0]["ItemOption2Value"].AsFloat;

                switch (ItemStrengthen)
                {
                    case 0:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue) + "\n";
                        break;
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.1f * ItemStrengthen) + "\n";
                        break;
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.2f * ItemStrengthen) + "\n";
                        break;
                    case 10:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.4f * ItemStrengthen) + "\n";
                        break;
                }
            }

            if (node[0]["ItemOption3"].AsInt != 0 && node[0]["ItemOption3Value"].AsFloat != 0f)
            {
                string optionTitle = RequestItemOption(node[0]["ItemOption3"].AsInt);
                oriValue = node[0]["ItemOption3Value"].AsFloat;

                switch (ItemStrengthen)
                {
                    case 0:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue) + "\n";
                        break;
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.1f * ItemStrengthen) + "\n";
                        break;
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.2f * ItemStrengthen) + "\n";
                        break;
                    case 10:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.4f * ItemStrengthen) + "\n";
                        break;
                }
            }

            if (node[0]["ItemOption4"].AsInt != 0 && node[0]["ItemOption4Value"].AsFloat != 0f)
            {
                string optionTitle = RequestItemOption(node[0]["ItemOption4"].AsInt);
                oriValue = node[0]["ItemOption4Value"].AsFloat;

                switch (ItemStrengthen)
                {
                    case 0:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue) + "\n";
                        break;
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.1f * ItemStrengthen) + "\n";
                        break;
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.2f * ItemStrengthen) + "\n";
                        break;
                    case 10:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.4f * ItemStrengthen) + "\n";
                        break;
                }
            }

            // A decoded Tip of "0" counts as no tip. Any other Tip is appended directly after the
            // last option line, with no extra separator.
            if (Util.UnencodeJSONUnicode(node[0]["Tip"]) == "0")
                Tip.text += string.Empty;
            else
                Tip.text += Util.UnencodeJSONUnicode(node[0]["Tip"]);


            // Item tooltips get more padding than skill tooltips: the sprite is 25 units wider and
            // 40 taller than the label.
            Global.MAIN.ToolTipBox.transform.FindChild("Sprite").GetComponent<UISprite>().width = Tip.width + 25;
            Global.MAIN.ToolTipBox.transform.FindChild("Sprite").GetComponent<UISprite>().height = Tip.height + 40;
        }
    }
    /// <summary>
    /// Uses the same layout and strengthen scaling as GetItemInfoAPI but queries
    /// netURL.ITEM_GETITEMINFOXML. RewardItemToolUI calls it with strengthen 0, so only the
    /// unscaled branch runs for rewards.
    /// </summary>
    public IEnumerator GetItemInfoXMLAPI(int ItemIndex, short ItemStrengthen)
    {
        if (!Caching.ready)
            yield return null;

        WWWForm headers = new WWWForm();
        headers.AddField("item_index", ItemIndex);

        ResponseData responseData = new ResponseData();
        yield return StartCoroutine(NetworkConnect.Instance.nExecute(netURL.ITEM_GETITEMINFOXML, responseData, headers, false));

        JSONNode node = responseData.node;

        if (responseData.isOK && responseData.responseCode == 100)
        {
            UILabel Tip = Global.MAIN.ToolTipBox.transform.FindChild("Text").GetComponent<UILabel>();
            Tip.text = string.Empty;

            Tip.text += "[FFFFFF]" + Util.UnencodeJSONUnicode(node[0]["ItemName"]) + "[-]\n\n";
            float oriValue;

            if (node[0]["ItemOption1"].AsInt != 0 && node[0]["ItemOption1Value"].AsFloat != 0f)
            {
                string optionTitle = RequestItemOption(node[0]["ItemOption1"].AsInt);
                oriValue = node[0]["ItemOption1Value"].AsFloat;

                // The rate table is the same as in GetItemInfoAPI: the base at 0, plus 10% per
                // level for 1 to 5, plus 20% for 6 to 9, and plus 40% at 10. Any other level
                // writes nothing.
                switch (ItemStrengthen)
                {
                    case 0:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue) + "\n";
                        break;
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.1f * ItemStrengthen) + "\n";
                        break;
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.2f * ItemStrengthen) + "\n";
                        break;
                    case 10:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.4f * ItemStrengthen) + "\n";
                        break;
                }
            }

            if (node[0]["ItemOption2"].AsInt != 0 && node[0]["ItemOption2Value"].AsFloat != 0f)
            {
                string optionTitle = RequestItemOption(node[0]["ItemOption2"].AsInt);
                oriValue = node[0]["ItemOption2Value"].AsFloat;

                switch (ItemStrengthen)
                {
                    case 0:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue) + "\n";
                        break;
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.1f * ItemStrengthen) + "\n";
                        break;
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.2f * ItemStrengthen) + "\n";
                        break;
                    case 10:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.4f * ItemStrengthen) + "\n";
                        break;
                }
            }

            if (node[0]["ItemOption3"].AsInt != 0 && node[0]["ItemOption3Value"].AsFloat != 0f)
            {
                string optionTitle = RequestItemOption(node[0]["ItemOption3"].AsInt);
                oriValue = node[0]["ItemOption3Value"].AsFloat;

                switch (ItemStrengthen)
                {
                    case 0:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue) + "\n";
                        break;
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.1f * ItemStrengthen) + "\n";
                        break;
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.2f * ItemStrengthen) + "\n";
                        break;
                    case 10:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.4f * ItemStrengthen) + "\n";
                        break;
                }
            }

            if (node[0]["ItemOption4"].AsInt != 0 && node[0]["ItemOption4Value"].AsFloat != 0f)
            {
                string optionTitle = RequestItemOption(node[0]["ItemOption4"].AsInt);
                oriValue = node[0]["ItemOption4Value"].AsFloat;

                switch (ItemStrengthen)
                {
                    case 0:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue) + "\n";
                        break;
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.1f * ItemStrengthen) + "\n";
                        break;
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.2f * ItemStrengthen) + "\n";
                        break;
                    case 10:
                        Tip.text += optionTitle + " " + Mathf.Floor(oriValue + oriValue * 0.4f * ItemStrengthen) + "\n";
                        break;
                }
            }
            // Tip handling matches GetItemInfoAPI, where "0" means there is no tip to show.
            if (Util.UnencodeJSONUnicode(node[0]["Tip"]) == "0")
                Tip.text += string.Empty;
            else
                Tip.text += Util.UnencodeJSONUnicode(node[0]["Tip"]);

            // Padding matches GetItemInfoAPI, at 25 units wider and 40 taller than the label.
            Global.MAIN.ToolTipBox.transform.FindChild("Sprite").GetComponent<UISprite>().width = Tip.width + 25;
            Global.MAIN.ToolTipBox.transform.FindChild("Sprite").GetComponent<UISprite>().height = Tip.height + 40;
        }
    }

    /// <summary>
    /// Maps an option code to its localized label through SmartLocalization's LanguageManager. Only
    /// codes 5, 6, 8, 10, 11, 12, 17 and 18 have a text key. ToolTipManager.ItemOptionTitle uses
    /// the same code-to-key table, so the two must be kept in step.
    /// </summary>
    string RequestItemOption(int optionValue)
    {
        string optionTitle = string.Empty;

        switch (optionValue)
        {
            case 5:
                optionTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("code.296");
                break;
            case 6:
                optionTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("code.297");
                break;
            case 8:
                optionTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("code.295");
                break;
            case 10:
                optionTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("code.301");
                break;
            case 11:
                optionTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("code.299");
                break;
            case 12:
                optionTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("code.298");
                break;
            case 17:
                optionTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("code.293");
                break;
            case 18:
                optionTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("code.294");
                break;
            // Every unlisted code returns an empty string rather than a placeholder.
            default:
                optionTitle = string.Empty;
                break;
        }

        return optionTitle;
    }
}
