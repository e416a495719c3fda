using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using SmartLocalization;
using GameUtils;


/// <summary>
/// Friends window: loads the friend list and incoming requests, sorts them by level or login time,
/// and sends hearts, friend requests, visits and practice battles, each through one server call.
/// </summary>
public class EventFriend : MonoBehaviour {
	UIInfo m_uiinfo = new UIInfo();
	/// <summary>
	/// Fills the single reused m_uiinfo and returns it, so every caller gets the same instance
	/// rather than a fresh one.
	/// </summary>
	public UIInfo setData(GameObject go, string layer, string title, GameObject target, string functionName, bool showType){
		m_uiinfo.m_UIObject = go;
		m_uiinfo.m_UILayername = layer;
		m_uiinfo.m_UITitle = title;
		m_uiinfo.m_Target = target;
		m_uiinfo.m_functionName = functionName;
		m_uiinfo.b_showBackground = showType;


		return m_uiinfo;
	}
	public GameObject FriendList;
	public GameObject MyFriendList;
	public GameObject RequestFriendList;
	public GameObject RecommendFriendList;
	
	public GameObject FriendRequestUI;
	public UIGrid uiGrid;
	public UIScrollView Scroll;
	public UIGrid uiGrid_refuse;
	public UIScrollView Scroll_refuse;

	public GameObject Panel_Friend;
	public GameObject IC_Friend;

	public GameObject Tab_FriendList;
	public GameObject Tab_FriendRequest;
	public UITexture defalutProfileImage;

	public UIInput searchValue;

	private List<FriendData> list_myFriend = new List<FriendData>();
	/// <summary>
	/// One sort-direction flag shared by the friend list and the request list, so sorting one tab
	/// flips the direction shown on the other.
	/// </summary>
	private bool b_sort = true;
	private List<FriendData> list_acceptFriend = new List<FriendData>();

	/// <summary>
	/// The default profile image starts hidden so an unused placeholder never shows before data
	/// loads.
	/// </summary>
	void Awake(){
		if(defalutProfileImage != null){
			defalutProfileImage.gameObject.SetActive(false);
		}
	}

	void Start(){

	}
	
	
	//Friend TAB UI 갱신
	private void TabFriendPlay(string name)
	{
		// Names other than "List" and "Request" do nothing, leaving both tabs and both panels as
		// they were.
		switch (name)
		{

		case "List":
			UIManager.ChangeBtnColor(Tab_FriendList.GetComponent<UISprite>(), Tab_FriendList.transform.FindChild ("Label").GetComponent<UILabel>(), true);
			UIManager.ChangeBtnColor(Tab_FriendRequest.GetComponent<UISprite>(), Tab_FriendRequest.transform.FindChild ("Label").GetComponent<UILabel>(), false);
			
			
			FriendList.SetActive(true);
			FriendRequestUI.SetActive(false);
		break;
		case "Request":
			UIManager.ChangeBtnColor(Tab_FriendList.GetComponent<UISprite>(), Tab_FriendList.transform.FindChild ("Label").GetComponent<UILabel>(), false);
			UIManager.ChangeBtnColor(Tab_FriendRequest.GetComponent<UISprite>(), Tab_FriendRequest.transform.FindChild ("Label").GetComponent<UILabel>(), true);
			
			FriendList.SetActive(false);
			FriendRequestUI.SetActive(true);
			break;
		}
		

	}
	
	public void OnFriendOpen()
	{
		OnClickFriendList ();
		// OnClickFriendList runs first, so the list request is already going while the window is
		// registered with "Close" as its close callback.
		m_uiinfo = setData(Panel_Friend, Define.Define.layer_WINDOW,  LanguageManager.Instance.GetTextValue("code.125"), this.gameObject, "Close", true);
		BackgroundManager.SetdicBS(m_uiinfo, false, true);
	}
	
	private void Close()
	{
		Panel_Friend.SetActive(false);
		BackgroundManager.RemoveDicBS();
	}

	/// <summary>
	/// Fills the friend grid from the server, reusing the grid's existing children by index;
	/// nothing happens unless the call succeeds with code 100 and a body.
	/// </summary>
	IEnumerator LoadMyFriend()
	{
		ResponseData r = new ResponseData ();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute (netURL.FRIEND_MYFRIENDLIST, r, null, false));
		JSONNode node = r.node;
		int err = r.responseCode;
	
