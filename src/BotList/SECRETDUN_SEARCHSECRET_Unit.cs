/*
 * Searches for a secret dungeon at netURL.SECRETDUN_SEARCHSECRET. It overrides Act so an OK
 * response with code 845 ends quietly, like code 100.
 */
using UnityEngine;
using System.Collections;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	public class SECRETDUN_SEARCHSECRET_Unit : BaseUnit
	{
	public SECRETDUN_SEARCHSECRET_Unit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.SECRETDUN_SEARCHSECRET;
		}

		public override IEnumerator  Act()
		{
			ResponseData r = new ResponseData ();

			yield return target.StartCoroutine(Singleton<SimpleNetConnect>.Instance.nExecute(url, r, form, header));
					
			JSONNode node = r.node;
			int err = r.responseCode;

			if (r.isOK && r.responseCode == 100) {}
			else {
				// This yield break is what keeps the Assert below from running; any other code, or
				// a failed request, throws.
				if (r.isOK && r.responseCode == 845) {
					yield break;
				}
				Assert(r.responseCode + r.wwwText);
			}
		}
	}

}
