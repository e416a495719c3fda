using UnityEngine;
using System.Collections.Generic;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	/// <summary>
	/// Reads the pet list into a pet inventory as the game does; the base Act throws on any code but 100.
	/// </summary>
	public class DECK_SHOWMYPETINFO_Unit : BaseUnit
	{
		PetInvenData petInven = new PetInvenData();

		public DECK_SHOWMYPETINFO_Unit() : base (){	petInven.Init(); }

		protected override void InitURL()
		{
			url = netURL.DECK_SHOWMYPETINFO;
		}

		public List<PetItem> GetPetList
		{
			get { return petInven.GetPetList(); }
		}

		// the base Act calls this on code 100 only
		protected override void ProcessData(JSONNode node)
		{
			ResponseData r = new ResponseData ();
			r.node = node;
			r.isOK = true;
			r.responseCode = 100;
			petInven.SetCreatureData(r);
		}
	}
}
