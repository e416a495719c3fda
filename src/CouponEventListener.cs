/*
 * Reads a coupon code from a text field, normalizes it and sends it to one of two services. Codes
 * of exactly 16 characters, or any code in test mode, first go to YtopApi.getBonus. Its JSON
 * "result" and "code" decide whether GetYTOP10Reward posts the coupon and a flag to the game
 * server, or whether the code falls back to the Igaworks plugin through SendIGAW. The plugin
 * answers later through the two callbacks set in Start, which hide the block panel and show a
 * toast. Show and Close register and remove the panel with BackgroundManager and clear the input.
 */
using UnityEngine;
using System.Collections;
using SmartLocalization;
using LitJson;
using SimpleJSON;
using IgaworksUnityAOS;
using System.Text.RegularExpressions;
using System;
using System.Collections.Generic;
public class CouponEventListener : Singleton<CouponEventListener> {
	public GameObject panel;
	public UIInput input;

	/// <summary>
	/// setData fills in this one instance and returns it, so each call to Show overwrites the
	/// fields that were there before.
	/// </summary>
	UIInfo m_uiinfo = new UIInfo();
	string str_coupon = string.Empty;

	bool YTOP_TESTMODE = false;//FALSE:사용 안함. TRUE:대기열 미체크시 테스트 지급
	int YTOP_TEST_FLAG; //0:미지정값,1:100원이상 4:FULL 5:지원 마감
	/// <summary>
	/// Length of the normalized code that selects the YtopApi path. For example,
	/// "ABCD-EFGH-IJKL-MNOP" becomes 16 characters once rebuildStr strips the dashes.
	/// </summary>
	const int YTOP10_LENGTH= 16;
	static Dictionary<string, int> adr;

