/*
 * Fills one dungeon list entry with a name and a localized clear-requirement line, and keeps a
 * lock flag that also shows or hides two lock sprites.
 */
using SmartLocalization;
using UnityEngine;

public class DungeonListItemRenderer : MonoBehaviour
{
	public UILabel DungeonName;
    public UILabel ClearMapInfo;
    public UILabel BtnLabel;

    public UISprite Lock;
	public UISprite LockDark;
	public short mapIdx;

	private bool isLock = false;

	public void setLock(bool b)
	{
		Lock.gameObject.SetActive(b);
		LockDark.gameObject.SetActive(b); 
		isLock = b;
	}

	public bool getLock()
	{
		return isLock;
	}

    public void setData(short mapIndex, string strBossName, string strPreClearMsg)
    {
        mapIdx = mapIndex;
        DungeonName.text = strBossName;
        // The localized template gets the previous-clear text, and the result passes through
        // JosaTranslator.
        ClearMapInfo.text = JosaTranslator.Instance().Translate(string.Format(LanguageManager.Instance.GetTextValue("code.66"), strPreClearMsg));
    }

    public void SetActive(bool b)
    {
        gameObject.SetActive(b);
    }
}
