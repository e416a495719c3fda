/*
 * Two deck-edit units that always post deck 1, whatever the fields hold. DECK_DECKSETTING_Unit
 * places the kind in dataindex at slot posnum. DECK_DECKSWITCHING_Unit sends slots orgPos and
 * newPos with the kind in dataindex.
 */
using UnityEngine;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	public class DECK_DECKSETTING_Unit : BaseUnit
	{
		public int posnum = 1;
		public string dataindex = "1";

		public DECK_DECKSETTING_Unit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.DECK_DECKSETTING;
		}

		public void Arrange()
		{
			form = new WWWForm ();
			form.AddField ("deck_no", 1);
			form.AddField ("pos_no", posnum);
			form.AddField ("pos_kind", dataindex);
		}
		
	}

	public class DECK_DECKSWITCHING_Unit : BaseUnit
	{
		/// <summary>
		/// Has no initializer, so it posts 0 unless set before Arrange.
		/// </summary>
		public int orgPos;
		public string dataindex = "char";
		public int newPos = 1;

		public DECK_DECKSWITCHING_Unit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.DECK_DECKSWITCHING;
		}

		public void Arrange()
		{
			form = new WWWForm ();
			form.AddField ("deck_no", 1);
			form.AddField ("pos_no1", orgPos);
			form.AddField ("pos_kind", dataindex);
			form.AddField ("pos_no2", newPos);
		}
		
	}
}
