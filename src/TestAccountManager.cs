/*
 * Test panel that logs in with a typed id and password and then calls dungeon-out or group-out
 * server APIs directly. A successful login stores the user code and token in the shared
 * NetworkConnect header and enables the two call buttons. Each API coroutine posts a result form,
 * shows the outcome on label_state, and then starts itself again while i_CallCount is not zero.
 */
using UnityEngine;
using System.Collections;
using GameUtils;
using SimpleJSON;

// TestAccount의 매니저 싱글톤이 아닌. 직접링크 형식으로 사용.
public class TestAccountManager : MonoBehaviour
{
	public UILabel label_state;
	public GameObject btnLogin;
	public GameObject btnDunOutCall;
	public GameObject btnGroupOutCall;
	public UIInput In_LoginID;
	public UIInput In_LoginPwd;

	//private
	private int UserCode;
	private string token;

	// 던전 API 콜 관련.
	public int DUNGEON_INDEX = 10008;
	public Define.AW_LEVEL AW_LV = Define.AW_LEVEL.HARD;
	public int i_CallCount = 1;
	public Define.DeckKind mainDeck = Define.DeckKind.FIRST;

	private string _DEFAULT_ID_ = string.Empty;
	private string _DEFAULT_PWD_ = string.Empty;

	/// <summary>
	/// Both call buttons stay disabled until checkID reaches a successful login, because the calls
	/// need the header set there.
	/// </summary>
	private void Awake()
	{
		Util.SetButtonEnable(btnDunOutCall, null, false);
		Util.SetButtonEnable(btnGroupOutCall, null, false);
	}

	private IEnumerator StartLogin(GameObject obj)
	{
		// The login button is disabled for the whole attempt and re-enabled once checkID has
		// finished, whatever the outcome.
		Util.SetButtonEnable(btnLogin, null, false);

        _DEFAULT_ID_ = In_LoginID.value;
        _DEFAULT_PWD_ = In_LoginPwd.value;

        // Both fields have to be non-empty. If either one is empty, a message is shown and no
        // request is sent.
        if( string.IsNullOrEmpty( _DEFAULT_ID_ ) == false && string.IsNullOrEmpty( _DEFAULT_PWD_ ) == false )
        {
            yield return StartCoroutine(checkID());
        }
        else if( string.IsNullOrEmpty(_DEFAULT_ID_) || string.IsNullOrEmpty(_DEFAULT_PWD_) )
        {
            setLabelText("아이디나 비밀번호를 입력하지 않으셨습니다.");
        }

		Util.SetButtonEnable(btnLogin, null, true);
	}

	private IEnumerator checkID()
	{
		WWWForm form = new WWWForm();
		form.AddField("id", _DEFAULT_ID_);
		form.AddField("pwd", _DEFAULT_PWD_);

		ResponseData r = new ResponseData();
		setLabelText(STR_TRY);
		yield return StartCoroutine(NetworkConnect.Instance.nExecute(netURL.SYSTEM_LOGIN, r, form, false));

		if (r.isOK)
		{
			if (r.responseCode == 100)
			{
				UserCode = r.node["UserCode"].AsInt;
				token = (string)r.node["token"];
				// Code 100 with a UserCode of 0 stops here before the header is set. The call
				// buttons stay disabled, and the label keeps showing STR_TRY.
				if (UserCode == 0)
				{
					GameDebug.Log("login error : usercode is 0");
					yield break;
				}

				// A new Hashtable replaces any earlier header, so later requests carry only this
				// login's UserCode and Token.
				NetworkConnect.Instance._Header = new Hashtable();
				NetworkConnect.Instance._Header.Add("UserCode", UserCode);
				NetworkConnect.Instance._Header.Add("Token", token);

				GameDebug.Log("UserCode:" + UserCode);
				// The token is logged only as a mask, never as its value.
				GameDebug.Log("Token:" + (string.IsNullOrEmpty(token) ? string.Empty : "***"));

				WorldData.Instance.m_playerData.m_charData.SetCurChar((Define.JobClass)r.node["job_voc"].AsInt);

				Util.SetButtonEnable(btnDunOutCall, null, true);
				Util.SetButtonEnable(btnGroupOutCall, null, true);
				setLabelText(STR_SUCCESS);
			}
			else if (r.responseCode == 101)
			{
				setLabelText("비밀번호가 틀렸습니다");
			}
			else if (r.responseCode == 102)
			{
				setLabelText("존재하지 않는 아이디입니다");
			}
			else
				setLabelText(r.url + " response code" + r.responseCode);
		}
		else
		{
			setLabelText(STR_FAILED);
		}
	}

	private const string STR_TRY = "시도";
	private const string STR_SUCCESS = "성공";
	private const string STR_FAILED = "실패";

	private void setLabelText(string in_str)
	{
		label_state.text = in_str;
	}

	//-----------------------------------------------------------------------------------------
	// 던전 아웃콜 (connect button series)

