using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using SmartLocalization;
using UnityEngine;
using Xunit;

// The start's scenes from the login to the village, each request answered by a local listener
// standing in as the proxy and the game server.
public partial class VillageTests : IDisposable
{
	/// <summary>
	/// xUnit makes one instance per test and calls Dispose after it, so each test's server is
	/// closed.
	/// </summary>
	LocalServer server;

	public void Dispose()
	{
		if (server != null) server.Dispose();
	}

	// a fresh engine with the start's scenes, every request going to answer; the scene loads on the next frame
	void Start(string scene, Func<string, string> answer)
	{
		Host.Reset();
		Singleton<WorldData>.isInit = false;
		Scenes.Register();
		server = new LocalServer(answer);
		Environment.SetEnvironmentVariable("HTTP_PROXY", server.ProxyUrl);
		Application.LoadLevel(scene);
	}

	static string Text(string key) { return LanguageManager.Instance.GetTextValue(key); }
	/// <summary>
	/// Throws if the path is not found, which makes a missing object fail the test.
	/// </summary>
	static string Label(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }
	static void Type(string path, string text) { GameObject.Find(path).GetComponent<UIInput>().value = text; }
	/// <summary>
	/// One second of frames lets the click's effects and any local message settle.
	/// </summary>
	static void Click(string path) { UICamera.Click(GameObject.Find(path)); Host.Run(1f); }
	// a click whose request is answered once the message box shows
	static void ClickAndWait(string path) { UICamera.Click(GameObject.Find(path)); Host.RunUntil(() => GameObject.Find("/Popup/MsgBox/Box") != null, 10f); }

	// the Login scene of a player who chose server and language before, up to its login panel
	void StartLogin(Func<string, string> answer)
	{
		Start("Login", answer);
		// Set after Start but before the first frame, when the scene loads and reads them.
		PlayerPrefs.SetInt("ServerIndex", 2);
		PlayerPrefs.SetString("Locale", "en");
		Host.RunUntil(() => GameObject.Find("/Login/Patcher") == null && GameObject.Find("/Login/PanelLogin") != null, 10f);
	}

	[Fact]
	public void TheFirstStartAsksForServerAndLanguageAndKeepsTheChoice()
	{
		Start("Login", endpoint => LocalServer.Answer(100));
		// With no saved choice, the option panel shows instead of the login panel.
		Host.RunUntil(() => GameObject.Find("/Login/Option/Panel") != null, 10f);
		Assert.Null(GameObject.Find("/Login/PanelLogin"));

		Click("/Login/Option/Panel/Select/BtnServer1");
		Click("/Login/Option/Panel/Select/BtnEnglish");
		Click("/Login/Option/Panel/Select/BtnOk");
		Assert.Equal(Text("Txt_Server1"), Label("/Login/Option/Panel/Confirm/Server"));
		Click("/Login/Option/Panel/Confirm/BtnConfirm");

		Assert.Equal(1, PlayerPrefs.GetInt("ServerIndex"));
		Assert.Equal("en", PlayerPrefs.GetString("Locale"));
		Assert.NotNull(GameObject.Find("/Login/PanelLogin"));
	}

	[Fact]
	public void LoginWithAWrongPasswordIsRefusedWithTheServersCode()
	{
		StartLogin(endpoint => LocalServer.Answer(103));
		Type("/Login/PanelLogin/InputID", "hero01");
		Type("/Login/PanelLogin/InputPassword", "wrong1");

		ClickAndWait("/Login/PanelLogin/BtnLogin");

		Assert.Contains("id=hero01&pwd=wrong1", server.Sent("SYSTEM_LOGIN_").Single());
		Assert.Equal(ResponseCode.getMessage(103), Label("/Popup/MsgBox/Box/Message"));
		Assert.Null(GameObject.Find("/Login/Patcher"));
		Assert.Equal("Login", Application.loadedLevelName);
	}

