using System;
using UnityEngine;

/// <summary>
/// One row of a friend list: keeps whose row it is for the row's buttons, shows the name, village
/// level, job and last login, and the heart button while a heart may be sent.
/// </summary>
public class SaveFriendUserCode : MonoBehaviour
{
	public UILabel lbName;
	public UILabel lbLevel;
	public UILabel lbLoginTime;
	public UISprite spJob;
	public UISprite sp_heart;

	public int UserCode;
	public string userName;
	public bool isSendEnable;
	public DateTime heartTime;

	public void setData(string name, int userCode, string level, int job, string lastLoginTime)
	{
		UserCode = userCode;
		userName = name;
		lbName.text = name;
		lbLevel.text = level;
		lbLoginTime.text = lastLoginTime;
		spJob.spriteName = Util.getIconName(job);
	}

	/// <summary>
	/// The time the last heart went to this friend, as the server's JSON text (quotes and all);
	/// a text that is no time leaves the one before.
	/// </summary>
	public void setTime(string time)
	{
		DateTime t;
		if (DateTime.TryParse(time.Replace("\"", string.Empty), out t))
			setTime(t);
	}

	public void setTime(DateTime time)
	{
		heartTime = time;
	}

	public void SetSendEnable(bool enable)
	{
		isSendEnable = enable;
		sp_heart.gameObject.SetActive(enable);
	}
}
