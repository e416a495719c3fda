/*
 * Enters a dungeon at netURL.DUNGEON_DUNGEONIN. Arrange copies deck, friend, dungeon index and
 * three division values from info into a new form; Act posts it and checks only the result code.
 */
using UnityEngine;
using System.Collections;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	public class Normal_DUNGEON_DUNGEONIN_Unit : BaseUnit
	{
		public s_NORMAL_DUNGEON_INFO info;

		public Normal_DUNGEON_DUNGEONIN_Unit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.DUNGEON_DUNGEONIN;
		}

		public void Arrange()
		{
			form = new WWWForm ();
			form.AddField ("deck", info.deckNo);
			form.AddField ("friend", info.FriendCode);
			form.AddField ("dungeon_index", info.dungeonIdx);
			form.AddField ("gold_div", info.goldDiv );
			form.AddField ("exp_div", info.expDiv);
			form.AddField ("speed_div", info.speedDiv);
		}

		/// <summary>
		/// Overrides the base flow so a second success code is accepted. It skips the base url
		/// check and never calls ProcessData.
		/// </summary>
		public override IEnumerator  Act()
		{
			ResponseData r = new ResponseData ();

			yield return target.StartCoroutine(Singleton<SimpleNetConnect>.Instance.nExecute(url, r, form, header));
			
			JSONNode node = r.node;
			int err = r.responseCode;

			// A response with isOK passes only with code 100 or 777; any other code or a failed request throws, and
			// ProcessData is not called.
			if (r.isOK )
			{
				switch(r.responseCode) {
				case 100:
				case 777:
					break;
				default:
					Assert(r.responseCode + r.wwwText);
					break;
				}
			}
			else {Assert(r.responseCode + r.wwwText);}
		}
	}
}
