using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using Define;
using SmartLocalization;

/// <summary>
/// Values start at 1 so a type doubles as an index: invenSlot uses (int)type-1, arrIconName,
/// arrDesc and arrColor use (int)type, with 0 kept for NONE.
/// </summary>
public enum FORMATION_BUFF_TYPE
{
	NONE,
	ATK,		//공격
	CRI,		//적중
	AGI,		//회피
	HP,			//hp
	DEF,		//방어
	MP,			//mp
	HIT,		//치명
}

/// <summary>
/// Formation scroll screen: equip slots take scrolls from a per-type inventory row, and each change
/// is applied locally only after the server answers with code 100.
/// </summary>
public class EventFormationUpgrade2 : Singleton<EventFormationUpgrade2>
{
	/// <summary>
	/// Number of buff types excluding NONE; the test filler loops over exactly this many inventory
	/// rows.
	/// </summary>
	private static readonly int BUFF_MAX = 7;

	public GameObject panel;
	public UISprite descIcon;
	public UILabel descLabel;

	public FormationSlot[] equipSlot;
	public FormationSlot[] invenSlot;

	public static readonly int SLOT_MAX = 5;

	public GameObject[] darkCover_Robby;
	public GameObject[] darkCover_Panel;

	public Animation circleAni;
	public UISprite[] circle;

	string[] arrDesc = new string[8];
	/// <summary>
	/// Indexed by (int)FORMATION_BUFF_TYPE; entry 0 is the empty-slot icon, so order must follow
	/// the enum.
	/// </summary>
	string[] arrIconName = new string[]{
		"IC_Scroll",
		"IC_IT_ATCKSCROLL",
		"IC_IT_HITSCROLL",
		"IC_IT_DODGESCROLL",
		"IC_IT_HPSCROLL",
		"IC_IT_DEFSCROLL",
		"IC_IT_MPSCROLL",
		"IC_IT_CRISCROLL",
	};

	/// <summary>
	/// Circle tint per buff type, indexed by currentInvenBtnIdx in closePopup; index 0 is the NONE
	/// colour.
	/// </summary>
	public Color[] arrColor = new Color[]{
		Color.gray,
		Color.red,
		new Color(1,0.5f,0),
		Color.yellow,
		Color.green,
		Color.blue,
		new Color(0,0,0.5f),
		new Color(0.5f,0,1),
	};

	public static readonly string DEFAULT_ICON_NAME = "IC_Scroll";
	private static readonly int LIMIT_LEVEL;

	public bool isEquipMode; //장착중인지
	/// <summary>
	/// 1-based inventory button index, equal to (int)type of the chosen scroll; 0 means none
	/// picked.
	/// </summary>
	int currentInvenBtnIdx;
	/// <summary>
	/// 1-based equip slot index, also sent as "division"; 0 means no slot selected.
	/// </summary>
	int currentEquipBtnIdx;

	void Awake()
	{
		// Filled here rather than in the field initializer because the localized text is only read
		// at runtime; order must follow FORMATION_BUFF_TYPE.
		arrDesc = new string[8] {
			string.Empty,
			LanguageManager.Instance.GetTextValue ("code.319"),
			LanguageManager.Instance.GetTextValue ("code.298"),
			LanguageManager.Instance.GetTextValue ("code.299"),
			LanguageManager.Instance.GetTextValue ("code.296"),
			LanguageManager.Instance.GetTextValue ("code.295"),
			LanguageManager.Instance.GetTextValue ("code.297"),
			LanguageManager.Instance.GetTextValue ("code.301")
		};
	}

	void Start(){
		GameUtils.GameDebug.Log("Start");
	}
	void OnDestroy()
	{
		ReleaseInstance();
	}
		
