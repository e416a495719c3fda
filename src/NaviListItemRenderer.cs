/*
 * Represents one row of a navigation list: a title label plus a button whose MiniIndexData holds
 * the row's dungeon index, and whose label text and enabled state are switched together.
 */
using UnityEngine;
using SmartLocalization;

public class NaviListItemRenderer : MonoBehaviour {
	public UILabel labelTitle;

	public GameObject btn;
	public UILabel labelBtn;

	public void setDungeonIndex(int idx)
	{
		btn.GetComponent<MiniIndexData>().MiniIndex = idx;
	}

	public int getDungeonIndex()
	{
		return btn.GetComponent<MiniIndexData>().MiniIndex;
	}

	public void setLabel(string str)
	{
		labelTitle.text = str;
	}
	public void setBtnEnabled(bool b)
	{
        // The label uses key code.175 when the button is enabled and code.59 when it is disabled,
        // and Util.SetButtonEnable updates the button and its sprite to match.
        labelBtn.text = b ? LanguageManager.Instance.GetTextValue("code.175") : LanguageManager.Instance.GetTextValue("code.59");
        Util.SetButtonEnable(btn, btn.GetComponent<UISprite>(), b);
	}

}
