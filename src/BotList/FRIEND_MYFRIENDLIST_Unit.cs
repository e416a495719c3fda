/*
 * Calls netURL.FRIEND_MYFRIENDLIST through BaseUnit's flow, adding no form or response handling.
 */
using UnityEngine;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	public class FRIEND_MYFRIENDLIST_Unit : BaseUnit
	{
		public FRIEND_MYFRIENDLIST_Unit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.FRIEND_MYFRIENDLIST;
		}
	}
} 
