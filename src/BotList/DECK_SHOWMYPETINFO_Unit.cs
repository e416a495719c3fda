using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameUtils;
using SimpleJSON;
using dsfsa;

namespace BotList
{
	/// <summary>
	/// Reads the pet list into a pet inventory as the game does; any code but 100 throws.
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

		public override IEnumerator Act()
		{
			ResponseData r = new ResponseData ();

			yield return target.StartCoroutine(Singleton<SimpleNetConnect>.Instance.nExecute(url, r, form, header));

			if (r.isOK && r.responseCode == 100) {
				petInven.SetCreatureData(r);
			}
			else {
				Assert(r.responseCode + r.wwwText);
			}
		}
	}
}
