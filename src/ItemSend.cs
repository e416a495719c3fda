/*
 * Gives an on-screen tool for sending items to many users. Pressing Calculate parses the user and
 * item text boxes into lists and a summary log. Only then does the send button appear, which posts
 * one request per user and item pair, in sequence. isCalculated gates that button and is cleared
 * when sending starts, so each send needs a fresh Calculate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemSend : MonoBehaviour {

	//유저리스트 문자열
	private string StrCalculateLog          = string.Empty;
	private string StrUserList 				= string.Empty;
	//아이템 문자열
	private string StrItemList 				= string.Empty;
	//스플릿 결과
	private string StrSplitLog				= string.Empty;
	//보낼메시지
	private string StrSendMessage           = "반드시 채우세요";
	private string StrResult 				= string.Empty;

	private List<int> userList = new List<int>();

	//보낼 아이템 정보
	private List<s_sendItem> L_ItemData = new List<s_sendItem>();

	//계산을 했는지 안했는지 여부
	private bool isCalculated = false;
	private struct s_sendItem{
		public int itemIdx;
		public int Amount;
	}

	void OnGUI()
	{
		// Layout grid: each ++y*50 moves down one 50-pixel row, and x selects columns at 100, 300,
		// 500 and 700.
		int w = 100;
		
		int x = w;
		
		int y = 0;
		
		//계산 버튼
		if(GUI.Button(new Rect(x,++y*50,160,50),"계산")) {
			StrResult        = string.Empty;
			MakeUserList();
			MakeItemData();

			// The log is rebuilt from scratch on every Calculate, starting with the message text.
			StrCalculateLog  = "["+StrSendMessage + "] 메시지를 포함하여\n";
			int itemLength = L_ItemData.Count;
			StrCalculateLog += "총 " + userList.Count + "명에게 " + itemLength + "개의 아이템을 보냅니다\n";

			for(int i = 0; i < itemLength; i++) {
				StrCalculateLog +=  L_ItemData[i].itemIdx + "를\t" + L_ItemData[i].Amount+"개\n";
			}

			isCalculated = true;
		}
		
		//유저 갯수
		GUI.Label(new Rect(x,++y*50,160,50),"보낼 유저 리스트 줄 수로 구분함.");
		StrUserList = GUI.TextField(new Rect(x,++y*50,160,500), StrUserList);
		
		x = w * 3;
		y = 0;
		
		//보낼 메시지
		GUI.Label(new Rect(x,++y*50,160,50),"로그에 남길 메시지 입력");
		StrSendMessage = GUI.TextField(new Rect(x,++y*50,160,20), StrSendMessage);
		
		
		//아이템 정보
		GUI.Label(new Rect(x,++y*50,200,60),"보낼 아이템과 갯수를\n1000,60000 형식으로 해주세요");
		StrItemList = GUI.TextField(new Rect(x,++y*50,160,480), StrItemList);
		
		
		x = w * 5;
		y = 0;



		//발송
		if(isCalculated) {
			GUI.Label(new Rect(x,++y*50,200,60),"로그를 확인후 보내기를 누르시오");
			if(GUI.Button(new Rect(x,++y*50,160,50),"보내기")) {
				isCalculated    = false;
				StartCoroutine(call());
			}

			// The return value is discarded, so this box only displays the log and typed edits do
			// not stick.
			GUI.TextField(new Rect(x,++y*50,400,480), StrCalculateLog);
		}
		
		//결과
		x = w * 7;
		y = 0;

		GUI.TextField(new Rect(x,++y*50,300,100), StrResult);
	}

	private void MakeUserList(){
		userList.Clear();
		string[] StrTempList = StrUserList.Split('\n');
		
		int len = StrTempList.Length;
		int iNum = 0;
		
		for(int i = 0; i <len ; i++ ) {
			iNum = 0;
			int.TryParse(StrTempList[i],out iNum);
			
			if(iNum != 0 && !userList.Contains(iNum)) {
				userList.Add(iNum);
			}
		}

		StrSplitLog = string.Empty + userList.Count;
	}

	//아이템 데이터 생성
	private void MakeItemData() {
		L_ItemData = new List<s_sendItem>();
		
		string[] StrTempList = StrItemList.Split('\n');
		
		int len = StrTempList.Length;
		int iNum = 0 , amount = 0;
		for(int i = 0;i < len; i++ ) {
			iNum = 0;
			string[] j = StrTempList[i].Split(',');
			// Only lines with exactly one comma are used; for example, 1000,60000 gives item 1000
			// with amount 60000. A part that fails to parse becomes 0.
			if(j.Length != 2) {
				continue;
			}
			
			int.TryParse(j[0],out iNum);
			int.TryParse(j[1],out amount);
			// Skips a line whose two numbers add up to 0, such as 0,0 or a pair where neither part
			// parses.
			if(iNum + amount == 0) {
				continue;
			}
			
			L_ItemData.Add( new s_sendItem {itemIdx = iNum, Amount = amount});
		}
	}
	
	
	//메시지 호출
	private IEnumerator call() {
		int uCode = 1;
		
		
		// Copies are taken so that pressing Calculate during the send does not change the lists
		// being walked.
		List<int> users = new List<int>(userList);
		List<s_sendItem> items = new List<s_sendItem>(L_ItemData);
		int len = users.Count;
		int itemLen = items.Count;
		
		for(int i = 0; i < len ; i++) {
			uCode = users[i];
			
			for(int j = 0;j<itemLen;j++) {
				s_sendItem data = items[j];
				// Requests run one at a time, so N users and M items make N times M requests.
				yield return StartCoroutine(Send(uCode,data.itemIdx, data.Amount));
			}
		}
		
		// The user list is emptied after sending, so Calculate must run again before another send,
		// unless Calculate already ran again while sending.
		if(!isCalculated) {
			userList.Clear();
		}
		
		StrResult = "발송 완료!";
		
		yield break;
	}
	
	
	private IEnumerator Send(int usn, int ItemIdx, int Amount) {
		
		WWWForm form = new WWWForm ();
		form.AddField("usn", usn);
		form.AddField("item", ItemIdx);
		form.AddField("amount", Amount);
		form.AddField("msg", StrSendMessage);
		
		
		// Posts directly to NetworkConnect.connectUrl plus a fixed path using WWW, without going
		// through nExecute. Only the response text is logged.
		WWW w = new WWW( NetworkConnect.connectUrl + "test/send_reward", form.data);
		yield return w;
		
		
		Debug.Log(usn + ":"+w.text);
	}
}
