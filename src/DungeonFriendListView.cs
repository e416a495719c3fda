/*
 * Lets the player pick a friend for a dungeon run and stores the pick in the static
 * SocialFriendData fields. LoadSocialFriendData is the entry coroutine. It either builds one dummy
 * friend or fetches the server friend list. Both paths call onShow, which clears SocialFriendData,
 * before filling itemList slots through setFriendData. Clicking a slot runs onSelectFriend, which
 * copies that slot's SocialDataInfo into SocialFriendData, and onEnter forwards the selection to
 * enterTarget. The buff buttons check and toggle the gold, exp and speed potions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameUtils;
using SimpleJSON;
using SmartLocalization;
using UnityEngine;

public class DungeonFriendListView : Singleton<DungeonFriendListView>
{
    #region Member Variables

    public UIScrollView scrollView;

    public GameObject Window;
    public GameObject enterTarget;
    public string enterFunctionName;
	
	public bool isTutorial;

    public GameObject CheckerBox = null;
	public GameObject buff_gold;
	public GameObject buff_exp;
	public GameObject buff_speed;
	public GameObject UI_SelectBuffItem;


    public GameObject[] itemList;
	public GameObject[] Obj_Select;
    
    SocialDataInfo currentSosicalDataInfo = new SocialDataInfo();
    /// <summary>
    /// itemList must hold at least MAX_COUNT entries, since the slot-hiding loops run up to it; the
    /// server list is capped by a literal 20, not by this field.
    /// </summary>
    public int MAX_COUNT = 20;
	#endregion

	void Awake()
	{
		GameDebug.Log ("##UI## DungeonFriendListView start");
	}

	void OnDestroy()
    {
        ReleaseInstance();
    }

    void onClickCheckerBox()
    {

    }

    /// <summary>
    /// Clears SocialFriendData after the buff check and window registration, so any friend data
    /// must be written after this call; onClose is the close callback handed to BackgroundManager.
    /// </summary>
    public void onShow()
	{
		buffItemCheck();

		CheckerBox.SetActive (false);
		UIInfo m_uinfo = new UIInfo(Window, Define.Define.layer_WINDOW, string.Empty, gameObject, "onClose", true);
		BackgroundManager.SetdicBS (m_uinfo, false, false);

        SocialFriendData.initData();

		NewTutorialManger.instance.checkTalkMode();
    }

	/// <summary>
	/// The all-use button turns gray when any of the three potion counts is zero and white only
	/// when all are nonzero; each value label shows its count, e.g. x3.
	/// </summary>
	public void buffItemCheck()
	{
		PlayerData pt = Singleton<WorldData>.Instance.m_playerData;

		if (pt.ExpPotion == 0 || pt.GoldPotion == 0 || pt.SpeedPotion == 0)
		{
			UIManager.ChangeButtonImage(
				UI_SelectBuffItem.transform.FindChild("Btn_AllUse/Sprite").GetComponent<UISprite>(),
				UI_SelectBuffItem.transform.FindChild("Btn_AllUse/Label").GetComponent<UILabel>(),
				Color.gray);
		}
		else
		{
			UIManager.ChangeButtonImage(
				UI_SelectBuffItem.transform.FindChild("Btn_AllUse/Sprite").GetComponent<UISprite>(),
				UI_SelectBuffItem.transform.FindChild("Btn_AllUse/Label").GetComponent<UILabel>(),
				Color.white);
		}

		buff_gold.transform.FindChild("value").GetComponent<UILabel>().text = string.Format("x{0}", pt.GoldPotion);
		buff_exp.transform.FindChild("value").GetComponent<UILabel>().text = string.Format("x{0}", pt.ExpPotion);
		buff_speed.transform.FindChild("value").GetComponent<UILabel>().text = string.Format("x{0}", pt.SpeedPotion);
	}

	/// <summary>
	/// Each potion must cover the replay count: 1 normally, 5 for Five_Replay, 10 for Ten_Replay.
	/// Checks run gold, exp, speed and stop at the first shortfall, so with 4 of each in Ten_Replay
	/// only the gold message shows.
	/// </summary>
	void onAllUse()
	{
		int count = 1;

		if (EventDungeon._EventDungeon.m_replyType == REPLAY_TYPE.Five_Replay)
			count = 5;
		
		if (EventDungeon._EventDungeon.m_replyType == REPLAY_TYPE.Ten_Replay)
			count = 10;

		string strMsg = string.Empty;
		PlayerData pt = Singleton<WorldData>.Instance.m_playerData;
		
		if (pt.GoldPotion < count)
		{
			strMsg = LanguageManager.Instance.GetTextValue("code.425");
			MsgBox.show(strMsg, "null");
			return;
		}

		if (pt.ExpPotion < count)
		{
			strMsg = LanguageManager.Instance.GetTextValue("code.426");
			MsgBox.show(strMsg, "null");
			return;
		}

		if (pt.SpeedPotion < count)
		{
			strMsg = LanguageManager.Instance.GetTextValue("code.427");
			MsgBox.show(strMsg, "null");
			return;
		}

		onAllChange(true);
	}

	void onAllStop()
	{
		onAllChange(false);
	}

	void onAllChange(bool b)
	{
		buff_gold.GetComponent<buffitemEvent>().SetUsable(b);
		buff_exp.GetComponent<buffitemEvent>().SetUsable(b);
		buff_speed.GetComponent<buffitemEvent>().SetUsable(b);
	}

   
    #region CLOSE , Enter
    /// <summary>
    /// The receiver named by enterFunctionName gets an object[] with the selection at index 0;
    /// nothing is sent when enterTarget is null.
    /// </summary>
    public void onEnter()
    {
        if (enterTarget != null)
        {
            object[] parameters = new object[1];
            parameters[0] = currentSosicalDataInfo;
            enterTarget.SendMessage(enterFunctionName, parameters);
        }
    }

	/// <summary>
	/// Ignored while the blocking panel is active; otherwise it clears the active toggle of group
	/// 11 before hiding the window and showing the deck model again.
	/// </summary>
	public void onClose()
    {
		if(BlockPannel.instance.panel.gameObject.activeSelf)
			return;

		UIToggle curToggle = UIToggle.GetActiveToggle(11);
		if ( null != curToggle )
			curToggle.value = false;

		Window.gameObject.SetActive(false);
		Singleton<ModelGroup>.Instance.Model_Deck.SetActive (true);
		BackgroundManager.RemoveDicBS();
    }

    #endregion

    #region 친구

    /// <summary>
    /// A clicked object without SocialDataInfo leaves currentSosicalDataInfo null and
    /// SocialFriendData unchanged.
    /// </summary>
    public void onSelectFriend(GameObject obj)
    {
        currentSosicalDataInfo = obj.GetComponent<SocialDataInfo>();
        if (null == currentSosicalDataInfo)
        {
            GameUtils.GameDebug.Log("currentSosicalDataInfo error null");
            return;
        }

        CheckerBox.transform.parent = obj.transform;
        CheckerBox.transform.localPosition = Vector3.zero;
        CheckerBox.transform.localScale = Vector3.one;
        CheckerBox.SetActive(true);

        SocialFriendData.SocialName = currentSosicalDataInfo.charName;
        SocialFriendData.SocialJobTblID = currentSosicalDataInfo.JobTblID;

        JobData _jobData = Singleton<XMLSingleton>.Instance.FindJobList(SocialFriendData.SocialJobTblID);
        if (null != _jobData)
        {
            SocialFriendData.SocialJobVoc = _jobData.voc;
        }
        else
        {
            SocialFriendData.SocialJobVoc = 0;
        }

        SocialFriendData.SocialLevel = currentSosicalDataInfo.Level;
        // A voc of 0, from a missing job entry or a table voc of 0, swaps in the test job id and
        // voc from Global.MAIN and forces level 1; the skill number still comes from the original
        // lookup.
        if (SocialFriendData.SocialJobVoc == 0)
        {
            SocialFriendData.SocialJobTblID = Global.MAIN.TEST_SOCIAL_JOB_TBL_ID;
            SocialFriendData.SocialJobVoc = Global.MAIN.TEST_SOCIAL_JOB_VOC;
            SocialFriendData.SocialLevel = 1;
        }

        SocialFriendData.UserCode = currentSosicalDataInfo.UserCode;

        if (null != _jobData)
        {
            SocialFriendData.SocialSkillNum = _jobData.JT_SocialSkill;
        }
        else
        {
            SocialFriendData.SocialSkillNum = 0;
        }

        GameUtils.GameDebug.Log("selectFriend" + SocialFriendData.SocialName + ", " + SocialFriendData.SocialJobTblID + ", " + SocialFriendData.SocialLevel);
    }

    #region 소셜 친구리스트
    /// <summary>
    /// Players with LastClearDunIndex 0, or anyone while IS_SOCIAL_TEST is set, get the dummy
    /// friend without a network call.
    /// </summary>
    public IEnumerator LoadSocialFriendData()
    {
        GameDebug.Log("into LoadSocialFriendData");
        if (Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex == 0 || Global.MAIN.IS_SOCIAL_TEST)
        {
            GameDebug.Log("create dummy friend");
            isTutorial = false;
            onShow();
            createDummyFriend();
            yield break;
        }

		ResponseData r = new ResponseData ();
		// Nothing is shown when r.isOK is false; a code other than 100 shows the bug message
		// instead of the window.
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.FRIEND_MYFRIENDLIST, r, null, false));
		
		JSONNode node = r.node;
		int err = r.responseCode;
		if (r.isOK)
		{
			if (err == 100)
			{
				onShow();
				
				// Only the first 20 entries are read. Those with Job 0 or sommonable 0 are skipped
				// without using a slot, so shown friends pack from slot 0. For example, 5 entries
				// with the second one skipped fill slots 0 to 3.
				int friendcount = node.Count;
				if (friendcount > 20)
					friendcount = 20;

				int count = 0;
				for (int i = 0; i < friendcount; i++)
				{
					if (node[i]["Job"].AsInt == 0
					    || node[i]["sommonable"].AsInt == 0)
						continue;
					
					int userCode = node[i]["FriendCode"].AsInt;
					int jobTblID = node[i]["Job"].AsInt;
					int level = node[i]["GarmunLevel"].AsInt;
					string charID = (string)node[i]["CharID"];
					
					setFriendData(count, userCode, jobTblID, level, charID);
					count++;
				}
				
				for(int i=count;i<MAX_COUNT;++i) // max_count 보다 작으면 나머지 아이템 visiblie을 끄자.
				{
					itemList[i].SetActive(false);
				}
				
				scrollView.ResetPosition();
			}
			else
			{
				MsgBox.showBugMsg(r.url, r.responseCode);
			}
		}
    }

    void createDummyFriend()
    {
		for (int i = 1; i < MAX_COUNT; ++i) // max_count 보다 작으면 나머지 아이템 visiblie을 끄자.
        {
            itemList[i].SetActive(false);
        }

		int job = 1;
		CharJobData mainJobData = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
		// For a main job index below 4, the dummy's job is picked at random from Warr, Hunt and
		// Mage after removing the player's own; Random.Range(0,2) on ints yields index 0 or 1.
		// Otherwise job stays 1.
		if (mainJobData.JobIndex < 4)
		{
			List<Define.JobClass> allJobs = new List<Define.JobClass>() {Define.JobClass.Warr, Define.JobClass.Hunt, Define.JobClass.Mage};
			allJobs.Remove((Define.JobClass)mainJobData.JobIndex);
			job = (int)allJobs[UnityEngine.Random.Range(0,2)];
		}

        SocialFriendData.SocialName = LanguageManager.Instance.GetTextValue("code.65");
		SocialFriendData.SocialJobVoc   = job;
        SocialFriendData.JobGrade = 5;
		// Fallback table id is 7000 + (job - 1), e.g. job 2 gives 7001; a matching grade 5 job
		// entry replaces it with that entry's own index.
		SocialFriendData.SocialJobTblID = 7000 + (job - 1);
        SocialFriendData.SocialLevel = 30;
        SocialFriendData.UserCode = 0;
        JobData _jobData = Singleton<XMLSingleton>.Instance.FindJobData(SocialFriendData.SocialJobVoc, SocialFriendData.JobGrade);
        if (null != _jobData)
        {
            SocialFriendData.SocialJobTblID = _jobData.index;
            SocialFriendData.SocialSkillNum = _jobData.JT_SocialSkill;
        }
        else
        {
            SocialFriendData.SocialSkillNum = 0;
        }

        setFriendData(0, SocialFriendData.UserCode, SocialFriendData.SocialJobTblID, SocialFriendData.SocialLevel, SocialFriendData.SocialName);
    }

    void setFriendData(int idx, int userCode, int jobTblID, int level, string CharID)
    {
        Transform curItem = itemList[idx].transform;
		curItem.gameObject.SetActive (true);
        SocialDataInfo sosicalDataInfo = curItem.GetComponent<SocialDataInfo>();
        sosicalDataInfo.JobTblID = jobTblID;
        sosicalDataInfo.Level = level;
        sosicalDataInfo.charName = CharID;
        sosicalDataInfo.UserCode = userCode;

		// Slots are clickable only with no replay mode; in any replay mode the collider is off and
		// the Dark overlay is shown.
		if (EventDungeon._EventDungeon.m_replyType == REPLAY_TYPE.None)
		{
			curItem.collider.enabled = true;
			curItem.FindChild("Dark").gameObject.SetActive(false);
		}
		else
		{
			curItem.collider.enabled = false;
			curItem.FindChild("Dark").gameObject.SetActive(true);
		}

        curItem.FindChild("name").GetComponent<UILabel>().text = CharID;
        curItem.FindChild("LV").GetComponent<UILabel>().text = level.ToString();

		JobData _jobData = Singleton<XMLSingleton>.Instance.FindJobList(jobTblID);
		int job_voc = 0;
		if (null != _jobData)
		{
			job_voc = _jobData.voc;
		}
		curItem.FindChild("IC").GetComponent<UISprite>().spriteName = UIManager.OnSettingProfileImage(job_voc);
    }
	#endregion
	#endregion
}
