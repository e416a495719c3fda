/*
 * Posts to netURL.OTHER_SKILLHASH a form of fixed values built by Arrange: division 0 and a
 * literal skill string.
 */
using UnityEngine;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	public class OTHER_SKILLHASHUnit : BaseUnit
	{
		public OTHER_SKILLHASHUnit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.OTHER_SKILLHASH;
		}

		public void Arrange()
		{
			form = new WWWForm ();
			form.AddField ("division", 0);
			form.AddField ("skill", "TEMP");
		}
	}
}
