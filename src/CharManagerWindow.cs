/*
 * Drives a character-management window. It shows each job's soul stone count, ownership, grade,
 * enhancement level and the cost of the next create, evolve or enhance step, then sends the chosen
 * action to the server and redraws. UpdateJobInfoUI walks the Grid panels and writes a CharType
 * code and job values onto each panel's Btn_Evolution CharacterInfoData. CharacterNaviCheck then
 * uses those values to toggle a hint icon. showPopup copies a button's data into the shared Info
 * field, and RequestCharacterPopup opens a two-button MsgBox naming JobCreateAPI, JobEvolutionAPI
 * or JobStrengthenAPI; those coroutines read Info, so showPopup must run first. Job switching
 * follows the same pattern through showChangePopup, the ChangeCharacter fields and JobChangeAPI,
 * and each code-100 response updates WorldData and calls UpdateJobInfoUI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using Define;
using SimpleJSON;
using GameUtils;
using System;

public class CharManagerWindow : WindowBase
{
	/// <summary>
	/// One panel per job. Each panel needs a JobIndexData component and the children Ing, Name,
	/// Str, Rank, charname_Box/Img and Btn_Evolution, which UpdateJobInfoUI finds by path and uses
	/// directly.
	/// </summary>
	public GameObject[] Grid;
	/// <summary>
	/// Copy of the info from the last button passed to showPopup. JobCreateAPI, JobEvolutionAPI,
	/// JobStrengthenAPI and MoveToSkillStrengthenUI all read it, so it holds the target job only
	/// after showPopup has run.
	/// </summary>
	private Info_Character Info = new Info_Character();
	/// <summary>
	/// Job index and grade of the panel chosen in showChangePopup. They are kept until JobChangeAPI
	/// looks up the XML job entry from them.
	/// </summary>
	int ChangeCharacterIndex;
	int ChangeCharacterGrade;
	/// <summary>
	/// Soul stone count labels, one per job. UpdateJobInfoUI rewrites them from PlayerData on every
	/// refresh.
	/// </summary>
	public UILabel Ss_Warr;
	public UILabel Ss_Hunter;
	public UILabel Ss_Mage;
	public UILabel Ss_SoulWarr;
	public UILabel Ss_Scout;
	public UILabel	Ss_Priest;


	/// <summary>
	/// Runs the base window setup, then fills the six fixed soul stone slots under
	/// char_window/SoulStone with their item icons. The FindChild paths must match the prefab
	/// exactly, because the slot result is used without a check.
	/// </summary>
	public override void Init (string layerName = "Window", string titleName = "", bool showBackground = false, bool showModel = false, bool beforeUI = true)
	{
		base.Init (layerName, titleName, showBackground, showModel,beforeUI);
		//소울스톤 셋팅
		SetSoulStoneIcon (m_transform.FindChild ("char_window/SoulStone/SoulStone_Warr/ItemInfo/Slot"), Define.Define.WarriorStone);
		SetSoulStoneIcon (m_transform.FindChild ("char_window/SoulStone/SoulStone_Hunt/ItemInfo/Slot"), Define.Define.HunterStone);
		SetSoulStoneIcon (m_transform.FindChild ("char_window/SoulStone/SoulStone_Mage/ItemInfo/Slot"), Define.Define.MageStone);
		SetSoulStoneIcon (m_transform.FindChild ("char_window/SoulStone/SoulStone_SoulWarr/ItemInfo/Slot"), Define.Define.SoulWarriorStone);
		SetSoulStoneIcon (m_transform.FindChild ("char_window/SoulStone/SoulStone_Scount/ItemInfo/Slot"), Define.Define.ScoutStone);
		SetSoulStoneIcon (m_transform.FindChild ("char_window/SoulStone/SoulStone_Priest/ItemInfo/Slot"), Define.Define.PriestStone);
	}

	/// <summary>
	/// Each time the window opens, the job panels are redrawn from current WorldData, so stone
	/// counts or jobs changed elsewhere show up.
	/// </summary>
	public override void OpenWindow ()
	{
		base.OpenWindow ();
		UpdateJobInfoUI ();
	}
	/// <summary>
	/// Looks up the item by its XML index and shows it in the slot. The count label is turned off
	/// so the quantity of 1 passed to setSlotData is not displayed and only the icon shows.
	/// </summary>
	private void SetSoulStoneIcon(Transform slot, int stoneXmlIndex)
	{
		ItemData data = XMLSingleton.Instance.FindItemList (stoneXmlIndex);
		slot.GetComponent<EventSlot> ().setSlotData (data, 1, 0, 0.4f);
		slot.GetComponent<EventSlot> ().SetActiveCountLabel (false);
	}
	/// <summary>
	/// Redraws every job panel from the player's job data. For each panel it picks one of four
	/// cases: not owned (create), enhancing below 5, at 5 below grade 6 (evolve), or grade 6
	/// enhancing from 5 to 10. The chosen case sets texts, icons and the button's
	/// CharacterInfoData, which later drives the popup and the server request. The same data then
	/// decides each hint icon.
	/// </summary>
	public void UpdateJobInfoUI()
	{
		Dictionary<JobClass, CharJobData> jobDataList = WorldData.Instance.m_playerData.m_charData.GetJobDataList ();
		int haveJobCount = WorldData.Instance.m_playerData.m_charData.GetHaveJobCount ();
		GameDebug.Log ("InvenCount = " + haveJobCount);
		// Without panels there is nothing to draw, so the method stops before touching the labels
		// or the lobby update at the end.
		if( Grid == null ) {
			GameDebug.Log ("Grid is null");
			return;
		}
		
		Ss_Warr.text = string.Empty;
		Ss_Hunter.text = string.Empty;
		Ss_Mage.text = string.Empty;
		Ss_SoulWarr.text = string.Empty;
		Ss_Scout.text = string.Empty;
		Ss_Priest.text = string.Empty;
		
		// Counts come from PlayerData per JobClass and are shown as plain integers.
		Ss_Warr.text = WorldData.Instance.m_playerData.GetSoulStoneCount (JobClass.Warr).ToString ();
		Ss_Hunter.text = WorldData.Instance.m_playerData.GetSoulStoneCount (JobClass.Hunt).ToString ();
		Ss_Mage.text = WorldData.Instance.m_playerData.GetSoulStoneCount (JobClass.Mage).ToString ();
		Ss_SoulWarr.text = WorldData.Instance.m_playerData.GetSoulStoneCount (JobClass.SoulNight).ToString ();
		Ss_Scout.text = WorldData.Instance.m_playerData.GetSoulStoneCount (JobClass.Scout).ToString ();
		Ss_Priest .text = WorldData.Instance.m_playerData.GetSoulStoneCount (JobClass.Priest).ToString ();
		
		foreach ( GameObject go in Grid ) {
			
			// The panel's _JobIndex is used both as a JobClass here and as a plain int below, for
			// SetCharacterName, _jobclass and the XML lookups.
			JobClass TempJobClass = (JobClass)go.GetComponent<JobIndexData>()._JobIndex;
			
			CharJobData charJobData = WorldData.Instance.m_playerData.m_charData.GetJobData(TempJobClass);
			JobClass ActiveJob = WorldData.Instance.m_playerData.m_charData.ACTIVEJOBINDEX;
			
			// The Ing sprite marks each panel's state: in use for the active job, switchable for
			// other owned jobs, or empty for jobs not owned.
			UISprite UseIcon = go.transform.FindChild("Ing").GetComponent<UISprite>();
			
			if ( charJobData.isHaved ) {
				
				// Any loaded language other than Korean gets the _en sprite variants, which carry
				// English text.
				if (LanguageManager.Instance.LoadedLanguage != Define.Define.LANG_KO) {
					UseIcon.spriteName = charJobData.JobIndex.Equals((int)ActiveJob) ? "char_use_en" : "char_change_en";
				} else {
					UseIcon.spriteName = charJobData.JobIndex.Equals((int)ActiveJob) ? "char_use" : "char_change";
				}

				// Enhancement 0 to 4 at any grade offers an enhance step. Example: grade 3 at +2
				// costs 12 stones in SetStrengthenCharacterSoulStoneAmount, so the label reads "X
				// 12".
				if(charJobData.Strengthen < 5) {

					go.GetComponent<JobIndexData>()._JobGrade = charJobData.Grade;
					go.transform.FindChild("Name").GetComponent<UILabel>().text = SetCharacterName(go.GetComponent<JobIndexData>()._JobIndex);

					// Enhancement 0 shows no suffix; 1 to 4 show as "+1" to "+4".
					if (charJobData.Strengthen == 0 ) {
						go.transform.FindChild("Str").GetComponent<UILabel>().text = string.Empty;
					} else {
						go.transform.FindChild("Str").GetComponent<UILabel>().text = "+" + charJobData.Strengthen;
					}

					go.transform.FindChild("charname_Box/Img").GetComponent<UISprite>().color = Color.white;
					// The button carries everything RequestCharacterPopup and the coroutines need:
					// action type, job class, grade, enhancement level and level.
					go.transform.FindChild("Btn_Evolution").GetComponent<CharacterInfoData>()._Info._type = (int)CharType.STRENGHTEN;
					go.transform.FindChild("Btn_Evolution").GetComponent<CharacterInfoData>()._Info._jobclass = go.GetComponent<JobIndexData>()._JobIndex;
					go.transform.FindChild("Btn_Evolution").GetComponent<CharacterInfoData>()._Info._jobvalue = charJobData.Grade;
					go.transform.FindChild("Btn_Evolution").GetComponent<CharacterInfoData>()._Info._jobstr = charJobData.Strengthen;
					go.transform.FindChild ("Btn_Evolution").GetComponent<CharacterInfoData>()._Info._joblevel = charJobData.Level;
					// Rank sprite follows the grade, and MakePixelPerfect resizes the sprite to
					// the new image's native size.
					go.transform.FindChild ("Rank").GetComponent<UISprite>().spriteName = UIManager.CreatureRank(charJobData.Grade);
					go.transform.FindChild ("Rank").GetComponent<UISprite>().MakePixelPerfect();

					// 	자기자신 직업의 영혼석을 체크 ?!

					ItemData data = XMLSingleton.Instance.FindItemList (UIManager.CharacterVocSoulStone(charJobData.JobIndex));
					go.transform.FindChild("Btn_Evolution/ItemInfo/Slot").GetComponent<EventSlot>().setSlotData(data, 1, 0, 0.5f);
					go.transform.FindChild("Btn_Evolution/ItemInfo/Slot").GetComponent<EventSlot>().SetActiveCountLabel(false);
					// Cost uses the current grade and enhancement, so it is the price of going
					// from +N to +N+1.
					go.transform.FindChild("Btn_Evolution/Txt_NeedAmount").GetComponent<UILabel>().text = string.Format("X {0}", SetStrengthenCharacterSoulStoneAmount(charJobData.Grade, charJobData.Strengthen));
					go.transform.FindChild("Btn_Evolution/Txt_Title").GetComponent<UILabel>().text = LanguageManager.Instance.GetTextValue("code.8");

				} else if(charJobData.Strengthen == 5 && charJobData.Grade != 6) {
					
					// This case is reached only at enhancement 5 below grade 6. The button
					// switches to evolution, and _jobstr is sent as 0 because a successful
					// evolution resets enhancement in JobEvolutionAPI. The cost is
					// (grade+1)*(grade+2), so grade 2 needs 3*4 = 12 stones.
					go.GetComponent<JobIndexData>()._JobGrade = charJobData.Grade;
					go.transform.FindChild("Name").GetComponent<UILabel>().text = SetCharacterName(go.GetComponent<JobIndexData>()._JobIndex);

					if (charJobData.Strengthen == 0 ) {
						go.transform.FindChild("Str").GetComponent<UILabel>().text = string.Empty;
					} else {
						go.transform.FindChild("Str").GetComponent<UILabel>().text = "+" + charJobData.Strengthen;
					}

					go.transform.FindChild("charname_Box/Img").GetComponent<UISprite>().color = Color.white;
					go.transform.FindChild("Btn_Evolution").GetComponent<CharacterInfoData>()._Info._type = (int)CharType.EVOLUTION;
					go.transform.FindChild("Btn_Evolution").GetComponent<CharacterInfoData>()._Info._jobclass = go.GetComponent<JobIndexData>()._JobIndex;
					go.transform.FindChild("Btn_Evolution").GetComponent<CharacterInfoData>()._Info._jobvalue = charJobData.Grade;
					go.transform.FindChild("Btn_Evolution").GetComponent<CharacterInfoData>()._Info._jobstr = 0;
					go.transform.FindChild ("Btn_Evolution").GetComponent<CharacterInfoData>()._Info._joblevel = charJobData.Level;
					go.transform.FindChild ("Rank").GetComponent<UISprite>().spriteName = UIManager.CreatureRank(charJobData.Grade);
					go.transform.FindChild ("Rank").GetComponent<UISprite>().MakePixelPerfect();

					ItemData data = XMLSingleton.Instance.FindItemList (UIManager.CharacterVocSoulStone(charJobData.JobIndex));
					go.transform.FindChild("Btn_Evolution/ItemInfo/Slot").GetComponent<EventSlot>().setSlotData(data, 1, 0, 0.5f);
					go.transform.FindChild("Btn_Evolution/ItemInfo/Slot").GetComponent<EventSlot>().SetActiveCountLabel(false);
					go.transform.FindChild("Btn_Evolution/Txt_NeedAmount").GetComponent<UILabel>().text = string.Format("X {0}", SetCharacterSoulStoneAmount(charJobData.Grade));
					go.transform.FindChild("Btn_Evolution/Txt_Title").GetComponent<UILabel>().text = LanguageManager.Instance.GetTextValue("code.7");
					
				} else if(charJobData.Strengthen >= 5 && charJobData.Strengthen < 11 && charJobData.Grade == 6) {

					if(charJobData.Grade != 6) {
						Debug.LogError("7성 직업이 아니다.");
						break;
					}

					// Grade 6 jobs keep enhancing past 5, up to 10. Grade 6 below +5 is handled by
					// the first case, and both use the grade 6 row of the cost table, so grade 6
					// at +7 costs 276 stones.
					go.GetComponent<JobIndexData>()._JobGrade = charJobData.Grade;
					go.transform.FindChild("Name").GetComponent<UILabel>().text = SetCharacterName(go.GetComponent<JobIndexData>()._JobIndex);

					if (charJobData.Strengthen == 0 ) {
						go.transform.FindChild("Str").GetComponent<UILabel>().text = string.Empty;
					} else {
						go.transform.FindChild("Str").GetComponent<UILabel>().text = "+" + charJobData.Strengthen;
					}
					
					go.transform.FindChild("charname_Box/Img").GetComponent<UISprite>().color = Color.white;
					go.transform.FindChild("Btn_Evolution").GetComponent<CharacterInfoData>()._Info._type = (int)CharType.STRENGHTEN;
					go.transform.FindChild("Btn_Evolution").GetComponent<CharacterInfoData>()._Info._jobclass = go.GetComponent<JobIndexData>()._JobIndex;
					go.transform.FindChild("Btn_Evolution").GetComponent<CharacterInfoData>()._Info._jobvalue = charJobData.Grade;
					go.transform.FindChild ("Btn_Evolution").GetComponent<CharacterInfoData>()._Info._jobstr = charJobData.Strengthen;
					go.transform.FindChild ("Btn_Evolution").GetComponent<CharacterInfoData>()._Info._joblevel = charJobData.Level;
					go.transform.FindChild ("Rank").GetComponent<UISprite>().spriteName = UIManager.CreatureRank(charJobData.Grade);
					go.transform.FindChild ("Rank").GetComponent<UISprite>().MakePixelPerfect();

					// 	자기자신 직업의 영혼석을 체크 ?!
					ItemData data = XMLSingleton.Instance.FindItemList (UIManager.CharacterVocSoulStone(charJobData.JobIndex));
					go.transform.FindChild("Btn_Evolution/ItemInfo/Slot").GetComponent<EventSlot>().setSlotData(data, 1, 0, 0.5f);
					go.transform.FindChild("Btn_Evolution/ItemInfo/Slot").GetComponent<EventSlot>().SetActiveCountLabel(false);

					// At +10 the cost table has no entry (the grade 6 row ends at 9), so the label
					// shows MAX instead of a number.
					if( charJobData.Strengthen == 10) {

						go.transform.FindChild("Btn_Evolution/Txt_NeedAmount").GetComponent<UILabel>().text = "MAX";

					} else {

						go.transform.FindChild("Btn_Evolution/Txt_NeedAmount").GetComponent<UILabel>().text = string.Format("X {0}", SetStrengthenCharacterSoulStoneAmount(charJobData.Grade, charJobData.Strengthen));
					}
					
					go.transform.FindChild("Btn_Evolution/Txt_Title").GetComponent<UILabel>().text = LanguageManager.Instance.GetTextValue("code.148");

				} else {
					// Any other combination, such as enhancement above 5 below grade 6 or above 10
					// at grade 6, only logs. The panel keeps whatever texts and button data it had
					// from the previous refresh.
					GameDebug.Log ("캐릭터 컨텐츠 종료.");
					Debug.LogError (string.Format("{0}강 이상은 강화가 되지않습니다.", charJobData.Strengthen));
				}

				
			} else {

				// Jobs not owned get grade 0, a greyed name box, a create button and starting
				// level 1. The name comes from the XML job entry at grade 0, not from
				// SetCharacterName.
				UseIcon.spriteName = "char_empty";

				go.GetComponent<JobIndexData>()._JobGrade = 0;
				go.transform.FindChild("charname_Box/Img").GetComponent<UISprite>().color = Color.gray;
				
				go.transform.FindChild("Btn_Evolution").GetComponent<CharacterInfoData>()._Info._type = (int)CharType.CREATE;
				go.transform.FindChild("Btn_Evolution").GetComponent<CharacterInfoData>()._Info._jobclass = go.GetComponent<JobIndexData>()._JobIndex;
				go.transform.FindChild("Btn_Evolution").GetComponent<CharacterInfoData>()._Info._jobvalue = 0;
				go.transform.FindChild("Btn_Evolution").GetComponent<CharacterInfoData>()._Info._jobstr = 0;
				go.transform.FindChild ("Btn_Evolution").GetComponent<CharacterInfoData>()._Info._joblevel = 1;

				go.transform.FindChild("Name").GetComponent<UILabel>().text = XMLSingleton.Instance.FindJobData(go.GetComponent<JobIndexData>()._JobIndex, 0).name;
				go.transform.FindChild("Str").GetComponent<UILabel>().text = string.Empty;
				go.transform.FindChild ("Rank").GetComponent<UISprite>().spriteName = "Rank01";
				go.transform.FindChild ("Rank").GetComponent<UISprite>().MakePixelPerfect();

				// 	자기자신 직업의 영혼석을 체크 ?!
				ItemData data = XMLSingleton.Instance.FindItemList (UIManager.CharacterVocSoulStone(charJobData.JobIndex));
				
				go.transform.FindChild("Btn_Evolution/ItemInfo/Slot").GetComponent<EventSlot>().setSlotData(data, 1, 0, 0.5f);
				go.transform.FindChild("Btn_Evolution/ItemInfo/Slot").GetComponent<EventSlot>().SetActiveCountLabel(false);
				// Create cost grows with the number of jobs already owned: (owned-1)*30+10. With 1
				// job owned it is 10; with 3 owned it is 70. RequestCharacterPopup uses the same
				// formula.
				go.transform.FindChild("Btn_Evolution/Txt_NeedAmount").GetComponent<UILabel>().text = "X " + ((haveJobCount-1)*30+10);
				go.transform.FindChild("Btn_Evolution/Txt_Title").GetComponent<UILabel>().text = LanguageManager.Instance.GetTextValue("code.172");
				
			}
			
			// Reads back the values just written to the button so the hint icon always matches
			// what a click on it would request.
			CharacterInfoData info = go.transform.FindChild("Btn_Evolution").GetComponent<CharacterInfoData>();
			CharacterNaviCheck(go, info._Info._type, info._Info._jobclass, info._Info._jobvalue, info._Info._jobstr, info._Info._joblevel);
		}
		// After all panels are redrawn, the lobby character display is refreshed to match.
		EventMainUI.em.m_lobbyCharManager.UpdataCharacter ();
	}
	/// <summary>
	/// Shows or hides the Btn_Evolution/IC_Navi hint icon from the player's stone count for jobVoc.
	/// The create case changes nothing, so the icon keeps its previous state.
	/// </summary>
	private void CharacterNaviCheck(GameObject obj, int type, int jobVoc, int jobGrade, int jobStr, int jobLevel)
	{
		int charSoulStoneAmount = WorldData.Instance.m_playerData.GetSoulStoneCount (jobVoc);

		switch (type) {
		case 1: // 생성
			break;
		case 2: // 진화
			// Evolution needs both enough stones and a level exactly equal to
			// UIManager.ValueOfLevel(jobGrade).
			if(charSoulStoneAmount >= SetCharacterSoulStoneAmount(jobGrade) && jobLevel == UIManager.ValueOfLevel(jobGrade)) {
				obj.transform.FindChild("Btn_Evolution/IC_Navi").gameObject.SetActive(true);
			} else {
				obj.transform.FindChild("Btn_Evolution/IC_Navi").gameObject.SetActive(false);
			}			
			break;
		case 3: // 강화
			// Enhancement needs enough stones and is never hinted at +10. At +10 this is the only
			// guard, because the cost lookup returns 0 there.
			if(charSoulStoneAmount >= SetStrengthenCharacterSoulStoneAmount(jobGrade, jobStr) && jobStr != 10) {
				obj.transform.FindChild("Btn_Evolution/IC_Navi").gameObject.SetActive(true);
			} else {
				obj.transform.FindChild("Btn_Evolution/IC_Navi").gameObject.SetActive(false);
			}			
			break;
		}
	}
	/// <summary>
	/// obj is a child of the button, so CharacterInfoData is read from its parent. Storing it in
	/// Info is what lets the coroutines started from the popup know which job to act on.
	/// </summary>
	private void showPopup(GameObject obj)
	{
		Info = obj.transform.parent.GetComponent<CharacterInfoData>()._Info;
		RequestCharacterPopup(Info._type, Info._jobclass, Info._jobvalue, Info._jobstr);
	}
	/// <summary>
	/// Builds the confirmation text for a create, evolve or enhance action and opens a two-button
	/// MsgBox. A type other than 1 to 3 leaves every string empty.
	/// </summary>
	private void RequestCharacterPopup(int type, int jobClass, int jobValue, int jobStr = 0)
	{
		string description = string.Empty;
		string typeName = string.Empty;
		string netUrl = string.Empty;
		string LogMsgKeyCode = string.Empty;
		
		// Owned-job count feeds the create cost formula, kept identical to the one shown on the
		// panel.
		int currHaveCharCount = WorldData.Instance.m_playerData.m_charData.GetHaveJobCount ();
		
		switch( type ) {
		case 1:
			typeName = LanguageManager.Instance.GetTextValue("code.172");	// 생성
			netUrl = "JobCreateAPI";
			LogMsgKeyCode = LanguageManager.Instance.GetTextValue("code.178");	// 캐릭터생성_클릭
			break;
		case 2:
			typeName = LanguageManager.Instance.GetTextValue("code.7");		// 진화
			netUrl = "JobEvolutionAPI";
			LogMsgKeyCode = LanguageManager.Instance.GetTextValue("code.179");	// 캐릭터속성진화_클릭
			break;
		case 3:
			typeName = LanguageManager.Instance.GetTextValue("code.8");		// 강화
			netUrl = "JobStrengthenAPI";
			LogMsgKeyCode = LanguageManager.Instance.GetTextValue("code.180");	// 캐릭터강화_클릭
			break;
		}
		
		if (type == 1) {
			// Arguments fill the localized template in order: stone name, amount and action name.
			description = string.Format (LanguageManager.Instance.GetTextValue("code.182"), SetCharacterSoulStone (jobClass).SoulStoneName, (currHaveCharCount-1) * 30+10, typeName);
		} else if (type == 2) {
			description = string.Format (LanguageManager.Instance.GetTextValue("code.183"), SetCharacterSoulStone (jobClass).SoulStoneName, SetCharacterSoulStoneAmount (jobValue), typeName);
		} else if (type == 3) {
			// At +10 there is nothing left to buy, so a notice is shown and no request is offered.
			if( jobStr == 10 ) {
				description = LanguageManager.Instance.GetTextValue ("code.313");
				MsgBox.show(description, "null");
				return;
			}
			description = string.Format (LanguageManager.Instance.GetTextValue("code.183"), SetCharacterSoulStone (jobClass).SoulStoneName, SetStrengthenCharacterSoulStoneAmount (jobValue, jobStr), typeName);
		}
		
		
		// netUrl is one of this class's coroutine names. It is handed to MsgBox with this
		// GameObject, and the confirm button starts the request through it. LogMsgKeyCode is
		// passed on for the click log.
		MsgBox.show (description, BtnType.TwoBTN, typeName, this.gameObject, netUrl, MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, LogMsgKeyCode);
	}
	/// <summary>
	/// obj is the job panel itself, carrying JobIndexData. The new job is looked up in XML by index
	/// and grade, and the current job comes from its own XML data for comparison.
	/// </summary>
	private void showChangePopup(GameObject obj)
	{
		ChangeCharacterIndex = obj.GetComponent<JobIndexData>()._JobIndex;
		ChangeCharacterGrade = obj.GetComponent<JobIndexData>()._JobGrade;
		CharJobData charJobData = WorldData.Instance.m_playerData.m_charData.GetCurJobData();
		
		JobData jobData_new = XMLSingleton.Instance.FindJobData (ChangeCharacterIndex, ChangeCharacterGrade);
		JobData jobData_last = charJobData.GetXmlData ();
		
		RequestCharacterChangePopup (jobData_last.name, jobData_new.name);
	}
	
	/// <summary>
	/// Names, not indices, decide whether the pick is the current job. An equal name shows a notice
	/// only; otherwise the popup offers JobChangeAPI.
	/// </summary>
	private void RequestCharacterChangePopup(string beforeName, string afterName)
	{
		string description = string.Empty;
		
		if (beforeName == afterName) {
			
			description = LanguageManager.Instance.GetTextValue ("code.184");
			MsgBox.show (description, "null");
			
		} else {
			
			description = string.Format (LanguageManager.Instance.GetTextValue("code.185"), beforeName, afterName);
			
			MsgBox.show (description, BtnType.TwoBTN, LanguageManager.Instance.GetTextValue("code.186"), this.gameObject, "JobChangeAPI", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, LanguageManager.Instance.GetTextValue("code.181"));
		}
	}
	
	/// <summary>
	/// Maps job class 1 to 6 to its localized stone name and icon name. Any other value returns a
	/// struct with both fields null.
	/// </summary>
	private SoulStone SetCharacterSoulStone(int jobclass)
	{
		SoulStone ss = new SoulStone ();
		
		switch (jobclass) {
		case 1:
			ss.SoulStoneName = LanguageManager.Instance.GetTextValue ("code.187");
			ss.SoulStoneImage = "IC_IT_WARRIORSTON";
			break;
		case 2:
			ss.SoulStoneName = LanguageManager.Instance.GetTextValue ("code.188");
			ss.SoulStoneImage = "IC_IT_HUNTERSTON";
			break;
		case 3:
			ss.SoulStoneName = LanguageManager.Instance.GetTextValue ("code.189");
			ss.SoulStoneImage = "IC_IT_MAGICIANSTON";
			break;
		case 4:
			ss.SoulStoneName = LanguageManager.Instance.GetTextValue ("code.190");
			ss.SoulStoneImage = "IC_IT_BARBARIANSTON";
			break;
		case 5:
			ss.SoulStoneName = LanguageManager.Instance.GetTextValue ("code.191");
			ss.SoulStoneImage = "IC_IT_SCOUTSTON";
			break;
		case 6:
			ss.SoulStoneName = LanguageManager.Instance.GetTextValue ("code.192");
			ss.SoulStoneImage = "IC_IT_RRIESTSTON";
			break;
		}
		
		return ss;
	}
	/// <summary>
	/// Localized job name for classes 1 to 6; any other value gives an empty string.
	/// </summary>
	private string SetCharacterName(int jobclass)
	{
		string Name = string.Empty;
		
		switch (jobclass) {
		case 1:
			Name = LanguageManager.Instance.GetTextValue ("code.193");
			break;
		case 2:
			Name = LanguageManager.Instance.GetTextValue("code.194");
			break;
		case 3:
			Name = LanguageManager.Instance.GetTextValue("code.195");
			break;
		case 4:
			Name = LanguageManager.Instance.GetTextValue("code.196");
			break;
		case 5:
			Name = LanguageManager.Instance.GetTextValue("code.197");
			break;
		case 6:
			Name = LanguageManager.Instance.GetTextValue("code.198");
			break;
			
		}
		
		return Name;
	}
	/// <summary>
	/// Evolution cost is (grade+1)*(grade+2): grade 0 needs 2, grade 3 needs 20, grade 5 needs 42.
	/// Above grade 5 it returns 9999, a number no evolution check is meant to pass.
	/// </summary>
	public int SetCharacterSoulStoneAmount(int jobValue)
	{
		if(jobValue > 5) {
			return 9999;
		}
		
		int amount = 0;
		int jobValPlusOne = jobValue + 1;
		int jobValPlusTwo = jobValue + 2;
		amount  = (jobValue + 1) * (jobValue + 2);
		GameDebug.Log ("승급에 필요한 영혼석 갯수는 .......... " + amount);
		return amount;
	}
	/// <summary>
	/// Table of enhancement costs by grade and current enhancement. Grades 0 to 5 cover +0 to +4;
	/// grade 6 covers +0 to +9, rising by 31 each step from 59. Any combination outside the table
	/// returns 0, and for grades 0 to 5 it also logs an error. Example: grade 4 at +2 returns 42.
	/// </summary>
	public int SetStrengthenCharacterSoulStoneAmount(int jobValue, int jobStr)
	{
		int amount = 0;
		switch (jobValue) {
		case 0:
			if(jobStr == 0) {
				amount = 1;
			} else if( jobStr == 1) {
				amount = 2;	
			} else if( jobStr == 2) {
				amount = 3;
			} else if( jobStr == 3) {
				amount = 4;
			} else if( jobStr == 4) {
				amount = 5;
			} else {
				Debug.LogError("더이상강화불가능상태");
			}
			
			break;
		case 1:
			if(jobStr == 0) {
				amount = 3;
			} else if( jobStr == 1) {
				amount = 4;	
			} else if( jobStr == 2) {
				amount = 5;
			} else if( jobStr == 3) {
				amount = 6;
			} else if( jobStr == 4) {
				amount = 7;
			} else {
				Debug.LogError("더이상강화불가능상태");
			}
			break;	
		case 2:
			if(jobStr == 0) {
				amount = 5;
			} else if( jobStr == 1) {
				amount = 6;	
			} else if( jobStr == 2) {
				amount = 7;
			} else if( jobStr == 3) {
				amount = 8;
			} else if( jobStr == 4) {
				amount = 9;
			} else {
				Debug.LogError("더이상강화불가능상태");
			}
			break;			
		case 3:
			if(jobStr == 0) {
				amount = 10;
			} else if( jobStr == 1) {
				amount = 11;	
			} else if( jobStr == 2) {
				amount = 12;
			} else if( jobStr == 3) {
				amount = 13;
			} else if( jobStr == 4) {
				amount = 14;
			} else {
				Debug.LogError("더이상강화불가능상태");
			}
			break;			
		case 4:
			if(jobStr == 0) {
				amount = 20;
			} else if( jobStr == 1) {
				amount = 31;	
			} else if( jobStr == 2) {
				amount = 42;
			} else if( jobStr == 3) {
				amount = 53;
			} else if( jobStr == 4) {
				amount = 64;
			} else {
				Debug.LogError("더이상강화불가능상태");
			}
			break;	
		case 5:
			if(jobStr == 0) {
				amount = 39;
			} else if( jobStr == 1) {
				amount = 50;	
			} else if( jobStr == 2) {
				amount = 61;
			} else if( jobStr == 3) {
				amount = 72;
			} else if( jobStr == 4) {
				amount = 83;
			} else {
				Debug.LogError("더이상강화불가능상태");
			}
			break;	
		case 6:
			if(jobStr == 0) {
				amount = 59;
			} else if( jobStr == 1) {
				amount = 90;	
			} else if( jobStr == 2) {
				amount = 121;
			} else if( jobStr == 3) {
				amount = 152;
			} else if( jobStr == 4) {
				amount = 183;
			} else if( jobStr == 5) {
				amount = 214;
			} else if( jobStr == 6) {
				amount = 245;
			} else if( jobStr == 7) {
				amount = 276;
			} else if( jobStr == 8) {
				amount = 307;
			} else if( jobStr == 9) {
				amount = 338;
			}
			break;	
		}
		
		return amount;
	}
	/// <summary>
	/// Creation request started from the create popup. It sends Info._jobclass and, on code 100,
	/// builds the new job's local data from the response before redrawing.
	/// </summary>
	IEnumerator JobCreateAPI()
	{
		if (!Caching.ready)
			yield return null;
		
		WWWForm form = new WWWForm ();
		// The server receives the raw job class, not an XML table index.
		form.AddField ("job_kind", Info._jobclass);
		ResponseData r = new ResponseData();
		yield return StartCoroutine( Singleton<NetworkConnect>.Instance.nExecute(netURL.JOB_JOBCREATE, r, form, false));
		SimpleJSON.JSONNode node = r.node;
		int err = r.responseCode;
		
		
		if (r.isOK) {
			if (err == 100) {
				int jobIndex = Info._jobclass;
				// The new job is made current first so that GetCurJobData returns the entry being
				// filled in.
				WorldData.Instance.m_playerData.m_charData.SetCurChar ((JobClass)jobIndex);
				CharJobData jobData = WorldData.Instance.m_playerData.m_charData.GetCurJobData ();
				jobData.TableIndex = node ["job_index"].AsInt;
				jobData.JobIndex = jobIndex;
				jobData.Grade = node ["job_info"] ["Job_value"].AsInt;
				jobData.Strengthen = 0;
				jobData.Level = 1;
				jobData.EXP = 0;
				// A new job starts with empty weapon, armor and gem slots and all three skills at
				// enhancement 0, whatever the entry held before.
				jobData.ClearItemDBIndex (WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON);
				jobData.ClearItemDBIndex (WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR);
				jobData.ClearItemDBIndex (WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM);
				jobData.GetSkill (WORLD_DEFINE.SKILL_TYPE.SKILL1).Strengthen = 0;
				jobData.GetSkill (WORLD_DEFINE.SKILL_TYPE.SKILL2).Strengthen = 0;
				jobData.GetSkill (WORLD_DEFINE.SKILL_TYPE.PASSIVE).Strengthen = 0;
				jobData.isHaved = true;
				jobData.SetTableIndex ();
				
				PlayerData playerData = WorldData.Instance.m_playerData;
				// Stone totals for all six jobs are taken from the server response instead of
				// subtracting the cost locally. The same block appears in the evolve and enhance
				// handlers.
				playerData.SetSoulStoneCount (Define.JobClass.Warr, node ["soulstone_info"] [0] ["5201Amount"].AsInt);
				playerData.SetSoulStoneCount (Define.JobClass.Hunt, node ["soulstone_info"] [0] ["5202Amount"].AsInt);
				playerData.SetSoulStoneCount (Define.JobClass.Mage, node ["soulstone_info"] [0] ["5203Amount"].AsInt);
				playerData.SetSoulStoneCount (Define.JobClass.SoulNight, node ["soulstone_info"] [0] ["5204Amount"].AsInt);
				playerData.SetSoulStoneCount (Define.JobClass.Scout, node ["soulstone_info"] [0] ["5205Amount"].AsInt);
				playerData.SetSoulStoneCount (Define.JobClass.Priest, node ["soulstone_info"] [0] ["5206Amount"].AsInt);			

				// Closes the confirmation popup before redrawing so the updated panels are
				// visible.
				MsgBox.closePopup ();
				UpdateJobInfoUI ();
			} else {
				showError (r.responseCode, r.url);
				yield break;
			}
		}
	}
	/// <summary>
	/// Switches the active job to the one stored by showChangePopup. On code 100 it rebuilds that
	/// job's data from the first element of the response.
	/// </summary>
	IEnumerator JobChangeAPI()
	{		
		if (!Caching.ready)
			yield return null;
		
		WWWForm form = new WWWForm ();
		// Sends the XML table index for the chosen job and grade, found again from the stored
		// fields.
		form.AddField ("job_index", XMLSingleton.Instance.FindJobData (ChangeCharacterIndex, ChangeCharacterGrade).index);
		
		ResponseData r = new ResponseData();
		yield return StartCoroutine( Singleton<NetworkConnect>.Instance.nExecute(netURL.JOB_JOBCHANGE, r, form, false));
		SimpleJSON.JSONNode node = r.node;
		int err = r.responseCode;
		
		
		if (r.isOK) {
			if (err == 100) {
				
				// The server's job class decides which local entry becomes current and is
				// overwritten.
				int jobIndex = node [0] ["Job_voc"].AsInt;
				WorldData.Instance.m_playerData.m_charData.SetCurChar ((JobClass)jobIndex);
				CharJobData jobData = WorldData.Instance.m_playerData.m_charData.GetCurJobData ();
				jobData.JobIndex = node [0] ["Job_voc"].AsInt;
				jobData.Grade = node [0] ["Job_value"].AsInt;
				jobData.Level = node [0] ["JobLevel"].AsShort;
				jobData.EXP = node [0] ["JobExp"].AsInt;
				
				int w = node [0] ["slot_weapon1"].AsInt;
				int a = node [0] ["slot_armor1"].AsInt;
				int g = node [0] ["slot_ability1"].AsInt;
				
				// Equipment slot indices from the response are recorded per equip type.
				jobData.AddItemDBIndex (WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON, node [0] ["slot_weapon1"].AsInt);
				jobData.AddItemDBIndex (WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR, node [0] ["slot_armor1"].AsInt);
				jobData.AddItemDBIndex (WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM, node [0] ["slot_ability1"].AsInt);
				jobData.GetSkill (WORLD_DEFINE.SKILL_TYPE.SKILL1).Strengthen = node [0] ["skill1_strengthen"].AsByte;
				jobData.GetSkill (WORLD_DEFINE.SKILL_TYPE.SKILL2).Strengthen = node [0] ["skill2_strengthen"].AsByte;
				jobData.GetSkill (WORLD_DEFINE.SKILL_TYPE.PASSIVE).Strengthen = node [0] ["passive_strengthen"].AsByte;
				jobData.isHaved = true;
				jobData.SetTableIndex ();
				
				MsgBox.closePopup ();
				UpdateJobInfoUI ();
				
			} else {
				showError (r.responseCode, r.url);
				yield break;
			}
		}
	}
	/// <summary>
	/// Evolution request. Before any network call it checks two local conditions and stops with a
	/// message if either fails.
	/// </summary>
	IEnumerator JobEvolutionAPI()
	{
		PlayerData playerData = WorldData.Instance.m_playerData;
		CharJobData jobData = playerData.m_charData.GetJobData ((JobClass)Info._jobclass);
		
		// The job must be at its max level first; this mirrors the level condition in
		// CharacterNaviCheck.
		if (jobData.Level < jobData.MaxLevel) {
			MsgBox.show (LanguageManager.Instance.GetTextValue("code.246"), "null");
			yield break;
		}
		// If CheckCharSkillReset fails, the player is offered MoveToSkillStrengthenUI instead, and
		// no request is sent.
		if( !playerData.CheckCharSkillReset((JobClass)Info._jobclass)) {
			string msg 		= LanguageManager.Instance.GetTextValue("code.584");
			string title 	= LanguageManager.Instance.GetTextValue("code.272");
			MsgBox.show(msg, BtnType.TwoBTN, title, this.gameObject, "MoveToSkillStrengthenUI", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, "null");
			yield break;
		}
		
		
		
		if (!Caching.ready)
			yield return null;
		
		WWWForm form = new WWWForm ();
		// Sends the job class itself under job_index.
		form.AddField ("job_index", Info._jobclass);			
		
		ResponseData r = new ResponseData();
		yield return StartCoroutine( Singleton<NetworkConnect>.Instance.nExecute(netURL.JOB_VALUESTRENGTHEN, r, form, false));
		SimpleJSON.JSONNode node = r.node;
		int err = r.responseCode;
		
		
		if (r.isOK) {
			if (err == 100) {
				// The job class reported by the server, not Info, picks the entry that receives
				// the new grade. Enhancement goes back to 0, which moves the panel back into the
				// enhance case.
				int jobIdex = node ["value_info"] ["Job_voc"].AsInt;
				jobData = playerData.m_charData.GetJobData (jobIdex);
				jobData.Grade = node ["value_info"] ["Job_value"].AsInt;
				jobData.JobIndex = jobIdex;
				jobData.Strengthen = 0;
				
				jobData.SetTableIndex ();
				
				playerData.SetSoulStoneCount (Define.JobClass.Warr, node ["soulstone_info"] [0] ["5201Amount"].AsInt);
				playerData.SetSoulStoneCount (Define.JobClass.Hunt, node ["soulstone_info"] [0] ["5202Amount"].AsInt);
				playerData.SetSoulStoneCount (Define.JobClass.Mage, node ["soulstone_info"] [0] ["5203Amount"].AsInt);
				playerData.SetSoulStoneCount (Define.JobClass.SoulNight, node ["soulstone_info"] [0] ["5204Amount"].AsInt);
				playerData.SetSoulStoneCount (Define.JobClass.Scout, node ["soulstone_info"] [0] ["5205Amount"].AsInt);
				playerData.SetSoulStoneCount (Define.JobClass.Priest, node ["soulstone_info"] [0] ["5206Amount"].AsInt);
				
				// Records the new grade with the retention tracker after a successful evolution.
				RetentionManager.retention (RetentionManager.CHARACTER_EVOLUTION, jobData.Grade.ToString());
				MsgBox.closePopup ();
				
				// Quest completion is taken from the same response node before the panels are
				// redrawn.
				EventQuest.b_nearQuest = true;
				EventQuest.instance.RegisterCompleteQuest (node, true);
				UpdateJobInfoUI ();
				
			} else if (err.Equals (-3229)) {
				
				// Code -3229 gets the same skill prompt as the local CheckCharSkillReset test
				// above.
				string msg 		= LanguageManager.Instance.GetTextValue("code.584");
				string title 	= LanguageManager.Instance.GetTextValue("code.272");
				MsgBox.show(msg, BtnType.TwoBTN, title, this.gameObject, "MoveToSkillStrengthenUI", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, "null");
				
			} else {
				showError (r.responseCode, r.url);
				yield break;
			}
		}
	}
	/// <summary>
	/// Enhancement request for the job and grade in Info. On code 100 it refreshes the stone totals
	/// from the response.
	/// </summary>
	IEnumerator JobStrengthenAPI()
	{
		if (!Caching.ready)
			yield return null;
		
		WWWForm form = new WWWForm ();
		// Sends the XML table index of the job at its current grade.
		form.AddField ("job_index", XMLSingleton.Instance.FindJobData (Info._jobclass, Info._jobvalue).index);
		
		ResponseData r = new ResponseData();
		yield return StartCoroutine( Singleton<NetworkConnect>.Instance.nExecute(netURL.JOB_STRENGTHEN, r, form, false));
		SimpleJSON.JSONNode node = r.node;
		int err = r.responseCode;
		
		
		if (r.isOK) {
			if (err == 100) {
				MsgBox.closePopup ();
				PlayerData playerData = WorldData.Instance.m_playerData;
				playerData.SetSoulStoneCount (Define.JobClass.Warr, node ["soulstone_info"] [0] ["5201Amount"].AsInt);
				playerData.SetSoulStoneCount (Define.JobClass.Hunt, node ["soulstone_info"] [0] ["5202Amount"].AsInt);
				playerData.SetSoulStoneCount (Define.JobClass.Mage, node ["soulstone_info"] [0] ["5203Amount"].AsInt);
				playerData.SetSoulStoneCount (Define.JobClass.SoulNight, node ["soulstone_info"] [0] ["5204Amount"].AsInt);
				playerData.SetSoulStoneCount (Define.JobClass.Scout, node ["soulstone_info"] [0] ["5205Amount"].AsInt);
				playerData.SetSoulStoneCount (Define.JobClass.Priest, node ["soulstone_info"] [0] ["5206Amount"].AsInt);
				
				CharJobData jobData = WorldData.Instance.m_playerData.m_charData.GetJobData (Info._jobclass);
				// The local enhancement level is raised by one rather than read from the response;
				// for example +3 becomes +4.
				jobData.Strengthen += 1;
				
				jobData.SetTableIndex ();
				
				EventQuest.instance.RegisterCompleteQuest (node, true);
				EventQuest.b_nearQuest = true;
				UpdateJobInfoUI ();
				
			} else {
				showError (r.responseCode, r.url);
				yield break;
			}
		}
	}
	/// <summary>
	/// Code 142 offers a trip to the day dungeon through showDaydungeon. Every other code goes to
	/// the generic error message with the request URL.
	/// </summary>
	void showError(int responseCode, string url)
	{
		if (responseCode == 142) {
			string description = LanguageManager.Instance.GetTextValue("code.199");
			MsgBox.show (description, BtnType.TwoBTN, LanguageManager.Instance.GetTextValue("code.63"), this.gameObject, "showDaydungeon", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, "null");
			
			
		} else {
			MsgBox.showBugMsg (url, responseCode);
		}
		

	}
	
	/// <summary>
	/// Named as the confirm callback in showError: closes the popup and opens the day dungeon
	/// window.
	/// </summary>
	void showDaydungeon() {
		MsgBox.closePopup ();
		Singleton<EventDayDungeonWindow>.Instance.onShow();
	}
	/// <summary>
	/// Returns the title of the current job's panel button for the tutorial. Only job indices 1 to
	/// 3 have a path here; any other gives null.
	/// </summary>
	public Transform findBtnForTutorial()
	{
		GameDebug.Log ("findBtnForTutorial");
		CharJobData charJobData = WorldData.Instance.m_playerData.m_charData.GetCurJobData();
		switch (charJobData.JobIndex) {
		case 1:	
			return this.transform.FindChild ("char_window/List/UIGrid/UI1_Job/Btn_Evolution/Box_Title");
		case 2:	
			return this.transform.FindChild ("char_window/List/UIGrid/UI2_Job/Btn_Evolution/Box_Title");
		case 3:
			return this.transform.FindChild ("char_window/List/UIGrid/UI3_Job/Btn_Evolution/Box_Title");
		default:
			return null;			
		}
	}
	
	/// <summary>
	/// Confirm callback for the skill-reset prompts. It opens skill enhancement for the job in Info
	/// and sets UpdateDeckModel.EquipObjType to "char" first.
	/// </summary>
	public void MoveToSkillStrengthenUI()
	{
		MsgBox.closePopup ();
		UpdateDeckModel.EquipObjType = "char";
		UIManager.UI.UI_SkillStrengthen.OpenWindow(true, Info._jobclass);
	}
	
	
	/// <summary>
	/// Pair of a soul stone's display name and icon name. SetCharacterSoulStone fills the fields
	/// directly instead of using this constructor.
	/// </summary>
	public struct SoulStone
	{
		public string SoulStoneName;
		public string SoulStoneImage;
		
		public SoulStone(string name, string image)
		{
			this.SoulStoneName 		= name;
			this.SoulStoneImage 	= image;
		}
	}
}
