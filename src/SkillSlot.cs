/*
 * Drives one skill row of the strengthen screen for either a character job or a pet. Init caches
 * the row's widgets and must run before either Update method. Each Update method stores the owner
 * and skill type, shows name, icon, next-level gold and stone cost, and enables reset only above
 * level 0. Whichever of m_jobData and m_petItem is null selects the character or pet path in every
 * later method. Strengthening runs from a confirm box through OnClickSkillUP, which checks that a
 * stone is held, to SkillStrengthenAPI, which applies the server result locally and redraws the
 * screen.
 */
using UnityEngine;
using System.Collections;
using GameUtils;
using SmartLocalization;

public class SkillSlot : MonoBehaviour
{
    /// <summary>
    /// The Update methods set one of these two and clear the other to null.
    /// </summary>
    CharJobData m_jobData;
    PetItem m_petItem;
    WORLD_DEFINE.SKILL_TYPE m_skillType;

    SkillData m_skillData;

    Transform m_transform;

    UILabel m_skillName;
    GameObject m_navi;
    UISprite m_skillIcon;
    UISprite m_maxImage;

    EventSlot m_needMatIcon;
    UILabel m_needGold;
    UILabel m_needMatCount;

    UILabel m_infoLabel;

    GameObject m_btnSkillUp;
    UIButton m_btnSkillReset;

    public void Init()
    {
        m_transform = transform;

        // Child names here must match the slot's hierarchy; each lookup expects the child to
        // exist.
        m_skillName = m_transform.FindChild("SK_Name").GetComponent<UILabel>();

        m_btnSkillUp = m_transform.FindChild("Btn_SkillUp").gameObject;
        m_navi = m_btnSkillUp.transform.FindChild("IC_Navi").gameObject;

        m_skillIcon = m_transform.FindChild("SK_Icon").GetComponent<UISprite>();
        m_maxImage  = m_transform.FindChild("MAX").GetComponent<UISprite>();

        m_needMatIcon = m_transform.FindChild("G_NeedDol/Slot").GetComponent<EventSlot>();
        m_needGold = m_transform.FindChild("G_NeedMoney/NeedMoneyValue").GetComponent<UILabel>();
        m_needMatCount = m_transform.FindChild("G_NeedDol/NeedDolValue").GetComponent<UILabel>();

        m_infoLabel = m_transform.FindChild("BG_Info/Info_Label").GetComponent<UILabel>();

        m_btnSkillReset = m_transform.FindChild("Btn_SkillReset").GetComponent<UIButton>();
    }

    public void SetActive( bool b )
    {
        NGUITools.SetActive(this.gameObject, b);
    }

    public void UpdateCharacterSkillSlot( CharJobData jobData, WORLD_DEFINE.SKILL_TYPE skillType )
    {
        m_jobData = jobData;
        m_petItem = null;
        m_skillType = skillType;

        m_skillData = XMLSingleton.Instance.FindSkillList(m_jobData.GetSkillIndex(skillType));

        // Strengthen is the current level; the name reads as +level and the skill name, for
        // example +2 followed by the name.
        int nowLevel = m_jobData.GetSkill( m_skillType ).Strengthen;
        int needstonecapa = m_skillData.skillCapa;

        NGUITools.SetActive(this.gameObject, true);
        m_skillName.text = string.Format("+{0} {1}", nowLevel, m_skillData.name);
        m_navi.SetActive(false);

        m_skillIcon.spriteName = m_skillData.icon;

        //최대 스트렝치 레벨이 아니면
        if (nowLevel < 5)
        {
            //현재 능력의 강화시 드는 소모 주화액을 구해서 ui에 씁니다
            Singleton<NaviCheckManager>.Instance.Navi_CheckInSkillUp(m_navi, jobData.GetXmlData().JT_Value, nowLevel, jobData.GetXmlData().JT_Capa);

            // Below level 5 the max badge is hidden and the cost shown is Pay_SkillUp at the
            // current level, the price of going from nowLevel to nowLevel + 1; at 5 or above the
            // up button is hidden and both costs read 0.
            NGUITools.SetActive(m_maxImage.gameObject, false);
            NGUITools.SetActive(m_btnSkillUp, true);

            Formula.PayInfo pinfo = Formula.Pay_SkillUp(jobData.GetXmlData().JT_Value, nowLevel);
            m_needGold.text = pinfo.Cnt_PayGold.ToString();
            m_needMatCount.text = "X " + pinfo.Cnt_PayRune;
        }
        else
        {
            NGUITools.SetActive(m_maxImage.gameObject, true);
            NGUITools.SetActive(m_btnSkillUp, false);

            m_needGold.text = "0";
            m_needMatCount.text = "X 0";
        }

        // The stone icon comes from the skill's own skillCapa. Its count label is switched off
        // because the amount appears in m_needMatCount.
        m_needMatIcon.setSlotData(XMLSingleton.Instance.FindItemList(UIManager.SetStrengthenDolIndex(needstonecapa)), 1, 0, 0.5f, false);
        m_needMatIcon.SetActiveCountLabel( false );
        m_infoLabel.text = Formula.SetSkillMsg(m_skillData.index, (short)nowLevel);

        //초기화가 가능한 스킬 설정
        m_btnSkillReset.isEnabled = nowLevel>0;
    }

