using UnityEngine;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	public class GACHA_PETGACHA_Unit : BaseUnit
	{
		public GACHA_PETGACHA_Unit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.GACHA_PETGACHA;
		}

		/// <summary>
		/// Always requests ItemIndex 9001, the ten-pet draw.
		/// </summary>
		public void Arrange()
		{
			form = new WWWForm();
			form.AddField ("ItemIndex", 9001);
		}
	}
}
