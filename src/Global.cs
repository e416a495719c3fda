/*
 * Holds static state shared across scenes: option flags, the selected dungeon, the
 * continuous-battle counter and shop tab names. The scene instance registers itself as MAIN in
 * Start and clears it in OnDestroy, so static callers can reach it only while it is alive.
 * CharacterDataInfoLoading fetches the player's character from the server and writes job,
 * nickname, level, experience and equipment into WorldData. OnClickPlus checks stage progress
 * before handing the button's name to showShop, which maps it to a store tab. Small static helpers
 * set layers recursively and pick a shared colour.
 */
using System.Collections;
using System.Collections.Generic;
using GameUtils;
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJSON;
using UnityEngine;
using UVector2 = UnityEngine.Vector2;
using UVector3 = UnityEngine.Vector3;

public class Global : MonoBehaviour
{
	#region public - GAMEOBJECT
	public GameObject ItemToolTipBox;
	public GameObject CreToolTipBox;
	public GameObject SkillToolTipBox;
	public GameObject CommonToolTipBox;
	public GameObject ToolTipBox;
	#endregion

	#region private - string
	private const int UI_MSG_CONTI = 149;
	#endregion

	#region private - int
	 private int Pay = 0;
	 private int Get = 0;
	#endregion

	#region public - static
	public static bool STRENGTHEN = false;
	public static bool EVOLUTION = false;
	public static UVector3 POS;
	public static int Slot_Division = 2;
	public static int Group_Kind = 0;
	public static bool G_MAKE_LOCK = false;
	public static bool G_OBJPOPUPLOCK = false;
	public static bool Move = false;
	public static bool Collection = false;
	public static Global MAIN = null;
	public static bool GRAPHIC = true;
	public static bool IS_EFFECT_ON = true;
	public static bool IS_BATT_MSG_ON = true;
	public static bool IS_QUALITY_LOW = false;
	public static bool IS_SHOW_RECOMMEND_COMBOLIST = true;
	public static bool IS_ALLOW_PUSH = true;
	public static int DungeonIndex = 1;
	public static int DungeonLevel = 0;
	public static short SecretIndex = 0;
	public static int ItemCount = 0;
	public static bool item_BuildUp = false;
	#endregion

	#region private - static
	private static bool g_Dungeon_Start = false;
	#endregion

	#region public - bool
	public static bool Dungeon_Reward;
	#endregion

	#region property
	public static bool Dungeon_Start
	{
		get { return g_Dungeon_Start; }
		set { g_Dungeon_Start = value; }
	}
	#endregion

	#region public - string
	public UIButtonMessage DungeonListPopupOpen;
	public UIButtonMessage NormalDungeonPopupOpen;
	public UIButtonMessage NorthLandPopupOpen;

	public UILabel debugLabel;

	// 마을, 친구마을
	public GameObject MyVillageRoot;
	public GameObject FriendVillageRoot;

	public bool IS_SOCIAL_TEST;
	public int TEST_SOCIAL_JOB_VOC = 1;
	public int TEST_SOCIAL_JOB_TBL_ID = 1; // 전사 1 - 140401.Attr.Character.xml 참고

	public static string SecretPlayer;

	private Dictionary<int, string> skusDic = new Dictionary<int, string>();
	#endregion

	#region private - types
	private enum purchaseError
	{
		billingNotSupported = 10000,
		queryInventoryFailed = 10001,
		queryInventoryExist  = 10002,
		purchaseFailed       = 10003,
		consumePurchaseFailed = 10004,
	}

	private delegate void DelegateFunc_obj1_int2( GameObject in_obj, int in_val1, int in_val2 );
	#endregion

	#region private - static field, const

	public static Color _color = Color.white;
	public static int Depth = 0;
	public static int UnitKindNum = 0;	//캐릭터에서 현재 유닛 종류
	public static int CharMaxLevel = 50;
	public static bool b_EvolAble = false;

	public static readonly int ITEM_LIST_CONTI_A = 6300; // Tbl Id
	public static readonly int ITEM_LIST_CONTI_B = 6301; // Tbl Id

	public static readonly int CONTINUOUS_BATT_A_COUNT = 5;
	public static readonly int CONTINUOUS_BATT_B_COUNT = 10;
	#endregion


	/// <summary>
	/// A value of -1 means continuous mode is off. Zero or more means it is on, and zero marks the
	/// last battle. For example, a value of 5 reports mode on and not last, 0 reports mode on and
	/// last, and -1 reports both false.
	/// </summary>
	private static ObscuredInt g_continuous_Count = -1;
	public static ObscuredInt Continuous_Count 
	{
		get { return g_continuous_Count; }
		set { g_continuous_Count = value; }
	}

