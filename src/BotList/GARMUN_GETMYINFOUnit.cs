/*
 * Calls netURL.GARMUN_GETMYINFO through BaseUnit's flow, with no form or parsing of its own.
 */
using UnityEngine;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	public class GARMUN_GETMYINFOUnit : BaseUnit
	{
		public GARMUN_GETMYINFOUnit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.GARMUN_GETMYINFO;
		}
	}
}