	[Fact]
	public void AccountCreationRefusesEmptyAndMismatchedFieldsThenJoins()
	{
		StartLogin(endpoint => LocalServer.Answer(100));
		Click("/Login/PanelLogin/BtnCreateAccount");
		Click("/Login/CreatePanel/BtnJoin");
		Assert.Equal(Text("code.78"), Label("/Popup/MsgBox/Box/Message"));
		Click("/Popup/MsgBox/Box/BtnConfirm");

		Type("/Login/CreatePanel/InputID", "hero01");
		Type("/Login/CreatePanel/InputPassword", "secret1");
		Type("/Login/CreatePanel/InputPasswordAgain", "secret2");
		Click("/Login/CreatePanel/BtnJoin");
		Assert.Equal(Text("code.81"), Label("/Popup/MsgBox/Box/Message"));
		// A mismatch is refused locally, and no request is sent.
		Assert.Empty(server.Requests);
		Click("/Popup/MsgBox/Box/BtnConfirm");

		Type("/Login/CreatePanel/InputPasswordAgain", "secret1");
		ClickAndWait("/Login/CreatePanel/BtnJoin");

		Assert.Contains("id=hero01&pwd=secret1", server.Sent("SYSTEM_CREATE_ACOUNT").Single());
		Assert.Equal(Text("code.82"), Label("/Popup/MsgBox/Box/Message"));
		Assert.Null(GameObject.Find("/Login/CreatePanel"));
		// The created id is carried back to the login panel.
		Assert.Equal("hero01", GameObject.Find("/Login/PanelLogin/InputID").GetComponent<UIInput>().value);
	}

	[Fact]
	public void ANameTheFiltersBlockIsRefusedAndAnotherCreatesTheCharacter()
	{
		Start("NewCreateCharacter", endpoint => LocalServer.Answer(100));
		Host.RegisterScene("POPOVillage", () => { });
		Host.Run(1f);
		// The name is refused locally with code.358, and no request is sent.
		Type("/CreateCharacter/UI_Inputfield", "myadmin");
		Click("/CreateCharacter/BtnCreate");
		Assert.Equal(Text("code.358"), Label("/CreateCharacter/ErrBox/label"));
		Assert.Empty(server.Requests);

		Click("/CreateCharacter/ErrBox/BtnOk");
		Click("/CreateCharacter/UI_JOB2");
		Type("/CreateCharacter/UI_Inputfield", "Hero");
		// Clicked without Click's fixed second, so the wait runs until the Loading scene.
		UICamera.Click(GameObject.Find("/CreateCharacter/BtnCreate"));
		Host.RunUntil(() => Application.loadedLevelName == "Loading", 10f);

		Assert.Contains("job=2&CharID=Hero", server.Sent("CHAR_CREATECHAR").Single());
		Assert.Equal("Loading", Application.loadedLevelName);
		// a new character goes first to the tutorial dungeon
		Assert.Equal(Define.Loading_Scene.Loading_Dungeon_Scene, EnterLoadPage.Loading_Number);
	}

	[Fact]
	public void TheVillageShowsThePlayersNameAndLevelFromTheServer()
	{
		Start("POPOVillage", endpoint => endpoint == "GARMUN_GETMYINFO"
			? LocalServer.Answer(100, "[{\"CharID\":\"Hero\",\"GarmunLevel\":7,\"GarmunMoney\":1200}]")
			: LocalServer.Answer(100, "{}"));
		WorldData.Instance.m_playerData.m_charData.SetCurChar(Define.JobClass.Warr);
		// One more second after the name arrives, for the labels to refresh.
		Host.RunUntil(() => WorldData.Instance.m_playerData.NickName != "", 10f);
		Host.Run(1f);

		Assert.Equal("Hero", Label("/UI Root (2D)/Camera_2/Anchor/MainIconUI/Profile/NickName"));
		Assert.Equal("7", Label("/UI Root (2D)/Camera_2/Anchor/MainIconUI/Profile/Level"));
		// The gold shows with a thousands separator: 1200 becomes "1,200".
		Assert.Equal("1,200", Label("/UI Root (2D)/Camera_2/Anchor/MainIconUI/Goods/Gold"));
	}
}
