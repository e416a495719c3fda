/*
 * Calls netURL.QUEST_CONTINUINGLIST through BaseUnit's flow, adding no form or response handling.
 */
using UnityEngine;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	public class QUEST_CONTINUINGLIST_Unit : BaseUnit
	{
		public QUEST_CONTINUINGLIST_Unit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.QUEST_CONTINUINGLIST;
		}
	}
} 
