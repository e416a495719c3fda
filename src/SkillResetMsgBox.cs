/*
 * Confirmation window that resets a character's or pet's skill strengthen level and refunds the
 * stones spent. ShowMsgBox opens the window and fills it for one skill, keeping the job data, pet
 * and skill type that the reset request later sends; a null pet means the character path.
 * OnClickReset checks bag space and starts SendSkillReset. On success that request zeroes the
 * level locally, adds the refunded stones and refreshes the skill UI.
 */
using UnityEngine;
using System.Collections;
using GameUtils;
using SmartLocalization;

public class SkillResetMsgBox : WindowBase
{
    private CharJobData m_jobData;
    private PetItem m_petItem;
    private WORLD_DEFINE.SKILL_TYPE m_skillType;

    private SkillData m_skillData;
    private int m_strengthen;

    private UISprite m_skillIcon;
    private UISprite m_stoneIcon;
    private UILabel m_skillName;
    private UILabel m_stoneCount;
    private UILabel m_msg;

    /// <summary>
    /// Caches child widgets by name; this must run before ShowMsgBox, which writes to them.
    /// </summary>
    public override void Init(string layerName = "Window", string titleName = "", bool showBackground = false, bool showModel = false, bool beforeUI = true)
    {
        base.Init(layerName, titleName, showBackground, showModel, beforeUI);

        m_skillIcon = m_transform.FindChild("SkillIcon").GetComponent<UISprite>();
        m_stoneIcon = m_transform.FindChild("StoneIcon").GetComponent<UISprite>();

        m_skillName = m_transform.FindChild("SkillName").GetComponent<UILabel>();

        m_stoneCount = m_transform.FindChild("StoneCount").GetComponent<UILabel>();

        m_msg = m_transform.FindChild("BG_Msg/Msg").GetComponent<UILabel>();
    }

    public void ShowMsgBox( CharJobData jobData, PetItem petItem, WORLD_DEFINE.SKILL_TYPE type )
    {
        OpenWindow();

        m_jobData = jobData;
        m_petItem = petItem;
        m_skillType = type;

        int grade = 0;
        // The pet argument decides the source: with no pet the skill and grade come from the job
        // data, otherwise from the pet, whose Cre_Value serves as the grade.
        if ( null == petItem )
        {
            m_skillData = XMLSingleton.Instance.FindSkillList( m_jobData.GetSkillIndex(m_skillType) );

            m_strengthen = m_jobData.GetSkill( m_skillType ).Strengthen;
            grade = m_jobData.Grade;
        }
        else
        {
            m_skillData = XMLSingleton.Instance.FindSkillList( m_petItem.GetSkillIndex( m_skillType ) );

            m_strengthen = m_petItem.GetSkill( m_skillType ).Strengthen;
            grade = m_petItem.petData.Cre_Value;
        }

        int skillCapa = m_skillData.skillCapa;
        m_skillIcon.spriteName = m_skillData.icon;
        m_stoneIcon.spriteName = UIManager.SetStrengthenDol(m_skillData.skillCapa);
        
        m_skillName.text = Util.CombineString("+", m_strengthen.ToString()," ", m_skillData.name);

        // The count shown is the total stone cost of every level already bought at this grade, as
        // GetResetStoneCount sums it.
        int count = GetResetStoneCount( grade, m_strengthen );
        m_stoneCount.text = Util.CombineString(count.ToString(), " ", LanguageManager.Instance.GetTextValue("code.210"));

        m_msg.text = LanguageManager.Instance.GetTextValue("code.582");
    }

    /// <summary>
    /// Sums the rune count of Pay_SkillUp for each level from 0 up to skillValue - 1; for
    /// skillValue 3 it adds the counts for levels 0, 1 and 2, and for 0 or less it returns 0.
    /// </summary>
    private int GetResetStoneCount(int parentValue, int skillValue)
    {
        int count = 0;

        for ( int i = 0; i < skillValue; ++i)
        {
            count += Formula.Pay_SkillUp(parentValue, i).Cnt_PayRune;
        }

        return count;
    }

    public void OnClickReset()
    {
        int itemIndex
           = Functions.GetSkillStoneIndex(m_skillData.skillCapa);
        ItemInvenData sc = Singleton<WorldData>.Instance.m_playerData.m_itemInvenData;
        // A free slot is only needed when no stack of this stone is held; if one exists, the reset
        // goes ahead even with a full bag.
        if (false == sc.FindExistItem(itemIndex)
            && true == sc.IsFull())
        {   //가방공간이 부족합니다
            MsgBox.show(LanguageManager.Instance.GetTextValue("code.231"),
                "null");

            return;
        }

        StartCoroutine( SendSkillReset() );
    }

    public void OnClickCancel()
    {
        this.CloseWindow();
    }

    IEnumerator SendSkillReset()
    {
        PlayerData pData = Singleton<WorldData>.Instance.m_playerData;

        WWWForm form = new WWWForm();

        // Same form layout as the strengthen request: isChar 1 with the job index, or 0 with the
        // pet's DB index, plus the skill type as an int.
        bool isChar = null == m_petItem;

        if ( true == isChar )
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

        // Waits for the request to finish; nExecute fills resData before the code below reads it.
        yield return StartCoroutine(NetworkConnect.Instance.nExecute(netURL.OTHER_SKILLCLEAR, resData, form, false ));

        SimpleJSON.JSONNode nodeResult = resData.node;
        int responseCode = resData.responseCode;

        // When isOK is false nothing here reacts and the window stays open.
        if ( resData.isOK == true )
        {
            if ( responseCode == 100 )
            {
                bool retCode = nodeResult["retCode"].AsInt.Equals(1);
                int count = nodeResult["ret1Cnt"].AsInt;
                int dataIndex = nodeResult["DataIndex"].AsInt;

                int skillStoneIndex
                    = Functions.GetSkillStoneIndex(m_skillData.skillCapa);

                // The level is set to 0 locally to match the server; the refund count and the
                // inventory slot index come from the response, not from GetResetStoneCount.
                if ( isChar )
                {
                    m_jobData.GetSkill( m_skillType ).Strengthen = 0;
                }
                else
                {
                    m_petItem.GetSkill( m_skillType ).Strengthen = 0;
                }

                pData.AddInvenItem(dataIndex, skillStoneIndex, count);

                UIManager.UI.UI_SkillStrengthen.UpdateSkillUI();

                this.CloseWindow();
            }
            else
            {
                MsgBox.showBugMsg(resData.url, resData.responseCode);
            }
        }
    }
}
