/*
 * Hosts the feather shop, with four tabs, a shared list of item slots for the non-soul-stone tabs,
 * and a separate soul stone panel. SetShopType stores the tab, and UpdateWindow redraws everything
 * from it. Child slots and the soul stone panel call UpdateWindow back after a purchase. Opening
 * the window always starts on the creature tab.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

public class FeatherShopWindow : WindowBase {
	private FEATHERSHOP_TYPE				m_curType;
	
	private Transform						m_commonWindow;
	private List<FeatherShopSlot>			m_itemSlotList;
	
	private FeatherShopSoulStoneUI			m_soulStoneWindow;
	
	// UI
	private UILabel							m_featherCount;
	private Dictionary<FEATHERSHOP_TYPE, UIButton>	m_tabBtnList;
	
	// Use this for initialization
	public override void Init (string layerName = "Window", string titleName = "", bool showBackground = false, bool showModel = false, bool beforeUI = true)
	{
		base.Init(layerName,titleName,showBackground,showModel,beforeUI);

		// UI
		m_commonWindow = m_transform.FindChild("Shop_Kind/Shop_Common");
		// The soul stone panel is initialized here, which leaves it hidden until its tab is
		// chosen.
		m_soulStoneWindow = m_transform.FindChild("Shop_Kind/Shop_SoulStone").GetComponent<FeatherShopSoulStoneUI>();
		
		m_featherCount = m_transform.FindChild("Count/BG_Count/Label_Count").GetComponent<UILabel>();
		
		m_soulStoneWindow.Init(this);
		
		// 상자 슬롯
		m_itemSlotList = new List<FeatherShopSlot>();
		// Slot objects are children named 0 to MAX_FEATHERSHOP_SLOT - 1. Children without the
		// component are skipped, so the list can hold fewer than the maximum.
		for(int i = 0; i < Define.Define.MAX_FEATHERSHOP_SLOT; i++)
		{
			FeatherShopSlot slot = m_commonWindow.FindChild("" + i).GetComponent<FeatherShopSlot>();
			
			if(null != slot)
			{
				slot.Init(this);
				m_itemSlotList.Add(slot);
			}
		}

		// 탭버튼
		m_tabBtnList = new Dictionary<FEATHERSHOP_TYPE, UIButton>();
		m_tabBtnList.Add(FEATHERSHOP_TYPE.CREATURE,		m_transform.FindChild("Menu/Btn_Creature").GetComponent<UIButton>());
		m_tabBtnList.Add(FEATHERSHOP_TYPE.ITEM,			m_transform.FindChild("Menu/Btn_Item").GetComponent<UIButton>());
		m_tabBtnList.Add(FEATHERSHOP_TYPE.GOLD,			m_transform.FindChild("Menu/Btn_Gold").GetComponent<UIButton>());
		m_tabBtnList.Add(FEATHERSHOP_TYPE.SOULSTONE,	m_transform.FindChild("Menu/Btn_SoulStone").GetComponent<UIButton>());
	}
	
	/* 모든 열기함수에 이걸 추가해주어야 한다 */
	public override void OpenWindow()
	{
		base.OpenWindow();
		SetShopType(FEATHERSHOP_TYPE.CREATURE);
	}
	
	public void SetShopType(FEATHERSHOP_TYPE type)
	{
		m_curType = type;
		UpdateWindow();
	}
	
	public FEATHERSHOP_TYPE GetShopType()
	{
		return m_curType;
	}
	
	public void UpdateWindow()
	{		
		// 탭 버튼의 상태
		foreach(var toTapData in m_tabBtnList)
		{
			// The current tab's button is disabled, and all the others are enabled.
			toTapData.Value.isEnabled = !(toTapData.Key.Equals(m_curType) ? true : false);
		}
		
		// 깃털 개수
		m_featherCount.text = Singleton<WorldData>.Instance.m_playerData.Feather.ToString();
		
		// UI에 따른 정보구성.
		if(m_curType.Equals(FEATHERSHOP_TYPE.SOULSTONE))
		{
			NGUITools.SetActive(m_commonWindow.gameObject, false);
			// Activating the panel resets its selection every time this runs.
			m_soulStoneWindow.SetActive(true);
		}
		else
		{
			NGUITools.SetActive(m_commonWindow.gameObject, true);
			m_soulStoneWindow.SetActive(false);
			// Each row is bound to the slot at the same position, so a type's row list must not be
			// longer than m_itemSlotList.
			List<FeatherShopItemData> itemList = Singleton<XMLSingleton>.Instance.FindFeatherShopItemList(m_curType);
			for(int i = 0; i < itemList.Count; i++)
			{
				m_itemSlotList[i].UpdateSlot(itemList[i]);
			}
		}
	}
	
	// 카테고리 버튼 지정용 메소드
	
	public void OnClickCreatureTab()
	{
		SetShopType(FEATHERSHOP_TYPE.CREATURE);
	}
	
	public void OnClickItemTab()
	{
		SetShopType(FEATHERSHOP_TYPE.ITEM);
	}
	
	public void OnClickGoldTab()
	{
		SetShopType(FEATHERSHOP_TYPE.GOLD);
	}
	
	public void OnClickSoulStoneTab()
	{
		SetShopType(FEATHERSHOP_TYPE.SOULSTONE);
	}
	
	public void OnClickFeatherShopGuide()
	{
		UIManager.UI.UI_GameGuide.showWindow();
		// Opens the guide window, triggers its Btn_14 entry, then sets the list's vertical scroll
		// bar to 1.
		GameObject btn = UIManager.UI.UI_GameGuide.ui_Guide.transform.FindChild("list_panel/Grid/Btn_14").gameObject;
		UIManager.UI.UI_GameGuide.ActionBtn(btn);
		UIScrollView scrollView = UIManager.UI.UI_GameGuide.ui_Guide.transform.FindChild("list_panel").GetComponent<UIScrollView>();
		scrollView.verticalScrollBar.value = 1;
	}
}
