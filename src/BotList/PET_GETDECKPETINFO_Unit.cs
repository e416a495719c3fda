/*
 * Calls netURL.PET_GETDECKPETINFO through BaseUnit's flow, adding no form or response handling.
 */
using UnityEngine;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	public class PET_GETDECKPETINFO_Unit : BaseUnit
	{
		public PET_GETDECKPETINFO_Unit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.PET_GETDECKPETINFO;
		}
	}
}