	/// <summary>
	/// Returns true for every value of zero or above, so only negative counts, such as the default
	/// -1, mean the mode is off.
	/// </summary>
	public static bool isContinuousMode()
	{
		return (Continuous_Count < 0 ? false : true);
	}

	/// <summary>
	/// Only exactly zero counts as last. The off value -1 is not last, so callers can tell
	/// "finished" apart from "not running".
	/// </summary>
	public static bool isContinuousLast()
	{
		return (Continuous_Count == 0 ? true : false);
	}

	#region dungeon test
	private QuestClearInfo questClearInfo; // 던전 경험치 계산용 클래스
	#endregion


	public static readonly string SHOP_TAB_NAME_GOLD = "Gold_Charge";
	public static readonly string SHOP_TAB_NAME_DIA = "Diamond_Charge";
	public static readonly string SHOP_TAB_NAME_ENERGY = "Energy_Charge";
	public static readonly string SHOP_TAB_NAME_BATTLECOIN = "BattleCoin_Charge";
	public static readonly string SHOP_TAB_NAME_BUFFITEM = "BuffItem_Charge";

	// 소켓, 성장 에서 체크 버튼을 계속 눌러서 값이 안넘어간다. 체크 버튼 클릭 후 업데이트 타이밍까지 버튼 제한을 걸어보자
	public static Define.UIButtonFunction CheckBtn = Define.UIButtonFunction.None;

