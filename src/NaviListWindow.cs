/*
 * Fills a fixed pool of NaviListItemRenderer slots with dungeon entries. Each entry's button is
 * enabled only when the dungeon does not come after the player's last cleared dungeon. Progress is
 * compared by MLT_Group first, then by position in XMLSingleton.AllMapList within the same group.
 * Slots left unused are hidden.
 */
using UnityEngine;

public class NaviListWindow : MonoBehaviour {

    public NaviListItemRenderer[] items;
    
    public UIScrollView scrollView;
    public UIGrid grid;
	
	public NaviListItemRenderer itemdesc;

	public void setListDatasByPetID(short petID)
	{
		PetData petdata = Singleton<XMLSingleton>.Instance.FindPetList(petID);
		if(petdata != null)
		{
			// An unknown pet ID leaves the list exactly as it was.
			setListDatas(petdata.Cre_GetArea);
		}
	}
    //--------------------------------------------
	public void setListDatas(System.Collections.Generic.List<int> dungeonList)
	{
		int i = 0;
		// HIDDEN anywhere in the list hides every slot and skips the rest.
		if(dungeonList.Contains(NAVI_LIST_TYPE.HIDDEN))
		{
			GameUtils.GameDebug.Log("숨김모드!");
			this.allHideItem();
			return;
		}
		WorldMapData lastData = Singleton<XMLSingleton>.Instance.FindWorldMapData(Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex);
        int min = Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex;
        // ai is the last cleared dungeon's position in AllMapList; it stays 0 when that index is
        // not found.
        int ai = 0;
        for (int k = 0; k < XMLSingleton.AllMapList.Count; k++)
        {
            if (min == XMLSingleton.AllMapList[k].MLT_Index)
            {
                ai = k;
                break;
            }
        }
		
		// Dungeons beyond the pool size are dropped; with 5 slots and 8 dungeons, only the first 5
		// are shown.
		int c = Mathf.Min (items.Length, dungeonList.Count);
		for( i = 0; i < c; i++)
		{
			int dungeonIndex = dungeonList[i];
			
			NaviListItemRenderer item = items[i];
			
			WorldMapData data = Singleton<XMLSingleton>.Instance.FindWorldMapData(dungeonIndex);
			if(data == null)
			{
				Debug.LogError("NaviListWindow.setListDatas error : not found dungeonidx - " + dungeonIndex );
				// A missing map entry keeps its slot in whatever state it had before.
				continue;
			}
			else if(data.MLT_Kind == 2)
			{
				item.gameObject.SetActive(false);
				continue;
			}
			
			item.setDungeonIndex(dungeonIndex);
			item.setLabel(Singleton<XMLSingleton>.Instance.FindWorldMapData(dungeonIndex).MLT_Name);
			item.gameObject.SetActive(true);
			
			// 마지막으로 클리어한 던전과 대조해서 활성화 처리 
            // ->전체 맵 인덱스에서 던전의 인덱스를 찾는다
            int ii = 0;
            for (int k = 0; k < XMLSingleton.AllMapList.Count; k++)
            {
                if (dungeonIndex == XMLSingleton.AllMapList[k].MLT_Index)
                {
                    ii = k;
                    break;
                }
            }
            // -> ii가 이동할 인덱스, ai는 최종클리어 인덱스
            if (data.MLT_Group < lastData.MLT_Group)
            {
                item.setBtnEnabled(true);
            }
            else if (data.MLT_Group == lastData.MLT_Group)
            {
                Singleton<XMLSingleton>.Instance.FindWorldMapGroup(data.MLT_Group);
                if (ai < ii)
                {
                    item.setBtnEnabled(false);
                }
                else
                {
                    item.setBtnEnabled(true);
                }
            }
            else
            {
                item.setBtnEnabled(false);
            }
		}
		//-------------------------------------
		for( ; i < items.Length; i++)
		{
			items[i].gameObject.SetActive(false);
		}
	}

    void OnEnable()
    {
        // Each time the window opens, the scroll resets to its start and the grid is laid out
        // again.
        scrollView.SetDragAmount(0f, 0f, false);
        grid.Reposition();
    }

    //----------------------------------------------------------
    private void allHideItem()
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].gameObject.SetActive(false);
        }
    }
}
