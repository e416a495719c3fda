/*
 * Runs the guide window: showGuide registers it with BackgroundManager through a UIInfo that names
 * closeGuide as the close callback, then selects the first list button. Selecting a button hides
 * every GuideInfo page, titles the window from the button's label and shows the page at the
 * button's GuideIndex.
 */
using System;
using UnityEngine;

public class GuideManager : MonoBehaviour
{
	public GameObject Btn_Guide;

	public GameObject ui_Guide;

	public UILabel GuideTitle;

	public GameObject[] GuideInfo;

	private UIInfo m_uiinfo;

	public GuideManager()
	{
	}

	public void ActionBtn(GameObject obj)
	{
		obj.GetComponent<UIToggle>().value = true;
		this.ui_Guide.transform.FindChild("list_panel").GetComponent<UIScrollView>().ResetPosition();
		this.ui_Guide.transform.FindChild("list_panel/Grid").GetComponent<UIGrid>().Reposition();
		this.OnClick_ToggleBTN(obj);
	}

	public void closeGuide()
	{
		// Closing is ignored while the block panel is up; on close the first button is re-selected
		// so the next opening starts there, and the background entry is removed.
		if (!BlockPannel.instance.panel.gameObject.activeSelf)
		{
			this.ui_Guide.transform.FindChild("list_panel/Grid/Btn_01").GetComponent<UIToggle>().value = true;
			this.ui_Guide.SetActive(false);
			BackgroundManager.RemoveDicBS();
		}
	}

	public void OnClick_ToggleBTN(GameObject obj)
	{
		for (int i = 0; i < this.GuideInfo.Length; i++)
		{
			this.GuideInfo[i].SetActive(false);
		}
		// The title changes only for a toggle that is on, but the page is shown either way; an
		// empty label falls back to a localized default title.
		if (obj.GetComponent<UIToggle>().value)
		{
			if (obj.transform.FindChild("Label").GetComponent<UILabel>().text != string.Empty)
			{
				this.GuideTitle.text = obj.transform.FindChild("Label").GetComponent<UILabel>().text;
			}
			else
			{
				this.GuideTitle.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Txt_Dungeon_Msg8");
			}
		}
		int index = obj.GetComponent<GuideIndex>().Index;
		GameObject gameObject = this.GuideInfo[index];
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Fills the single m_uiinfo field and returns it, so each call replaces the previous settings.
	/// </summary>
	public UIInfo setData(GameObject go, string layer, string title, GameObject target, string functionName, bool showType)
	{
		this.m_uiinfo.m_UIObject = go;
		this.m_uiinfo.m_UILayername = layer;
		this.m_uiinfo.m_UITitle = title;
		this.m_uiinfo.m_Target = target;
		this.m_uiinfo.m_functionName = functionName;
		this.m_uiinfo.b_showBackground = showType;
		return this.m_uiinfo;
	}

	public void showGuide()
	{
		this.showWindow();
		GameObject gameObject = this.ui_Guide.transform.FindChild("list_panel/Grid/Btn_01").gameObject;
		this.ActionBtn(gameObject);
	}

	public void showWindow()
	{
		this.m_uiinfo = this.setData(this.ui_Guide, Define.Define.layer_WINDOW, SmartLocalization.LanguageManager.Instance.GetTextValue("Txt_help"), base.gameObject, "closeGuide", true);
		BackgroundManager.SetdicBS(this.m_uiinfo, false, true);
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
