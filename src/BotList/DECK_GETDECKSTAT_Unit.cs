/*
 * Requests netURL.DECK_GETDECKSTAT. Arrange posts deckNo, which defaults to 1, so set deckNo
 * before calling Arrange and then Act.
 */
using UnityEngine;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	public class DECK_GETDECKSTAT_Unit : BaseUnit
	{
		public int deckNo = 1;
		public DECK_GETDECKSTAT_Unit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.DECK_GETDECKSTAT;
		}

		public void Arrange()
		{
			form = new WWWForm ();
			form.AddField ("deck_no", deckNo);
		}
	}
}
