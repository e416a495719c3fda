/*
 * One row of the stat gauge screen for the stat chosen in statType: invalidateNow reads the
 * player's gauge data for that stat and shows level, progress and next upgrade text, and the plus
 * button opens the gauge window's popup for it.
 */
using UnityEngine;
using SmartLocalization;

public class StatGuageItem : MonoBehaviour {
	const int TWEEN_GROUP = 100;
	
	public STAT_TYPE statType;
	
	UILabel lbLevel;
	UILabel lbCount;
	UIButtonMessage btnPlus;
	
	UILabel refLbUpstat;
	int cnt = 0;
	int lv = 0;
	
	GameObject bgLevel;
	
	bool isInit;
	
	public void Awake() {
		Init();
	}
	
	/// <summary>
	/// Guarded by isInit so Awake and invalidateNow can both call it.
	/// </summary>
	void Init() {
		if(isInit)
			return;
		
		isInit = true;
		if(bgLevel == null) {
			bgLevel = transform.FindChild("Bg_Level").gameObject;
		}
		
		if(lbLevel == null) {
			lbLevel = transform.FindChild("Bg_Level/Label_Level").GetComponent<UILabel>();
		}
		
		if(lbCount == null) {
			lbCount = transform.FindChild("Bg_Number/Label_Number").GetComponent<UILabel>();
		}
		
		if(btnPlus == null) {
			btnPlus = transform.FindChild("Btn_Plus").GetComponent<UIButtonMessage>();
			btnPlus.target = gameObject;
			btnPlus.functionName = "OnClickPlus";
		}
	}
	
	public void SetRefLabel(UILabel label) {
		refLbUpstat = label;
	}
	
	public void invalidateNow() {
		Init();
	
		GuageData data = Singleton<WorldData>.Instance.m_playerData.m_addStatGuageData.GetData(statType);
		
		if(data != null && data.data != null) {
			StatGuageData xml = data.data;
			// next of 0 marks the last level: the plus button is disabled and the count shows
			// "MAX" in red.
			if(xml.next == 0) {
				UIButton b = btnPlus.GetComponent<UIButton>();
				b.SetState(UIButtonColor.State.Disabled, true);
				b.enabled = false;
				btnPlus.enabled = false;
				lbLevel.color = Color.red;
				lbCount.color = Color.red;
				lbCount.text = "MAX";
			}else {
				// Progress within the level, e.g. a count of 130 with beforeTotal 100 and next 50
				// shows "30 / 50".
				int count = data.GetCnt() - xml.beforeTotal;
				lbCount.text = count + " / " + xml.next;
			}
			
			lbLevel.text = xml.level+"";
		
			// refLbUpstat must be set through SetRefLabel before this runs.
			refLbUpstat.text = string.Format(LanguageManager.Instance.GetTextValue("code.576"),xml.upStat);	//Next 증가지점: {0}
		}
	}
	
	void OnClickPlus() {
		Debug.Log("OnClickPlus:" + statType);
		UIManager.UI.UI_StatGuageWindow.ShowPopup(statType);
	}
}
