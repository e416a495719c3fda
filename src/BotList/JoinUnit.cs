/*
 * Creates an account at netURL.SYSTEM_CREATE_ACOUNT. It adds device and account fields to a form
 * the caller supplies, and accepts two result codes as success.
 */
using UnityEngine;
using System.Collections;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	public class JoinUnit : BaseUnit
	{
		public JoinUnit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.SYSTEM_CREATE_ACOUNT;
		}


		/// <summary>
		/// Hides the base Arrange(WWWForm). It stores the caller's form and appends fields to that
		/// same object, so the caller's form is changed as well; a null form makes AddField throw.
		/// </summary>
		public void Arrange(WWWForm in_form)
		{
			base.Arrange (in_form);

			form.AddField ("device_id", SystemInfo.deviceUniqueIdentifier);
			form.AddField ("reg_id", "TEMP");
			form.AddField ("Country", "PC");
			form.AddField ("Country", "Null");
			form.AddField ("reg_id", "testBot");
			form.AddField ("OsType", "A");
			form.AddField ("Market", 5);
			form.AddField ("mail", "JOIN");
		}

		/// <summary>
		/// Unlike BaseUnit.Act, this has no url check and no ProcessData. Code 100 and an OK code
		/// 1010 both end quietly; anything else throws with the code only.
		/// </summary>
		public override IEnumerator Act()
		{
			ResponseData r = new ResponseData ();

			yield return target.StartCoroutine(Singleton<SimpleNetConnect>.Instance.nExecute(url, r, form, header));
		
			JSONNode node = r.node;
			int err = r.responseCode;
		
			if (r.isOK && r.responseCode == 100) {}
			else {
				if (r.isOK && r.responseCode == 1010) {
					yield break;
				}
				else {
					Assert(r.responseCode + string.Empty );
				}
			}
		}
	}
}
