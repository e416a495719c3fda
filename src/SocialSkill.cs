/*
 * Drives the one-use social friend skill button. Start sets the button's look and collider from
 * the current friend data and re-applies them on each dungeon initialisation. A click summons the
 * friend character through SocialCustomizing and, outside test mode, reports the friend's use to
 * the server. The reply may carry completed-quest data, which is stored for EventQuest.
 */
using UnityEngine;
using System.Collections;

public class SocialSkill : SkillBase
{
    const float f_Skill_WaitTime = 1.0f;

    bool m_bIsUsed = false;

    public GameObject Cus_Social;

    bool m_bIs_TestMode
    {
        get
        {
            if (TestAssign.instance == null)
                return false;

            return TestAssign.instance.IS_TEST_MODE;
        }
    }

    void Start()
    {
        updateBtnState();
        if( DungeonGlobal.D_GLOBAL != null )
        {
            DungeonGlobal.D_GLOBAL.addFuncInit(updateBtnState);
        }
    }

    public void OnClickSocialSkill()
    {
        // m_bIsUsed is set at the end of the click, so any later click is ignored.
        if (m_bIsUsed)
            return;

        if (!m_bIs_TestMode)
        {
            // The request coroutine is started, not awaited, so the friend character appears at
            // once while the request is still running.
            StartCoroutine(LoadSocialSkillData());
        }

        if (Cus_Social != null)
        {
            SocialCustomizing cusSocial = Cus_Social.GetComponent<SocialCustomizing>();
            if (cusSocial != null)
                cusSocial.startSocialSkill();
        }

        GetComponent<UISprite>().color = Color.gray;

        m_bIsUsed = true;
    }

    private IEnumerator LoadSocialSkillData()
    {
        // 친구가 없을 경우
        if (SocialFriendData.UserCode == 0)
        {
            yield break;
        }

        WWWForm form = new WWWForm();
        form.AddField("friend_code", SocialFriendData.UserCode);

        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.DUNGEON_USEFRIEND, r, form, false));

        SimpleJSON.JSONNode node = r.node;
        int err = r.responseCode;
        // Quest data is stored only when the request succeeds, the response code is 100 and the
        // quest's isClear field is 1.
        if(r.isOK && err == 100 && node["quest_info"]["isClear"].AsShort == 1) 
        {
            CompleteQuestData data;
            data.QM_Index = node["quest_info"]["QM_Index"].AsShort;
	        data.QM_RewardKind = node["quest_info"]["QM_RewardKind"].AsInt;
	        data.QM_RewardCount = node["quest_info"]["QM_RewardCount"].AsInt;
            EventQuest._CompleteQuestData = data;
        }       
    }

    public void updateBtnState()
    {
        // Without a friend name the button is greyed and its collider disabled so it cannot be
        // clicked.
        if (string.IsNullOrEmpty(SocialFriendData.SocialName))
        {            
            GetComponent<UISprite>().color = Color.gray;
            gameObject.collider.enabled = false;
        }
        else
        {            
            GetComponent<UISprite>().color = Color.white;
            gameObject.collider.enabled = true;
        }
    }
}
