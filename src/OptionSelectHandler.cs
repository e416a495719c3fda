/*
 * Drives a popup where the player picks a server and a language. Button triggers store the choices
 * in serverIdx and locale and refresh the dark overlays. OK checks that both are set and opens a
 * confirmation with localized names. Confirm applies the server, changes and saves the language,
 * hides the panel, then runs OnComplete. The static instance is set in Awake and cleared in
 * OnDestroy.
 */
using UnityEngine;
using System;

using Define;

public class OptionSelectHandler : MonoBehaviour
{
	public static OptionSelectHandler instance;
	
	private NetworkConnect.SERVER_NAME serverIdx = NetworkConnect.SERVER_NAME.NONE;
	public GameObject	panel;
	public GameObject	selectPopup;
	public GameObject	confirmPopup;
	
	public ButtonTrigger[] btnLanguage;
	public ButtonTrigger[] btnServer;
	
	public UILabel	lbLocale;
	public UILabel	lbServer;
	
	public GameObject	btnClose;
	public GameObject	btnOpen;
	
	private static Action	aab;
	
	private string locale = string.Empty;
	
	public Action OnComplete = () => { };
	private static string DARK_IMAGE = "dark";
	
	void Awake()
	{
		instance = this;
	}	

	void OnDestroy()
	{
		instance = null;
	}
	
	//button
	public void OnTriggerShotLocale(object[] _param)
	{
		GameObject src = _param[0] as GameObject;
		// The second parameter is the locale code; the as-cast yields null for non-string values.
		locale = _param[1] as string;
		
		Debug.Log("type:" + locale);
		
		UpdateButton();
	}
	
	public void OnTriggerShotServer(object[] _param)
	{
		GameObject src = _param[0] as GameObject;
		int	idx = 0;
		// A failed parse leaves idx at 0, which is then cast to the server enum.
		int.TryParse(_param[1] as string, out idx);
		serverIdx = (NetworkConnect.SERVER_NAME)idx;
		
		Debug.Log("type:" + serverIdx);
		
		UpdateButton();
	}

	public void OnClickSelectOk()
	{
		// The server is checked first, so when both choices are missing only the server message
		// appears.
		if(serverIdx == NetworkConnect.SERVER_NAME.NONE)
		{
			MsgBox.show("서버 선택 필요", "null");
		}
		else if(string.IsNullOrEmpty(locale))
		{
			MsgBox.show("언어 선택 필요", "null");
		}
		else
		{
			ShowConfirmPopup();
		}
	}

	private void ShowConfirmPopup()
	{
		Debug.Log("ShowConfirmPopup");
		confirmPopup.SetActive(true);
		
		string locale_str = SmartLocalization.LanguageManager.Instance.GetTextValue("Txt_Locale_Eng");
		// Any locale other than "ko" shows the English label.
		if(locale == "ko")
		{
			locale_str = SmartLocalization.LanguageManager.Instance.GetTextValue("Txt_Locale_Kor");
		}
		lbLocale.text = locale_str;
		
		// The key is built from the enum's numeric value, so value 2 gives "Txt_Server2".
		string serverStr = SmartLocalization.LanguageManager.Instance.GetTextValue("Txt_Server" + Convert.ToInt32(serverIdx));
		lbServer.text = serverStr;
	}
	
	private void CloseConfirmPopup()
	{
		Debug.Log("CloseConfirmPopup");
		confirmPopup.SetActive(false);
	}
	
	public void OnClickConfirm()
	{
		NetworkConnect.SetServer((int)serverIdx);
		SetLocale(locale);
		Close();
		OnComplete();
	}
	
	private void SetLocale(string loc)
	{
		// "kor" is normalized to LANG_KO before the language is applied and saved.
		if(loc == Define.Define.LANG_KO || loc == "kor")
		{
			loc = Define.Define.LANG_KO;
		}
		
		SmartLocalization.LanguageManager.Instance.ChangeLanguage(loc);
		ConfigManager.writeConfigFile(loc, ConfigManager.CONFIG_LINE_DEFINE.Locale);
	}

	/// <summary>
	/// Presets both choices without touching the buttons; Show refreshes them.
	/// </summary>
	public void SetOption(NetworkConnect.SERVER_NAME server, string language)
	{
		serverIdx = server;
		locale = language;
	}
	
	public void Show()
	{
		selectPopup.SetActive(true);
		confirmPopup.SetActive(false);
		
		panel.SetActive(true);
		btnClose.SetActive(false);
		
		UpdateButton();
	}
	
	private void UpdateButton()
	{
		// Buttons pair with these arrays by index, with btnServer[0] as Master and btnLanguage[1]
		// as LANG_KO, so each button array may hold at most two entries.
		NetworkConnect.SERVER_NAME[] netNames = new NetworkConnect.SERVER_NAME[] {NetworkConnect.SERVER_NAME.Master, NetworkConnect.SERVER_NAME.Challenger};
		string[] locales = new string[] {Define.Define.LANG_EN, Define.Define.LANG_KO};
		
		for(int i=0; i<btnServer.Length; ++i)
		{
			bool isSelected = netNames[i].Equals(serverIdx);
			// The selected button hides its dark overlay; every other button shows its overlay.
			showBtnImage(btnServer[i], !isSelected);
		}
		
		for(int i=0; i<btnLanguage.Length; ++i)
		{
			bool isSelected = (locales[i].Equals(locale));
			showBtnImage(btnLanguage[i], !isSelected);
		}
	}
	
	public void Close()
	{
		panel.SetActive(false);
	}
	
	public void ShowWithCloseBtn()
	{
		// Show hides the close button, and this method turns it back on.
		Show();
		
		btnClose.SetActive(true);
	}
	
	public void showBtnOpen(bool b)
	{
		btnOpen.SetActive(b);	
	}
	
	private ButtonTrigger showBtnImage(ButtonTrigger obj, bool b)
	{
		// A button with no direct child named "dark" is left unchanged.
		Transform darkTr = obj.transform.FindChild(DARK_IMAGE);
		
		if(darkTr)
			darkTr.gameObject.SetActive(b);
		
		return obj;
	}
}