    public void UpdatePetSkillSlot( PetItem petItem, WORLD_DEFINE.SKILL_TYPE skillType)
    {
        m_jobData = null;
        m_petItem = petItem;
        m_skillType = skillType;

        // Same steps as the character version, with the pet's Cre_Value and Cre_Capa in place of
        // JT_Value and JT_Capa.
        m_skillData = XMLSingleton.Instance.FindSkillList(petItem.GetSkillIndex(skillType));

        int nowLevel = m_petItem.GetSkill( m_skillType ).Strengthen;
        int needstonecapa = m_skillData.skillCapa;

        NGUITools.SetActive(this.gameObject, true);
        m_skillName.text = string.Format("+{0} {1}", nowLevel, m_skillData.name);
        m_navi.SetActive(false);

        m_skillIcon.spriteName = m_skillData.icon;

        //최대 스트렝치 레벨이 아니면
        if (nowLevel < 5)
        {
            //현재 능력의 강화시 드는 소모 주화액을 구해서 ui에 씁니다
            Singleton<NaviCheckManager>.Instance.Navi_CheckInSkillUp(m_navi, petItem.petData.Cre_Value, nowLevel, petItem.petData.Cre_Capa);

            NGUITools.SetActive(m_maxImage.gameObject, false);
            NGUITools.SetActive(m_btnSkillUp, true);

            Formula.PayInfo pinfo = Formula.Pay_SkillUp(petItem.petData.Cre_Value, nowLevel);
            m_needGold.text = pinfo.Cnt_PayGold.ToString();
            m_needMatCount.text = "X " + pinfo.Cnt_PayRune;
        }
        else
        {
            NGUITools.SetActive(m_maxImage.gameObject, true);
            NGUITools.SetActive(m_btnSkillUp, false);

            m_needGold.text = "0";
            m_needMatCount.text = "X 0";
        }

        m_needMatIcon.setSlotData(XMLSingleton.Instance.FindItemList(UIManager.SetStrengthenDolIndex(needstonecapa)), 1, 0, 0.5f, false);
        m_needMatIcon.SetActiveCountLabel(false);
        m_infoLabel.text = Formula.SetSkillMsg(m_skillData.index, (short)nowLevel);

        //초기화가 가능한 스킬 설정
        m_btnSkillReset.isEnabled = nowLevel > 0;
    }

    public void OnClickSkillReset()
    {
        // Passes both fields as they are; the message box treats a null pet as the character path,
        // so the Update method called last decides which one is reset.
        UIManager.UI.UI_SkillStrengthen.m_skillResetMsgBox.ShowMsgBox(m_jobData, m_petItem, m_skillType);
    }

    private void RequestSkillStrengthen()
    {
        bool isChar = (m_petItem == null);

        string name = isChar ? m_jobData.GetXmlData().name : m_petItem.petData.Cre_Name;
        //이름을 강화하시겠습니까? 확인/취소
        string str = JosaTranslator.Instance().Translate(string.Format(LanguageManager.Instance.GetTextValue("code.268"), name));

        // The first button is bound to this GameObject and the name OnClickSkillUP, so renaming
        // that private method would unbind it; the other button uses MsgBox's own handler.
        MsgBox.show(str, BtnType.TwoBTN, LanguageManager.Instance.GetTextValue("code.49"),
            this.gameObject, "OnClickSkillUP",
            MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, LanguageManager.Instance.GetTextValue("code.49"));
    }
    private void OnClickSkillUP()
    {
        bool isChar = (m_petItem == null);

        int skillStoneItemIndex = 0;

        // The stone index is read from the current record in WorldData, looked up by job index or
        // pet DB index, rather than from the cached fields.
        if (isChar)
        {
            CharJobData selectChar = Singleton<WorldData>.Instance.m_playerData.m_charData.GetJobData(m_jobData.JobIndex);
            JobData xmlData = selectChar.GetXmlData();

            skillStoneItemIndex = Functions.GetSkillStoneIndex(xmlData.JT_Capa);
        }
        else
        {
            PetItem selectPet = Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(m_petItem.DBIndex);
            // If no pet has that DB index, skillStoneItemIndex stays 0 for the inventory lookup
            // below.
            if (selectPet != null)
            {
                skillStoneItemIndex = Functions.GetSkillStoneIndex(selectPet.petData.Cre_Capa);
            }
        }


        InvenData data = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByXmlIndex(skillStoneItemIndex);
        // Only whether the stone is held is checked here; the server decides whether stones and
        // gold suffice and answers 856 when they do not.
        if (data == null)
        {
            string msg = LanguageManager.Instance.GetTextValue("code.270");
            MsgBox.show(msg, "null");
        }
        else
        {
            StartCoroutine(SkillStrengthenAPI());
        }
    }

