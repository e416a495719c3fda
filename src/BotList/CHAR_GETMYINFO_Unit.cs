/*
 * Points the shared BaseUnit request flow at netURL.CHAR_GETMYINFO, with no extra handling.
 */
using UnityEngine;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	public class CHAR_GETMYINFO_Unit : BaseUnit
	{
		public CHAR_GETMYINFO_Unit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.CHAR_GETMYINFO;
		}
	}
}
