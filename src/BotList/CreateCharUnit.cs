/*
 * Sends a character-creation request to netURL.CHAR_CREATECHAR using the unchanged BaseUnit flow.
 */
using UnityEngine;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	public class CreateCharUnit : BaseUnit
	{
		public CreateCharUnit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.CHAR_CREATECHAR;
		}
	}
}
