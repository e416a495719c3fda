/*
 * Button that fills the shared UI_Advice popup with localized title and body text for the advice
 * type set on it, then shows the popup. Body texts are read once in Awake, while titles are read
 * on every click.
 */
using UnityEngine;

public class OnClickAdvice : MonoBehaviour 
{
	/// <summary>
	/// Chosen per button; a value not handled in OnClick does nothing.
	/// </summary>
	public Define.ADVICE_TYPE BTN_ADVICE;
	
	private string formationInfo_Text = string.Empty;
	private string formationStr_Text = string.Empty;
	private string Sercet_Text = string.Empty;
	private string DayDungeon_Text = string.Empty;
	private string Association_Text = string.Empty;
	
	/// <summary>
	/// Body keys code.200 to code.204 are cached here, so their text stays in the language active
	/// at Awake.
	/// </summary>
	void Awake()
	{
		formationInfo_Text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.200");
		formationStr_Text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.201");
		Sercet_Text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.202");
		DayDungeon_Text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.203");
		Association_Text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.204");
	}
	
	/// <summary>
	/// Each case pairs a body text with title key code.205 to code.209 in the same order.
	/// </summary>
	void OnClick()
	{
		switch(this.BTN_ADVICE)
		{
		case Define.ADVICE_TYPE.FORMATIONINFO:
			this.View_AdviceFormationInfo();
			break;
		case Define.ADVICE_TYPE.FORMATIONSTR:
			this.View_AdviceFormationStr();
			break;
		case Define.ADVICE_TYPE.SERCETINFO:
			this.View_AdviceSercetInfo();
			break;
		case Define.ADVICE_TYPE.DAYDUNGEON:
			this.View_AdviceDayDungeonInfo();
			break;
		case Define.ADVICE_TYPE.ASSOCIATION:
			this.View_AssociationInfo();
			break;
		}
	}
	
	private void View_AdviceFormationInfo()
	{
		// UI_Advice must have children named Title and text, each with a UILabel.
		UIManager.UI.UI_Advice.transform.FindChild("Title").GetComponent<UILabel>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.205");
		UIManager.UI.UI_Advice.transform.FindChild("text").GetComponent<UILabel>().text = this.formationInfo_Text;
		// The labels are filled before the popup is activated, so it opens with the new text.
		UIManager.UI.UI_Advice.SetActive(true);
	}
	
	private void View_AdviceFormationStr()
	{
		UIManager.UI.UI_Advice.transform.FindChild("Title").GetComponent<UILabel>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.206");
		UIManager.UI.UI_Advice.transform.FindChild("text").GetComponent<UILabel>().text = this.formationStr_Text;
		UIManager.UI.UI_Advice.SetActive(true);
	}
	
	private void View_AdviceSercetInfo()
	{
		UIManager.UI.UI_Advice.transform.FindChild("Title").GetComponent<UILabel>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.207");
		UIManager.UI.UI_Advice.transform.FindChild("text").GetComponent<UILabel>().text = this.Sercet_Text;
		UIManager.UI.UI_Advice.SetActive(true);
	}
	
	private void View_AdviceDayDungeonInfo()
	{
		UIManager.UI.UI_Advice.transform.FindChild("Title").GetComponent<UILabel>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.208");
		UIManager.UI.UI_Advice.transform.FindChild("text").GetComponent<UILabel>().text = this.DayDungeon_Text;
		UIManager.UI.UI_Advice.SetActive(true);
	}
	
	private void View_AssociationInfo()
	{
		UIManager.UI.UI_Advice.transform.FindChild("Title").GetComponent<UILabel>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.209");
		UIManager.UI.UI_Advice.transform.FindChild("text").GetComponent<UILabel>().text = this.Association_Text;
		UIManager.UI.UI_Advice.SetActive(true);
	}
}
