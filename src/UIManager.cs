/*
 * Central scene UI hub. One instance is published through the static UI field in Start; it holds
 * inspector-assigned popup windows, sets them up once in Awake, and later shows or hides them by
 * toggling them active. Static helpers turn game indices (job, role, rank, grade, item value) into
 * sprite names, localized strings or colors. Slot extension runs in two steps:
 * ExtendSlotCheckPopup fills the confirm panel and registers it with BackgroundManager, then
 * ExtendSlotAPi calls the server, charges diamonds, grows the grid and redraws it with the current
 * filter.
 */
using UnityEngine;  // DLL에서 읽어들인 UnityEngine.dll을 사용
using System.Collections;   // Coroutine을 사용하기 위한 네임스페이스
using System.Collections.Generic;
using SimpleJSON;
using GameUtils;
using Define;
using SmartLocalization;
using IgaworksUnityAOS;
using System;

/*
	 - 파일이름 :	UIManager.cs
	 - 기능 : 보다 쉬운 관리를 위해 UIObject의 리스트 저장(인벤토리,DWUI,DL포인터,제작창 등등)
*/
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives this component and scene reloads; Start shows the login popup only
    /// while this is false, and then sets it, so the popup appears at most once per process run.
    /// </summary>
    private static bool isShowNoti = false;
	/// <summary>
	/// UI매니저 싱글톤 UI라는 변수를 통하여 UI매니저에 접근가능
	/// </summary>
	public static UIManager UI;

	#region 정적객체
    public GameObject Main_InvenButton;						// 메인에서 상시 인벤토리 버튼
	public GameObject UI_CreStrengthenView;					// 크리처 강화
	public GameObject UI_DividView;							// 크리처 분리
    public GameObject UI_CreSellView;						// 크리처 판매
    public GameObject UI_ItemSellView;						// 아아템 판매
	public ItemEquipWindow UI_ItemEquipView;				// 아이템 장착
	public GachaInfoView_Item UI_ItemGachaInfoView;			// 아이템 가챠가 끝난후 결과창
	public GameObject Obj_Gacha_ResultModel;				// 가챠시 결과 모델 Effect 가지고있는 오브젝트
	public GachaInfoView_Pet UI_PetGachaInfoView;			// 펫 가챠가 끝난후 결과창
	public GameObject UI_CreInvenCountView;					// 팻 인벤창 개수 강제 보정
	public CharManagerWindow UI_CharManagerView;			// 캐릭 목록창
	public GameObject UI_ExtendSlot;							// 팻인벤창 및 아이템인벤 확장 판넬
	public GameObject UI_ItemStrengthenResult;				// 아이템 강화 결과창
	public FeatherShopWindow UI_FeatherShop;						// 깃털 상점 판넬
	public EventSkillStrengthen UI_SkillStrengthen;			// 스킬 강화
	public StatGuageWindow UI_StatGuageWindow;				// 조합배치에서 쓰는 스탯창
	public CreatureDirectionWindow UI_CreDirectionWindow;	// 진화퓨전 연출을 수행할 판넬
	public CreatureResultWindow UI_CreResultWindow;			// 크리처 결과 판넬
	public CreatureTrecendWindow UI_CreTrecendWindow;						// 초월창
	public GuideManager UI_GameGuide;						// 튜토리얼
	public UpdateItemInven UI_ItemEquipInven;				// 아이템 장비창
	public GameObject BG_EffectView;						// 연출시 블러 판넬
	public GameObject Obj_Trencend_Model;					// 계승 모델
	public GameObject ItemEvolutionDirct;					// 계승 판넬
	public GameObject UI_Advice;							// 대사
	public GameObject Effect_Position;						// 계승 이펙트 포지션
	/// <summary>
	/// Not assigned by any code shown here.
	/// </summary>
	private GameObject ResultEffect;						// 계승 이펙트
	#endregion

	/// <summary>
	/// Set elsewhere; OnFinished consumes it, so the re-gacha button is shown once for each time it
	/// is raised.
	/// </summary>
	public static bool isReOpen = false;


	#region 아이템 가치 색상
	/// <summary>
	/// Shared buffer written by SetGradePath; a grade outside 0..6 leaves the last written value,
	/// so the method then returns the previous path.
	/// </summary>
	public static string gradePath = string.Empty;

	/// <summary>
	/// Item value colors, indexed by SetItemValueColor; built once, because static readonly fields
	/// are set only when the type initialises.
	/// </summary>
	private static readonly Color One_Value_Item = Util.SetColorRGB(93, 93, 93, 255);
	private static readonly Color Two_Value_Item = Util.SetColorRGB(255, 255, 255, 255);
	private static readonly Color Three_Value_Item = Util.SetColorRGB(29, 219, 22, 255);
	private static readonly Color Four_Value_Item = Util.SetColorRGB(103, 153, 255, 255);
	private static readonly Color Five_Value_Item = Util.SetColorRGB(224, 132, 79, 255);
	private static readonly Color Six_Value_Item = Util.SetColorRGB(242, 203, 97, 255);
	private static readonly Color Seven_Value_Item = Util.SetColorRGB(237, 0, 203, 255);
	#endregion

	/// <summary>
	/// Awake runs before any Start, so every window is set up before another script's Start can
	/// open one.
	/// </summary>
	void Awake () { 
		Init();
    }	
	
	/// <summary>
	/// 게임중 사용하게 될 UI팝업들을 미리 Awake시점에 init시켜놓는다(활성화 비활성화 이므로)
	/// </summary>
	public void Init()
	{
		// 게임중 자주 켜지고 꺼져야하는 오브젝트 관리
		UI_ItemGachaInfoView.Init(Define.Define.layer_WINDOW,"",true, false, true);
		// Each window is given a render layer, a title, and three flags whose meaning lies in the
		// window classes; the title is an empty string where no header is shown.
		UI_PetGachaInfoView.Init(Define.Define.layer_WINDOW,"",true, true, true);
		UI_CharManagerView.Init(Define.Define.layer_WINDOW, LanguageManager.Instance.GetTextValue("Txt_CharacterManager"), true,false,true);
		UI_FeatherShop.Init(Define.Define.layer_WINDOW,"",true,false,true);
		UI_SkillStrengthen.Init(Define.Define.layer_WINDOW, LanguageManager.Instance.GetTextValue("code.49"), true,false,true);			// 스킬강화창
		UI_StatGuageWindow.Init(Define.Define.layer_WINDOW,LanguageManager.Instance.GetTextValue("Txt_FormationStr"),true,false,true);
		// The direction window is the only one on the MODEL_2 layer, and the result window the
		// only one on SYSTEM; the rank effects placed by SetRewardCreatureRank use the same layers
		// as their parent windows.
		UI_CreDirectionWindow.Init(Define.Define.layer_MODEL_2,"", true,true,true);
		UI_CreResultWindow.Init(Define.Define.layer_SYSTEM, "", true, true, false);
		UI_ItemEquipView.Init(Define.Define.layer_WINDOW, LanguageManager.Instance.GetTextValue("code.6"),true,false,true);
		UI_CreTrecendWindow.Init(Define.Define.layer_WINDOW, "",false,true,true);
	}

	/// <summary>
	/// 이 함수는 스크립트 로딩후 1회만 호출된다. 이 후 같은Scene에서는 Start()함수는 호출되지 않는다.
	/// </summary>
	void Start()
	{
		// Publishes the singleton before the popup check, so UIManager.UI is usable even on later
		// scene loads where the popup is skipped.
		UI = this;
			
        if (!isShowNoti)
        {
            // Only Korean gets the KO suffix; every other loaded language falls back to the EN
            // popup space.
            if (LanguageManager.Instance.LoadedLanguage == Define.Define.LANG_KO)    // 한글인 경우
            {
                IgaworksUnityPluginAOS.LiveOps.showPopUp(IGAWManager.POPUP_SPACE_LOGIN + "_" + Define.Define.LANG_KO);
            }
            else
            {
                IgaworksUnityPluginAOS.LiveOps.showPopUp(IGAWManager.POPUP_SPACE_LOGIN + "_" + Define.Define.LANG_EN);
            }

            isShowNoti = true;
        }
		
	}

	/// <summary>
	/// 아이템 제작시 결과창에 제작창을 숨기기 위한 함수
	/// </summary>
	private void ItemMakeExit()
	{
		// Restores the inventory and crafting views before closing the gacha result, so the player
		// returns to the crafting screen.
		FunctionInventory._FunctionInventory.InventoryUI.SetActive (true);
		FunctionInventory._FunctionInventory.ItemMakeUI.SetActive (true);
		UI_ItemGachaInfoView.CloseWindow ();
	}

	/// <summary>
	/// 분리실에서 강제적으로 창을 닫기위한 함수
	/// </summary>
	public void ExitDivid()
	{
		// Ignores the close request while the blocking panel is visible, so the dialog cannot be
		// dismissed during a pending operation.
		if(BlockPannel.instance.panel.gameObject.activeSelf == false)
		{
			if(EventQuest.b_nearQuest == false){
				// Setting the flag when it is already true changes nothing; the check only skips a
				// redundant write.
				EventQuest.b_nearQuest = true;

			}
			UI_DividView.SetActive (false);
			// Pops the background entry that was pushed when the panel opened; removing it
			// together with the deactivation keeps the background stack matched with the visible
			// popups.
			BackgroundManager.RemoveDicBS();
		}
	}

	/// <summary>
	/// 레벨에 따른 골드 증가값 계산
	/// </summary>
	/// <returns>The of level.</returns>
	/// <param name="value">Value.</param>
	public static int ValueOfLevel(int value)
	{
		// Maps a level index to a gold bonus; for example, 3 gives 25 and 5 gives 40. Any value
		// outside 0..6 falls through to the default of 1.
		int plus = 1;
		switch(value)
		{
		case 0: plus = 10; break;
		case 1: plus = 15; break;
		case 2: plus = 20; break;
		case 3: plus = 25;  break;
		case 4: plus = 30; break;
		case 5: plus = 40; break;
		case 6: plus = 50; break;
		}
		return plus;
	}

	/// <summary>
	/// 해당캐릭터의 소울스톤을 반환
	/// </summary>
	public static int CharacterVocSoulStone(int JobVoc)
	{
		// Job indices 1..6 map to the soul stone constants; any other index returns 0.
		int temp = 0;
		switch(JobVoc)
		{
		case 1: temp = Define.Define.WarriorStone; break;
		case 2: temp = Define.Define.HunterStone; break;
		case 3: temp = Define.Define.MageStone; break;
		case 4: temp = Define.Define.SoulWarriorStone; break;
		case 5: temp = Define.Define.ScoutStone; break;
		case 6: temp = Define.Define.PriestStone; break;
		}
		return temp;
	}

	public static string CharacterJobIcon(int JobIndex)
	{
		// Job indices 1..6 give a sprite name of the form CHARJOB_0n; other indices return an
		// empty string.
		string JobStr = string.Empty;
		switch(JobIndex)
		{
		case 1: JobStr = "CHARJOB_01"; break;
		case 2: JobStr = "CHARJOB_02"; break;
		case 3: JobStr = "CHARJOB_03"; break;
		case 4: JobStr = "CHARJOB_04"; break;
		case 5: JobStr = "CHARJOB_05"; break;
		case 6: JobStr = "CHARJOB_06"; break;
		}
		return JobStr;
	}

	/// <summary>
	/// 크리처 돌 이름 정의
	/// </summary>
	public static string CreatureCapa(int capa)
	{
		// Role codes are listed out of order (3 sits last) but map directly: 1 offense, 2 defense,
		// 3 tighten, 4 recovery, 5 weaken. Unknown codes return an empty string.
		string CapaIcon = string.Empty;
		switch(capa)
		{
		case 1: CapaIcon = "IC_OFF";break;
		case 2: CapaIcon = "IC_DEF";break;
		case 4: CapaIcon = "IC_REC";break;
		case 5: CapaIcon = "IC_Weaken";break;
		case 3: CapaIcon = "IC_Tighten";break;
		}
		return CapaIcon;
	}

	public static string MainCapa(int capa)
	{
		// Uses the same role codes as CreatureCapa, but with the Main_ sprite prefix.
		string CapaIcon = string.Empty;
		switch(capa)
		{
		case 1: CapaIcon = "Main_OFF";break;
		case 2: CapaIcon = "Main_DEF";break;
		case 4: CapaIcon = "Main_REC";break;
		case 5: CapaIcon = "Main_Weaken";break;
		case 3: CapaIcon = "Main_Tighten";break;
		}
		return CapaIcon;
	}


		/// <summary>
		/// 크리처 역할별로 리턴
		/// </summary>
		/// <param name="capa">Capa.</param>
	public static string CreatureCapaTitle(int capa)
		{
			// The localization keys code.20 to code.24 follow the role codes 1, 2, 4, 5, 3 in that
			// order, so code 3 reads code.24.
			string CapaIcon = string.Empty;
			switch(capa)
			{
				case 1: CapaIcon = LanguageManager.Instance.GetTextValue("code.20");break;
				case 2: CapaIcon = LanguageManager.Instance.GetTextValue("code.21");break;
				case 4: CapaIcon = LanguageManager.Instance.GetTextValue("code.22");break;
				case 5: CapaIcon = LanguageManager.Instance.GetTextValue("code.23");break;
				case 3: CapaIcon = LanguageManager.Instance.GetTextValue("code.24");break;
			}
			return CapaIcon;
		}

		/// <summary>
		/// 크리처 등급 아이콘
		/// </summary>
	public static string CreatureRank(int value)
	{
		// Rank is zero-based: 0 gives Rank01 and 6 gives Rank07.
		string RankStr = string.Empty;
		switch(value)
		{
			case 0: RankStr = "Rank01";break;
			case 1: RankStr = "Rank02";break;
			case 2: RankStr = "Rank03";break;
			case 3: RankStr = "Rank04";break;
			case 4: RankStr = "Rank05";break;
			case 5: RankStr = "Rank06";break;
			case 6: RankStr = "Rank07";break;
		}
		return RankStr;
	}

	/// <summary>
	/// 크리처 돌 텍스쳐 반환
	/// </summary>
	public static string SetStrengthenDol(int capa)
	{
		// Rune icon for each role code, using the same numbering as CreatureCapa.
		string CapaIcon = string.Empty;
		switch(capa)
		{
		case 1: CapaIcon = "IC_IT_ATCKRUNE";break;
		case 2: CapaIcon = "IC_IT_DEFRUNE";break;
		case 4: CapaIcon = "IC_IT_RECOVERYRUNE";break;
		case 5: CapaIcon = "IC_IT_WEAKRUNE";break;
		case 3: CapaIcon = "IC_IT_STRENGTHRUNE";break;
		}
		return CapaIcon;
	}

	/// <summary>
	/// 크리처 돌 인덱스 반환
	/// </summary>
	public static int SetStrengthenDolIndex(int capa)
	{
		// Item index of the skill stone for each role code; unknown codes return 0.
		int Index = 0;
		switch(capa)
		{
		case 1: Index = Define.Define.OffSkillStone;break;
		case 2: Index = Define.Define.DefSkillStone;break;
		case 4: Index = Define.Define.RecSkillStone;break;
		case 5: Index = Define.Define.WeaSkillStone;break;
		case 3: Index = Define.Define.TigSkillStone;break;
		}
		return Index;
	}

	public static void EFFENABLE(GameObject obj)
	{
		// Only objects that carry a WeaponEffManager are resized; any other object is left
		// untouched.
		if(obj.GetComponent<WeaponEffManager>() != null){
			obj.GetComponent<WeaponEffManager>().VillageEffSize ();
		}
	}

	public static void SetItemValueColor(int itemValue,UILabel label, string itemName)
	{
		Color changeColor = new Color();
		// Grades 0 and 2 both get white, while grade 1 gets the darker grey. A value outside 0..7
		// keeps the default Color, which has every channel at zero.
		switch(itemValue)
		{		
			case 0: changeColor = Two_Value_Item; break;
			case 1: changeColor = One_Value_Item; break;
			case 2: changeColor = Two_Value_Item; break;
			case 3: changeColor = Three_Value_Item; break;
			case 4: changeColor = Four_Value_Item; break;
			case 5: changeColor = Five_Value_Item; break;
			case 6: changeColor = Six_Value_Item; break;
			case 7: changeColor = Seven_Value_Item; break;
		}
		label.color = changeColor;
		label.text = itemName;
	}

	public static void ChangeBtnColor(UISprite sprite, UILabel label, bool flag)
	{
		// Only the two known sprite names are swapped. Selecting switches to the Y variant with a
		// light label; deselecting reverts to the base sprite with an orange label. Any other
		// sprite leaves both the sprite and the label unchanged.
		if(flag == true)
		{
			if(sprite.spriteName == "Btn_Box06"){
				label.color = Util.SetColorRGB(255,237,183,255);
				sprite.spriteName = "Btn_Box06Y";
			}
			else if(sprite.spriteName == "BG_Tap01")
			{
				label.color = Util.SetColorRGB(255,237,183,255);
				sprite.spriteName = "BG_Tap01Y";
			}

		}
		else{
			if(sprite.spriteName == "Btn_Box06Y"){
				label.color = Util.SetColorRGB(230,100,0,255);
				sprite.spriteName = "Btn_Box06";
			}
			else if(sprite.spriteName == "BG_Tap01Y"){
				label.color = Util.SetColorRGB(230,100,0,255);
				sprite.spriteName = "BG_Tap01";
			}
		}
	}

	public static void ChangeButtonImage(UISprite changeObj, UILabel changeLabel, Color changeColor)
	{
		// The same color tints both the sprite and its label.
		changeObj.color = changeColor;
		changeLabel.color = changeColor;
	}

	/// <summary>
	/// 진화 & 퓨전시 연출 준비
	/// </summary>
	/// <returns>The creature ready.</returns>
	public IEnumerator DirctCreatureReady(TryType type, PetItem motherPet,PetItem materialPet,int ResultIndex,TrySuccess flag)
	{
		// Hides the dungeon entry, strengthen view and creature inventory, and closes any message
		// box, before the cutscene plays.
		EventDungeon._EventDungeon.DungeonEnterStep.SetActive (false);
		UI_CreStrengthenView.SetActive (false);
		EventPetInven.ep.CreInvenUI.SetActive (false);
		MsgBox.closePopup ();
		// The consumed pets are removed from local player data before the animation. Evolution
		// removes both pets; strengthening removes only the material pet. Any other type removes
		// none.
		if(type.Equals(TryType.CreEvolution))
		{
			Singleton<WorldData>.Instance.m_playerData.RemovePetItem (motherPet.DBIndex);
			Singleton<WorldData>.Instance.m_playerData.RemovePetItem (materialPet.DBIndex);
		}
		else if(type.Equals(TryType.CreStrengthen))
		{
			Singleton<WorldData>.Instance.m_playerData.RemovePetItem (materialPet.DBIndex);
		}

		// The blur background comes on first, so it sits behind the direction window for the whole
		// animation.
		BG_EffectView.SetActive (true);
		// Yielding on the nested coroutine makes a caller that waits on this one resume only after
		// the direction has finished.
		yield return StartCoroutine (UI_CreDirectionWindow.ShowDirection (type,motherPet,materialPet,ResultIndex,flag));
	}

	/// <summary>
	/// 가챠연출 보유한 종족상성에 따라 연출이 달라지기 때문에 어떤 클래스인지 체크
	/// </summary>
	public static string OnSettingProfileImage(int jobClass)
	{
		// Job indices 1..6 give the character select resource name; other indices return an empty
		// string.
		string jobCharacterResource = string.Empty;

		switch(jobClass)
		{
		case 1: jobCharacterResource = "Select_Warr"; break;
		case 2: jobCharacterResource = "Select_Hunt"; break;
		case 3: jobCharacterResource = "Select_Mage"; break;
		case 4: jobCharacterResource = "Select_Soul"; break;
		case 5: jobCharacterResource = "Select_Scout"; break;
		case 6: jobCharacterResource = "Select_Priest"; break;
		}
		return jobCharacterResource;
	}

	/// <summary>
	/// 가챠 제목 설정
	/// </summary>
	public static string SetGachaTitle(int type)
	{
		// Types 1..9 and 17..26 map to localized titles; 10..16 and any other value return an
		// empty string.
		string temp = string.Empty;
		switch(type)
		{
		case 1 : temp = LanguageManager.Instance.GetTextValue ("code.437");break;
		case 2 : temp = LanguageManager.Instance.GetTextValue ("code.438");break;
		case 3 : temp = LanguageManager.Instance.GetTextValue ("code.439");break;
		case 4 : temp = LanguageManager.Instance.GetTextValue ("code.440");break;
		case 5 : temp = LanguageManager.Instance.GetTextValue ("code.441");break;
		case 6 : temp = LanguageManager.Instance.GetTextValue ("code.442");break;
		case 7 : temp = LanguageManager.Instance.GetTextValue ("Item_Name.9204");break;
		case 8 : temp = LanguageManager.Instance.GetTextValue ("Item_Name.9203");break;
		case 9 : temp = LanguageManager.Instance.GetTextValue ("Item_Name.9202");break;
		case 17 : temp = LanguageManager.Instance.GetTextValue ("Item_Name.9039");break;
		case 18 : temp = LanguageManager.Instance.GetTextValue ("Item_Name.9040");break;
		case 19 : temp = LanguageManager.Instance.GetTextValue ("Item_Name.9045");break;
		case 20 : temp = LanguageManager.Instance.GetTextValue ("Item_Name.9046");break;
		case 21 : temp = LanguageManager.Instance.GetTextValue ("Item_Name.9047");break;
		case 22 : temp = LanguageManager.Instance.GetTextValue ("Item_Name.9048");break;
		case 23 : temp = LanguageManager.Instance.GetTextValue ("Item_Name.9049");break;
		case 24 : temp = LanguageManager.Instance.GetTextValue ("Item_Name.9050");break;
		case 25 : temp = LanguageManager.Instance.GetTextValue ("Item_Name.9044");break;
		case 26 : temp = LanguageManager.Instance.GetTextValue ("Item_Name.9051");break;
		}
		return temp;
	}

	/// <summary>
	///	크리처 등급 아이콘 셋팅
	/// </summary>
	public static void SetRewardCreatureRank(string rankName, SetRankPosType type = 0)
	{		
		// The effect comes from the CDN loader when the CDN flag is set; otherwise it is loaded
		// from the Resources path Effects/Robby/ plus the rank name.
		GameObject temp = null;
		if(DunCallSample._VerCDN){
			temp = CDNLoadManager.CreateModel(rankName,Vector3.zero,Quaternion.Euler(Vector3.zero));
		}else{
			temp = Instantiate(Resources.Load("Effects/Robby/" + rankName)) as GameObject;
		}
		temp.name = "Ani_Rank";
		// The default type places the rank under the pet gacha result at y -193; ActionCreature
		// places it under the creature result window at y -290, on that window's SYSTEM layer.
		if(type == 0)
		{
			LayerManager.ChangeLayers (temp, Define.Define.layer_WINDOW);
			// Parenting to a window transform makes the effect share that window's activation and
			// lifetime.
			temp.transform.parent = UI.UI_PetGachaInfoView.transform;
			temp.transform.localPosition = new Vector3(0f,-193f,0f);
			temp.transform.localScale = Vector3.one;
			temp.SetActive(true);
		}
		else if(type == SetRankPosType.ActionCreature)
		{

			LayerManager.ChangeLayers (temp, Define.Define.layer_SYSTEM);
			temp.transform.parent = UIManager.UI.UI_CreResultWindow.transform;
			temp.transform.localPosition = new Vector3(0f,-290f,0f);
			temp.transform.localScale = Vector3.one;
			temp.SetActive(true);
		}
	}

	/// <summary>
	/// Divid is the number of slots in each row object and must not be zero, or the division
	/// throws.
	/// </summary>
	public static void CreateEmptySlot(GameObject ExtendSlot, GameObject Parent,GameObject Line,int CreateNum,int Divid)
	{
		// Moves the divider line up to Parent's parent before the children are cleared, so it is
		// not destroyed with them if it was one of them.
		Line.transform.parent = Parent.transform.parent.transform;
		for (int i = 0; i < Parent.transform.childCount; i++) {
			// Destroy is deferred to the end of the frame, so childCount stays stable while this
			// loop runs.
			Destroy (Parent.transform.GetChild (i).gameObject);
		}
		// Row count is the ceiling of CreateNum / Divid, with at least one row. For example, 12
		// slots at 5 per row gives 2 rows with 2 left over, so 3 rows; 10 gives 2 rows; 0 gives 1
		// row.
		int nSlotParent = CreateNum / Divid;
		int nCheckSlot = CreateNum % Divid;
		GameDebug.Log("SlotParent : "+nSlotParent+"\n CheckSlot : "+nCheckSlot);
		if(nCheckSlot != 0)
			nSlotParent++;
		else if(nSlotParent == 0)
			nSlotParent = 1;
		for(int nParentCnt = 0; nParentCnt < nSlotParent; nParentCnt++)
		{
			// Each row is a fresh copy of the template, named CreateSlot followed by its index,
			// and reset to local origin and unit scale under Parent.
			GameObject tempExtendSlot = Instantiate(ExtendSlot) as GameObject;
			tempExtendSlot.transform.parent = Parent.transform;
			tempExtendSlot.name = string.Format("CreateSlot{0}",nParentCnt);
			tempExtendSlot.transform.localPosition = Vector3.zero;
			tempExtendSlot.transform.localScale = Vector3.one;
			tempExtendSlot.SetActive(true);
		}
	}

	public static void ExtendSlotCheckPopup(int division)
	{
		// Division 0 is the item inventory (grows by 5, cost SlotCount - 55) and 1 is the pet
		// inventory (grows by 3, cost SlotCount - 57). ExtendSlotAPi charges the same amounts. For
		// example, 60 item slots show 60 → 65 for 5.
		bool Flag = true;
		if(division == 0)
		{
			Flag = false;
			int SlotCount = Singleton<WorldData>.Instance.m_playerData.m_itemInvenData.SlotCount;
			UI.UI_ExtendSlot.transform.FindChild("Title").GetComponent<UILabel>().text = string.Format("{0}",LanguageManager.Instance.GetTextValue("code.353"));
			UI.UI_ExtendSlot.transform.FindChild("InBG/BeforeSlot").GetComponent<UILabel>().text = string.Format("{0}",SlotCount);
			UI.UI_ExtendSlot.transform.FindChild("InBG/AfterSlot").GetComponent<UILabel>().text = string.Format("{0}",(SlotCount+5));
			UI.UI_ExtendSlot.transform.FindChild("InBG/Value").GetComponent<UILabel>().text = string.Format("{0}",(SlotCount - 55));
		}
		else if(division == 1)
		{
			Flag = true;
			int SlotCount = Singleton<WorldData>.Instance.m_playerData.m_petInvenData.SlotCount;
			UI.UI_ExtendSlot.transform.FindChild("Title").GetComponent<UILabel>().text = string.Format("{0}",LanguageManager.Instance.GetTextValue("code.354"));
			UI.UI_ExtendSlot.transform.FindChild("InBG/BeforeSlot").GetComponent<UILabel>().text = string.Format("{0}",SlotCount);
			UI.UI_ExtendSlot.transform.FindChild("InBG/AfterSlot").GetComponent<UILabel>().text = string.Format("{0}",(SlotCount+3));
			UI.UI_ExtendSlot.transform.FindChild("InBG/Value").GetComponent<UILabel>().text = string.Format("{0}",(SlotCount - 57));
		}
		else
		{
			// Any other division only logs and returns, so no popup is shown and nothing is pushed
			// onto the background stack.
			UnityEngine.Debug.LogError("정의되지않은곳을 확장시도");
			return ;
		}
		// Names ExtendSlotPopupExit on this object as the close handler, which pops the entry
		// pushed here.
		UIInfo tempInfo = new UIInfo (UI.UI_ExtendSlot, Define.Define.layer_WINDOW, string.Empty, UI.gameObject,"ExtendSlotPopupExit", true);
		// Flag differs by division: false for items, true for pets. Its effect is decided inside
		// BackgroundManager.
		BackgroundManager.SetdicBS (tempInfo, Flag, false);
		// The labels are filled before the panel is activated, so it never shows stale values.
		UI.UI_ExtendSlot.SetActive (true);
	}

	public IEnumerator ExtendSlotAPi()
	{
		WWWForm form = new WWWForm ();
		// Reads the division from Global.Slot_Division instead of a parameter; that value must
		// match the popup the player confirmed.
		form.AddField ("division", Global.Slot_Division);
		ResponseData r = new ResponseData ();
		// Waits for the request to complete before the response fields are read.
		yield return StartCoroutine (Singleton<NetworkConnect>.Instance.nExecute(netURL.OTHER_ADDINGSPACE, r, form, false));
		
		JSONNode node = r.node;
		int err = r.responseCode;
		// A response that is not OK does nothing here. An OK response with a code other than 100
		// shows the bug message with the URL and code.
		if(r.isOK == true)
		{
			if(err == 100)
			{
				UI_ExtendSlot.SetActive(false);
                PlayerData self = Singleton<WorldData>.Instance.m_playerData;
				string temp = string.Empty;
				if(Global.Slot_Division == 0)
				{
					// The cost is computed from the slot count before it is increased, matching
					// the Value label in the popup.
					self.Diamond-=(self.m_itemInvenData.SlotCount - 55);
					self.m_itemInvenData.SlotCount += 5;
					// The server's inven_cnt replaces the local +5, so the stored count follows
					// the server.
					self.m_itemInvenData.SlotCount = node["inven_cnt"].AsInt;
					GameObject Temp_Item = Instantiate(FunctionInventory._FunctionInventory.Extend_ItemInven) as GameObject;
					Temp_Item.transform.parent = FunctionInventory._FunctionInventory.ItemInvenGrid.transform;
					// Rows hold 5 slots, so the new row index is SlotCount / 5 - 1; for example,
					// 65 slots gives ItemSlot12.
					Temp_Item.name = string.Format("ItemSlot{0}",self.m_itemInvenData.SlotCount /5 - 1);
					Temp_Item.transform.localPosition = Vector3.zero;
					Temp_Item.transform.localScale = Vector3.one;
					// Registers the 5 child slots of the new row, so the inventory redraw below
					// can fill them.
					for(int nCnt = 0; nCnt < 5; nCnt++)
					{
						GameObject Obj = Temp_Item.transform.GetChild(nCnt).gameObject;
						FunctionInventory._FunctionInventory.ItemObjList.Add(Obj);
					}
					Temp_Item.SetActive(true);
					// Redraws with whichever tab is active; a tab value outside these three leaves
					// the grid unrefreshed.
					if(FunctionInventory._FunctionInventory._ItemInventoryTap == ItemInventoryTap.Tap_All)
					{
						FunctionInventory._FunctionInventory.InventoryOfAll();
					}
					else if(FunctionInventory._FunctionInventory._ItemInventoryTap == ItemInventoryTap.Tap_Equip)
					{
						FunctionInventory._FunctionInventory.InventoryOfEquip();
					}
					else if(FunctionInventory._FunctionInventory._ItemInventoryTap == ItemInventoryTap.Tap_Material)
					{
						FunctionInventory._FunctionInventory.InventoryOfNormal();
					}
					temp = string.Format(LanguageManager.Instance.GetTextValue("code.355"),5);
					MsgBox.show(temp,"null");
				}
				else if(Global.Slot_Division == 1)
				{
					// The pet cost is likewise taken before the increase, and the server's pet_cnt
					// then replaces the local +3.
					self.Diamond -= (self.m_petInvenData.SlotCount - 57);
					self.m_petInvenData.SlotCount +=3;
					self.m_petInvenData.SlotCount = node["pet_cnt"].AsInt;

					GameObject Temp_Item = Instantiate(UpdateCreatureInven._UpdateCreatureInven.Extend_CreItem ) as GameObject;
					Temp_Item.transform.parent = UpdateCreatureInven._UpdateCreatureInven.transform;
					Temp_Item.name = "IC_Creature";
					Temp_Item.transform.localPosition = Vector3.zero;
					Temp_Item.transform.localScale = Vector3.one;
					UpdateCreatureInven._UpdateCreatureInven.Index.Add(Temp_Item);
					// The new pet row has 3 child slots. Each is wrapped in a CreatureInfo, with
					// its level, icon, rank, ribbon, strengthen and name widgets found by child
					// path, then hidden and registered.
					for(int nCnt = 0; nCnt < 3; nCnt++)
					{
						CreatureInfo Cre = new CreatureInfo();
						Cre.Obj = Temp_Item.transform.GetChild(nCnt).gameObject;
						Cre.Lv = Cre.Obj.transform.FindChild("Level").GetComponent<UILabel>();
						Cre.Icon = Cre.Obj.transform.FindChild("Icon").GetComponent<UISprite>();
						Cre.Rank = Cre.Obj.transform.FindChild("Icon/Rank").GetComponent<UISprite>();
						Cre.Ribon = Cre.Obj.transform.FindChild("Enter").GetComponent<UISprite>();
						Cre.Strengthen = Cre.Obj.transform.FindChild("Str").GetComponent<UILabel>();
						Cre.Name = Cre.Obj.transform.FindChild("NameBox/Name").GetComponent<UILabel>();
						Cre.Obj.SetActive(false);
						UpdateCreatureInven._UpdateCreatureInven.CreatureInfoList.Add(Cre);

						CreatureInfo StrCre = new CreatureInfo();
						StrCre.Obj = Temp_Item.transform.GetChild(nCnt).gameObject;
						StrCre.Lv = StrCre.Obj.transform.FindChild("Level").GetComponent<UILabel>();
						StrCre.Icon = StrCre.Obj.transform.FindChild("Icon").GetComponent<UISprite>();
						StrCre.Rank = StrCre.Obj.transform.FindChild("Icon/Rank").GetComponent<UISprite>();
						StrCre.Ribon = StrCre.Obj.transform.FindChild("Enter").GetComponent<UISprite>();
						StrCre.Strengthen = StrCre.Obj.transform.FindChild("Str").GetComponent<UILabel>();
						StrCre.Name = StrCre.Obj.transform.FindChild("NameBox/Name").GetComponent<UILabel>();
						StrCre.Obj.SetActive(false);
						ConditionCreature.ConditionList.Add(Cre);
					}
					Temp_Item.SetActive(true);
					GameDebug.Log("UpdateCreatureInven._UpdateCreatureInven.FilterKind :: "+UpdateCreatureInven._UpdateCreatureInven.FilterKind);
					// Redraws with the active creature filter; filter 0 is ordering by
					// acquisition.
					if(UpdateCreatureInven._UpdateCreatureInven.FilterKind == 0)
					{
						UpdateCreatureInven._UpdateCreatureInven.CreatureOfGet();
					}
					else if(UpdateCreatureInven._UpdateCreatureInven.FilterKind == CreFilterKind.Grade)
					{
						UpdateCreatureInven._UpdateCreatureInven.CreatureOfGrade();
					}
					else if(UpdateCreatureInven._UpdateCreatureInven.FilterKind == CreFilterKind.Level)
					{
						UpdateCreatureInven._UpdateCreatureInven.CreatureOfLevel();
					}
					else if(UpdateCreatureInven._UpdateCreatureInven.FilterKind == CreFilterKind.Strengthen)
					{
						UpdateCreatureInven._UpdateCreatureInven.CreatureOfStrengthen();
					}
					temp = string.Format(LanguageManager.Instance.GetTextValue("code.356"),3);
					MsgBox.show(temp,"null");
				}
				// Raised after either successful extension.
				BackgroundManager.CHANGE = true;
			}else{
				MsgBox.showBugMsg(r.url,r.responseCode);				
			}
		}
	}

	public void ExtendSlotPopupExit()
	{
		// Like ExitDivid, the close is ignored while the blocking panel is visible, and closing
		// pops the background entry pushed by ExtendSlotCheckPopup.
		if(BlockPannel.instance.panel.gameObject.activeSelf == false)
		{
			UI.UI_ExtendSlot.SetActive(false);
			BackgroundManager.RemoveDicBS();
		}
	}

	/// <summary>
	/// 가챠 애니메이션의 이벤트를 상속받아 체크중
	/// </summary>
	public void OnFinished()
	{
		// Clearing the flag first makes later animation finish events leave the button alone until
		// it is raised again.
		if(isReOpen)
		{
			isReOpen = false;
			UI_ItemGachaInfoView.transform.FindChild("Btn_ReGacha").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// 아이템 인벤창의 아이템 등급 배경 변경
	/// </summary>
	/// <returns>The grade path.</returns>
	/// <param name="grade">Grade.</param>
	public static string SetGradePath(int grade)
	{
		// Grade is zero-based: 0 gives OneStarCreature and 6 gives SevenStarCreature.
		switch(grade)
		{
		case 0 : gradePath = "OneStarCreature"; break;
		case 1 : gradePath = "TwoStarCreature"; break;
		case 2 : gradePath = "ThreeStarCreature"; break;
		case 3 : gradePath = "FourStarCreature"; break;
		case 4 : gradePath = "FiveStarCreature"; break;
		case 5 : gradePath = "SixStarCreature"; break;
		case 6 : gradePath = "SevenStarCreature"; break;
		}
		return gradePath;
	}
	#region 팝업 정리
	/// <summary>
	/// 아이템 장착 창을 닫기 위한 함수
	/// </summary>
	private void closeItemEquip()
	{
		UI_ItemEquipView.CloseWindow ();
	}

	/// <summary>
	/// 강화상점 팝업을 강제적으로 오픈
	/// </summary>
	public void OpenFeatherShopWindow()
	{
		UI_FeatherShop.OpenWindow();
	}

	/// <summary>
	/// 스킬강화 팝업창 오픈
	/// </summary>
	public void OpenSkillStrengthen()
	{
		// The EquipObjType value "char" targets the active job index of the player character; any
		// other value targets the last clicked creature index.
		bool isChar = UpdateDeckModel.EquipObjType.Equals("char") ? true : false;
		int targetIndex = isChar == true ? (int)Singleton<WorldData>.Instance.m_playerData.m_charData.ACTIVEJOBINDEX : UpdateCreatureInven.ClickCreatureIndex;
		UI_SkillStrengthen.OpenWindow(isChar, targetIndex);
	}

	/// <summary>
	/// 캐릭관리창 오픈
	/// </summary>
	public void OpenCharManagerWindow()
	{
		UI_CharManagerView.OpenWindow();
	}

	/// <summary>
	/// 스텟 판넬을 강제적으로 오픈(외부에서 열어줘야할 필요성 때문에 함수를 만들어놓음)
	/// </summary>
	public void OpenStatGuageWindow()
	{
		UI_StatGuageWindow.OpenWindow();
	}

	#endregion
}
