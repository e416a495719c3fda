/*
 * Popup for choosing how many gauge points to add to one stat and sending them to the server. Show
 * stores the stat, InitUI resets per-open state and reads the player's gauge data, and the popup
 * is then registered with BackgroundManager. The step buttons change upCount and Calculate clamps
 * it and redraws the preview bar. On an OK_100 reply the gauge window's UseScroll is told the
 * amount and the popup closes.
 */
using UnityEngine;
using System.Collections;
using SmartLocalization;

public class StatGuagePopup : MonoBehaviour {
	/// <summary>
	/// Sentinel for the max button; Calculate replaces it with the points needed for the next
	/// level.
	/// </summary>
	const int MAX = -99;
	
	GameObject optionSteper;
	GameObject acceptAlert;
	
	UILabel lbLevel;
	UILabel lbType;
	UILabel lbCount;
	UILabel lbAmount;
	
	UIProgressBar spGuage;
	
	GameObject btnConfirm;
	
	STAT_TYPE statType;
	
	bool isInit;
	StatGuageData curXMLData;
	
	int cnt;
	int upCount;
	
	bool isConfirm;
	bool isSending;
	UIInfo m_uiinfo;
	
	/// <summary>
	/// Hides the popup once its children are cached; the isInit guard lets InitUI call it on every
	/// open.
	/// </summary>
	public void Init() {
		if(isInit)
			return;
		
		isInit = true;
		
		optionSteper = transform.FindChild("BG_Muti").gameObject;
		lbAmount = transform.FindChild("BG_Muti/BG_Amount/Amount").GetComponent<UILabel>();
		acceptAlert =  transform.FindChild("BG_Solo").gameObject;
		lbLevel = transform.FindChild("BG_Empty/Label").GetComponent<UILabel>();
		lbType = transform.FindChild("Power_Name/Name").GetComponent<UILabel>();
		lbCount = transform.FindChild("Power_Count/Label").GetComponent<UILabel>();
		spGuage = transform.FindChild("Power_Count").GetComponent<UIProgressBar>();
		btnConfirm = transform.FindChild("Btn/Btn_OK").gameObject;
		NGUITools.SetActive(gameObject, false);
	}
	
	public void Show(STAT_TYPE type) {
		statType = type;
		InitUI();
		BackgroundManager.SetdicBS(m_uiinfo, false, false);
	}
	
	public void Close() {
		gameObject.SetActive(false);
		BackgroundManager.RemoveDicBS();
	}
	
	/// <summary>
	/// The first press shows the confirmation panel and locks the button for 0.5 s so a double tap
	/// cannot also send; the second press sends, and presses while its answer is awaited do nothing.
	/// </summary>
	void OnClickOk() {
		if(isSending)
			return;
		if(isConfirm) {
			isSending = true;
			StartCoroutine(sendUpCount());
		}else {
			optionSteper.SetActive(false);
			acceptAlert.SetActive(true);
			
			StartCoroutine(delayEnabled());
		}
		isConfirm = true;
	}
	