		if (r.isOK && err == 100 && node != null)
		{
			list_myFriend.Clear ();

			// Counts every entry, including ones skipped below, so a skipped entry's row is
			// neither filled nor hidden by the cleanup loop.
			int friendCnt = 0;

			for (int i=0; i< node.Count; i++)
			{
				friendCnt++;

				// Entries with no CharID, the literal text "null" or Job 0 are left out of
				// list_myFriend and get no row.
				if(string.IsNullOrEmpty((string)node[i]["CharID"]) || node[i]["Job"].AsInt == 0 || node[i]["CharID"].Value == "null")
					continue;

				string lastLoginTime = string.Empty;
				// ToString on a JSON string keeps its quotes, so they are stripped before parsing;
				// a value DateTime.Parse can't read throws and ends the coroutine.
				var a = node[i]["LastLoginTime"].ToString ();
				a = a.Replace ("\"", string.Empty);
				var loginTime = System.DateTime.Parse (a);
				// Past logins give a negative span, hence the Mathf.Abs below; for example, 90
				// minutes ago gives Hours -1 and Minutes -30, shown as "1시간전".
				System.TimeSpan ts = loginTime - System.DateTime.Now;
				if (ts.Days == 0) {
					if(ts.Hours == 0){
						// Anything under a minute shows as "1분전" rather than zero.
						lastLoginTime = ts.Minutes == 0 ? "1분전" : ((Mathf.Abs (ts.Minutes) + "분전"));
					}
					else{
						lastLoginTime = (Mathf.Abs (ts.Hours) + "시간전");
					}
				}
				else {
					lastLoginTime = "" + Mathf.Abs (ts.Days) + "일전";
				}

				FriendData _data = new FriendData();
				_data.ID = (string)node[i]["CharID"];
				_data.FriendCode = node[i]["FriendCode"].AsInt;
				_data.Rank = node[i]["GarmunLevel"].AsInt;
				_data.Job = node[i]["Job"].AsInt;
				// Stored as signed seconds, negative for past logins, so the time sort orders by
				// this value.
				_data.Time = ts.TotalSeconds;
				_data.loginTime = node[i]["LastLoginTime"].ToString();
				_data.heartTime = node[i]["heartSendTime"].ToString();
				_data.enable = node[i]["enable"].AsInt;
				
				list_myFriend.Add(_data);

				// Rows are filled here only with no sort chosen; otherwise the whole list is
				// redrawn by the sort on every entry.
				if(en_sort == 0)
				{
					// Row i follows the server index, not the list index, so the grid needs at
					// least as many children as entries or GetChild throws.
					SaveFriendUserCode item = MyFriendList.transform.FindChild ("UIGrid").GetChild (i).GetComponent<SaveFriendUserCode> ();
					item.setData ((string)node[i]["CharID"],node[i]["FriendCode"].AsInt,(string)node[i]["GarmunLevel"],node[i]["Job"].AsInt, lastLoginTime);
					item.gameObject.SetActive(true);
					item.setTime(node[i]["heartSendTime"].ToString());
					bool b = node[i]["enable"].AsInt == 1 ? true : false;
					item.SetSendEnable(b);
					
				}
				else if (en_sort == Define.myFriendSort.Rank){
					// Flips the flag ahead of time because SortByRank flips it back, keeping the
					// current direction.
					if(b_sort)
					{
						b_sort = false;
					}
					else
					{
						b_sort = true;
					}
					SortByRank();
				}
				else if(en_sort == Define.myFriendSort.Time)
				{
					if(b_sort)
					{
						b_sort = false;
					}
					else
					{
						b_sort = true;
					}
					SortByTime ();
				}

			}

			for (int i = friendCnt; i < MyFriendList.transform.FindChild("UIGrid").childCount; i++)
			{
				MyFriendList.transform.FindChild("UIGrid").GetChild(i).gameObject.SetActive(false);
			}

			// 30 is the friend cap, the same limit AcceptFriendRequest checks before accepting.
			FriendList.transform.FindChild("Friend_number").GetComponent<UILabel>().text = string.Format("({0}/{1})", list_myFriend.Count, 30);

		}

	}


	void DontAccept()
	{
		MsgBox.closePopup ();
	}

	void OnCheckRemoveMsg(GameObject obj)
	{
		// The popup only asks; "RemoveFriend" is called with this same button object when the
		// player confirms.
		string s = obj.transform.parent.transform.FindChild("FriendName").GetComponent<UILabel> ().text + LanguageManager.Instance.GetTextValue("code.391");
		MsgBox.show (s, BtnType.TwoBTN, LanguageManager.Instance.GetTextValue("code.128"), this.gameObject, "RemoveFriend", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, LanguageManager.Instance.GetTextValue("code.129"));
	}
	/// <summary>
	/// Removes the friend.
	/// </summary>
	/// <param name="obj">Object.</param>
	void RemoveFriend(GameObject obj)
	{
		StartCoroutine(DeleteFriendAPI(obj));
	}
	
	IEnumerator DeleteFriendAPI(GameObject obj)
	{

		WWWForm form = new WWWForm ();
		// The row's UserCode is sent as friend_index; the removal and label come from the button's
		// parent row.
		form.AddField ("friend_index", obj.transform.parent.GetComponent<SaveFriendUserCode> ().UserCode);
		ResponseData r = new ResponseData ();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.FRIEND_DELETEFRIEND, r, form, false));
		int err = r.responseCode;
		GameDebug.Log("왜 이렇게? : " + err);
		if (r.isOK) {
			if(err == 100)
			{
				string name = obj.transform.parent.FindChild("FriendName").GetComponent<UILabel>().text;
				MsgBox.show(name + LanguageManager.Instance.GetTextValue("code.130"), "null");
				
				// Removes by code from the local list only after the server confirms, then redraws
				// from that list.
				setRemoveMyFriend(obj.transform.parent.GetComponent<SaveFriendUserCode> ().UserCode);
				
				FriendList.transform.FindChild("Friend_number").GetComponent<UILabel>().text = string.Format("({0}/{1})", list_myFriend.Count, 30);
				MyFriendUpdateUI();
			}
			else{
				MsgBox.showBugMsg(r.url, r.responseCode);
			}
		}
	}
	
	void setRemoveMyFriend(int friendCode)
	{
		for (int i=0; i<list_myFriend.Count; i++)
		{
			FriendData _data = list_myFriend[i];
			if(_data.FriendCode.Equals(friendCode))
			{
				// Breaks right after Remove so the loop never runs on a list it just changed; only
				// the first match goes.
				list_myFriend.Remove(_data);
				break;
			}
		}
	}
	
	
	void SendToLove(GameObject obj)
	{
		StartCoroutine (HeartSendAPI (obj,true));
	}
	
	/// <summary>
	/// Sends hearts one at a time, waiting for each reply and 0.2 seconds between them, and counts
	/// the rows that were sent to.
	/// </summary>
	IEnumerator sendToLoveAll()
	{
		int count = MyFriendList.transform.FindChild("UIGrid").childCount;
		int sum = 0;

		for (int i=0; i<count; i++)
		{
			GameObject item  = MyFriendList.transform.FindChild("UIGrid").GetChild(i).gameObject;
			SaveFriendUserCode data = item.GetComponent<SaveFriendUserCode>();
			// Only active rows still allowed to send are counted, so rows hidden by the last load
			// are skipped.
			if(data.isSendEnable && data.sp_heart.gameObject.activeInHierarchy)
			{
				MsgBox.show(data.userName + LanguageManager.Instance.GetTextValue("code.131"), "null");
				// The per-friend result popup is turned off here; the total shows once at the end.
				yield return StartCoroutine(HeartSendAPI(data.sp_heart.gameObject, false));
				yield return new WaitForSeconds(0.2f);
				sum +=1;
			}
		}

		if(sum == 0)
		{
			MsgBox.show (LanguageManager.Instance.GetTextValue("code.132"), "null");
		}
		else
		{
			MsgBox.show (string.Format(LanguageManager.Instance.GetTextValue("code.133"),sum), "null");
		}
	}
	
	/// <summary>
	/// obj is the heart button; its parent row holds the code and name, and on success the row is
	/// marked as sent so it can't send again.
	/// </summary>
	IEnumerator HeartSendAPI(GameObject obj, bool isShowPopup = true)
	{
		WWWForm form = new WWWForm ();
		var f = obj.transform.parent.GetComponent<SaveFriendUserCode> ();
		GameDebug.Log(f.UserCode);
		form.AddField ("friend_code", f.UserCode);
		ResponseData r = new ResponseData ();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.FRIEND_HEARTSEND, r, form, false));
		int err = r.responseCode;
		string name = f.userName;
		string s = string.Empty;
		if (r.isOK) {
			if(err == 100)
			{
				f.setTime (System.DateTime.Now);
				f.SetSendEnable(false);
				// Passes the reply on so any quest finished by sending a heart is recorded.
				EventQuest.instance.RegisterCompleteQuest (r.node, true);

				s = string.Format(LanguageManager.Instance.GetTextValue("code.134"), name);
				f.isSendEnable = false;

			}
			//이미 하트 발송
			else if(err == 303)
			{
				s = LanguageManager.Instance.GetTextValue("code.135");
			}
			else if (err == 337633) {
				s = LanguageManager.Instance.GetTextValue ("code.569");
			}
			else{
				s = "HeartSendAPI Unknown ResponseCode : " + err;
			}
			// A failed request (isOK false) never shows a popup, whatever isShowPopup says.
			if(isShowPopup)
			{
				MsgBox.show(s, "null");
			}
		}
	}
	
	
	void OnClickFriendList()
	{
		TabFriendPlay("List");
		StartCoroutine(LoadMyFriend());

		// Resets scrolling at once, before the list coroutine has loaded anything.
		MyFriendList.GetComponent<UIScrollView>().ResetPosition();
	}
	
	
	void OnClickFriendRequest()
	{
		TabFriendPlay("Request");

		// While showTempFriend is set, one placeholder request is shown and nothing is fetched
		// from the server.
		if (showTempFriend) {
			setTempFriend();
			return;
		}

		StartCoroutine(UpdateLIst());

		RequestFriendList.GetComponent<UIScrollView>().ResetPosition();

		RecommendFriendList.GetComponent<UIScrollView>().ResetPosition();
	}

	void OnClickKakaoList(){
		GameDebug.Log ("140917 deb : 이제부터 카카오 친구는 사용하지 않습니다.");
	}
	
	public Define.myFriendSort en_sort;
	/// <summary>
	/// Each call flips the direction, so pressing the button again reverses the order; rows are
	/// then redrawn in list order.
	/// </summary>
	private void SortByRank()
	{
		SortButtonChange(true, true, false);
		en_sort = Define.myFriendSort.Rank;
		if(b_sort)
		{
			b_sort = false;
		}
		else
		{
			b_sort = true;
		}
		
		// List.Sort is not stable, so friends at the same level may change order between sorts.
		list_myFriend.Sort(delegate(FriendData t1, FriendData t2)
		                   {
			return t1.Rank.CompareTo(t2.Rank );
		});
		
		if(b_sort == false)
		{
			list_myFriend.Reverse ();
		}
		
		for(int i=0; i<list_myFriend.Count; i++)
		{
			// Skipped entries leave their row untouched, so that row can still show an earlier
			// friend.
			if(string.IsNullOrEmpty(list_myFriend[i].ID) || list_myFriend[i].Job == 0 || list_myFriend[i].ID == "null")
				continue;
			string lastLoginTime = string.Empty;
			var a = list_myFriend[i].loginTime;
			a = a.Replace ("\"", string.Empty);
			var loginTime = System.DateTime.Parse(a);
			System.TimeSpan ts = loginTime - System.DateTime.Now;
			
			if (ts.Days == 0) {
				if(ts.Hours == 0){
					
					lastLoginTime = ts.Minutes == 0 ? "1분전" : ((Mathf.Abs (ts.Minutes) + "분전"));
				}
				else{
					// TotalHours and TotalDays give the whole span, unlike Hours and Days
					// elsewhere; both round toward zero.
					lastLoginTime = "" + Mathf.Abs((int)ts.TotalHours) + "시간전";
				}
			}
			else {
				lastLoginTime = "" + Mathf.Abs((int)ts.TotalDays) + "일전";
			}
			
			// Row i matches list index i, so the grid needs at least list_myFriend.Count children.
			SaveFriendUserCode item = MyFriendList.transform.FindChild ("UIGrid").GetChild (i).GetComponent<SaveFriendUserCode> ();
			
			item.setData (list_myFriend[i].ID,list_myFriend[i].FriendCode,list_myFriend[i].Rank.ToString (),list_myFriend[i].Job, lastLoginTime);
			item.gameObject.SetActive(true);
			item.setTime(list_myFriend[i].heartTime);
			bool b = list_myFriend[i].enable == 1 ? true : false;
			item.SetSendEnable(b);
			
		}
		
	}
	
	private void SortByTime()
	{
		SortButtonChange(true, false, true);
		en_sort = Define.myFriendSort.Time;
		if(b_sort)
		{
			b_sort = false;
		}
		else
		{
			b_sort = true;
		}
		
		
		list_myFriend.Sort(delegate(FriendData t1, FriendData t2)
		                   {
			// Time is negative seconds since login, so ascending order puts the longest-absent
			// friends first.
			return t1.Time.CompareTo(t2.Time );
		});
		
		if(b_sort == false)
		{
			list_myFriend.Reverse ();
		}
		
		for(int i=0; i<list_myFriend.Count; i++)
		{
			if(string.IsNullOrEmpty(list_myFriend[i].ID) || list_myFriend[i].Job == 0 || list_myFriend[i].ID == "null")
				continue;
			string lastLoginTime = string.Empty;
			var a = list_myFriend[i].loginTime;
			a = a.Replace ("\"", string.Empty);
			var loginTime = System.DateTime.Parse(a);
			System.TimeSpan ts = loginTime - System.DateTime.Now;
			
			if (ts.Days == 0) {
				if(ts.Hours == 0){
					lastLoginTime = ts.Minutes == 0 ? "1분전" : ((Mathf.Abs (ts.Minutes) + "분전"));
				}
				else{
					lastLoginTime = "" + Mathf.Abs((int)ts.TotalHours) + "시간전";
				}
			}
			else {
				lastLoginTime = "" + Mathf.Abs((int)ts.TotalDays) + "일전";
			}
			
			
			
			
			
			SaveFriendUserCode item = MyFriendList.transform.FindChild ("UIGrid").GetChild (i).GetComponent<SaveFriendUserCode> ();
			
			item.setData (list_myFriend[i].ID,list_myFriend[i].FriendCode,list_myFriend[i].Rank.ToString (),list_myFriend[i].Job, lastLoginTime);
			item.gameObject.SetActive(true);
			
			item.setTime(list_myFriend[i].heartTime);
			bool b = list_myFriend[i].enable == 1 ? true : false;
			item.SetSendEnable(b);
		}
	}
	
	/// <summary>
	/// flag picks the panel, friend list if true or request list if false; b1 and b2 highlight the
	/// rank and time buttons.
	/// </summary>
	void SortButtonChange(bool flag, bool b1, bool b2)
	{
		GameObject go1 = null, go2 = null;
		if(flag)
		{
			go1 = FriendList.transform.FindChild("sort_rank").gameObject;
			go2 = FriendList.transform.FindChild("sort_time").gameObject;
		}
		else
		{
			go1 = FriendRequestUI.transform.FindChild("sort_rank").gameObject;
			go2 = FriendRequestUI.transform.FindChild("sort_time").gameObject;	
		}
		UIManager.ChangeBtnColor(go1.GetComponent<UISprite>(), go1.transform.FindChild("Label").GetComponent<UILabel>(), b1);
		UIManager.ChangeBtnColor(go2.GetComponent<UISprite>(), go2.transform.FindChild("Label").GetComponent<UILabel>(), b2);
		
		if(b1)
		{
			if(b_sort == false)
			{
				// A flipped arrow means descending; the button not chosen always shows its arrow
				// upright.
				go1.transform.FindChild("arrow").transform.localScale = new Vector3(1, -1, 1);
			}
			else
			{
				go1.transform.FindChild("arrow").transform.localScale = new Vector3(1, 1, 1);
			}
			
			go2.transform.FindChild("arrow").transform.localScale = new Vector3(1, 1, 1);
		}
		else if(b2)
		{
			if(b_sort == false)
			{
				go2.transform.FindChild("arrow").transform.localScale = new Vector3(1, -1, 1);
			}
			else
			{
				go2.transform.FindChild("arrow").transform.localScale = new Vector3(1, 1, 1);
			}
			
			go1.transform.FindChild("arrow").transform.localScale = new Vector3(1, 1, 1);
		}
	}
	
	/// <summary>
	/// Fills the recommend grid from the server, one entry per row by index, then hides the unused
	/// rows.
	/// </summary>
	IEnumerator RecommednFriendAPI()
	{
		ResponseData r = new ResponseData ();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.FRIEND_RECOMMENDFRIEND, r, null, false));
		JSONNode node = r.node;
		int err = r.responseCode;
		if (r.isOK) {
			if (err == 100) {
				GameDebug.Log(node.Count);
				for (int i=0; i<node.Count; i++)
				{
					
					
					string lastLoginTime = string.Empty;
					var a = node[i]["LastLoginTime"].ToString ();
					a = a.Replace ("\"", string.Empty);
					var loginTime = System.DateTime.Parse (a);
					System.TimeSpan ts = loginTime - System.DateTime.Now;
					if (ts.Days == 0) {
						if(ts.Hours == 0){
							lastLoginTime = ts.Minutes == 0 ? "1분전" : ((Mathf.Abs (ts.Minutes) + "분전"));
						}
						else{
							lastLoginTime = (Mathf.Abs (ts.Hours) + "시간전");
						}
					}
					else {
						lastLoginTime = "" + Mathf.Abs (ts.Days) + "일전";
					}
					
					
					SaveFriendUserCode item =  RecommendFriendList.transform.FindChild("UIGrid").GetChild(i).GetComponent<SaveFriendUserCode> ();
					item.setData((string)node[i]["CharID"],node[i]["UserCode"].AsInt,(string)node[i]["GarmunLevel"],node[i]["Job"].AsInt, lastLoginTime);
					item.gameObject.SetActive(true);
				}

				// Starting at node.Count hides rows left from a longer earlier result.
				for(int i=node.Count; i<RecommendFriendList.transform.FindChild("UIGrid").childCount; i++)
				{
					RecommendFriendList.transform.FindChild("UIGrid").GetChild(i).gameObject.SetActive(false);
				}

			}
			else{
				MsgBox.showBugMsg(r.url, r.responseCode);
			}
		}
	}
	
	/// <summary>
	/// Placeholder request: row 0 gets a fixed entry with code 0 and level "120", and every other
	/// request row and every recommend row is hidden.
	/// </summary>
	void setTempFriend(){
		SaveFriendUserCode item = RequestFriendList.transform.FindChild("UIGrid").GetChild(0).GetComponent<SaveFriendUserCode>();
		item.setData(LanguageManager.Instance.GetTextValue("code.65"), 0, "120", 1, string.Empty);
		item.gameObject.SetActive(true);

		Transform grid = RecommendFriendList.transform.FindChild("UIGrid");
		for(int i=0; i<grid.childCount; i++)
		{
			grid.GetChild(i).gameObject.SetActive(false);
		}
		 grid = RequestFriendList.transform.FindChild("UIGrid");
		for(int i=1; i<grid.childCount; i++)
		{
			grid.GetChild(i).gameObject.SetActive(false);
		}


	}

	IEnumerator FromInviteFriend()
	{
		ResponseData r = new ResponseData ();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.FRIEND_FROMFRIENDLIST, r, null, false));
		JSONNode node = r.node;
		int MaxCount = 0;
		int err = r.responseCode;

		if (r.isOK) {
			if (err == 100) {
				Debug.Log ("list_acceptFriend Clear");
				list_acceptFriend.Clear ();

				// At most 30 requests are shown, the same cap as the friend list.
				MaxCount = node.Count > 30 ? 30 : node.Count;
				
				for (int i=0; i<MaxCount; i++)
				{
					string lastLoginTime = string.Empty;
					var a = node[i]["LastLoginTime"].ToString ();
					a = a.Replace ("\"", string.Empty);
					var loginTime = System.DateTime.Parse (a);
					System.TimeSpan ts = loginTime - System.DateTime.Now;
					if (ts.Days == 0) {
						if(ts.Hours == 0){
							lastLoginTime = ts.Minutes == 0 ? "1분전" : ((Mathf.Abs (ts.Minutes) + "분전"));
						}
						else{
							lastLoginTime = (Mathf.Abs (ts.Hours) + "시간전");
						}
					}
					else {
						lastLoginTime = "" + Mathf.Abs (ts.Days) + "일전";
					}
					
					SaveFriendUserCode item =  RequestFriendList.transform.FindChild("UIGrid").GetChild(i).GetComponent<SaveFriendUserCode> ();
					item.setData((string)node[i]["CharID"],node[i]["FromUserCode"].AsInt,(string)node[i]["GarmunLevel"],node[i]["Job"].AsInt, lastLoginTime);
					
					FriendData _data = new FriendData();
					_data.ID = (string)node[i]["CharID"];
					_data.FriendCode = node[i]["FromUserCode"].AsInt;
					_data.Rank = node[i]["GarmunLevel"].AsInt;
					_data.Job = node[i]["Job"].AsInt;
					_data.Time = ts.TotalSeconds;
					// Kept with its quotes; every later redraw strips them again before parsing.
					_data.loginTime = node[i]["LastLoginTime"].ToString();
					
					list_acceptFriend.Add(_data);
					item.gameObject.SetActive(true);
				}

				for (int i=MaxCount; i<RequestFriendList.transform.FindChild("UIGrid").childCount; i++)
				{
					RequestFriendList.transform.FindChild("UIGrid").GetChild(i).gameObject.SetActive(false);
				}

				// The request grid is repositioned so hidden rows leave no gaps.
				uiGrid_refuse.Reposition();
			}
			else {
				MsgBox.showBugMsg(r.url, r.responseCode);	
			}
		}
	}
	
	/// <summary>
	/// Same as SortByRank but for requests, and it leaves en_sort alone, so the friend list's sort
	/// mode doesn't change.
	/// </summary>
	private void SortByAcceptRank()
	{
		SortButtonChange(false, true, false);
		if(b_sort)
		{
			b_sort = false;
		}
		else
		{
			b_sort = true;
		}
		// Adds no stable tiebreak, so requests at the same level may swap places.
		list_acceptFriend.Sort(delegate(FriendData t1, FriendData t2)
		                   {
			return t1.Rank.CompareTo(t2.Rank );
		});
		
		if(b_sort == false)
		{
			list_acceptFriend.Reverse ();
		}
		
		for(int i=0; i<list_acceptFriend.Count; i++)
		{
			if(string.IsNullOrEmpty(list_acceptFriend[i].ID) || list_acceptFriend[i].Job == 0 || list_acceptFriend[i].ID == "null")
				continue;
			string lastLoginTime = string.Empty;
			
			var a = list_acceptFriend[i].loginTime;
			a = a.Replace ("\"", string.Empty);
			var loginTime = System.DateTime.Parse(a);
			System.TimeSpan ts = loginTime - System.DateTime.Now;
			
			if (ts.Days == 0) {
				if(ts.Hours == 0){
					lastLoginTime = ts.Minutes == 0 ? "1분전" : ((Mathf.Abs (ts.Minutes) + "분전"));
				}
				else{
					lastLoginTime = "" + Mathf.Abs((int)ts.TotalHours) + "시간전";
				}
			}
			else {
				lastLoginTime = "" + Mathf.Abs((int)ts.TotalDays) + "일전";
			}
			
			SaveFriendUserCode item = RequestFriendList.transform.FindChild ("UIGrid").GetChild (i).GetComponent<SaveFriendUserCode> ();
			
			item.setData (list_acceptFriend[i].ID,list_acceptFriend[i].FriendCode,list_acceptFriend[i].Rank.ToString (),list_acceptFriend[i].Job, lastLoginTime);
			item.gameObject.SetActive(true);
		}
		// Scroll reset and grid repositioning run after all rows are filled so the layout sees the
		// final active set.
		RequestFriendList.GetComponent<UIScrollView>().ResetPosition();
		RequestFriendList.transform.FindChild("UIGrid").GetComponent<UIGrid>().Reposition();

	}
	
	private void SortByAcceptTime()
	{
		SortButtonChange(false, false, true);
		if(b_sort)
		{
			b_sort = false;
		}
		else
		{
			b_sort = true;
		}
		
		
		list_acceptFriend.Sort(delegate(FriendData t1, FriendData t2)
		                   {
			return t1.Time.CompareTo(t2.Time );
		});
		
		if(b_sort == false)
		{
			list_acceptFriend.Reverse ();
		}
		
		for (int i=0; i<list_acceptFriend.Count; i++)
		{	//혹시 값이 없다면
			if(string.IsNullOrEmpty(list_acceptFriend[i].ID) || list_acceptFriend[i].Job == 0 || list_acceptFriend[i].ID == "null")
				continue;
			string lastLoginTime = string.Empty;
			var a = list_acceptFriend[i].loginTime;
			a = a.Replace ("\"", string.Empty);
			var loginTime = System.DateTime.Parse (a);
			System.TimeSpan ts = loginTime - System.DateTime.Now;
			if (ts.Days == 0) {
				if(ts.Hours == 0){
					lastLoginTime = ts.Minutes == 0 ? "1분전" : ((Mathf.Abs (ts.Minutes) + "분전"));
				}
				else{
					lastLoginTime = (Mathf.Abs ((int)ts.TotalHours) + "시간전");
				}
			}
			else {
				lastLoginTime = "" + Mathf.Abs ((int)ts.TotalDays) + "일전";
			}
			
			SaveFriendUserCode item = RequestFriendList.transform.FindChild ("UIGrid").GetChild (i).GetComponent<SaveFriendUserCode> ();
			
			item.setData (list_acceptFriend[i].ID,list_acceptFriend[i].FriendCode,list_acceptFriend[i].Rank.ToString (),list_acceptFriend[i].Job, lastLoginTime);
			
			item.gameObject.SetActive(true);
		}
		RequestFriendList.GetComponent<UIScrollView>().ResetPosition();
		RequestFriendList.transform.FindChild("UIGrid").GetComponent<UIGrid>().Reposition();

	}
	
	/// <summary>
	/// After a request is sent, the recommend list is fetched again, so that list is redrawn.
	/// </summary>
	IEnumerator SendFriendRequest(GameObject obj)
	{
		WWWForm form = new WWWForm ();
		form.AddField ("friend_UserCode", obj.transform.parent.GetComponent<SaveFriendUserCode> ().UserCode);
		ResponseData r = new ResponseData ();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.FRIEND_INVITEFRIEND, r, form, false));
		int err = r.responseCode;
		if (r.isOK) {
			if(err == 100)
			{
				string name = obj.transform.parent.GetComponent<SaveFriendUserCode>().userName;
				MsgBox.show(name + LanguageManager.Instance.GetTextValue("code.136"), "null");
				yield return StartCoroutine (RecommednFriendAPI ());
			}
			else if(r.responseCode == 8805)
			{
				MsgBox.show(LanguageManager.Instance.GetTextValue("code.414"), "null");
			}
			else {
				MsgBox.showBugMsg(r.url, r.responseCode);
			}
			
		}
	}
	
	/// <summary>
	/// Recommended players load first, then requests; each waits for its own reply.
	/// </summary>
	IEnumerator UpdateLIst()
	{
		yield return StartCoroutine (RecommednFriendAPI ());
		yield return StartCoroutine (FromInviteFriend ());
	}
	
	/// <summary>
	/// In placeholder mode only the popup runs and the button is hidden; no request is sent to the
	/// server.
	/// </summary>
	IEnumerator AcceptFriendRequest(GameObject obj)
	{
		if (showTempFriend) {
			showTempFriend = false;
			string name = obj.transform.parent.GetComponent<SaveFriendUserCode>().userName;
			MsgBox.show(name + LanguageManager.Instance.GetTextValue("code.137"), "null");
			obj.SetActive(false);
			yield break;
		}
		// The 30-friend cap is checked on the client before sending; the server can still answer
		// 8805.
		if (list_myFriend.Count >= 30) {
			MsgBox.show (LanguageManager.Instance.GetTextValue ("code.414"), "null");
			yield break;
		}
		WWWForm form = new WWWForm ();
		form.AddField ("friend_index", obj.transform.parent.GetComponent<SaveFriendUserCode> ().UserCode);
		// acceptFlag 0 accepts and 1 refuses, both on the same endpoint.
		form.AddField ("acceptFlag", 0);
		ResponseData r = new ResponseData ();
		yield return StartCoroutine (Singleton<NetworkConnect>.Instance.nExecute (netURL.FRIEND_ACCEPT_INVITE, r, form, false));

		if (r.isOK) {
			if(r.responseCode == 100){
				string name = obj.transform.parent.GetComponent<SaveFriendUserCode>().userName;
				MsgBox.show(name + LanguageManager.Instance.GetTextValue("code.137"), "null");
				// The accepted player is removed only from the request list; the friend list is
				// not reloaded here.
				setRemoveFriend(obj.transform.parent.GetComponent<SaveFriendUserCode> ().UserCode);
				UpdateUI();
			}
			else if(r.responseCode == 8805)
			{
				MsgBox.show(LanguageManager.Instance.GetTextValue("code.414"), "null");
			}
		}
	}
	
	IEnumerator RefuseFriendRequest(GameObject obj)
	{
		WWWForm form = new WWWForm ();
		form.AddField ("friend_index", obj.transform.parent.GetComponent<SaveFriendUserCode> ().UserCode);
		form.AddField ("acceptFlag", 1);
		ResponseData r = new ResponseData ();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.FRIEND_ACCEPT_INVITE, r, form, false));
		// Any other reply, failed or not 100, is ignored with no message.
		if (r.isOK && r.responseCode == 100) {
			string name = obj.transform.parent.GetComponent<SaveFriendUserCode>().userName;
			MsgBox.show(name + LanguageManager.Instance.GetTextValue("code.138"), "null");
			setRemoveFriend(obj.transform.parent.GetComponent<SaveFriendUserCode> ().UserCode);
			UpdateUI();
		}
	}
	
	void RefusegridReposion()
	{
		uiGrid_refuse.Reposition ();
	}

	void Btn_SearchFriend()
	{
		string id = searchValue.value;

		// Only an exact empty string is rejected, so spaces alone are still searched; matching
		// your own nickname is case-sensitive.
		if (id == string.Empty) {
			string s_invalidForm = LanguageManager.Instance.GetTextValue ("code.449");
			MsgBox.show (s_invalidForm, "null");
			return;
		} else if (id == Singleton<WorldData>.Instance.m_playerData.NickName) {
			string s_youSelf = string.Format (LanguageManager.Instance.GetTextValue ("code.450"), id);
			MsgBox.show (s_youSelf, "null");
			return;
		}
		StartCoroutine(SearchFriendAPI(id));
	}

	IEnumerator SearchFriendAPI(string searchID)
	{
		WWWForm form = new WWWForm ();
		form.AddField ("charID", searchID);
		ResponseData r = new ResponseData ();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.FRIEND_SEARCHFRIEND, r, form, false));
		if (r.isOK) {
			if (r.responseCode == 100) {
				JSONNode node = r.node;
				searchValue.value = string.Empty;
				// Only when friend_enable is 0 does the result go in row 0, after every recommend
				// row is hidden; any other value shows a message.
				if (r.node["friend_enable"].AsInt == 0) {
					for(int i = 0; i < RecommendFriendList.transform.FindChild("UIGrid").childCount; i++){
						RecommendFriendList.transform.FindChild("UIGrid").GetChild(i).gameObject.SetActive(false);
					}
					
					string lastLoginTime = string.Empty;
					var a = node ["LastLoginTime"].ToString ();
					a = a.Replace ("\"", string.Empty);
					var loginTime = System.DateTime.Parse (a);
					System.TimeSpan ts = loginTime - System.DateTime.Now;
					if (ts.Days == 0) {
						if(ts.Hours == 0){
							lastLoginTime = ts.Minutes == 0 ? "1분전" : ((Mathf.Abs (ts.Minutes) + "분전"));
						}
						else{
							lastLoginTime = (Mathf.Abs (ts.Hours) + "시간전");
						}
					}
					else {
						lastLoginTime = "" + Mathf.Abs (ts.Days) + "일전";
					}
					
					SaveFriendUserCode item =  RecommendFriendList.transform.FindChild("UIGrid").GetChild(0).GetComponent<SaveFriendUserCode> ();
					item.setData((string)node["CharID"],node["UserCode"].AsInt,(string)node["GarmunLevel"],node["Job"].AsInt, lastLoginTime);
					item.gameObject.SetActive(true);
					RecommendFriendList.GetComponent<UIScrollView>().ResetPosition();
				} else {
					string msg = LanguageManager.Instance.GetTextValue("code.237");
					MsgBox.show(msg, "null");
				}
				
			} else {
				string msg = LanguageManager.Instance.GetTextValue("code.451");
				MsgBox.show(msg, "null");
			}
		}
	}

	void OnVisitFriendHome(GameObject obj)
	{
		StartCoroutine (VisitFriendAPI (obj));
	}
	
	IEnumerator VisitFriendAPI(GameObject obj)
	{
		WWWForm form = new WWWForm ();
		form.AddField ("friend_code", obj.transform.parent.GetComponent<SaveFriendUserCode> ().UserCode);
		ResponseData r = new ResponseData ();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.VISIT_GETFRIENDGARMUN, r, form, false));
		JSONNode node = r.node;
		int err = r.responseCode;
		if (r.isOK) {
			if(err == 100)
			{
				FriendVillageData data;
				data.FriendName = obj.transform.parent.GetComponent<SaveFriendUserCode>().userName;
				data.FriendVillage_Level = node["GarmunLevel"].AsInt;
				data.FriendVillage_Character_Voc = node["JobVoc"].AsInt;
				data.FriendVillage_Character_Value = node["JobValue"].AsInt;
				data.FriendVillage_Character_Level = node["JobLevel"].AsInt;
				data.FriendVillage_Colosseum_Rank = node["BattleRank"].AsInt;
				
				// The reply must give pos1 to pos4 with Idx, grade and Level fields; "char" marks
				// a slot as a character.
				data.CreatureList = new FriendVillageCreatureData[4];
				for(int i=0; i<4; i++)
				{
					int idx = (i+1);
					string pos = (string)node ["pos"+idx];
					Debug.Log("pos"+idx + " : " + pos);
					
					data.CreatureList[i] = new FriendVillageCreatureData();
					data.CreatureList[i].type = (pos == "char"?true:false);
					data.CreatureList[i].idx = node["pos"+idx+"Idx"].AsShort;
					data.CreatureList[i].val = node["pos"+idx+"grade"].AsInt;
					data.CreatureList[i].level = node["pos"+idx+"Level"].AsInt;
				}
				FriendVillageManager.Instance.setData(data);
			}
			else{
				MsgBox.showBugMsg(r.url, r.responseCode);
			}
		}
	}

	void OnBattleFriend(GameObject obj)
	{
		StartCoroutine(BattleFriendAPI(obj));
	}
	
	IEnumerator BattleFriendAPI(GameObject obj)
	{
		WWWForm form = new WWWForm ();
		form.AddField ("friend_code", obj.transform.parent.GetComponent<SaveFriendUserCode> ().UserCode);
		ResponseData r = new ResponseData ();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.VISIT_GETFRIENDSTAT, r, form, false));
		JSONNode node = r.node;
		int err = r.responseCode;
		if (r.isOK) {
			if (err == 100) {
				// Old PVP data is cleared before both teams are set, and it stays cleared if
				// friend_info is missing.
				ColGlobal.clearPVP_Info();
				
				JSONNode enemy_info = node["friend_info"];
				if(enemy_info==null){
					Debug.LogError("친구덱의 문제발생!!");
					yield break;
				}

				ShowFriendDeckData.instance.init();
				
				// 나 카드
				EventPetBattle.instance.setMyPVPData(new DF_Add_PVP_Info(ColGlobal.addMyTeamInfo));
				ShowFriendDeckData.instance.SetMyData();
				
				// 적 카드
				if(enemy_info!=null){
					EventPetBattle.instance.setPVPData(enemy_info, new DF_Add_PVP_Info(ColGlobal.addEnemyTeamInfo));
					ShowFriendDeckData.instance.SetFriendData(enemy_info, obj.transform.parent.GetComponent<SaveFriendUserCode>().userName);

					JSONNode e_userInfo = enemy_info["user_info"];
					// rivalData is set only when the reply has user_info and a rival object
					// already exists.
					if(e_userInfo!=null && ColGlobal.rivalData != null){
						ColGlobal.rivalData.setData(e_userInfo["UserCode"].AsInt, e_userInfo["CharID"]);
					}
				}
			}
			else{
				MsgBox.showBugMsg(r.url, r.responseCode);	
			}
		}
	}


	void setRemoveFriend(int FriendCode)
	{
		for (int i=0; i<list_acceptFriend.Count; i++)
		{
			FriendData _data = list_acceptFriend[i];
			if(_data.FriendCode.Equals(FriendCode))
			{
				list_acceptFriend.Remove(_data);
				break;
			}
		}
		
	}
	
	/// <summary>
	/// Static, so the placeholder-request mode is shared by every EventFriend and outlasts this
	/// object until one accept clears it.
	/// </summary>
	public static bool showTempFriend = false;
	
	
	/// <summary>
	/// Redraws the request grid from list_acceptFriend in its current order, then hides the rest
	/// and repositions.
	/// </summary>
	void UpdateUI()
	{
		for(int i=0; i<list_acceptFriend.Count; i++)
		{
			if(string.IsNullOrEmpty(list_acceptFriend[i].ID) || list_acceptFriend[i].Job == 0 || list_acceptFriend[i].ID == "null")
				continue;
			string lastLoginTime = string.Empty;
			var a = list_acceptFriend[i].loginTime;
			a = a.Replace ("\"", string.Empty);
			var loginTime = System.DateTime.Parse (a);
			System.TimeSpan ts = loginTime - System.DateTime.Now;
			if (ts.Days == 0) {
				if(ts.Hours == 0){
					lastLoginTime = ts.Minutes == 0 ? "1분전" : ((Mathf.Abs (ts.Minutes) + "분전"));
				}
				else{
					lastLoginTime = (Mathf.Abs (ts.Hours) + "시간전");
				}
			}
			else {
				lastLoginTime = "" + Mathf.Abs (ts.Days) + "일전";
			}
			
			SaveFriendUserCode item = RequestFriendList.transform.FindChild ("UIGrid").GetChild (i).GetComponent<SaveFriendUserCode> ();
			
			item.setData (list_acceptFriend[i].ID,list_acceptFriend[i].FriendCode,list_acceptFriend[i].Rank.ToString (),list_acceptFriend[i].Job, lastLoginTime);
			item.gameObject.SetActive(true);
		}


		// Stops at the first index with no child rather than at childCount; this depends on what
		// uiGrid_refuse.GetChild returns past the end.
		for (int i=list_acceptFriend.Count; uiGrid_refuse.GetChild(i) != null; i++) {
			uiGrid_refuse.GetChild(i).gameObject.SetActive (false);
		}

		RefusegridReposion ();

	}


	void MyFriendUpdateUI()
	{
		for(int i=0; i<list_myFriend.Count; i++)
		{

			if(string.IsNullOrEmpty(list_myFriend[i].ID) || list_myFriend[i].Job == 0 || list_myFriend[i].ID == "null")
				continue;
			string lastLoginTime = string.Empty;
			
			var a = list_myFriend[i].loginTime;
			a = a.Replace ("\"", string.Empty);
			var loginTime = System.DateTime.Parse(a);
			System.TimeSpan ts = loginTime - System.DateTime.Now;
			
			if (ts.Days == 0) {
				if(ts.Hours == 0){
					lastLoginTime = ts.Minutes == 0 ? "1분전" : ((Mathf.Abs (ts.Minutes) + "분전"));
				}
				else{
					lastLoginTime = "" + Mathf.Abs((int)ts.TotalHours) + "시간전";
				}
			}
			else {
				lastLoginTime = "" + Mathf.Abs((int)ts.TotalDays) + "일전";
			}
			
			// With a sort chosen, each entry triggers a full sort, flipped beforehand so the
			// direction holds.
			if(en_sort == 0)
			{
				SaveFriendUserCode item = MyFriendList.transform.FindChild ("UIGrid").GetChild (i).GetComponent<SaveFriendUserCode> ();
				item.setData (list_myFriend[i].ID,list_myFriend[i].FriendCode,list_myFriend[i].Rank.ToString (),list_myFriend[i].Job, lastLoginTime);
				item.gameObject.SetActive(true);
				item.setTime(list_myFriend[i].heartTime);
				bool b = list_myFriend[i].enable == 1?true : false;
				item.SetSendEnable(b);
				
			}
			else if (en_sort == Define.myFriendSort.Rank){
				if (b_sort) {
					b_sort = false;
				} else {
					b_sort = true;
				}
				SortByRank();
			}
			else if(en_sort == Define.myFriendSort.Time){
				if (b_sort) {
					b_sort = false;
				} else {
					b_sort = true;
				}
				SortByTime ();
			}
		}
		// Hides rows past the list's length; the null check can't fail for indexes under
		// childCount.
		for (int i=list_myFriend.Count; i<MyFriendList.transform.FindChild("UIGrid").childCount; i++)
		{
			if(MyFriendList.transform.FindChild("UIGrid").GetChild(i) != null)
			{
				MyFriendList.transform.FindChild("UIGrid").GetChild(i).gameObject.SetActive(false);
			}
			else
			{
				GameDebug.Log("Friend Data is null == " + i);
			}
		}
		FriendList.transform.FindChild("Friend_number").GetComponent<UILabel>().text = string.Format("({0}/{1})", list_myFriend.Count, 30);
		
	}
}
