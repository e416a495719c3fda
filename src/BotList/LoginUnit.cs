/*
 * Logs in at netURL.SYSTEM_LOGIN. On success it keeps the user code, token and character count,
 * and builds the header hashtable that later requests can carry.
 */
using UnityEngine;
using System.Collections;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	public class LoginUnit : BaseUnit
	{
		public bool isMissingID;
		public int  CharCount;
		public int UserCode;
		public string token;

		public LoginUnit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.SYSTEM_LOGIN;
		}

		public override IEnumerator Act()
		{
			ResponseData r = new ResponseData ();
		
			yield return target.StartCoroutine(Singleton<SimpleNetConnect>.Instance.nExecute(url, r, form, header));
			
			JSONNode node = r.node;
			int err = r.responseCode;
			
			if (r.isOK && r.responseCode == 100) {

				UserCode = r.node ["UserCode"].AsInt;
				token = (string)r.node ["token"];

				// The header is built only on code 100 and belongs to this unit, so another unit
				// must be given it to send these credentials.
				header = new Hashtable ();
				header.Add ("UserCode", UserCode);
				header.Add ("Token", token);

				CharCount = r.node ["char"].AsInt;
			} else if (r.isOK && r.responseCode == 102) {
				// Code 102 does not throw; it only sets isMissingID and leaves header unset.
				isMissingID = true;
			}
			else {
				Assert(r.responseCode + r.wwwText);
			}
		}
	}
}
