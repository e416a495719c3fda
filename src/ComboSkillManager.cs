/*
 * Tracks skills used in a row, matches them against the combo table to unlock and offer a combo
 * skill, and also cycles a popup that recommends combos. Each Stack call narrows list_comboData to
 * combos whose group_N equals the new skill's link id, fills the next icon slot, and switches
 * enableComboskillable on for the buttons registered through addSlot that can continue a
 * candidate. The first step starts the 20 second slider tween. Filling every slot picks the
 * combo's skill, records the unlock and shows the use button. FinishUseSkill and OnTimeOut clear
 * this state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

public class ComboSkillManager : Singleton<ComboSkillManager> {

	//Only Use RelativeField
	public GameObject 	    panel;
	public UISprite[]		spSlot;
	public GameObject 	    block;
	public UISprite			btn;

	public GameObject	sliderGroup;
	public TweenWidth	sliderBarTween;

	public GameObject   FindEffGroup;

	public SkillData   	useSkillData;

	List<SkillData>	    list_ShowingskillData = new List<SkillData>();

	public List<SkillComboData>	list_comboData	= new List<SkillComboData>();

	List<SkillBtnPlay>	list_skillSlot = new List<SkillBtnPlay>();

	float LIMIT_SECOND = 		20f;

	private bool isIgnoreAbleCheck;

	public static bool isSkip = false;

	void Start () {
		panel.SetActive( true );
		sliderBarTween.duration = LIMIT_SECOND;
		resetUI ();		
	}
	void resetUI ()
	{
		list_ShowingskillData.Clear ();
		list_comboData.Clear ();
		for ( int i = 0; i < spSlot.Length; i++ ) {
			spSlot[i].gameObject.SetActive( false );
		}
		block.gameObject.SetActive( false );
		btn.gameObject.SetActive( false );
		sliderGroup.SetActive( false );
		sliderBarTween.ResetToBeginning();
		FindEffGroup.SetActive( false );
	}

	/// <summary>
	/// Returns false and changes nothing in these cases: isSkip is set, all slots are full, the
	/// skill is the same as the last one (compared with ==), or no candidate matches. Example with
	/// three slots: skill A (link 5) keeps the combos with group_1 5, skill B (link 7) then keeps
	/// those with group_2 7, and skill C fills the last slot.
	/// </summary>
	public bool Stack(SkillData data)
	{
		if ( isSkip ) {
			return false;
		}
		int currentStep = list_ShowingskillData.Count;
		if ( spSlot.Length == list_ShowingskillData.Count ) {
			// 뭔가 이상한 상태.
			return false;
		}

		if ( list_ShowingskillData.Count != 0 && list_ShowingskillData.LastOrDefault() == data ) {
			return false;
		}

		//1 -> 1+2 -> 1+2+3
		List<SkillComboData> tmpList = findComboData(list_ShowingskillData.Count, data.ST_LinkSkillP) ;
		if ( tmpList.Count > 0 ) {
			list_comboData = tmpList;
			list_ShowingskillData.Add(data);

			UISprite sp = this.spSlot[ list_ShowingskillData.Count - 1 ];
			sp.gameObject.SetActive(true);
			sp.spriteName = data.icon;
		}
		else {
			return false;
		}

		OnShowSkillBtnEffect( list_ShowingskillData.Count );
		if ( list_ShowingskillData.Count == 1) {


			if ( sliderGroup.activeSelf == false ) {
				sliderGroup.SetActive (true);
				sliderBarTween.ResetToBeginning();
				
				sliderBarTween.Play(true);
			}

		}
		else if ( spSlot.Length == list_ShowingskillData.Count ) {
			ResetSlot();
			// When several candidates remain, only the first one's sk_use is taken.
			useSkillData = Singleton<XMLSingleton>.Instance.FindSkillList( list_comboData[0].sk_use );
			bool isChangeList = Singleton<WorldData>.Instance.m_playerData.m_comboSkillData.AddNewUnlock( list_comboData[0].sk_use );
			if ( isChangeList ) {
				ShowFindSkill();
			}
			showBtn();

		}

		return true;
	}
	readonly string fieldName = "group_";
	/// <summary>
	/// The field is found by reflection from the step index. Index 0 reads group_1 over the whole
	/// combo table, and later steps read group_2 or group_3 over the current candidates only. The
	/// (byte) cast unboxes the value, so these fields must be declared as byte.
	/// </summary>
	List<SkillComboData> findComboData(int index, int in_ST_LinkSkillP) {
		System.Type type = typeof(SkillComboData);
		FieldInfo fieldInfo = type.GetField(fieldName + (index + 1));
		List<SkillComboData>  IterList;

		if ( index == 0 ) {
			IterList = Singleton<XMLSingleton>.Instance.SkillComboDataList	;
		}
		else {
			IterList = list_comboData;
		}
		List<SkillComboData>  returnSkillList = new List<SkillComboData>();
		int length = IterList.Count;
		for ( int i = 0; i < length; i++ ) {
			SkillComboData item = IterList[ i ];
			if ( (byte)fieldInfo.GetValue(item) == in_ST_LinkSkillP) {
				returnSkillList.Add(item);
			}
		}

		return returnSkillList;
	}

	/// <summary>
	/// Only steps 1 and 2 produce hints, taken from group_2 and group_3 of the unlocked candidates,
	/// so at step 3 every button is switched off. All buttons are cleared first, then the matching
	/// ones are switched back on.
	/// </summary>
	void OnShowSkillBtnEffect( int currentStep ) {
		ComboSkillData skillData = Singleton<WorldData>.Instance.m_playerData.m_comboSkillData;
		List<int> list = new List<int>();

		foreach ( SkillComboData item in list_comboData ) {
			if ( isIgnoreAbleCheck || skillData.isUnlock( item.index ) == true) {
				if ( currentStep == 1 ) {
					list.Add(item.group_2);
				}
				else if ( currentStep == 2 ) {
					list.Add(item.group_3);
				}

			}
		}

		if ( list.Count > 0) {
			PrintValues(list);
		}

		foreach ( SkillBtnPlay slot in list_skillSlot ) {
			slot.enableComboskillable(false);
		}
		foreach ( int data in list ) {
			foreach ( SkillBtnPlay slot in list_skillSlot ) {
				if (  slot.getSKData().ST_LinkSkillP == data ) {
					slot.enableComboskillable(true);
				}
			}
		}
	}

	void ShowFindSkill() {
		FindEffGroup.SetActive(true);
		FindEffGroup.GetComponent<Animation>().Rewind();
		FindEffGroup.GetComponent<Animation>().Play();
	}

	public void OnFinishShowFindSkill() {
		FindEffGroup.SetActive(false);
	}

	public void PrintValues(IEnumerable myArr){
		string result = string.Empty;
		foreach( object obj in myArr ){
			result += obj.ToString() + ",";
		}
	}

	/// <summary>
	/// The effect goes to the dungeon player when one exists. Otherwise it goes to the PvP player,
	/// which is also handed the combo skill.
	/// </summary>
	void showBtn(){
		block.SetActive( true );
		btn.gameObject.SetActive( true );

		sliderGroup.SetActive (false);
		sliderBarTween.ResetToBeginning();

		if (useSkillData != null) {			

			ComboSkillSlot.slot.SetData(useSkillData);
			// 우측 위 스킬 아이콘
			if (DungeonGlobal.P_CTR) {
				DungeonGlobal.P_CTR.set_effSet(Define.SKILL_TYPE.SK_COMBO, useSkillData.index);
			}
			else if (ColGlobal.b_PVP && ColGlobal.P_CTR) {
				ColGlobal.P_CTR.set_effSet(Define.SKILL_TYPE.SK_COMBO, useSkillData.index);
				ColGlobal.P_CTR.setSK_COMBO(useSkillData);					
			}
		}

	}

	public void addSlot(SkillBtnPlay slot){
		list_skillSlot.Add( slot );
	}

	/// <summary>
	/// Logs use of the combo for retention with its index, or "0" when no skill is set, then clears
	/// the UI and the chosen skill.
	/// </summary>
	public void FinishUseSkill()
	{		
		if ( useSkillData != null ) {
			RetentionManager.retention (RetentionManager.USE_COMBOSKILL, useSkillData.index.ToString ());
			if (ColGlobal.b_PVP && ColGlobal.P_CTR) {
				ColGlobal.P_CTR.removeSK_List(useSkillData.index);
			}
		}
		else {
			GameUtils.GameDebug.Log("왜 스킬이 널이 되지");
			RetentionManager.retention (RetentionManager.USE_COMBOSKILL, "0");
		}


		resetUI ();
		useSkillData = null;
	}

	/// <summary>
	/// resetUI does not touch the skill buttons, so ResetSlot is needed here to switch them off.
	/// </summary>
	public void OnTimeOut(){
		resetUI();
		ResetSlot ();
	}

	void ResetSlot(){

		foreach ( SkillBtnPlay slot in list_skillSlot ) {
			slot.enableComboskillable(false);
		}

	}

	public void BTN_ActiveDelay(){
		StartCoroutine( co_BTN_ActiveDelay() );
	}
	
	public IEnumerator co_BTN_ActiveDelay(){
		yield return new WaitForSeconds (3f);
		DungeonGlobal.BTN_ACTIVE = false;
	}

	public GameObject recomPopup;
	public UILabel lbRecom;

	List<int> showList		= new List<int>();
	Coroutine recomLoop;
	/// <summary>
	/// Any running popup loop is stopped before a new one starts, so only one loop updates the
	/// label at a time.
	/// </summary>
	public void ShowRecomPopup() {
		if(recomPopup == null) return;
		if(Global.IS_SHOW_RECOMMEND_COMBOLIST == false){
			CloseRecomPopup();
			return;
		}

		MakeList();
		if(recomLoop != null) StopCoroutine(recomLoop);
		recomLoop = StartCoroutine(loopPopup());
	}

	readonly int LOOP_MAX = 5;
	/// <summary>
	/// Combo ids are taken as 1 to the table size and looked up one by one. A combo is kept only
	/// when all three of its groups are among the deck's link ids. If the table is empty, showList
	/// keeps its previous content.
	/// </summary>
	void MakeList(){
		List<int> list = new List<int>();
		for(int i = 0; i < Singleton<XMLSingleton>.Instance.SkillComboDataList.Count; i++) {
			list.Add(i+1);
		}
		if(list == null || list.Count == 0){
			return;
		}

		List<int> A_GROUP = findMyDeckSkillData();

		List<int> list2 = new List<int>();
		int length = list.Count;
		for(int i = 0; i < length; i++) {

			int data = list[i];
			SkillComboData comboData = Singleton<XMLSingleton>.Instance.FindSkillComboData( data );
			//해당 조합스킬이 나의 덱에있는지 체크
			if(comboData != null && A_GROUP.Contains( comboData.group_1) && A_GROUP.Contains( comboData.group_2) && A_GROUP.Contains( comboData.group_3) ) {
				list2.Add(data);
			}
		}
		list = list2;

		length = list.Count;
		//셔플프링
		for(int i = 0; i < length; i++) {
			int tmp = list[i];
			int r = Random.Range(i, length);
			list[i] = list[r];
			list[r] = tmp;
		}
		
		showList = list;

	}

	/// <summary>
	/// Collects distinct link ids from both skills of every pet and of the player. Returns an empty
	/// list when there is no dungeon player.
	/// </summary>
	List<int> findMyDeckSkillData() {
		List<int> list = new List<int>();
		if(DungeonGlobal.P_CTR == null){
			return list;
		}

		foreach(GameObject pet in DungeonGlobal.Pets) {
			PETCTR p = pet.GetComponent< PETCTR >();

			if(p.SK1 != null && ! list.Contains(p.SK1.ST_LinkSkillP) ) {
				list.Add(p.SK1.ST_LinkSkillP);
			}
			if(p.SK2 != null && ! list.Contains(p.SK2.ST_LinkSkillP) ) {
			list.Add(p.SK2.ST_LinkSkillP);
			}
		}

		//본체 스킬

		if(DungeonGlobal.P_CTR.SK1_data != null && ! list.Contains(DungeonGlobal.P_CTR.SK1_data.ST_LinkSkillP) ) {
			list.Add(DungeonGlobal.P_CTR.SK1_data.ST_LinkSkillP);
		}

		if(DungeonGlobal.P_CTR.SK2_data != null && ! list.Contains(DungeonGlobal.P_CTR.SK2_data.ST_LinkSkillP) ) {
			list.Add(DungeonGlobal.P_CTR.SK2_data.ST_LinkSkillP);
		}

		return list;
	}

	/// <summary>
	/// Each combo is shown four times, 1.5 s on and 1 s off, followed by one extra 1 s pause: about
	/// 11 s per combo. showCount is increased before use, so the first label comes from index 1, or
	/// from index 0 when the list has one entry. A combo missing from the table sets count to
	/// LOOP_MAX, so it is skipped after one 1 s wait.
	/// </summary>
	IEnumerator loopPopup() {
		int count = 0;
		
		if(showList == null || showList.Count == 0){
			CloseRecomPopup();
			yield break;
		}
		int len = showList.Count;
		int showCount = 0;

		while(Global.IS_SHOW_RECOMMEND_COMBOLIST) {
			if(count == 0) {
				
				showCount++;
				if(showCount >= len) {
					showCount = 0;
				}


				SkillComboData sk = Singleton<XMLSingleton>.Instance.FindSkillComboData( showList[showCount] );

				if(sk == null){
					count = LOOP_MAX;
				}else{				

					lbRecom.text = Util.IntToChar(sk.group_1) + " + "
						 			+ Util.IntToChar(sk.group_2) + " + "
									+ Util.IntToChar(sk.group_3);

				}



			}
			
			count++;
			if(count >= LOOP_MAX) {
				count = 0;
			}else {			
				recomPopup.SetActive(true);
				yield return new WaitForSeconds(1.5f);
				recomPopup.SetActive(false);
			}
			yield return new WaitForSeconds(1f);
		}
		CloseRecomPopup();
	}

	void CloseRecomPopup() {
		if(recomPopup == null) return;
		if(recomLoop != null) StopCoroutine(recomLoop);
		recomLoop = null;
		recomPopup.SetActive(false);
	}
}
