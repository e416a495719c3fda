/*
 * Stress-tests three server endpoints by calling each one a chosen number of times in a row and
 * showing the success count on screen. Each endpoint has five private starters that pick a repeat
 * count of 10, 100, 300, 500 or 1000 and start a loop coroutine. The loop starts the single-call
 * coroutine and waits for it to finish before starting the next, so requests within one loop never
 * overlap. Each single call sends its request through NetworkConnect.nExecute into a ResponseData.
 * On code 100 it raises its public counter and rewrites its label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class APITestModule : MonoBehaviour {
	/// <summary>
	/// Success counters, one per endpoint. Nothing here resets them, so they keep growing across
	/// repeated runs and across loops started while another is still running.
	/// </summary>
	public int DeckCount = 0;
	public int GetMyInfoCount = 0;
	public int ShowMyPetInfoCount = 0;

	/// <summary>
	/// Each call writes its counter into its label on success.
	/// </summary>
	public UILabel DeckInfoLabel = null;
	public UILabel GetMyInfoLabel = null;
	public UILabel ShowMyPetInfoLabel = null;
//------------------------------------------------------------------------------------------
// DeckInfo
//------------------------------------------------------------------------------------------
	private void DeckInfo_1() {
		// The five starters differ only in repeat count. Starting a second one while another runs
		// gives two loops that update the same counter and label.
		StartCoroutine(ForeachDeckInfoAPI(10));
	}
	private void DeckInfo_2() {
		StartCoroutine(ForeachDeckInfoAPI(100));
	}
	private void DeckInfo_3() {
		StartCoroutine(ForeachDeckInfoAPI(300));
	}
	private void DeckInfo_4() {
		StartCoroutine(ForeachDeckInfoAPI(500));
	}
	private void DeckInfo_5() {
		StartCoroutine(ForeachDeckInfoAPI(1000));
	}

	/// <summary>
	/// Yielding on the nested coroutine makes each request wait for the previous response. A
	/// foreachCount of zero or less sends no request.
	/// </summary>
	private IEnumerator ForeachDeckInfoAPI(int foreachCount) {
		int count = 0;
		while(count < foreachCount) {
			yield return StartCoroutine(DeckInfoAPI());
			count++;
		}
	}

	//! 덱의 상태 정보 로딩
	public IEnumerator DeckInfoAPI() {
		
		WWWForm form = new WWWForm ();
		form.AddField("deck_no", 1);
		
		ResponseData r = new ResponseData();
		// The response fields on r are read only after this yield, once nExecute has filled them.
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.DECK_GETDECKSTAT, r, form));

		JSONNode node = r.node;
		int err = r.responseCode;
		
		// When isOK is false, nothing is counted or shown. A response with a code other than 100
		// is reported through MsgBox.showBugMsg instead of being counted.
		if(r.isOK) {
			if(err == 100) {
				Debug.Log("DeckCount 호출 증가");
				DeckCount++;
				
				DeckInfoLabel.text = string.Format("Success : {0} 번 성공", DeckCount);
			} else {
				MsgBox.showBugMsg(r.url, r.responseCode); //call debugging
			}
		}
	}
//------------------------------------------------------------------------------------------
// ~DeckInfo
//------------------------------------------------------------------------------------------



//------------------------------------------------------------------------------------------
// GetMyInfoAPI
//------------------------------------------------------------------------------------------
	private void GetMyInfoAPI_1() {
		StartCoroutine(ForeachGetMyInfoAPI(10));
	}
	private void GetMyInfoAPI_2() {
		StartCoroutine(ForeachGetMyInfoAPI(100));
	}
	private void GetMyInfoAPI_3() {
		StartCoroutine(ForeachGetMyInfoAPI(300));
	}
	private void GetMyInfoAPI_4() {
		StartCoroutine(ForeachGetMyInfoAPI(500));
	}
	private void GetMyInfoAPI_5() {
		StartCoroutine(ForeachGetMyInfoAPI(1000));
	}
	
	private IEnumerator ForeachGetMyInfoAPI(int foreachCount) {
		int count = 0;
		while(count < foreachCount) {
			yield return StartCoroutine(GetMyInfoAPI());
			count++;
		}
	}
	
	//! 내 정보 로딩
	public IEnumerator GetMyInfoAPI() {
		
		// Yields a single frame when Caching is not ready, then continues whether or not it has
		// become ready.
		if(!Caching.ready){
			yield return null;
		}
		
		ResponseData r = new ResponseData();
		// Unlike DeckInfoAPI, this call sends no form fields.
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.GARMUN_GETMYINFO, r));
		
		JSONNode node = r.node;
		int err = r.responseCode;
		
		if(r.isOK) {
			if(err == 100) {
				GetMyInfoCount++;
				GetMyInfoLabel.text = string.Format("Success : {0} 번 성공", GetMyInfoCount);
				
			} else {
				MsgBox.showBugMsg(r.url, r.responseCode); //call debugging
			}
		}
	}
//------------------------------------------------------------------------------------------
// ~GetMyInfoAPI
//------------------------------------------------------------------------------------------



//------------------------------------------------------------------------------------------
// GetMyPetInfoAPI
//------------------------------------------------------------------------------------------
	private void GetMyPetInfoAPI_1() {
		StartCoroutine(ForeachGetMyPetInfoAPI(10));
	}
	private void GetMyPetInfoAPI_2() {
		StartCoroutine(ForeachGetMyPetInfoAPI(100));
	}
	private void GetMyPetInfoAPI_3() {
		StartCoroutine(ForeachGetMyPetInfoAPI(300));
	}
	private void GetMyPetInfoAPI_4() {
		StartCoroutine(ForeachGetMyPetInfoAPI(500));
	}
	private void GetMyPetInfoAPI_5() {
		StartCoroutine(ForeachGetMyPetInfoAPI(1000));
	}
	
	private IEnumerator ForeachGetMyPetInfoAPI(int foreachCount) {
		int count = 0;
		while(count < foreachCount) {
			yield return StartCoroutine(ShowMyPetInfo());
			count++;
		}
	}

	//! 정보&특성 정보
	public IEnumerator ShowMyPetInfo() {	
		
		ResponseData r = new ResponseData();
		// Also sends no form. Success handling matches the other two calls but uses its own
		// counter and label.
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.DECK_SHOWMYPETINFO, r));
		
		JSONNode node = r.node;
		int err = r.responseCode;
		
		if(r.isOK) {
			if(err == 100) {
			
				ShowMyPetInfoCount++;
				
				ShowMyPetInfoLabel.text = string.Format("Success : {0} 번 성공", ShowMyPetInfoCount);
			} else {
				MsgBox.showBugMsg(r.url, r.responseCode); //call debugging
			}
		}
	}
//------------------------------------------------------------------------------------------
// ~GetMyPetInfoAPI
//------------------------------------------------------------------------------------------
}
