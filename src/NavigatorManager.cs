/*
 * Drives the dungeon navigation popup. It opens NaviListWindow behind a block panel and a
 * BackgroundManager registration. Clicking an entry slides the list aside to show
 * DungeonInfoWindow, and entering closes both windows and hands off to EventDungeon.
 * closeAllCreatureDungeonList undoes the opening steps and resets the window positions. The
 * equipment helpers check the inventory for unequipped items of each kind and toggle the matching
 * hint icons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NavigatorManager : Singleton<NavigatorManager>
{
	//------------------------------
	public GameObject blockPanel;
	public UIButtonMessage blockPanelMessage;
	public NaviListWindow naviListWindow;
	public DungeonInfoWindow dungeonInfoWindow;
	//------------------------------
	private short currentDungeonIndex = 0000;
	/// <summary>
	/// Static pet ID whose dungeon list showGetCreatureDungeonList displays.
	/// </summary>
	public static short currentSelectCreatureID = 110;
	//------------------------------
	private UIInfo m_uiinfo = new UIInfo();
	/// <summary>
	/// Local position both windows return to on close, undoing the x tweens.
	/// </summary>
	private Vector3 pListWindowDefaultPosition = new Vector3(0, -40, 0);
	//------------------------------
	public UISprite[] spGemIcon;
	public UISprite[] spWeaponIcon;
	public UISprite[] spArmorIcon;
	/// <summary>
	/// Slot 0 is set for item kind 2, slot 1 for kind 3 and slot 2 for kind 4.
	/// </summary>
	public static bool[] arrEquipAble = new bool[3];
		
	public void test()
	{	
		// Random.Range with ints excludes the maximum, so the ID falls in 100 to 199.
		currentSelectCreatureID = (short)Random.Range(100, 200);
		showGetCreatureDungeonList();
	}
	//-------------------------------------
	private void Init()
	{
		// Built in Start, so a show call made before Start registers the default UIInfo.
		m_uiinfo = new UIInfo(naviListWindow.gameObject, Define.Define.layer_WINDOW, string.Empty, this.gameObject, "closeAllCreatureDungeonList", true);
	}
	//-------------------------------------
	void Start()
	{
		Init();
	}
	//-------------------------------------
	void OnDestroy()
	{
		this.ReleaseInstance();
	}
	//-------------------------------------
	public void showGetCreatureDungeonList()
	{
		blockPanel.SetActive(true);
		// The block panel is shown but its message component is disabled, so clicking the panel
		// triggers nothing.
		blockPanelMessage.enabled = false;
		BackgroundManager.SetdicBS(m_uiinfo, true, false);
		
		//---------------------------------
		naviListWindow.setListDatasByPetID(currentSelectCreatureID);
	}
        
    public void showDungeonList(List<int> l)
	{
		blockPanel.SetActive(true);
		blockPanelMessage.enabled = false;
		BackgroundManager.SetdicBS(m_uiinfo, false, false);
		
		//---------------------------------
		naviListWindow.setListDatas(l);
	}
	//-----------------------------------------
	public void onClickShowDungeonInfo(GameObject target)
	{
        Singleton<ModelGroup>.Instance.Model_Deck.SetActive(false);

		// The clicked object must carry a MiniIndexData; its index is narrowed to short.
		currentDungeonIndex = (short)target.GetComponent<MiniIndexData>().MiniIndex;
		
		dungeonInfoWindow.setInfo(currentDungeonIndex, true);
		dungeonInfoWindow.gameObject.SetActive(true);
		// The list slides to local x -230 and the info window to x 260, placing them side by side.
		setTweenWindow(naviListWindow.gameObject, -230f);
		setTweenWindow(dungeonInfoWindow.gameObject, 260f);
	}
	//------------------------------------------
	public void onClickDungeon()
	{
		StartCoroutine(onClickEnterDungeon());
	}
	//。-------------------------------------------。
	public IEnumerator onClickEnterDungeon()
	{
		// Indices below 10000 always pass. Indices of 10000 and above also need the village level
		// check; for example, 10500 at too low a level shows code.292 with LIMIT_LEVEL_BOSS filled
		// in.
		if (currentDungeonIndex < 10000 || (currentDungeonIndex >= 10000 && Singleton<WorldData>.Instance.m_playerData.AboveVillageLevel (EventDungeon.LIMIT_LEVEL_BOSS)))
		{			
			this.closeAllCreatureDungeonList();
			
			//-------------------------------
			WorldMapData mapdata = Singleton<XMLSingleton>.Instance.FindWorldMapData(currentDungeonIndex);
			//--------- 일반 던전 
			if (mapdata.MLT_Kind == 1)
			{
				// Kind 1 waits for its popup coroutine and kind 3 opens its popup without waiting.
				// Every kind still sets Global.DungeonIndex and the team manager afterwards.
				yield return StartCoroutine(EventDungeon._EventDungeon.DungeonSelectPopupOpen());
			}
			//------ 설산 던전
			else if (mapdata.MLT_Kind == 3)
			{
				EventDungeon._EventDungeon.NorthLandSelectPopupOpen();
			}
			else
			{
				GameUtils.GameDebug.Log("Dungeon Data is null " + currentDungeonIndex);
			}
			//-------------------------------
			Global.DungeonIndex = currentDungeonIndex;
			EventDungeon._EventDungeon.dungeonInfoWindow.setInfo(Global.DungeonIndex, true);
						
			EventDungeon._EventDungeon.OnNormalDungeonTeamManager();
            Singleton<ModelGroup>.Instance.Model_Deck.SetActive(true);
		}
		else 
		{
			string msg = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("code.292"), EventDungeon.LIMIT_LEVEL_BOSS);
			MsgBox.show(msg, "null");
		}
	}
	//-------------------------------------------
	public void closeAllCreatureDungeonList()
	{
		// While the BlockPannel panel is active, nothing closes and the background entry stays
		// registered.
		if(BlockPannel.instance.panel.gameObject.activeSelf == false)
		{
			naviListWindow.transform.localPosition = pListWindowDefaultPosition;
			dungeonInfoWindow.transform.localPosition = pListWindowDefaultPosition;
			
			//------------------------
			naviListWindow.gameObject.SetActive(false);
			dungeonInfoWindow.gameObject.SetActive(false);
			blockPanel.SetActive(false);
			
			//--------------------------				
			BackgroundManager.RemoveDicBS();
        }
	}
	//--------------------------------------
	private void setTweenWindow(GameObject target, float x)
	{
		// Moves only local x, over 0.3 seconds, with an ease-out-quart curve.
		iTween.MoveTo(target, iTween.Hash("x", x, "islocal", true, "time", 0.3, "easetype", iTween.EaseType.easeOutQuart));
	}
	//-------------------------------------
	public void FindEquipableItem()
	{
		// Rebuilt on every call, so flags from earlier calls do not carry over.
		arrEquipAble = new bool[3];
		
		List<InvenData> itemlist = Singleton<WorldData>.Instance.m_playerData.GetItemList();
		
		for(int i = 0; i < itemlist.Count;i++)
		{
			InvenData idata = itemlist[i];
			if(idata != null && idata.itemData != null)
			{
				// Only items with no equip position count as available.
				if(idata.ItemPos.Equals(WORLD_DEFINE.ITEM_EQUIP_POS.NONE))
				{
					switch(idata.itemData.kind)
					{
					case 2:
						arrEquipAble[0] = true;
						break;
					case 3:
						arrEquipAble[1] = true;
						break;
					case 4:
						arrEquipAble[2] = true;
						break;
					}
				}
			}
			else
			{
				GameUtils.GameDebug.Log("FindEquipableItem error : item is null");
			}
		}
	}
	public void ShowEquiupableIcon(Define.CHAR_TYPE type)
	{
		FindEquipableItem();
		
		int weaponInx = 0;
		int armorInx = 0;
		int gemInx = 0;
		 
		if(type == Define.CHAR_TYPE.pet)
		{
			// EquipObjType must hold a numeric pet data index, because int.Parse throws on
			// anything else.
			int petDataIndex = int.Parse(UpdateDeckModel.EquipObjType);
			PlayerData pData = Singleton<WorldData>.Instance.m_playerData;
			PetItem petData = pData.GetPetByDataIndex(petDataIndex);
			
			// If no pet is found, all three indices stay 0 and the icons depend only on the
			// inventory.
			if(petData != null)
			{
				weaponInx = petData.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON);
					
				armorInx = petData.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR);
					
				gemInx = petData.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM);
			}
		}
		else
		{
			CharJobData jobData = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
			
			weaponInx = jobData.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON);
			
			armorInx = jobData.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR);
			
			gemInx = jobData.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM);
			
		}
		
		// An icon shows only when an unequipped item of that kind exists and the equipped DB index
		// for the slot is 0.
		for(int i = 0;i<spGemIcon.Length;i++)
			spGemIcon[i].gameObject.SetActive(arrEquipAble[0] && gemInx == 0);
		
		for(int i = 0;i<spWeaponIcon.Length;i++)
			spWeaponIcon[i].gameObject.SetActive(arrEquipAble[1] && weaponInx == 0);
		
		for(int i = 0;i<spArmorIcon.Length;i++)
			spArmorIcon[i].gameObject.SetActive(arrEquipAble[2] && armorInx == 0);
	}
	//----------------------------------------------------
	public void showEquipPanel( Define.EquipKindType type)
	{
		GameUtils.GameDebug.Log("showEquipPanel");
		
		//--
		Define.ItemKindIndex idx = Define.ItemKindIndex.All;
		
		// Any other EquipKindType keeps the All filter.
		switch(type)
		{
		case Define.EquipKindType.Weapon :	
			idx = Define.ItemKindIndex.Weapon;	
			break;
		case Define.EquipKindType.Armor :	
			idx = Define.ItemKindIndex.Armor;	
			break;
		case Define.EquipKindType.Gem :	
			idx = Define.ItemKindIndex.Gem;	
			break;
		}
		
		//--- 아이템 인벤에서 선택할 수 없게 하기 위해 장비에서 처리하는걸로 
		UIManager.UI.UI_ItemEquipView.set_FilterType(idx);
		// Stores the raw enum value as an int for UpdateItemInven.
		UpdateItemInven.EquipKindType = (int)type;
		UpdateDeckModel._UpdateDeckModel.OnClickItemEquip(idx);
		//-----------------
	}
}