	/// <summary>
	/// slotNum is 1-based as sent by the server. Items with xmlID or uid 0 are treated as empty and
	/// ignored.
	/// </summary>
	public void setEquipItemData(int slotNum, int xmlID, int count, int uid){
		GameUtils.GameDebug.Log("setEquipData:" + slotNum + "," + xmlID + "," + count + "," + uid);
		if(xmlID == 0 || uid == 0){
			return;
		}
		// Item ids map to types by offset, e.g. xmlID 5103 gives type 3 (AGI), inventory row 2.
		FORMATION_BUFF_TYPE type = getType(xmlID);
		GameUtils.GameDebug.Log(type);

		if(type != FORMATION_BUFF_TYPE.NONE){
			// Converts the 1-based server slot to an array index; slotNum 0 would index -1 and
			// throw.
			slotNum--;
			//equip
			equipSlot[slotNum].type = type;
			equipSlot[slotNum].count = count;
			equipSlot[slotNum].uid = uid;
			equipSlot[slotNum].itemXMLIdx = xmlID;
			equipSlot[slotNum].setEquip(true);

			//inven
			int idx = (int)type-1;
			invenSlot[idx].type = type;
			invenSlot[idx].count = count;
			invenSlot[idx].uid = uid;
			invenSlot[idx].itemXMLIdx = xmlID;

			GameUtils.GameDebug.Log(invenSlot[idx], invenSlot[idx]);
			
			GameUtils.GameDebug.Log(equipSlot[slotNum], equipSlot[slotNum]);
		}else{
			GameUtils.GameDebug.Log("type is none??");
		}
	}

	/// <summary>
	/// type must not be NONE, since (int)type-1 would be -1.
	/// </summary>
	public void setInvenItemData(FORMATION_BUFF_TYPE type, int count){
		GameUtils.GameDebug.Log("setInvenItemData:" + type + "," + count + ":" + (int)type);
		invenSlot[(int)type-1].type = type;
		invenSlot[(int)type-1].count = count;
	}

	//UI
	void OnClickEquipSlot(GameObject obj)
	{
		FormationSlot slot = obj.transform.GetComponentInParent<FormationSlot>();


		// While waiting for a scroll choice, clicks on other equip slots are ignored and a second
		// click on the same slot cancels the wait.
		if(isEquipMode){
			//다른 종류 클릭시 무시
			if(currentEquipBtnIdx != 0 && currentEquipBtnIdx != obj.GetComponent<ButtonIndex>().Button){
				return;
			}else if(currentEquipBtnIdx == obj.GetComponent<ButtonIndex>().Button){ //같은거 클릭하면 끔
				hideInvenEquipEffect();
				currentEquipBtnIdx = 0;
				isEquipMode = false;
				slot.spClickWaitEffect.gameObject.SetActive(false);
				return;
			}
		}


		currentEquipBtnIdx = obj.GetComponent<ButtonIndex>().Button;
		initCircleAni();
		
		// An occupied slot always goes to the unequip confirmation, even if equip mode was active.
		if(slot.type != FORMATION_BUFF_TYPE.NONE){ //장착해제
			string str = LanguageManager.Instance.GetTextValue("code.121");
			MsgBox.show(str,BtnType.TwoBTN, 
			            LanguageManager.Instance.GetTextValue("code.63"), gameObject, "confirmUnEquipPopup",
			            MsgBox.LABEL, gameObject, "cancelPopup",
			            LanguageManager.Instance.GetTextValue("code.120")
			            );

		}else{ //장착대기상태

			if(isEquipMode){ //다시 취소
				isEquipMode = false;
				hideInvenEquipEffect();
			}else{
				GameUtils.GameDebug.Log("장착 대기 상태");
				isEquipMode = true;	

				// If no inventory row has a count and is unequipped, there is nothing to equip, so
				// the mode is dropped and a message shown.
				if(!showInvenEquipEffect(FORMATION_BUFF_TYPE.NONE)){
					isEquipMode  = false;
					MsgBox.show(LanguageManager.Instance.GetTextValue("code.321"), "null");
				}
			}
			slot.spClickWaitEffect.gameObject.SetActive(isEquipMode);
		}
	}

	void OnClickInvenSlot(GameObject obj)
	{
		FormationSlot slot = obj.transform.GetComponentInParent<FormationSlot>();

		// Inventory clicks only count while an equip slot is waiting and the scroll type is not
		// already equipped.
		if(isEquipMode && !slot.isEquiped){

			hideInvenEquipEffect();
			currentInvenBtnIdx = obj.GetComponent<ButtonIndex>().Button;
			
			// The button index is cast straight to a type, so inventory buttons must carry 1..7 in
			// enum order.
			string str = string.Format(LanguageManager.Instance.GetTextValue("code.123"), getItemData((FORMATION_BUFF_TYPE)currentInvenBtnIdx).name);
			str = JosaTranslator.Instance().Translate(str);
			MsgBox.show(str,BtnType.TwoBTN, 
			            LanguageManager.Instance.GetTextValue("code.63"), gameObject, "confirmEquip",
			            MsgBox.LABEL, gameObject, "cancelPopup",
			            LanguageManager.Instance.GetTextValue("code.120")
			            );
		}

	}

