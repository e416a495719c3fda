/*
 * Shows how an equipment item can be obtained when its list button is pressed. On press, the
 * button's ChildIndex picks an item from XMLSingleton. Items limited to boss dungeons, upgrading
 * or crafting get a tooltip with their name and a localized note. Any other item opens the
 * navigator's dungeon list instead. Releasing hides the common tooltip box.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

/// <summary>
/// 장비 목록 버튼 관리
/// </summary>
public class ProductButtonEvent : ButtonEvent
{
    /// <summary>
    /// ProductButtonEvent 생성자.
    /// </summary>
    public ProductButtonEvent()
    {
    }

    private void OnPress(bool isDown)
    {
        if (isDown)
        {
            int idx = transform.GetComponent<ChildIndex>().index; // Event발생시킨 Index값 가져옴.
            ItemData currentItemData = Singleton<XMLSingleton>.Instance.FindItemList(idx);

            // If no item matches the index, the press does nothing.
            if (currentItemData != null)
            {
                string productTooltipString = currentItemData.name + "\n\n"; 
                // The flags are checked in the order boss dungeon, upgrade, craft, and the first
                // match wins, so an item with several flags shows only one note.
                List<int> naviTypeList = currentItemData.listNavi;

                // 보스던전 또는 성장 또는 제작에서만 획득 가능한 재료
                if (naviTypeList.Contains(NAVI_LIST_TYPE.ONLY_BOSSDUNGEON))
                {
                    productTooltipString += LanguageManager.Instance.GetTextValue("code.278");
                }
                else if (naviTypeList.Contains(NAVI_LIST_TYPE.ONLY_UPGRADE))
                {
                    productTooltipString += LanguageManager.Instance.GetTextValue("code.279");
                }
                else if (naviTypeList.Contains(NAVI_LIST_TYPE.ONLY_CRAFT))
                {
                    productTooltipString += LanguageManager.Instance.GetTextValue("code.280");
                }
                else
                {
                    Singleton<NavigatorManager>.Instance.showDungeonList(naviTypeList);
                    // Returning here skips both tooltip boxes, so items with none of the three
                    // flags get no tooltip.
                    return;
                }

                Global.MAIN.CommonToolTipBox.transform.FindChild("tip").GetComponent<UILabel>().text = productTooltipString;
                Global.MAIN.CommonToolTipBox.SetActive(true);

                UILabel toolTip = Global.MAIN.ToolTipBox.transform.FindChild("Text").GetComponent<UILabel>();
                // The same text goes into ToolTipBox's label, but that box is not activated here.
                toolTip.text = productTooltipString;
            }
        }
        else
        {
            // This runs on every release, even when the press opened the dungeon list.
            Global.MAIN.CommonToolTipBox.SetActive(false);
        }
    }
}