	IEnumerator sendUpCount() {
		WWWForm form = new WWWForm();
        form.AddField("amount", upCount);
        form.AddField("part", (int)statType);
        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.OTHER_SETPOSITIONSTRENGTHEN, r, form));
		// Cleared as soon as the reply arrives; since isConfirm stays true, a failed send lets the
		// next OK press resend at once.
		isSending = false;
		SimpleJSON.JSONNode node = r.node;
        if (r.isOK == true)
        {
            int err = r.responseCode;
            if (err == (int)HTTP_CLIENT_STATE.OK_100) //OK
            {
                UIManager.UI.UI_StatGuageWindow.UseScroll(statType, upCount);
				Close();
                
            }
            else //bug이 있는 경우
                MsgBox.show("ERROR : " + err,"null");
          
        }
	}
	
	IEnumerator delayEnabled() {
		UIButton btn = btnConfirm.GetComponent<UIButton>();
		btn.enabled = false;
		btn.SetState(UIButtonColor.State.Disabled, true);
		btnConfirm.GetComponent<UIButtonMessage>().enabled = false;
		yield return new WaitForSeconds(0.5f);
		
		btn.enabled = true;
		btn.SetState(UIButtonColor.State.Normal, false);
		btnConfirm.GetComponent<UIButtonMessage>().enabled = true;
	}
	
	#region Init UI
	/// <summary>
	/// Resets the amount to 1, shows the stepper and clears both flags so every open starts at the
	/// first confirmation step.
	/// </summary>
	void InitUI() {
		Init();
		
		cnt = 0;
		upCount = 1;
		isConfirm = false;
		isSending = false;
		
		optionSteper.SetActive(true);
		acceptAlert.SetActive(false);
		
		GuageData data = Singleton<WorldData>.Instance.m_playerData.m_addStatGuageData.GetData(statType);
		
		
		if(data != null && data.data != null) {
			curXMLData = data.data;
			cnt = data.GetCnt();
			
			
			lbLevel.text = data.data.level + "";
			
			lbType.text = getTypeString();
			
			Calculate();
		}
		
		// Show passes this to BackgroundManager.SetdicBS right after InitUI returns.
		m_uiinfo = new UIInfo(
		          	gameObject, 
		          	Define.Define.layer_WINDOW, 
		          	string.Empty, 
					gameObject,
					"Close",
		          	true
		          	);
	}
	#endregion
	
	
	#region UI function
	void OnClickMin() {
		upCount = 1;
		Calculate();
	}
	
	void OnClickDown() {
		upCount--;
		Calculate();
	}
	
	void OnClickUp() {
		upCount++;
		Calculate();
	}
	
	void OnClickMax() {
		upCount = MAX;
		Calculate();
	}
	#endregion

	/// <summary>
	/// Clamps in order: sentinel to next, at most next, at least 1, at most total minus cnt, at
	/// most the scroll count, e.g. next 50, total 150, cnt 130, 40 scrolls: MAX becomes 50, then
	/// 20.
	/// </summary>
	void Calculate() {
		if(upCount == MAX)
			upCount = curXMLData.next;
		
		if(upCount > curXMLData.next)
			upCount = curXMLData.next;
		
		if(upCount <= 0)
			upCount = 1;
		
		if(cnt + upCount > curXMLData.total)
			upCount = curXMLData.total - cnt;
		
		// Applied after the floor of 1, so with no scrolls the amount ends at 0.
		if(upCount> UIManager.UI.UI_StatGuageWindow.ScrollCnt)
			upCount = UIManager.UI.UI_StatGuageWindow.ScrollCnt;

		lbAmount.text = upCount+"";
		
		// Continuing the example with beforeTotal 100: 20 + 130 - 100 = 50, so the bar is full and
		// shows "50 / 50".
		int remainCnt = upCount + cnt - curXMLData.beforeTotal;
		float p = (float)remainCnt / (float)curXMLData.next;
		
		spGuage.value = p;
		lbCount.text = remainCnt + " / " + curXMLData.next;
	}
	
	/// <summary>
	/// Maps the stat to its localization key; any stat not listed uses code.300.
	/// </summary>
	string getTypeString() {
		string type = string.Empty;
		switch(statType) {
		case STAT_TYPE.HP:
			type = "code.296";
			break;
		case STAT_TYPE.MP:
			type = "code.297";
			break;
		case STAT_TYPE.DEF:
			type = "code.295";
			break;
		case STAT_TYPE.CRI:
			type = "code.301";
			break;
		case STAT_TYPE.AGI:
			type = "code.299";
			break;
		case STAT_TYPE.ACC:
			type = "code.298";
			break;
		case STAT_TYPE.ATK:
			type = "code.319";
			break;
		default:
			type = "code.300";
			break;
		}
		
		return LanguageManager.Instance.GetTextValue(type);
	}
}
