using UnityEngine;
using GameUtils;


public class ChatOnGUI : MonoBehaviour {
	

	const string IP = "203.0.113.10";
	const int PORT = 11000;
	
	string strName = string.Empty;
	public static string strShowMessage = string.Empty;
	
	string strMessage = string.Empty;
	
	
	Client client;

	// Use this for initialization
	void Start () {

		// Keeps the game updating while the window is unfocused, so chat is not paused.
		Application.runInBackground = true ;
		client = new Client( PORT, IP) ;
		client.Work() ;
	}

	void OnDestroy()
	{
		if( client != null) client.Close() ;
	}
	
	// 화면에 표시할 사용자 인터페이스 그리기
	void OnGUI()
	{
		// 글꼴 크기를 해상도에 기초하여
		// (원하는 크기를 얻기 위해 이 공식을 변경할 수 있습니다)
		int nSize = Mathf.Max(Screen.height, Screen.width) / 30 ;

		// 입력 필드
		GUI.Label( new Rect (0, 0, 100, 20), "name");
		strName = GUI.TextField( new Rect(0, 30, 100, 20), strName);
		
		GUI.Label( new Rect (0, 60, 100, 20), "message");
		strMessage = GUI.TextField( new Rect(0, 80, 100, 100), strMessage);
		
		// 발신 버튼
		if( GUI.Button( new Rect(0, 190, 100, 20), "send"))
		{
			// Sent as "name : message"; Client trims it only after the profanity check.
			client.SendMessage( strName + " : " +  strMessage) ;
		}
		GUI.Label( new Rect(200, 0, 100, 20), "ChatLog");
		// The return value is dropped, so the log box shows strShowMessage but keeps no edits.
		GUI.TextField( new Rect(200, 30, 400, 400), strShowMessage) ;
	}

}