    private IEnumerator SkillStrengthenAPI()
    {
        WWWForm form = new WWWForm();
        bool isChar = (m_petItem == null);

        // Same form layout as the reset request: isChar flag, job index or pet DB index, and the
        // skill type as an int.
        if ( isChar == true )
        {
            form.AddField("isChar", 1);
            form.AddField("division", m_jobData.JobIndex);
        }
        else
        {
            form.AddField("isChar", 0);
            form.AddField("division", m_petItem.DBIndex);
        }
        form.AddField("skill_index", (int)m_skillType);

        ResponseData resData = new ResponseData();
        yield return StartCoroutine(NetworkConnect.Instance.nExecute(netURL.OTHER_SKILLSTRENGTHEN, resData, form, false));

        int responseCode = resData.responseCode;
        if (resData.isOK == true)
        {
            if (responseCode == 100)
            {
                //시작시 플래그
                EventQuest.b_nearQuest = true;

                //스킬강화 성공
                string msg = LanguageManager.Instance.GetTextValue("code.269");
                MsgBox.show(msg, "null");

                // Gold is set to the server's value instead of being deducted locally.
                Singleton<WorldData>.Instance.m_playerData.Gold = resData.node["strengthen_info"]["GarmunMoney"].AsInt;

                // 배경 갱신 체크 플래그 설정
                BackgroundManager.CHANGE = true;

                int payStone = 0;
                int payStoneIndex = 0;
                if (isChar)
                {
                    CharJobData selectChar = Singleton<WorldData>.Instance.m_playerData.m_charData.GetJobData(m_jobData.JobIndex);
                    JobData xmlData = selectChar.GetXmlData();

                    payStoneIndex = Functions.GetSkillStoneIndex(xmlData.JT_Capa);
                    // The cost is computed before Strengthen++ so it matches the level just paid
                    // for: at level 2 it uses Pay_SkillUp(JT_Value, 2), and then the level becomes
                    // 3.
                    Formula.PayInfo payData = Formula.Pay_SkillUp(xmlData.JT_Value, selectChar.GetSkill(m_skillType).Strengthen);
                    payStone = payData.Cnt_PayRune;

                    selectChar.GetSkill(m_skillType).Strengthen++;
                }
                else
                {
                    PetItem curPetInfo = Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(m_petItem.DBIndex);
                    // If the pet is not found, payStone and payStoneIndex stay 0.
                    if (curPetInfo != null)
                    {
                        payStoneIndex = Functions.GetSkillStoneIndex(curPetInfo.petData.Cre_Capa);
                        Formula.PayInfo payData = Formula.Pay_SkillUp(curPetInfo.petData.Cre_Value, curPetInfo.GetSkill(m_skillType).Strengthen);
                        payStone = payData.Cnt_PayRune;

                        curPetInfo.GetSkill(m_skillType).Strengthen++;
                    }
                }

                // The stones are removed locally from the inventory entry for that stone index, by
                // the count computed above.
                InvenData _inven = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByXmlIndex(payStoneIndex);
                Singleton<WorldData>.Instance.m_playerData.SetRemoveItem(_inven.DataIndex, payStone);

                //퀘스트 진행 상태 체크
                EventQuest.instance.RegisterCompleteQuest(resData.node, true);

                // The redraw comes last so the slots read the new level and item counts.
                UIManager.UI.UI_SkillStrengthen.UpdateSkillUI();
            }
            else if (responseCode == 856)   //주화 부족 표시
            {
                string msg = LanguageManager.Instance.GetTextValue("code.270");
                MsgBox.show(msg, "null");
            }
            else
            {
                MsgBox.showBugMsg(resData.url, resData.responseCode);
            }
        }
    }
}
