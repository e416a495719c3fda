/*
 * Drives one purchasable entry in the feather shop. Init caches the child widgets and the owning
 * window. UpdateSlot binds a shop row and shows or hides the slot. OnClickButton checks inventory
 * room and asks for confirmation. The popup calls BuyItem or CancelBuyItem on this object by
 * method name. BuyItem runs the purchase request and, on success, updates local player data and
 * redraws the whole window.
 */
using UnityEngine;
using System.Collections;
using SmartLocalization;

public class FeatherShopSlot : MonoBehaviour {
	private Transform			m_transform;
	private FeatherShopWindow	m_parentWindow;
	
	/// <summary>
	/// Shop row bound by UpdateSlot. m_buyItemData is its item table entry and stays null when the
	/// buyItem index has no entry, which hides the slot and makes clicks do nothing.
	/// </summary>
	private FeatherShopItemData	m_data;
	private ItemData			m_buyItemData;
	
	// UI
	private UISprite	m_icon;
	private UILabel		m_name;
	private UILabel		m_desc;
	private UIButton	m_button;
	
	public void Init(FeatherShopWindow parentWindow)
	{
		m_transform = transform;
		m_parentWindow = parentWindow;
		
		// UI
		m_icon = m_transform.FindChild("Icon").GetComponent<UISprite>();
		m_name = m_transform.FindChild("Label_Name").GetComponent<UILabel>();
		m_desc = m_transform.FindChild("Label_Text").GetComponent<UILabel>();
		m_button = m_transform.FindChild("Btn").GetComponent<UIButton>();
	}
	
	public void UpdateSlot(FeatherShopItemData data)
	{
		m_data = data;
		m_buyItemData = Singleton<XMLSingleton>.Instance.FindItemList(m_data.buyItem);
		
		int curFeather = Singleton<WorldData>.Instance.m_playerData.Feather;
		
		if(m_buyItemData != null)
		{
			this.transform.gameObject.SetActive(true);
			
			m_icon.spriteName = m_buyItemData.icon;
			m_icon.MakePixelPerfect();
			// Scales the pixel-perfect icon to height 70 and keeps its aspect, so a 100x50 sprite
			// becomes 140 wide. Width is set before height because it reads the old height, and
			// the division is integer.
			m_icon.width = 70*m_icon.width/m_icon.height;
			m_icon.height = 70;
			m_name.text = m_buyItemData.name;
			m_desc.text = string.Format(LanguageManager.Instance.GetTextValue("code.589"), m_data.price);
			// Enabled only when current feathers cover the price; for example, 30 feathers against
			// a price of 30 is enabled.
			m_button.isEnabled = (curFeather>= m_data.price) ? true : false;
		}
		else
		{
			this.transform.gameObject.SetActive(false);
		}		
	}
	
	public void OnClickButton()
	{
		if(m_buyItemData != null)
		{
			bool canBuy = true;
			
			// 인벤토리 개수를 체크함.
			FEATHERSHOP_TYPE type = m_parentWindow.GetShopType();
			// Only the creature and item tabs check for room. Other shop types go straight to the
			// confirm popup.
			if(type.Equals(FEATHERSHOP_TYPE.CREATURE))
			{
				canBuy = !Singleton<WorldData>.Instance.m_playerData.m_petInvenData.IsFull();
			}
			else if(type.Equals(FEATHERSHOP_TYPE.ITEM))
			{
				canBuy = !Singleton<WorldData>.Instance.m_playerData.m_itemInvenData.IsFull();
			}
			
			// 샀다간 인벤이 터져버리는 상태-_-
			if(canBuy)
			{
				string msg = string.Format(LanguageManager.Instance.GetTextValue("code.588"), m_buyItemData.name);
				// BuyItem and CancelBuyItem are passed as strings, so renaming those methods
				// breaks the popup buttons.
				MsgBox.show(msg, BtnType.TwoBTN, LanguageManager.Instance.GetTextValue("code.79"), 
							gameObject, "BuyItem", LanguageManager.Instance.GetTextValue("code.83"), gameObject, "CancelBuyItem");			
			}
			else
			{
				string msg = LanguageManager.Instance.GetTextValue("code.231");	// 보관함에 공간이 부족합니다.
				MsgBox.show(msg); 
			}
		}
	}
	
	private void CancelBuyItem()
	{
		MsgBox.closePopup();
	}
	
	private void BuyItem()
	{
		MsgBox.closePopup();
		StartCoroutine(BuyItemAPI());	
	}
	
	private IEnumerator BuyItemAPI()
	{
		WWWForm form = new WWWForm();
		form.AddField("part"	, m_data.buyItem);
		
		ResponseData r = new ResponseData();        
        // Waits for the request, and nExecute fills r before the checks below.
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.OTHER_FEATHER_BUY, r, form, false));
        SimpleJSON.JSONNode info = r.node;
        int err = r.responseCode;

        if(r.isOK){
            if (err == 100)
            {
				int type		= info["Type"].AsInt;			// 1골드, 2장비아이템, 3마수
				int xmlIndex	= info["XmlIndex"].AsInt;
				int dataIndex	= info["DataIndex"].AsInt;
				int amount		= info["Amount"].AsInt;
				
				// The local feather count is reduced by this slot's price rather than read from
				// the response. Type 1 adds the returned Amount to gold. Types 2 and 3 ignore
				// Amount and add one item or pet by the returned indexes.
				PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;

				// 깃털 개수 감소
				playerData.Feather -= m_data.price;
				
				// 각 타입별 샀을 때의 처리.
				if(type.Equals(1))
				{
					playerData.Gold += amount;
					BackgroundManager.CHANGE = true;
					
					string msg = string.Format(LanguageManager.Instance.GetTextValue("code.590"), UtilLabel.GoodsLabel(amount));
					MsgBox.show(msg);
				}
				else if(type.Equals(2))
				{
					// playerData에 추가
					playerData.AddInvenItem(dataIndex, xmlIndex, 1);
					
					// 연출 추가
					UIManager.UI.UI_ItemGachaInfoView.ShowItemGacha(xmlIndex, 1, null, null);
				}
				else if(type.Equals(3))
				{
					// playerData에 추가
					playerData.m_petInvenData.AddNewPetItem(dataIndex, xmlIndex);
					playerData.m_petCollectData.SetCollectData(xmlIndex, false);
					
					// 연출 추가 (코루틴)
					StartCoroutine(UIManager.UI.UI_PetGachaInfoView.ShowPetGacha(xmlIndex));
				}
				
				// 윈도우 갱신..
				m_parentWindow.UpdateWindow();
            } 
            else
            {
                // A response code other than 100 shows an error popup with the URL and code. When
                // isOK is false, nothing is shown here.
                MsgBox.showBugMsg(r.url, r.responseCode);
            }            
        }
	}
}
