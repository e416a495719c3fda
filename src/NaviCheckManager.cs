/*
 * Turns on navigation marker objects when the player can afford a skill upgrade. It finds
 * inventory items with the needed table index and compares their amount, and the player's gold,
 * with the cost from Formula.Pay_SkillUp. Markers are only activated here, never hidden. The
 * singleton instance is released when the component is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class NaviCheckManager : Singleton<NaviCheckManager>{
	 
	void Start () {

	}
	
	void OnDestroy()
	{
		ReleaseInstance();
	}

	/// <summary>
	/// findIndex is the item table index to look for; skillStr selects the cost level, and only
	/// values 0 to 4 can activate anything, each with the same test.
	/// </summary>
	public void Navi_SkillUp(int parentValue, int skillStr, int findIndex)
	{
		List<InvenData> itemList = Singleton<WorldData>.Instance.m_playerData.GetItemList();

		int itemCount = itemList.Count;
		
		for (int i = 0; i < itemCount; i++)
		{
			InvenData item = itemList[i];
			
			// Each matching item is tested on its own, so amounts in separate entries are not
			// added: two entries of 3 against a rune cost of 5 activate nothing.
			if (item.TableIndex == findIndex)
			{
				int CurGold = Singleton<WorldData>.Instance.m_playerData.Gold;
				
				Formula.PayInfo payInfo = Formula.Pay_SkillUp(parentValue, skillStr);
				
				if (skillStr == 0)
				{
					if (item.Amount >= payInfo.Cnt_PayRune && CurGold >= payInfo.Cnt_PayGold)
					{
						EventPetInven.ep.BasicUI.transform.FindChild("Btn_Info/IC_Navi").gameObject.SetActive(true);
						EventPetInven.ep.DetailUI.transform.FindChild("Btn_SkillUp/IC_Navi").gameObject.SetActive(true);
					}
				}
				else if (skillStr == 1)
				{
					if (item.Amount >= payInfo.Cnt_PayRune && CurGold >= payInfo.Cnt_PayGold)
					{
						EventPetInven.ep.BasicUI.transform.FindChild("Btn_Info/IC_Navi").gameObject.SetActive(true);
						EventPetInven.ep.DetailUI.transform.FindChild("Btn_SkillUp/IC_Navi").gameObject.SetActive(true);
					}
				}
				else if (skillStr == 2)
				{
					if (item.Amount >= payInfo.Cnt_PayRune && CurGold >= payInfo.Cnt_PayGold)
					{
						EventPetInven.ep.BasicUI.transform.FindChild("Btn_Info/IC_Navi").gameObject.SetActive(true);
						EventPetInven.ep.DetailUI.transform.FindChild("Btn_SkillUp/IC_Navi").gameObject.SetActive(true);
					}
				}
				else if (skillStr == 3)
				{
					if (item.Amount >= payInfo.Cnt_PayRune && CurGold >= payInfo.Cnt_PayGold)
					{
						EventPetInven.ep.BasicUI.transform.FindChild("Btn_Info/IC_Navi").gameObject.SetActive(true);
						EventPetInven.ep.DetailUI.transform.FindChild("Btn_SkillUp/IC_Navi").gameObject.SetActive(true);
					}
				}
				else if (skillStr == 4)
				{
					if (item.Amount >= payInfo.Cnt_PayRune && CurGold >= payInfo.Cnt_PayGold)
					{
						EventPetInven.ep.BasicUI.transform.FindChild("Btn_Info/IC_Navi").gameObject.SetActive(true);
						EventPetInven.ep.DetailUI.transform.FindChild("Btn_SkillUp/IC_Navi").gameObject.SetActive(true);
					}
				}
			}
		}

		return;
	}
	
	public void Navi_CheckInSkillUp(GameObject TargetObj ,int parentValue, int skillStr, int TargetCapa)
	{
		// Unlike Navi_SkillUp, the item index is derived from TargetCapa, and the caller's
		// TargetObj is the marker to activate.
		int findIndex = GameUtils.Functions.GetSkillStoneIndex(TargetCapa);

		List<InvenData> itemList = Singleton<WorldData>.Instance.m_playerData.GetItemList();
		
		int itemCount = itemList.Count;
		
		for (int i = 0; i < itemCount; i++)
		{
			InvenData item = itemList[i];
			
			if (item.TableIndex == findIndex)
			{
				int CurGold = Singleton<WorldData>.Instance.m_playerData.Gold;
				
				Formula.PayInfo payInfo = Formula.Pay_SkillUp(parentValue, skillStr);
				
				if (skillStr == 0)
				{
					if (item.Amount >= payInfo.Cnt_PayRune && CurGold >= payInfo.Cnt_PayGold)
					{
                        TargetObj.SetActive(true);
					}
				}
				else if (skillStr == 1)
				{
					if (item.Amount >= payInfo.Cnt_PayRune && CurGold >= payInfo.Cnt_PayGold)
					{
						TargetObj.SetActive(true);
					}
				}
				else if (skillStr == 2)
				{
					if (item.Amount >= payInfo.Cnt_PayRune && CurGold >= payInfo.Cnt_PayGold)
					{
						// For skillStr 2 the basic info icon is turned on alongside TargetObj.
						EventPetInven.ep.BasicUI.transform.FindChild("Btn_Info/IC_Navi").gameObject.SetActive(true);
						
						TargetObj.SetActive(true);
					}
				}
				else if (skillStr == 3)
				{
					if (item.Amount >= payInfo.Cnt_PayRune && CurGold >= payInfo.Cnt_PayGold)
					{
						TargetObj.SetActive(true);
					}
				}
				else if (skillStr == 4)
				{
					if (item.Amount >= payInfo.Cnt_PayRune && CurGold >= payInfo.Cnt_PayGold)
					{
                        Debug.Log("Navi Debug : 스킬 네비게이션 작동");
						TargetObj.SetActive(true);
					}
				}
			}
		}
	}

	public void MoveCharManager()
	{
		// Builds a window-layer UIInfo for the character manager view, titled with the localized
		// text "code.31", and hands it to BackgroundManager.
		UIInfo backInfo = new UIInfo(UIManager.UI.UI_CharManagerView.gameObject, Define.Define.layer_WINDOW, SmartLocalization.LanguageManager.Instance.GetTextValue("code.31"), null);
		BackgroundManager.SetdicBS(backInfo, false, true);
	}
}
