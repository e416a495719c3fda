/*
 * Calls netURL.PRESENT_FROMPRESENTLIST through BaseUnit's flow, adding no form or response
 * handling.
 */
using UnityEngine;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	public class PRESENT_FROMPRESENTLISTUnit : BaseUnit
	{
		public PRESENT_FROMPRESENTLISTUnit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.PRESENT_FROMPRESENTLIST;
		}
	}
}