	//  PVP 배틀 버튼 체크
	public static bool b_BattleFriend = false;

// 캐릭터 정보 불러오기
	public IEnumerator CharacterDataInfoLoading()
	{
		ResponseData r = new ResponseData();
		// The coroutine waits here until the request completes and r has been filled in. When
		// r.isOK is false, nothing is shown and no data is changed.
		yield return StartCoroutine(NetworkConnect.Instance.nExecute(netURL.CHAR_GETMYINFO, r));
		
		if (r.isOK)
		{
			if (r.responseCode == 100)
			{
				// Only the first element of the response is read. The numeric fields arrive as
				// strings and are parsed, so a non-numeric value throws and ends the coroutine
				// partway through.
				JSONNode node = r.node[0];
				int jobIndex = int.Parse((string)node["Job"]);
				// SetCurChar must run before GetCurJobData so that jobData refers to the newly
				// selected job and not the previous one.
				WorldData.Instance.m_playerData.m_charData.SetCurChar((Define.JobClass)jobIndex);

				CharJobData jobData = WorldData.Instance.m_playerData.m_charData.GetCurJobData();
				WorldData.Instance.m_playerData.NickName = Util.UnencodeJSONUnicode((string)node["CharID"]);
				jobData.JobIndex = jobIndex;
				jobData.Level = short.Parse((string)node["CharLevel"]);
				jobData.EXP = int.Parse((string)node["CharExp"]);
				jobData.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON, node["EquipWeapon"].AsInt);
				jobData.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR, node["EquipArmor"].AsInt);
				jobData.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM, node["EquipGem"].AsInt);
				jobData.SetTableIndex();
			}
			else
			{
				// A response that arrives but carries a code other than 100 is shown as a bug
				// message with its URL and code.
				MsgBox.showBugMsg(r.url, r.responseCode);
			}
		}

		yield break;
	}

	#region Unity build in events

	private void Start()
	{
		// Global.MAIN is valid only from this point until OnDestroy sets it back to null.
		MAIN = this;

		Singleton<SoundManager>.Instance.StopBGM();
		Singleton<SoundManager>.Instance.PlayBGM(SOUND_DEFINE.Village);

		// Entering this scene always clears the dungeon-start and dungeon-reward flags, so neither
		// carries over from a finished dungeon.
		Dungeon_Start = false;

		if (Dungeon_Reward)
		{
			Dungeon_Reward = false;
		}

		if (Global.Dungeon_Start)
		{
			Dungeon_Start = false;
		}	
	}

	private void OnDestroy()
	{
		MAIN = null;
	}

	// 돔드래그 방지를 위한 장치
	public static bool m_bMouseBtnDownd = false;
	/// <summary>
	/// Stays true only between a press and a release on this object's collider, so other code can
	/// check whether a drag is in progress.
	/// </summary>
	private void OnMouseDown()
	{
		m_bMouseBtnDownd = true;
	}
	private void OnMouseUp()
	{
		m_bMouseBtnDownd = false;
	}

	#endregion

	#region Set a GameObject's layer
	/// <summary>
	/// Set a GameObject's layer, and all of it's children as well.
	/// </summary>
	public static void SetLayerRecursively(GameObject obj, int newLayer)
	{
		// A null root is ignored. Otherwise the layer is set depth-first on the object and on each
		// descendant.
		if (null == obj)
			return;

		obj.layer = newLayer;

		foreach (Transform child in obj.transform)
		{
			if (null == child)
				continue;

			SetLayerRecursively(child.gameObject, newLayer);
		}
	}

	/// <summary>
	/// Only the values 0 to 4 are handled. Any other value leaves _color at its previous colour.
	/// </summary>
	public static void ColorSetting(int value)
	{
		switch (value)
		{
		case 0:
			_color = Color.white;
			break;
		case 1:
			_color = new Color(0.5215f, 0.5215f, 1f);
			break;
		case 2:
			_color = Color.yellow;
			break;
		case 3:
			_color = Color.cyan;
			break;
		case 4:
			_color = Color.red;
			break;
		}
	}
	#endregion

	public void WarringMsgBoxExit()
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}
	public void ErrorMsgBoxSetActive(bool b)
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}

	public void OnClickPlus(GameObject obj)
	{
		// Opening the shop requires the last cleared dungeon to be at or past
		// EventStore.LIMIT_STAGE. Before that, the localized text "code.291" is filled with that
		// stage's name, shown, and the shop stays closed.
		if (WorldData.Instance.m_playerData.LastClearDunIndex < EventStore.LIMIT_STAGE)
		{
			string strMessage = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("code.291"),
			Singleton <XMLSingleton>.Instance.FindWorldMapData(EventStore.LIMIT_STAGE).MLT_Name);

			MsgBox.show(strMessage, "null");
			return;
		}

		// The button's GameObject name serves as the tab key and has to match one of the
		// SHOP_TAB_NAME strings.
		showShop(obj.name);
	}

	public void showShop(string target)
	{
		// The cases match the SHOP_TAB_NAME constants, and gold and energy share one store tab.
		// tapType is always set before OnStoreOpen is called. A name with no matching case opens
		// nothing.
		switch (target)
		{
		case "Gold_Charge":
		case "Energy_Charge":
			EventStore.tapType = WORLD_DEFINE.STORE_TYPE.ENERGY_GOLD;
			EventStore._EventStore.OnStoreOpen();
			break;
		case "Diamond_Charge":
			EventStore.tapType = WORLD_DEFINE.STORE_TYPE.DIAMOND;
			EventStore._EventStore.OnStoreOpen();
			break;
		case "BattleCoin_Charge":
			EventStore.tapType = WORLD_DEFINE.STORE_TYPE.GACHA;
			EventStore._EventStore.OnStoreOpen();
			break;
		case "BuffItem_Charge":
			EventStore.tapType = WORLD_DEFINE.STORE_TYPE.BUFFITEM;
			EventStore._EventStore.OnStoreOpen();
			break;
		}
	}
	#region kakao
	/// <summary>
	/// Disables the button's UIButtonMessage for one second to ignore repeated clicks. It has to be
	/// run through StartCoroutine to re-enable the button.
	/// </summary>
	private IEnumerator DelayCol(GameObject obj)	//클릭하면 잠시 비활성화
	{
		obj.GetComponent<UIButtonMessage>().enabled = false;
		yield return new WaitForSeconds(1f);
		obj.GetComponent<UIButtonMessage>().enabled = true;
	}
	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	private IEnumerator sendBuyDia()
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
		yield break;
	}
	#endregion

	#region Test Data
	//////////////////////////////////////////////////////////////////////////
// Test Data



	private void showError(string msg)
	{
		// The message goes to three places: a popup, a new line appended to debugLabel, and the
		// debug log.
		MsgBox.show(msg, "null");
		debugLabel.text += msg + "\n";
		GameDebug.Log(msg);
	}

	void StrengthenPlayTest()
	{
		if (DungeonGlobal.gLastStart == Define.DUNGEON_START.TEAM_STR
			|| DungeonGlobal.gLastStart == Define.DUNGEON_START.SKILL_STR)
		{

		}
		else if (DungeonGlobal.gLastStart == Define.DUNGEON_START.EQUIP_STR)
		{

		}
	}

	#endregion
}