	public UIInfo setData(GameObject go, string layer, string title, GameObject target, string functionName, bool showType) {
		m_uiinfo.m_UIObject = go;
		m_uiinfo.m_UILayername = layer;
		m_uiinfo.m_UITitle = title;
		m_uiinfo.m_Target = target;
		m_uiinfo.m_functionName = functionName;
		m_uiinfo.b_showBackground = showType;
		
		return m_uiinfo;
	}
	void Start() {
		// Assigned once here. SendIGAW depends on these callbacks to hide the block panel it shows
		// before calling checkCoupon.
		IgaworksUnityPluginAOS.OnSendCouponSucceed = mOnSendCouponSucceed;
		IgaworksUnityPluginAOS.OnSendCouponFailed = mOnSendCouponFailed;
	}
	public void Show() {
		m_uiinfo = setData(panel, Define.Define.layer_WINDOW, string.Empty, this.gameObject, "Close", false);
		BackgroundManager.SetdicBS (m_uiinfo,false, true);
		initUI ();
	}
	public void Close() {
		// While the block panel is active, Close does nothing, so the window stays open during a
		// pending request.
		if(!BlockPannel.instance.panel.gameObject.activeSelf) {
			panel.SetActive(false);
			BackgroundManager.RemoveDicBS ();
			initUI ();
		}
	}
	private void initUI() {
		input.value = string.Empty;
		str_coupon = string.Empty;
	}
	public void OnClickSubmitBtn() {
		str_coupon = rebuildStr();
		if(str_coupon.Length==0) {
			return;
		}
		if (YTOP_TESTMODE || str_coupon.Length == YTOP10_LENGTH)
		{
			//ytop10api쿠폰코드로 보상 받을수 있는지 물어본다 
			SendYTOP10(str_coupon);
		}
		else
		{
			SendIGAW(str_coupon);
		}
	}
	/// <summary>
	/// YTOP10API쿠폰발송
	/// </summary>
	void SendYTOP10(string coupon)
	{
		// getBonus is called synchronously, and its response is parsed once for "result" and again
		// for "code".
		string res =YtopApi.getBonus(coupon);
		string result =JSON.Parse(res)["result"];
		Debug.Log("result:"+res);
		if (result == "success")
		{
			//대기열에 속하거나 코인 100원이상 사용자
			//쿠폰보상은 성공하면 받을수 있다
			StartCoroutine(GetYTOP10Reward(coupon,0));
		}
		else
		{
			String resultCode = JSON.Parse(res)["code"];
			Debug.Log("code:"+resultCode);
			// Uppercasing lets a lowercase "u6" match the case below.
			resultCode=resultCode.ToUpper();
			switch (resultCode)
			{
			case "U6" :
				//대기열체크
				StartCoroutine(GetYTOP10Reward(coupon,1));//1:대기열에 있음
				break;
			default:
				//U6이 아니면 대기열 아님 신규인지 코인체크 필요
				if (YTOP_TESTMODE)
				{
					StartCoroutine(GetYTOP10Reward(coupon, YTOP_TEST_FLAG)); //0:미지정값 1:대기열,2:코인>0,3:신규,4:FULL,5:지원마감
				}
				else
				{
					// Outside test mode, every code other than U6 falls back to Igaworks, so one
					// 16-character code can reach both services.
					SendIGAW(coupon);
				}
				break;
			}
		}
	}
	/// <summary>
	/// YTOP10쿠폰 보상 받기
	/// </summary>
	IEnumerator GetYTOP10Reward(string coupon,int flag)
	{
		Debug.Log("GetYTOP10Reward:"+coupon +","+ flag);
		WWWForm form = new WWWForm();
		form.AddField("coupon", coupon);
		form.AddField("flag", flag);
		ResponseData r = new ResponseData ();
		yield return StartCoroutine (Singleton<NetworkConnect>.Instance.nExecute (netURL.QUEST_GET10COUPON, r, form, false));
		// The block panel is hidden whatever the response was.
		BlockPannel.ShowBlock(false);
		int err = r.responseCode;
		// Success needs both isOK and responseCode 100. Any other case shows the failure text with
		// the code appended: code 101, for example, adds ":101".
		if (r.isOK && err==100) {
			//성공
			AndroidToast.ShowToastNotification(LanguageManager.Instance.GetTextValue("code.480")); //성공하였습니다.
			yield break;
		}
		AndroidToast.ShowToastNotification(LanguageManager.Instance.GetTextValue("code.475")+":"+err); //쿠폰 전송 실패

	}

	/// <summary>
	/// YTOP10쿠폰 미해당해서 igawork쿠폰으로 진행
	/// </summary>
	/// <param name="coupon">Coupon.</param>
	void SendIGAW(string coupon)
	{
		Debug.Log("SendIGAW:"+coupon);
		BlockPannel.ShowBlock (true);
		IgaworksUnityPluginAOS.Coupon.checkCoupon(coupon);
	}
	/// <returns>The string.</returns>
	string rebuildStr() {
		if(input) {
			// Lowercases the text, then removes every character that is not a letter or digit, so
			// " Ab-12 cd " becomes "ab12cd". Without an input component the result is empty, and
			// submit does nothing.
			return Regex.Replace(input.value.ToLower(),"[^a-zA-Z0-9]",string.Empty);
		}
		return string.Empty;
	}
	void mOnSendCouponSucceed(string msg, int itemKey, string itemName, long quantity)
	{
		BlockPannel.ShowBlock (false);
		Debug.Log("처리 완료:" + msg + "," + itemKey + "," + itemName + "," + quantity);
		AndroidToast.ShowToastNotification (msg);
		// Close runs after the block panel is hidden, so it does close the window. The failure
		// callback below leaves the window and the typed text in place.
		Close ();
	}
	
	void mOnSendCouponFailed(string msg)
	{
		BlockPannel.ShowBlock (false);
		Debug.Log("처리 실패:" + msg);
		AndroidToast.ShowToastNotification (LanguageManager.Instance.GetTextValue("code.475") +":"+ msg);
	}
}
