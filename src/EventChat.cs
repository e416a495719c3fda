/*
 * Runs the in-game chat. It picks a per-server channel prefix, connects to SendBird once the
 * player has a nickname, and opens and closes the chat window. It also switches between the
 * general channel and the player's association channel, and posts a random localized tip when the
 * timer in Update comes due. Start calls Init before any connect, so connectServer and
 * m_SendBirdCustomUI are set first. connect_server stays false until OnConnect finishes, and
 * OnChat will not open the window until then. Objects hidden by OnChat are kept in EnableObj so
 * onClose can show the same ones again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using GameUtils;
using UnityEngine;
using SimpleJSON;

public class EventChat : Singleton<EventChat>
{
	public GameObject window;         // 채팅창 오브젝트
	/// <summary>
	/// Set to true only when OnConnect completes; OnChat uses it to choose between connecting and
	/// opening the window.
	/// </summary>
	private bool connect_server;	// 서버 접속 여부
	private Transform m_transform;
		
	public Define.ChatType m_chatType;	// 채팅리스트 타입(일반, 패밀리)
	
	private UIInfo m_uiinfo = new UIInfo(); // UIInfo
	public List<GameObject> EnableObj = new List<GameObject>();	// 열려있다면 끌 오브젝트
	public SendBirdCustomUI m_SendBirdCustomUI;	// 채팅 UI 
	/// <summary>
	/// Realtime-since-startup second at which Update posts the next tip; it is moved forward after
	/// each tip.
	/// </summary>
	private float TipMessageTime = 600f; // 채팅 안내메시지 띄워주는 시간
		
	/// <summary>
	/// Fills and returns the one shared m_uiinfo instance rather than a new object. functionName is
	/// a method name string (OnChat passes "onClose"), so keep it in step with that method's name.
	/// </summary>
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
	
	/// <summary>
	/// Prefix for every channel URL, chosen by server in Init; on any other server it is empty, so
	/// URLs become plain "1", "kingdom" and so on.
	/// </summary>
	public static string connectServer = string.Empty;	// 서버별 접두어
	public static int MaxChannel = 11;	// 채팅 채널 수 (유저 1 + 행성 10)

	// 시작
	private void Init()
	{
		// Must run before OnConnect and the room switches, because they build channel URLs from
		// connectServer.
		if (NetworkConnect.ServerIdx == NetworkConnect.SERVER_NAME.Challenger)
			connectServer = "2812d.challenger_";
		else if (NetworkConnect.ServerIdx == NetworkConnect.SERVER_NAME.Master)
			connectServer = "2812d.master_";
		else
			connectServer = string.Empty;
		
		m_transform = this.transform;
		m_SendBirdCustomUI = m_transform.FindChild("Panel(Chat)/Chat Window").GetComponent<SendBirdCustomUI>();
		
		
	}

	void Start()
	{
		Init();
		connect_server = false;
		
		// Connects only when Global.DungeonIndex is not 0; OnChat applies the same test.
		if (Global.DungeonIndex != 0)
			StartCoroutine(OnConnect());
	}
	
	void Update()
	{
		// Seconds left until the tip, rounded up. With TipMessageTime 600, realtime 599.5 gives 1
		// and 600.3 gives 0, so the tip fires on a frame inside the one-second span starting at
		// TipMessageTime.
		int si = Mathf.CeilToInt(TipMessageTime - Time.realtimeSinceStartup);

		if (si == 0) 
		{
			SendTipMessage();
			// Adds the current realtime rather than a fixed gap: firing at 600.3 moves the next
			// tip to 1200.3, and firing there moves the one after to about 2400.6.
			TipMessageTime = TipMessageTime + Time.realtimeSinceStartup;	
		}
	}
			
	private void SendTipMessage()
	{
		// Range with int arguments excludes the upper bound, so keys run from ChatTipMsg.1 to
		// ChatTipMsg.20. The text goes into both the chat list and the system list, and the system
		// list is then shown.
		int messageNumber = UnityEngine.Random.Range(1, 21);
		string key = "ChatTipMsg."+messageNumber; 
		string message = LanguageManager.Instance.GetTextValue(key);
		m_SendBirdCustomUI.textList.Add(message);
		m_SendBirdCustomUI.systemList.Add(message);
		m_SendBirdCustomUI.systemList.gameObject.SetActive(true);
	}
	
	private IEnumerator OnConnect()
	{
		if(TestAssign.instance != null && TestAssign.instance.IS_TEST_MODE)
			yield break;
		// Without a nickname there is no user name to log in with, so it waits one second and
		// retries through a nested call until WorldData has one.
		if (Singleton<WorldData>.Instance.m_playerData.NickName == string.Empty)
		{
			connect_server = false;
			yield return new WaitForSeconds(1.0f);
			yield return StartCoroutine(OnConnect());
		}
		else
		{
			GameUtils.GameDebug.Log(string.Format("{0}닉네임으로 채팅서버 접속 시도중", Singleton<WorldData>.Instance.m_playerData.NickName));

			string appId = "YOUR_SENDBIRD_APP_ID";
	
			var userId = SystemInfo.deviceUniqueIdentifier;
			var userName = Singleton<WorldData>.Instance.m_playerData.NickName;
		
			// Defaults to the user channel: the int 1 is appended as text, giving connectServer +
			// "1", the same URL that ChatUserRoom uses.
			if (ChatChannelInput.channelUrl == string.Empty)
				ChatChannelInput.channelUrl = connectServer + 1;
			
			// The SendBird calls run in this order: init with the app id, log in with the device
			// id and nickname, join the channel, then connect.
			SendBird.Init(appId);
		
			// 샌드버드 생성자(login) 생성
			SendBird.Login(userId, userName);
		
			// 페이지로 넘어갈때 채팅을 다시 로그인(JOIN 상황)
			SendBird.Join(ChatChannelInput.channelUrl);
		
			// 화면에 표시해주도록 START
			SendBird.Connect(50);
		
			// connect_server turns true only after the user-channel lookup finishes.
			yield return StartCoroutine(ChatCode.GetUserChannel());
			connect_server = true;
		}
	}
	
	private void OnLeave()
	{
		SendBird.Leave(ChatChannelInput.channelUrl);
	}
	
	private void OnDestroy()
	{
		ReleaseInstance();
	}

	// 일반 채팅방	
	private void ChatUserRoom()
	{
		// Highlights the Normal tab, turns the channel picker's collider back on and returns to
		// the user channel.
		m_chatType = Define.ChatType.ChatUserRoom;
		
		UIManager.ChangeBtnColor(window.transform.FindChild("Channel_Normal").GetComponent<UISprite>(), window.transform.FindChild("Channel_Normal/Label").GetComponent<UILabel>(), true);
		UIManager.ChangeBtnColor(window.transform.FindChild("Channel_Group").GetComponent<UISprite>(), window.transform.FindChild("Channel_Group/Label").GetComponent<UILabel>(), false);
		
		window.transform.FindChild("Chat_Channel").collider.enabled = true;
		
		ChatChannelInput.channelUrl = connectServer + "1"; // 채널 초기화 해서 유저에게 속한 채널로 돌아가기
		SendBird.Join(ChatChannelInput.channelUrl);
		SendBird.Connect(50);
		StartCoroutine(ChatCode.GetUserChannel());
		// Both tab buttons stay untappable for one second while the switch runs.
		StartCoroutine(DelayObj(window.transform.FindChild("Channel_Normal").gameObject));
		StartCoroutine(DelayObj(window.transform.FindChild("Channel_Group").gameObject));
	}

	// 그룹 채팅방
	private void ChatGroupRoom()
	{
		//가입된 그룹이 없으면 채팅창을 열수 없다.
		Define.Association_TYPE type = Singleton<WorldData>.Instance.m_playerData.GroupType;
		// A player in no association gets the code.608 message and nothing else changes.
		if (type == Define.Association_TYPE.None)    
		{
			string msg = LanguageManager.Instance.GetTextValue("code.608");
			MsgBox.show(msg);
			return;
		}
		
		m_chatType = Define.ChatType.ChatGroupRoom;
		
		UIManager.ChangeBtnColor(window.transform.FindChild("Channel_Normal").GetComponent<UISprite>(), window.transform.FindChild("Channel_Normal/Label").GetComponent<UILabel>(), false);
		UIManager.ChangeBtnColor(window.transform.FindChild("Channel_Group").GetComponent<UISprite>(), window.transform.FindChild("Channel_Group/Label").GetComponent<UILabel>(), true);
		
		// Association channels have no numbered picker, so its collider stays off until
		// ChatUserRoom turns it back on.
		window.transform.FindChild("Chat_Channel").collider.enabled = false;
		
		// Each association type maps to its own channel suffix; a type other than these three
		// leaves the channel URL unchanged.
		if (type == Define.Association_TYPE.Kingdom)
		{
			ChatChannelInput.channelUrl = connectServer + "kingdom"; // 채널 초기화 해서 유저에게 속한 채널로 돌아가기
			SendBird.Join(ChatChannelInput.channelUrl);
			SendBird.Connect(50);
		}
		else if (type == Define.Association_TYPE.Hunter)
		{
			ChatChannelInput.channelUrl = connectServer + "hunter"; // 채널 초기화 해서 유저에게 속한 채널로 돌아가기
			SendBird.Join(ChatChannelInput.channelUrl);
			SendBird.Connect(50);
		}
		else if (type == Define.Association_TYPE.Devil)
		{
			ChatChannelInput.channelUrl = connectServer + "devil"; // 채널 초기화 해서 유저에게 속한 채널로 돌아가기
			SendBird.Join(ChatChannelInput.channelUrl);
			SendBird.Connect(50);
		}
		
		StartCoroutine(DelayObj(window.transform.FindChild("Channel_Normal").gameObject));
		StartCoroutine(DelayObj(window.transform.FindChild("Channel_Group").gameObject));
	}

	
	/// <summary>
	/// Turns off the object's collider for one second of scaled time, then turns it back on.
	/// </summary>
	private IEnumerator DelayObj(GameObject obj)
	{
		obj.collider.enabled = false;
		yield return new WaitForSeconds(1f);
		obj.collider.enabled = true;
	}
		
	public void OnChat()
	{
		// Without a connection, this call only starts connecting (when DungeonIndex is not 0) and
		// returns. The window opens on a later call once connect_server is true.
		if (!connect_server)
		{
			if (Global.DungeonIndex != 0)
				StartCoroutine(OnConnect());
			return;
		}		

		// Records the deck model if it is showing, then hides everything recorded, so that onClose
		// restores exactly those objects.
		EnableObj.Clear();
		if (UIManager.UI != null && Singleton<ModelGroup>.Instance.Model_Deck.activeInHierarchy)
		{
			EnableObj.Add(Singleton<ModelGroup>.Instance.Model_Deck);
		}
		for (int i = 0; i < EnableObj.Count; i++)
		{
			EnableObj[i].SetActive(false);
		}
		
		window.transform.FindChild("Chat Window/Chat Area").GetComponent<BoxCollider>().center = new Vector3(0, -50, 0);
		window.transform.FindChild("Chat Window/Chat Area").GetComponent<BoxCollider>().size = new Vector3(1200, 520, 0);
		
		// In the village scene the window is registered with BackgroundManager with onClose as its
		// close handler; in other scenes it is simply activated.
		if (EnterLoadPage.Loading_Number == Define.Loading_Scene.Loading_POPOVillage_Scene)
		{
			m_uiinfo = setData(window, Define.Define.layer_WINDOW, string.Empty, gameObject, "onClose", false);
			BackgroundManager.SetdicBS(m_uiinfo, false);
		}
		else {
			window.SetActive(true);
		}
	}
		
	private void OnClickChat()
	{	
		OnChat();	
	}
	
	public void onClose()
	{
		// Closing does nothing while the block panel is shown.
		if (!BlockPannel.instance.panel.gameObject.activeSelf)
		{
			for(int i = 0; i < EnableObj.Count; i++)
				EnableObj[i].SetActive(true);
			
			window.SetActive(false);
		
			if (EnterLoadPage.Loading_Number == Define.Loading_Scene.Loading_POPOVillage_Scene)
				BackgroundManager.RemoveDicBS();
		}
	}
	
	
	private void OnApplicationPause(bool pauseStatus)
	{
		// Leaves the channel on pause and reconnects on resume; unlike Start and OnChat, the
		// resume path does not check Global.DungeonIndex.
		if(pauseStatus)
		{
			GameDebug.Log("go to Background");
			OnLeave();
		}
		else
		{
			GameDebug.Log("go to Foreground");
			StartCoroutine(OnConnect());
		}	
	}
}