	private void dunoutCall()
	{
		// Sends clear code 1 in NORMAL mode. DUNGEON_INDEX is cast to short, so it has to stay
		// within short range; the default 10008 fits.
		StartCoroutine(DungeonOutAPI((short)DUNGEON_INDEX, 1, Define.DUNGEON_MODE.NORMAL));
	}

	private void groupOutCall()
	{
		// Sends a CLEAR result, using DUNGEON_INDEX as the area and AW_LV as the difficulty.
		StartCoroutine(GroupOutAPI(Define.AW_DUNGEON_CLEAR_CODE.CLEAR, DUNGEON_INDEX, (int)AW_LV));
	}	//-------------------------------------------------------------------------------------------


	#region protcol 서버콜하는 곳



	private IEnumerator DungeonOutAPI(short in_dunIndex, int in_clearCode, Define.DUNGEON_MODE in_mode = Define.DUNGEON_MODE.NORMAL)
	{
		GameDebug.Log("!@##" + in_clearCode);

		WWWForm form = new WWWForm();
		string strURL = string.Empty;

		strURL = netURL.DUNGEON_DUNGEONOUT;

		form.AddField("clear_code", in_clearCode);			// (필수)
		form.AddField("dungeon_index", (int)in_dunIndex);	// (필수)
		form.AddField("deck", (int)mainDeck);
		form.AddField("dungeon_mode", (int)in_mode);

		GameDebug.Log(in_clearCode);
		GameDebug.Log(in_dunIndex);
		GameDebug.Log(mainDeck);
		GameDebug.Log(in_mode);

		if (strURL == string.Empty)
		{
			Debug.LogError("strURL is null ");
			yield break;
		}

		string errMsg = strURL;

		ResponseData r = new ResponseData();
		yield return StartCoroutine(NetworkConnect.Instance.nExecute(strURL, r, form, false));

		JSONNode node = r.node;

		// 서버에서 처리 완료
		if (r.isOK)
		{
			// The level is shown only when both exp_info and its Level field are present. If
			// exp_info exists but has no Level, the label stays unchanged.
			if (node != null && node["exp_info"] != null)
			{
				if (node["exp_info"]["Level"] != null)
				{
					int resLevel = node["exp_info"]["Level"].AsInt;
					setLabelText("성공 LV: " + resLevel.ToString());
				}
			}
			else
			{
				setLabelText(STR_FAILED);
			}
		}
		else
		{
			setLabelText(STR_FAILED);
		}

		// Each finished call, successful or not, starts the next one while the count is not zero.
		// For example, i_CallCount = 2 gives three calls: 2 becomes 1, then 1 becomes 0, and the
		// third call stops the chain.
		if (i_CallCount != 0)
		{
			i_CallCount--;
			dunoutCall();
		}
	}

	private IEnumerator GroupOutAPI(Define.AW_DUNGEON_CLEAR_CODE in_clear, int in_mapID, int in_mapLV)
	{
		// Waits only one frame when Caching is not ready and then continues either way.
		if (Caching.ready == false)
		{
			yield return null;
		}

		WWWForm form = new WWWForm();

		form.AddField("deck_no", (int)mainDeck);
		form.AddField("result", (int)in_clear);
		form.AddField("area_index", in_mapID);
		form.AddField("difficulty", in_mapLV);

		ResponseData r = new ResponseData();
		yield return StartCoroutine(NetworkConnect.Instance.nExecute(netURL.GROUP_GROUPOUT, r, form, false));

		JSONNode node = r.node;
		int err = r.responseCode;

		if (r.isOK)
		{
			// The reward is read only for code 100 on a CLEAR result. Other successful codes leave
			// the label unchanged.
			if (err == 100)
			{
				if (in_clear == Define.AW_DUNGEON_CLEAR_CODE.CLEAR) // 연합대전 스테이지 최초 클리어
				{
					int exp = 0;
					int gold = 0;
					int score = 0;

					// Any reward field missing from the response stays 0 instead of failing.
					if (node != null)
					{
						if (node[Define.PROTOCOL_AW_REWARD.Exp] != null)
						{
							exp = node[Define.PROTOCOL_AW_REWARD.Exp].AsInt;
						}

						if (node[Define.PROTOCOL_AW_REWARD.Gold] != null)
						{
							gold = node[Define.PROTOCOL_AW_REWARD.Gold].AsInt;
						}

						if (node[Define.PROTOCOL_AW_REWARD.score] != null)
						{
							score = node[Define.PROTOCOL_AW_REWARD.score].AsInt;
						}
					}

					AssociationReward reward = new AssociationReward(exp, gold, score);

					GameDebug.Log("연합대전 획득경험치 : " + reward.exp);
					GameDebug.Log("연합대전 획득골드 : " + reward.gold);
					GameDebug.Log("연합대전 획득스코어 : " + reward.score);

					setLabelText(STR_SUCCESS + " score: " + reward.score.ToString());
				}
			}
		}
		else
		{
			setLabelText(STR_FAILED);
		}

		// Repeats in the same way as the dungeon-out chain, making one call more than the starting
		// i_CallCount.
		if (i_CallCount != 0)
		{
			i_CallCount--;
			groupOutCall();
		}
	}
	#endregion
}
