/*
 * Fills and shows a drop-rate table for one gacha category. Init caches the shop's
 * "PercentageTable" panel, its title label and up to seven row objects, and builds a UIInfo whose
 * close callback is onClose. OnClick hides every row and refills one row per entry that
 * XMLSingleton returns for GachaCategory. It then registers the panel with BackgroundManager,
 * shows it and scrolls to the top. onClose hides the panel and removes the background entry, so
 * the two calls are meant to come in pairs.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

public class EventGachaPercentage : MonoBehaviour 
{
	/// <summary>
	/// Category key passed both to UIManager.SetGachaTitle and to XMLSingleton.FindGachaCategory;
	/// both title and rows come from this value.
	/// </summary>
	public int GachaCategory = 0;
	/// <summary>
	/// Fixed pool of seven row objects; row i displays entry i of the category list.
	/// </summary>
	private GameObject[] m_percentageItem = new GameObject[7];
	private Transform m_Percentage;
	private UILabel m_nameLabel;
	private UIInfo m_uiinfo;

	private void Init()
	{
		// Relies on EventStore._EventStore.SHOP already existing, so Init runs from Start rather
		// than at construction.
		m_Percentage = EventStore._EventStore.SHOP.transform.FindChild("PercentageTable");
		m_nameLabel = m_Percentage.FindChild("BG_Percentage/title").GetComponent<UILabel>();

		// Copies the grid's children in order into the row pool; row order on screen therefore
		// matches list order.
		for(int i =0 ; i < m_Percentage.FindChild("scrollview/UIGrid").childCount; i++)
		{
			if(m_Percentage.FindChild("scrollview/UIGrid").GetChild(i).gameObject != null)
			{
				m_percentageItem[i] = m_Percentage.FindChild("scrollview/UIGrid").GetChild(i).gameObject;
			}
		}
		
		// Clicking the background sends its message to this object, which owns onClose.
		m_Percentage.FindChild("background").GetComponent<UIButtonMessage>().target = this.gameObject;
		// The "onClose" string names the method BackgroundManager uses to close the panel.
		m_uiinfo = new UIInfo(m_Percentage.gameObject, Define.Define.layer_WINDOW, string.Empty, this.gameObject, "onClose", true);
	}

	private void Start () 
	{
		Init();
	}
	
	private void OnClick()
	{
		List<GaChaInfoData> infos = new List<GaChaInfoData>();
		infos.Clear();

		// Hides all rows first so rows left over from a longer earlier list stay hidden when this
		// list is shorter.
		for(int i =0 ; i< m_percentageItem.Length;i++)
		{
			m_percentageItem[i].SetActive(false);
		}
		string title = UIManager.SetGachaTitle(GachaCategory);
		m_nameLabel.text = title;

		infos = Singleton<XMLSingleton>.Instance.FindGachaCategory(GachaCategory);
		for(int i =0; i< infos.Count;i++)
		{
			if(infos[i] != null)
			{
				// Icon atlas is looked up by the entry's Index and falls back to ATLAS_ETC when
				// that lookup returns null.
				UISprite countItem = m_percentageItem[i].transform.FindChild("icon").GetComponent<UISprite>();
				countItem.atlas = Singleton<WorldData>.Instance.m_atlasData.GetAtlasByIndex(infos[i].Index);

				if(null == countItem.atlas) 
					countItem.atlas = Singleton<WorldData>.Instance.m_atlasData.ATLAS_ETC;
			
				countItem.spriteName = infos[i].IconName;

				// Maps the icon sprite name to a localized grade word; an unknown icon name leaves
				// the grade empty.
				string gradeName = string.Empty;
				switch(infos[i].IconName)
				{
				case "IC_Gacha_One":
					gradeName = LanguageManager.Instance.GetTextValue("code.598");
					break;
				case "IC_Gacha_Two":
					gradeName = LanguageManager.Instance.GetTextValue("code.599");
					break;
				case "IC_Gacha_Three":
					gradeName = LanguageManager.Instance.GetTextValue("code.600");
					break;
				case "IC_Gacha_Four":
					gradeName = LanguageManager.Instance.GetTextValue("code.601");
					break;
				case "IC_Gacha_Five":
					gradeName = LanguageManager.Instance.GetTextValue("code.602");
					break;
				case "IC_Gacha_Six":
					gradeName = LanguageManager.Instance.GetTextValue("code.603");
					break;
				case "IC_Gacha_Seven":
					gradeName = LanguageManager.Instance.GetTextValue("code.604");
					break;
				default:
					gradeName = string.Empty;
					break;
				}

				// Both creature categories share one type word, and so do both item categories;
				// any other category gives an empty type.
				string typeName = string.Empty;
				switch(infos[i].Category)
				{
				case (int)GachaCategoryType.CREATURE1:
				case (int)GachaCategoryType.CREATURE2:
				
					typeName = LanguageManager.Instance.GetTextValue("Txt_Creature");
					break;
				case (int)GachaCategoryType.ITEM1:
				case (int)GachaCategoryType.ITEM2:
				
					typeName = LanguageManager.Instance.GetTextValue("Txt_EquipItem");
					break;
				default:
					typeName = string.Empty;
					break;
				}

				// A value of 0 shows "grade type". Any other value shows the item's name followed
				// by the localized code.605 string formatted with that value.
				if(infos[i].value == 0)
				{
					m_percentageItem[i].transform.FindChild("count").GetComponent<UILabel>().text = gradeName +" "+ typeName;
				}
				else
				{
					string uniqueName = string.Format(LanguageManager.Instance.GetTextValue("code.605"), infos[i].value);
					m_percentageItem[i].transform.FindChild("count").GetComponent<UILabel>().text = Singleton<XMLSingleton>.Instance.FindItemList(infos[i].Index).name + uniqueName;
				}

				// Percentage 15 is shown as "15%". The label is hidden when the percentage is 0 or
				// below, but the row itself is still shown.
				UILabel percent = m_percentageItem[i].transform.FindChild("percentage").GetComponent<UILabel>();
				percent.text = string.Format("{0}%", infos[i].Percentage);
				NGUITools.SetActive(percent.gameObject, infos[i].Percentage > 0);
				m_percentageItem[i].SetActive(true);
			}
			else
			{
				Debug.LogError("setData[nCnt] Data is null = "+ i);
			}
		}

		BackgroundManager.SetdicBS(m_uiinfo, false, false);
		m_Percentage.gameObject.SetActive(true);
		// Resets the scroll bar to 0 so each opening starts at the top of the list.
		m_Percentage.FindChild("ScrollBar").GetComponent<UIScrollBar>().value = 0;
	}
	
	private void onClose()
	{
		m_Percentage.gameObject.SetActive(false);
		BackgroundManager.RemoveDicBS();
	}

}
