/*
 * Calls netURL.GARMUN_CHECKENERGY through BaseUnit's flow, adding no form or response handling.
 */
using UnityEngine;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	public class GARMUN_CHECKENERGY_Unit : BaseUnit
	{
		public GARMUN_CHECKENERGY_Unit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.GARMUN_CHECKENERGY;
		}
	}
}