	void cancelPopup()
	{
		MsgBox.closePopup();
		currentInvenBtnIdx = 0;
		isEquipMode = false;

		for(int i=0; i<equipSlot.Length; i++){
			equipSlot[i].spClickWaitEffect.gameObject.SetActive(false);
		}
		for(int i=0; i<invenSlot.Length; i++){
			invenSlot[i].spClickWaitEffect.gameObject.SetActive(false);
		}
		
	}

	//network
	IEnumerator confirmUnEquipPopup()
	{
		WWWForm form = new WWWForm();

		// Relies on currentEquipBtnIdx being set by OnClickEquipSlot; 0 here would index -1.
		int uid = equipSlot[currentEquipBtnIdx-1].uid;

		if(uid < 0){
			yield break;
		}

		form.AddField("item_index", uid);
		form.AddField("division", currentEquipBtnIdx);

		GameUtils.GameDebug.Log(uid);
		GameUtils.GameDebug.Log(currentEquipBtnIdx);

		ResponseData r = new ResponseData();
		
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.OTHER_UNEQUIPSCROLL2, r, form));
		
		JSONNode node = r.node;
		
		if(r.isOK) {
			if(r.responseCode == 100) {
				
				string msg = LanguageManager.Instance.GetTextValue("code.124");
				MsgBox.show(msg, "null");

				// Any inventory row holding the same uid is released, since an equipped scroll is
				// tracked by uid in both lists.
				for(int i=0; i<invenSlot.Length; i++){
					FormationSlot inv_slot = invenSlot[i];
					if(inv_slot.uid == uid){
						inv_slot.setEquip(false);
					}
				}

				FormationSlot eq_slot = equipSlot[currentEquipBtnIdx-1];

				eq_slot.spClickWaitEffect.gameObject.SetActive(false);

				eq_slot.setEquip(false);
				eq_slot.spIcon.spriteName = arrIconName[0];

				eq_slot.type = FORMATION_BUFF_TYPE.NONE;
				eq_slot.count = 0;
				eq_slot.uid = 0;
				eq_slot.itemXMLIdx = 0;

				//set data
				for(int i=1; i<=SLOT_MAX; i++){
					int scrollDBID = node[0]["scroll" + i].AsInt;
					int scrollCount = node[0]["scroll" + i + "_amount"].AsInt;
					int scrollXMLID = node[0]["scroll" + i + "_index"].AsInt;
					if(scrollDBID != 0){
						Singleton<EventFormationUpgrade2>.Instance.setEquipItemData(i, scrollXMLID, scrollCount, scrollDBID);
					}
				}

				SetUI();

				// Covers are refreshed after SetUI because showCover reads isEquiped, which initUI
				// resets.
				showCover();

				currentEquipBtnIdx = 0;
				
				
			} else {
				MsgBox.showBugMsg(r.url, r.responseCode);
			}
		}
	}

	IEnumerator confirmEquip()
	{
		WWWForm form = new WWWForm();
		
		// Without a picked inventory row there is nothing to send.
		if(currentInvenBtnIdx == 0)
			yield break;
		
		int uid = invenSlot[currentInvenBtnIdx-1].uid;

		if(uid < 0){
			yield break;
		}
		
		form.AddField("item_index", uid);
		form.AddField("division", currentEquipBtnIdx);
		
		GameUtils.GameDebug.Log(currentInvenBtnIdx);
		GameUtils.GameDebug.Log(invenSlot[currentInvenBtnIdx-1], invenSlot[currentInvenBtnIdx-1]);
		GameUtils.GameDebug.Log(invenSlot[currentInvenBtnIdx-1].uid);
		GameUtils.GameDebug.Log(currentEquipBtnIdx);
		GameUtils.GameDebug.Log(uid);

		ResponseData r = new ResponseData();
		
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.OTHER_EQUIPSCROLL2, r, form));

		JSONNode node = r.node;

		if (!r.isOK)
			yield break;

		// Local state changes only on response code 100; other codes leave slots untouched.
		if (r.isOK && r.responseCode != 100) {
			MsgBox.showBugMsg(r.url, r.responseCode);
			yield break;
		}

		isEquipMode = false;

		GameUtils.GameDebug.Log("장착 성공");
		string msg = JosaTranslator.Instance().Translate(string.Format(LanguageManager.Instance.GetTextValue("code.115"), getItemData((FORMATION_BUFF_TYPE)currentInvenBtnIdx).name, arrDesc[currentInvenBtnIdx]));
		msg = JosaTranslator.Instance().Translate(msg);
		MsgBox.show(msg, BtnType.OneBTN,
		            LanguageManager.Instance.GetTextValue("code.79"), gameObject, "closePopup", string.Empty, null, string.Empty,
		            LanguageManager.Instance.GetTextValue("code.120"));

		FormationSlot inv_slot = invenSlot[currentInvenBtnIdx-1];

		inv_slot.setEquip(true);

		// The wait state is cleared only after the slot is updated; currentEquipBtnIdx is zeroed
		// later, after the refresh loop.
		FormationSlot eq_slot = equipSlot[currentEquipBtnIdx-1];
		GameUtils.GameDebug.Log(eq_slot);
		eq_slot.isEquiped = true;

		eq_slot.spIcon.spriteName = arrIconName[currentInvenBtnIdx];

		eq_slot.type = inv_slot.type;
		eq_slot.count = inv_slot.count;
		eq_slot.uid = inv_slot.uid;

		eq_slot.spClickWaitEffect.gameObject.SetActive(false);
		isEquipMode = false;

		//set data
		for(int i=1; i<=SLOT_MAX; i++){
			int scrollDBID = node[0]["scroll" + i].AsInt;
			int scrollCount = node[0]["scroll" + i + "_amount"].AsInt;
			int scrollXMLID = node[0]["scroll" + i + "_index"].AsInt;
			if(scrollDBID != 0){
				Singleton<EventFormationUpgrade2>.Instance.setEquipItemData(i, scrollXMLID, scrollCount, scrollDBID);
			}
		}
		
		currentEquipBtnIdx = 0;

		SetUI();

		yield break;
	}
	void closePopup()
	{
		MsgBox.closePopup();

		// Runs when the success popup closes; currentInvenBtnIdx must still hold the equipped type
		// here for colour and covers.
		for(int i=0; i<circle.Length; i++){
			circle[i].color = arrColor[currentInvenBtnIdx];
		}
		initCircleAni();
		circleAni.Play();

		showCover();

		// The new type's covers stay on until onFinishCircleAnimation hides them, so the reveal
		// follows the animation.
		darkCover_Panel[currentInvenBtnIdx-1].gameObject.SetActive(true);
		darkCover_Robby[currentInvenBtnIdx-1].gameObject.SetActive(true);
	}

	//장착슬롯 눌림-능력치 남아있는 버튼 빛반사, true반환
	//현재 장착되지 않은 슬롯 갯수가 '0' return false;
	bool showInvenEquipEffect(FORMATION_BUFF_TYPE ignoreType)
	{
		bool isAnythingShowing = false;
		for(int i=0; i<invenSlot.Length; i++){ //반사여부
			FormationSlot slot = invenSlot[i];
			FORMATION_BUFF_TYPE type = slot.type;

			if(slot.count != 0 && !slot.isEquiped){
				slot.spClickWaitEffect.gameObject.SetActive(true);
				isAnythingShowing = true;
			}else{
				slot.spClickWaitEffect.gameObject.SetActive(false);
			}
		}

		return isAnythingShowing;

	}

	void hideInvenEquipEffect()
	{
		for(int i=0; i<invenSlot.Length; i++){
			invenSlot[i].spClickWaitEffect.gameObject.SetActive(false);
		}
	}

	//UI
	public void SetUI()
	{
		setUIBtn();
		initUI();
	}
	
	void setUIBtn()
	{
		GameUtils.GameDebug.Log("setUIBtn");
		//디스크립션
		List<string> descList = new List<string>();
		for(int i=0; i<equipSlot.Length; i++){
			FormationSlot slot = equipSlot[i];

			if(slot.type != FORMATION_BUFF_TYPE.NONE){
				// One line per filled equip slot, showing the buff description and count; empty
				// slots add nothing.
				descList.Add(string.Format(LanguageManager.Instance.GetTextValue("code.320"), arrDesc[(int)slot.type], slot.count));
			}else{
				continue;
			}
		}

		descLabel.text = string.Join("\n", descList.ToArray());
	}
	
	public void initUI()
	{
		GameUtils.GameDebug.Log("initUI");

		initCircleAni();

		for(int i=0; i<invenSlot.Length; i++){
			FormationSlot slot = invenSlot[i];

			string desc = arrDesc[i+1];
			desc = getItemData((FORMATION_BUFF_TYPE)(i+1)).name;
			slot.setLabel(desc + ":");
			slot.lbAmount.text = slot.count + "";
			// Every row is reset to unequipped, then the equip loop below marks rows whose type
			// sits in an opened slot.
			slot.setEquip(false);

			if(slot.count == 0){
				slot.spIcon.color = Color.gray;
			}else{
				slot.spIcon.color = Color.white;
			}
		}

		for(int i=0; i<equipSlot.Length; i++){
			FormationSlot slot = equipSlot[i];
			if(slot && slot.isOpened){
				GameUtils.GameDebug.Log(slot.type);
				if(slot.type != FORMATION_BUFF_TYPE.NONE){
					int type = (int)slot.type;

					slot.spIcon.spriteName = arrIconName[type];
					invenSlot[type-1].setEquip(true);
				}
			}
		}

		// Slots below the level limit open, the rest stay covered; e.g. level 45 opens slots 0-2.
		int maxCount = getMaxCount(Singleton<WorldData>.Instance.m_playerData.VillageLevel);
		for(int i=0; i<maxCount; i++){
			equipSlot[i].setOpenCover(true);
		}
		for(int i=maxCount; i<equipSlot.Length; i++){
			equipSlot[i].setOpenCover(false);
		}
	}

	public void showWindow()
	{
		isEquipMode = false;

		// The fetch runs asynchronously; the window shows at once and SetUI refreshes it when data
		// arrives.
		StartCoroutine(getBuffCount());

		for(int i=0; i<equipSlot.Length; i++){
			equipSlot[i].spClickWaitEffect.gameObject.SetActive(false);
		}
		for(int i=0; i<invenSlot.Length; i++){
			invenSlot[i].spClickWaitEffect.gameObject.SetActive(false);
		}

		showCover();

		if (BackgroundManager.instance != null)
			BackgroundManager.SetdicBS(panel, LanguageManager.Instance.GetTextValue("code.118"));
		else
			panel.SetActive(true);

		initCircleAni();
	}

	//network
	IEnumerator getBuffCount()
	{
		ResponseData r = new ResponseData();
		
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.OTHER_GETMYSCROLL, r));
		
		JSONNode node = r.node;
		
		if(r.isOK){
			if(r.responseCode == 100){

				for(int i=0; i<r.node.Count; i++){

					// scroll_type is assumed in 1..7; other values index outside invenSlot.
					int type = r.node[i]["scroll_type"].AsInt;
					FormationSlot slot = invenSlot[type-1];
					slot.count = r.node[i]["Amount"].AsInt;
					slot.type = (FORMATION_BUFF_TYPE)type;
					slot.uid = r.node[i]["DataIndex"].AsInt;

				}

			}

			// Called for any OK response, including non-100 codes, so the UI redraws with whatever
			// data it already has.
			SetUI();
		}
	}

	public void onFinishCircleAnimation()
	{
		// Needs currentInvenBtnIdx from the last equip; if it is 0 this indexes -1.
		darkCover_Panel[currentInvenBtnIdx-1].gameObject.SetActive(false);
		darkCover_Robby[currentInvenBtnIdx-1].gameObject.SetActive(false);
	}

	public void showCover()
	{
		for(int i=0; i<invenSlot.Length; i++){
			bool activeCover = !invenSlot[i].isEquiped;
			darkCover_Panel[i].gameObject.SetActive(activeCover);
			darkCover_Robby[i].gameObject.SetActive(activeCover);
		}
	}

	/// <summary>
	/// One slot per 20 levels from 1 up to 5: 19 gives 1, 20 gives 2, 80 and above give 5.
	/// </summary>
	int getMaxCount(int level)
	{
		GameUtils.GameDebug.Log("getMaxCount:" + level);
		int maxCount = 0;
		if(level < 20){
			maxCount = 1;
		}else if(level >= 20 && level < 40){
			maxCount = 2;
		}else if(level >= 40 && level < 60){
			maxCount = 3;
		}else if(level >= 60 && level < 80){
			maxCount = 4;
		}else if(level >= 80){
			maxCount = 5;
		}

		return maxCount;
	}

	void initCircleAni()
	{
		circleAni.Rewind();
		circleAni.Stop();
		for(int i=0; i<circle.Length; i++){
			circle[i].gameObject.SetActive(false);
		}
	}

	FORMATION_BUFF_TYPE getType(int itemIndex)
	{
		// Inverse of getItemIdx: item index 5100 plus type, e.g. 5107 gives HIT (7).
		return (FORMATION_BUFF_TYPE)(itemIndex - 5100);
	}

	int getItemIdx(FORMATION_BUFF_TYPE Type)
	{
		return (int)Type + 5100;
	}

	ItemData getItemData(FORMATION_BUFF_TYPE Type)
	{
		return XMLSingleton.Instance.FindItemList(getItemIdx(Type));
	}

	void test_SetLevel()
	{
		GameUtils.GameDebug.Log(1);
		SetUI();

	}
	void test_makeEquipScroll()
	{
		GameUtils.GameDebug.Log(2);

		int arrCount = UnityEngine.Random.Range(1, 5);

		for(int i=0; i<arrCount; i++){
			setEquipItemData( i + 1, i + 5101, UnityEngine.Random.Range(1, 100), UnityEngine.Random.Range(1,10000));
		}
	}

	void test_makeInvenScroll()
	{
		for(int i=0; i<BUFF_MAX; i++){
			setInvenItemData( (FORMATION_BUFF_TYPE)(i + 1) , UnityEngine.Random.Range(0, 10));
		}
	}

	/// <summary>
	/// Same 20-level steps as getMaxCount but capped at 4, so level 80 and above still gives 4.
	/// </summary>
	int GarmunLevelOfSlotCount(int Level)
	{
		int GetSlot= 1;
		if(Level< 20)
		{
			//1칸
			GetSlot = 1 ;
		}
		else if(Level > 19 && Level <40)
		{
			GetSlot = 2 ;
		}
		else if (Level > 39 && Level < 60)
		{
			GetSlot = 3;
		}
		else if(Level > 59)
		{
			GetSlot = 4;
		}

		return GetSlot;
	}

	public void FormationNaviCheck()
	{
		//레벨에 따른 슬롯의 개수
		int TotalCount = 0;
		//슬롯의 개수
		int _SlotCount = GarmunLevelOfSlotCount(Singleton<WorldData>.Instance.m_playerData.VillageLevel);
		
		//인벤토리의 갯수
		foreach (var Data in Singleton<WorldData>.Instance.m_playerData.GetItemList()) // 인벤토리 가져오기
		{
			if (Data.TableIndex == Define.Define.AttackScroll) // 공격력
			{
				TotalCount ++;
			}
			else if (Data.TableIndex == Define.Define.AccScroll) // 명중률
			{
				TotalCount ++;
			}
			else if(Data.TableIndex == Define.Define.AgiScroll) // 회피력
			{
				TotalCount ++;
			}
			else if(Data.TableIndex == Define.Define.HpScroll) // HP
			{
				TotalCount ++;
			}
			else if(Data.TableIndex == Define.Define.DefenseScroll) // 방어력
			{
				TotalCount ++;
			}
			else if(Data.TableIndex == Define.Define.MpScroll) // MP
			{
				TotalCount ++;
			}
			else if(Data.TableIndex == Define.Define.CriScroll) // 치명력
			{
				TotalCount ++;
			}
		}

		// The IC_Navi marker shows when the number of scroll items in the inventory reaches the
		// slot count for the village level.
		if (TotalCount >= _SlotCount)
		{
			transform.FindChild("IC_Navi").gameObject.SetActive(true);
		}
		else
		{
			transform.FindChild("IC_Navi").gameObject.SetActive(false);
		}

	}

}
