/*
 * Queries netURL.CHAT_GETUESRCHANNEL through BaseUnit's flow. Its parameterless Arrange builds a
 * new form with one fixed channel field.
 */
using UnityEngine;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	public class CHAT_GETUESRCHANNEL_Unit : BaseUnit
	{
		public CHAT_GETUESRCHANNEL_Unit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.CHAT_GETUESRCHANNEL;
		}

		public void Arrange()
		{
			form = new WWWForm ();
			form.AddField ("channel", "callofdungeon.channel_10");
		}
	}
}
