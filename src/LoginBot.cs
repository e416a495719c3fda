/*
 * Bot with the login and lobby steps that the other bots reuse. Each instance makes its own test
 * account name, used as both id and password. joinCall checks the version and logs in, joining
 * first when the login reports a missing id. It keeps the login header for later units and creates
 * a character when the account has none. LobbyCall then replays the lobby reads, and coCall runs
 * the two in order.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;
public class LoginBot : BaseBot
{
	protected bool isCreateChar = false;
	/// <summary>
	/// Takes the last group of a new Guid, 12 hex digits, so each bot gets its own account.
	/// </summary>
	protected string ID = "test_" + Guid.NewGuid().ToString().Split('-')[4];

	protected BotList.VersionCheckUnit unit_VersionCheck = new BotList.VersionCheckUnit();
	protected BotList.JoinUnit unit_Join = new BotList.JoinUnit();
	protected BotList.LoginUnit unit_Login = new BotList.LoginUnit();
	protected BotList.CreateCharUnit unit_CreateChar = new BotList.CreateCharUnit();

	/// <summary>
	/// Static, so all bots draw from one generator.
	/// </summary>
	protected static System.Random r = new System.Random();

	protected BotList.JOB_JOBINFOUnit job_jobinfounit = new BotList.JOB_JOBINFOUnit();
	protected BotList.OTHER_SKILLHASHUnit other_skillhashunit = new BotList.OTHER_SKILLHASHUnit();
	protected BotList.PRESENT_FROMPRESENTLISTUnit present_frompresentlist_unit = new BotList.PRESENT_FROMPRESENTLISTUnit();
	protected BotList.GARMUN_GETMYINFOUnit garmun_getmyinfo_unit = new BotList.GARMUN_GETMYINFOUnit();
	protected BotList.QUEST_CONTINUINGLIST_Unit quest_continuinglist_unit = new BotList.QUEST_CONTINUINGLIST_Unit();
	protected BotList.MERCHANT_LOADITEM_Unit merchant_loaditem_unit = new BotList.MERCHANT_LOADITEM_Unit();
	protected BotList.DECK_SHOWMYPETINFO_Unit deck_showmypetinfo_unit = new BotList.DECK_SHOWMYPETINFO_Unit();
	protected BotList.MERCHANT_GETFREE_Unit merchant_getfree_unit = new BotList.MERCHANT_GETFREE_Unit();
	protected BotList.GARMUN_CHECKENERGY_Unit garmun_checkenergy_unit = new BotList.GARMUN_CHECKENERGY_Unit();
	protected BotList.CHAT_GETUESRCHANNEL_Unit chat_getuesrchannel_unit = new BotList.CHAT_GETUESRCHANNEL_Unit();
	protected BotList.ITEM_SHOWMYINVENTORY_Unit item_showmyinventory_unit = new BotList.ITEM_SHOWMYINVENTORY_Unit();
	protected BotList.CHAR_GETMYINFO_Unit char_getmyinfo_unit = new BotList.CHAR_GETMYINFO_Unit();
	protected BotList.SECRETDUN_SEARCHSECRET_Unit secretdun_searchsecret_unit = new BotList.SECRETDUN_SEARCHSECRET_Unit();
	protected BotList.QUEST_SEARCHTUTORIAL_Unit quest_searchtutorial_unit = new BotList.QUEST_SEARCHTUTORIAL_Unit();
	protected BotList.FRIEND_MYFRIENDLIST_Unit friend_myfriendlist_unit = new BotList.FRIEND_MYFRIENDLIST_Unit();

	protected BotList.DECK_GETDECKSTAT_Unit deckstat_unit = new BotList.DECK_GETDECKSTAT_Unit();

	public LoginBot() : base()
	{

	}
	//	처음 세팅 
	public override void Init()
	{
		// Called from the BaseBot constructor; C# runs field initializers before base
		// constructors, so these units already exist. This Init does not call base.Init, which
		// throws.
		unit_VersionCheck.Arrange();

		WWWForm form_join = new WWWForm();
		form_join.AddField("id", ID);
		form_join.AddField("pwd", ID);
		unit_Join.Arrange(form_join);

		WWWForm form_login = new WWWForm();
		form_login.AddField("id", ID);
		form_login.AddField("pwd", ID);
		form_login.AddField("mail", "LOGIN");
		unit_Login.Arrange(form_login);
	}

	//	로직이 돌아갈곳 
	public override IEnumerator coCall()
	{
		Debug.Log("bot call");
		//	joinCall 실행
		yield return target.StartCoroutine(joinCall());
		yield return target.StartCoroutine(LobbyCall());

		Debug.Log("bot Finish");
	}

	//	로그인 절차 
	protected IEnumerator joinCall()
	{
		yield return target.StartCoroutine(PlayAct(unit_VersionCheck));
		yield return target.StartCoroutine(PlayAct(unit_Login));
		// When the first login sets isMissingID, the bot joins with the same id and password and
		// then logs in again.
		if (unit_Login.isMissingID)
		{
			// Cleared so the flag set by the first attempt does not stay set after the retry.
			unit_Login.isMissingID = false;
			yield return target.StartCoroutine(PlayAct(unit_Join));
			yield return target.StartCoroutine(PlayAct(unit_Login));
		}

		// From here on, PlayAct copies this header to every unit; the units played before this got
		// a null header.
		header = unit_Login.header;

		if (header == null)
		{
			throw new exc("header null");
		}

		// A CharCount of 0 after login triggers one character creation named after the account id.
		if (unit_Login.CharCount == 0)
		{
			WWWForm form_arr = new WWWForm();
			// r.Next(2) is 0 or 1, so job is 1 or 2.
			form_arr.AddField("job", r.Next(2) + 1);
			form_arr.AddField("CharID", ID, System.Text.Encoding.UTF8);
			unit_CreateChar.Arrange(form_arr);
			yield return target.StartCoroutine(PlayAct(unit_CreateChar));
		}
	}

	protected IEnumerator LobbyCall()
	{
		// Runs after login and again after each dungeon round; the skill hash, merchant and chat
		// units are re-arranged on every pass.
		yield return target.StartCoroutine(PlayAct(garmun_getmyinfo_unit));
		//	스킬 초기화
		other_skillhashunit.Arrange();
		yield return target.StartCoroutine(PlayAct(other_skillhashunit));

		//	캐릭 정보.
		yield return target.StartCoroutine(PlayAct(char_getmyinfo_unit));
		//	선물함 확인
		yield return target.StartCoroutine(PlayAct(present_frompresentlist_unit));
		//	퀘스트 확인
		yield return target.StartCoroutine(PlayAct(quest_continuinglist_unit));

		merchant_loaditem_unit.Arrange();
		yield return target.StartCoroutine(PlayAct(merchant_loaditem_unit));
		yield return target.StartCoroutine(PlayAct(merchant_getfree_unit));

		//	마을
		//		서버와 클라 정욕이 일치하는지 확인 . 일치 하지 않으면 서버 기준으로 
		yield return target.StartCoroutine(PlayAct(garmun_checkenergy_unit));

		chat_getuesrchannel_unit.Arrange();
		yield return target.StartCoroutine(PlayAct(item_showmyinventory_unit));
		yield return target.StartCoroutine(PlayAct(secretdun_searchsecret_unit));
		yield return target.StartCoroutine(PlayAct(quest_searchtutorial_unit));
	}
}
