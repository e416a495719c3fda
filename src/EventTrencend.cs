/*
 * Shows a window that previews raising a creature's strengthen level by one and sends that request
 * to the server. Start runs Init to cache the child widgets. onShow calls UpdateUI, which reads
 * the creature chosen in UpdateCreatureInven.ClickCreatureIndex, writes the stone and gold cost
 * into UIManager.UI.UI_CreTrecendWindow, and sets m_ableTrencend from the stone count.
 * onMsgBoxShow then asks for confirmation, and its OK button calls OnTrencend by name, which
 * starts petTrencendAPI. On success that coroutine spends the stones, zeroes the shared cost and
 * increments the creature's level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;

public class EventTrencend : MonoBehaviour
{
    /// <summary>
    /// The root "window" child; every other widget is found under it, so Init must run before
    /// UpdateUI touches any label.
    /// </summary>
    private Transform m_Transform = null;

    /// <summary>
    /// Parents of the eight stat labels for the current and next level, which UpdateUI looks up by
    /// name.
    /// </summary>
    private Transform m_beforeStatus = null;
    private Transform m_afterStatus = null;

    private UILabel m_NeedStoneLabel = null;
    private UILabel m_priceLabel = null;
    private UILabel m_countLabel = null;
    private UISprite m_icon = null;
    private UILabel m_nameLabel = null;
    private UILabel m_strLabel = null;
    /// <summary>
    /// True only when the last UpdateUI found enough stones in inventory; onMsgBoxShow reads it to
    /// choose between a confirmation and a refusal message.
    /// </summary>
    private bool m_ableTrencend = false;

    private UIInfo m_uiinfo;

    private void Init()
    {
        m_Transform = transform.FindChild("window");

        m_beforeStatus = m_Transform.FindChild("BeforeStatus");
        m_afterStatus = m_Transform.FindChild("AfterStatus");

        m_NeedStoneLabel = m_Transform.FindChild("InfoData/StoneValue").GetComponent<UILabel>();
        m_priceLabel = m_Transform.FindChild("InfoData/PriceValue").GetComponent<UILabel>();

        m_countLabel = m_Transform.FindChild("CreStone/count").GetComponent<UILabel>();
        m_icon = m_Transform.FindChild("CreOver/Icon").GetComponent<UISprite>();
        m_nameLabel = m_Transform.FindChild("CreOver/name").GetComponent<UILabel>();
        m_strLabel = m_Transform.FindChild("CreOver/str").GetComponent<UILabel>();

        m_ableTrencend = false;

        // The "onClose" string names the method on this gameObject that closes the window;
        // UpdateUI registers this info with BackgroundManager and onClose removes it.
        m_uiinfo = new UIInfo(m_Transform.gameObject, Define.Define.layer_WINDOW, LanguageManager.Instance.GetTextValue("code.148"), gameObject, "onClose", true);
    }

    private void Start()
    {
        Init();
    }

    private void Update()
    { }

    private void onShow()
    {
        UpdateUI();
    }

    private void onClose()
    {
        m_Transform.gameObject.SetActive(false);
        BackgroundManager.RemoveDicBS();
    }

    public void UpdateUI()
    {
        if (UpdateCreatureInven.ClickCreatureIndex == 0)
            Debug.LogError("Trencend Object is Null");

        PetItem InvenPetitem = Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(UpdateCreatureInven.ClickCreatureIndex);
        // Reset before the checks so a creature that fails them is never left marked as ready by
        // an earlier one.
        m_ableTrencend = false;

        // Maps strengthen 5 to 9 onto the stone and gold cost of the next step, e.g. strengthen 7
        // costs 6 stones and 555000; for any other value the window keeps whatever cost it already
        // held.
        switch (InvenPetitem.Strengthen)
        {
            case 5://0
                UIManager.UI.UI_CreTrecendWindow.m_needStone = 1;
                UIManager.UI.UI_CreTrecendWindow.m_needPrice = 450000;
                break;
            case 6://1
                UIManager.UI.UI_CreTrecendWindow.m_needStone = 3;
                UIManager.UI.UI_CreTrecendWindow.m_needPrice = 495000;
                break;
            case 7://2
                UIManager.UI.UI_CreTrecendWindow.m_needStone = 6;
                UIManager.UI.UI_CreTrecendWindow.m_needPrice = 555000;
                break;
            case 8://3
                UIManager.UI.UI_CreTrecendWindow.m_needStone = 10;
                UIManager.UI.UI_CreTrecendWindow.m_needPrice = 630000;
                break;
            case 9://4
                UIManager.UI.UI_CreTrecendWindow.m_needStone = 15;
                UIManager.UI.UI_CreTrecendWindow.m_needPrice = 750000;
                break;
        }

        m_NeedStoneLabel.text = UIManager.UI.UI_CreTrecendWindow.m_needStone.ToString();
        m_priceLabel.text = UIManager.UI.UI_CreTrecendWindow.m_needPrice.ToString();

        // Only a creature with Cre_Value 6, strengthen from 5 to 9 and level exactly 50 gets the
        // preview; anything else falls through to a message.
        if (InvenPetitem.petData.Cre_Value == 6 && InvenPetitem.Strengthen >= 5 && InvenPetitem.Strengthen < 10 && InvenPetitem.Level == 50)
        {
            List<InvenData> itemlist = Singleton<WorldData>.Instance.m_playerData.GetItemList();

            // Scans for the first stone stack; each non-matching item writes "0" first, so the
            // label reads 0 when no stack exists, while a match overwrites it and stops the loop.
            // Example: 4 stones against a cost of 6 leaves m_ableTrencend false.
            for (int i = 0; i < itemlist.Count; i++)
            {
                InvenData tempitem = itemlist[i];
                if (tempitem.TableIndex == Define.Define.TrencendStone)
                {
                    m_countLabel.text = tempitem.Amount.ToString();
                    if (tempitem.Amount >= UIManager.UI.UI_CreTrecendWindow.m_needStone)
                    {
                        m_ableTrencend = true;
                    }
                    else
                    {
                        m_ableTrencend = false;
                    }
                    break;
                }

                m_countLabel.text = "0";
            }

            m_icon.spriteName = InvenPetitem.petData.Cre_Icon;
            m_nameLabel.text = InvenPetitem.petData.Cre_Name;
            m_strLabel.text = string.Format("+{0}", InvenPetitem.Strengthen);

            // Both stat calls take the same arguments except the strengthen level, which is one
            // higher for the after column, so the two columns differ only by that step.
            int crevalue  = UIManager.ValueOfLevel(InvenPetitem.petData.Cre_Value);

            GameAbility beforeStat = Formula.SetAbilitySetting(TargetType.CreatureType, crevalue, (int)InvenPetitem.petData.Cre_Index, (short)InvenPetitem.Strengthen, InvenPetitem);
            GameAbility afterStat = Formula.SetAbilitySetting(TargetType.CreatureType, crevalue, (int)InvenPetitem.petData.Cre_Index, (short)(InvenPetitem.Strengthen + 1), InvenPetitem);

            m_beforeStatus.FindChild("V_MinATK").GetComponent<UILabel>().text = (beforeStat.Total_minAtk).ToString();
            m_beforeStatus.FindChild("V_MaxATK").GetComponent<UILabel>().text = (beforeStat.Total_maxAtk).ToString();
            m_beforeStatus.FindChild("V_HP").GetComponent<UILabel>().text = (beforeStat.Total_HP).ToString();
            m_beforeStatus.FindChild("V_MP").GetComponent<UILabel>().text = (beforeStat.Total_MP).ToString();
            m_beforeStatus.FindChild("V_Def").GetComponent<UILabel>().text = (beforeStat.Total_Def).ToString();
            m_beforeStatus.FindChild("V_Acc").GetComponent<UILabel>().text = (beforeStat.Total_Acc).ToString();
            m_beforeStatus.FindChild("V_Agi").GetComponent<UILabel>().text = (beforeStat.Total_Agi).ToString();
            m_beforeStatus.FindChild("V_Cri").GetComponent<UILabel>().text = (beforeStat.Total_Cri).ToString();

            m_afterStatus.FindChild("V_MinATK").GetComponent<UILabel>().text = (afterStat.Total_minAtk).ToString();
            m_afterStatus.FindChild("V_MaxATK").GetComponent<UILabel>().text = (afterStat.Total_maxAtk).ToString();
            m_afterStatus.FindChild("V_HP").GetComponent<UILabel>().text = (afterStat.Total_HP).ToString();
            m_afterStatus.FindChild("V_MP").GetComponent<UILabel>().text = (afterStat.Total_MP).ToString();
            m_afterStatus.FindChild("V_Def").GetComponent<UILabel>().text = (afterStat.Total_Def).ToString();
            m_afterStatus.FindChild("V_Acc").GetComponent<UILabel>().text = (afterStat.Total_Acc).ToString();
            m_afterStatus.FindChild("V_Agi").GetComponent<UILabel>().text = (afterStat.Total_Agi).ToString();
            m_afterStatus.FindChild("V_Cri").GetComponent<UILabel>().text = (afterStat.Total_Cri).ToString();

            // Only the preview path registers the window with BackgroundManager; the message paths
            // leave it unregistered.
            BackgroundManager.SetdicBS(m_uiinfo, false);
        }
        else if (InvenPetitem.Strengthen >= 10)
        {
            // Reached for any strengthen of 10 or more; every other failure (wrong Cre_Value,
            // level not 50, strengthen below 5) falls to the last branch.
            string msg = LanguageManager.Instance.GetTextValue("code.313");
            MsgBox.show(msg);
        }
        else
        {
            string msg = LanguageManager.Instance.GetTextValue("code.312");
            MsgBox.show(msg);
        }
    }

    public void onMsgBoxShow()
    {
        // Relies on the flag from the last UpdateUI; the stone count is not checked again here.
        if (m_ableTrencend)
        {
            string msg = LanguageManager.Instance.GetTextValue("code.149");
            // The confirm button calls "OnTrencend" on this gameObject by name, so that method
            // must keep its name.
            MsgBox.show
                (msg,
                BtnType.TwoBTN,
                LanguageManager.Instance.GetTextValue("code.63"),
                gameObject,
                "OnTrencend",
                MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, "null"
                );
        }
        else
        {
            string msg = LanguageManager.Instance.GetTextValue("code.252");
            MsgBox.show(msg);
        }
    }

    void OnTrencend()
    {
        MsgBox.closePopup();
        StartCoroutine(petTrencendAPI());
    }

    IEnumerator petTrencendAPI()
    {
        WWWForm form = new WWWForm();
        // Sends only the selected creature's index; the cost used afterwards comes from the window
        // state set in UpdateUI.
        form.AddField("pet_index", UpdateCreatureInven.ClickCreatureIndex);

        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.PET_PETTRENCEND, r, form, false));

        int err = r.responseCode;

        // If the request itself fails nothing is shown here; only a completed request with a code
        // other than 100 shows the bug message.
        if (r.isOK == true)
        {
            if (err == 100)
            {
                // Set true while the result is applied and the animation runs, and back to false
                // once the animation coroutine finishes.
                BackgroundManager.m_ableBackButton = true;
                // Gold is taken from the server's GarmunMoney field, not by subtracting the price
                // locally.
                Singleton<WorldData>.Instance.m_playerData.Gold = r.node["trencend_info"]["GarmunMoney"].AsInt;

                if (Singleton<WorldData>.Instance.m_playerData.GetInvenItemByXmlIndex(Define.Define.TrencendStone) != null)
                {
                    // Must run before m_needStone is zeroed below, since it supplies the number of
                    // stones to remove.
                    Singleton<WorldData>.Instance.m_playerData.SetRemoveItem
                        (Singleton<WorldData>.Instance.m_playerData.GetInvenItemByXmlIndex(Define.Define.TrencendStone).DataIndex, UIManager.UI.UI_CreTrecendWindow.m_needStone);
                }

                UIManager.UI.UI_CreTrecendWindow.m_needStone = 0;
                UIManager.UI.UI_CreTrecendWindow.m_needPrice = 0;

                BackgroundManager.CHANGE = true;

                PetItem pt = Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(UpdateCreatureInven.ClickCreatureIndex);
                
                // Raised locally to match the server, and the new value is passed to the animation
                // below.
                pt.Strengthen++;
                
                yield return StartCoroutine(UIManager.UI.UI_CreTrecendWindow.DirctCreatureOverReady(Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(UpdateCreatureInven.ClickCreatureIndex).petData, pt.Strengthen));
                BackgroundManager.m_ableBackButton = false;
                
                //미션/업적 연동
                EventQuest.instance.RegisterCompleteQuest(r.node, true);
            }
            else
            {
                MsgBox.showBugMsg(r.url,r.responseCode);
            }
        }
    }
}
