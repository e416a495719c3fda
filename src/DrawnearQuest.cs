/*
 * On click, fills a grid with one row per entry in EventQuest.NearQuestList. It creates rows from
 * the prefab when there are too few and hides the extra rows. Each row shows quest name, text and
 * reward from XMLSingleton lookups, plus a progress slider and count. Afterwards the view is
 * registered with BackgroundManager, which is given "Close" as the function to call.
 */
using UnityEngine;
using System;
using LitJson;
using SimpleJSON;
using SmartLocalization;

public class DrawnearQuest : MonoBehaviour {

	public GameObject NearQuestPrefab;
	public GameObject Grid;
	public GameObject UI_DrawnearQuestView;
	UIInfo m_uiinfo = new UIInfo();

	public UIInfo setData(GameObject go, string layer, string title, GameObject target, string functionName, bool showType)
	{
		m_uiinfo.m_UIObject = go;
		m_uiinfo.m_UILayername = layer;
		m_uiinfo.m_UITitle = title;
		m_uiinfo.m_Target = target;
		m_uiinfo.m_functionName = functionName;
		m_uiinfo.b_showBackground = showType;
		
		return m_uiinfo;
	}

	void OnClick(){
	
		if(Grid.transform.childCount < EventQuest.NearQuestList.Count){
			// Each pass reparents a new instance under the grid, which raises childCount, so the
			// loop ends once there are as many children as quests.
			while((EventQuest.NearQuestList.Count-Grid.transform.childCount) > 0 ){

				// Re-enabling UIGrid lets it lay out the rows that were just added.
				Grid.transform.GetComponent<UIGrid>().enabled = true;

				GameObject Obj = (GameObject) Instantiate(NearQuestPrefab);
				
				Obj.transform.parent = Grid.transform;
				// Reparenting keeps the world transform, so local position and scale are reset to
				// sit correctly inside the grid.
				Obj.transform.localPosition = new Vector3 (0, 0, 0);
				Obj.transform.localScale = new Vector3 (1, 1, 1);
				
				Obj.SetActive(true);
			}

		}

		for(int i = 0 ; i < EventQuest.NearQuestList.Count ; ++i){

			AchieveQuestData AQData = XMLSingleton.Instance.FindAchieveIndex (EventQuest.NearQuestList[i].NearQuestIndex);

			// GetChild(i) is in range because the loop above guarantees at least as many children
			// as list entries.
			Transform IterForChild = Grid.transform.GetChild(i);

			if(IterForChild) {
				//도전과제 정보를 나타낸다.
				IterForChild.gameObject.SetActive(true);
				
				// Float casts avoid integer division: 3 of 10 gives 0.3 rather than 0. A
				// CompleteCount of 0 gives infinity or NaN instead of throwing.
				float SLIDER_VALUE = (float)EventQuest.NearQuestList[i].IngQuestCount/(float)EventQuest.NearQuestList[i].CompleteCount;
				
				IterForChild.transform.FindChild("Slider").GetComponent<UISlider>().value = SLIDER_VALUE;
				IterForChild.transform.FindChild("Title").GetComponent<UILabel>().text = AQData.QuestName;
				IterForChild.transform.FindChild("QuestMsg").GetComponent<UILabel>().text = string.Format("{0}",AQData.QuestText);
				IterForChild.transform.FindChild("count").GetComponent<UILabel>().text = string.Format("{0}/{1}",EventQuest.NearQuestList[i].IngQuestCount,EventQuest.NearQuestList[i].CompleteCount);
				IterForChild.transform.FindChild("Reward").GetComponent<UILabel>().text = string.Format("{0} {1}",XMLSingleton.Instance.FindItemList(AQData.QuestRewardIndex).name,AQData.QuestRewardCount);
				
			}
			
		}
		
		// Surplus rows are hidden rather than destroyed, so a longer list later reuses them.
		for(int i = EventQuest.NearQuestList.Count ; i < Grid.transform.childCount ; ++i){
			Grid.transform.GetChild(i).gameObject.SetActive(false);
		}

		m_uiinfo = setData(UI_DrawnearQuestView, Define.Define.layer_WINDOW, string.Empty, this.gameObject, "Close", false);
		BackgroundManager.SetdicBS (m_uiinfo,false, true);

	}
	public void Close(){
		UI_DrawnearQuestView.SetActive (false);

		BackgroundManager.RemoveDicBS ();
	}
}
