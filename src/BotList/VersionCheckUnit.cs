/*
 * Sends DunCallSample.NetVersion to netURL.SYSTEM_VERSION_CHECK. Arrange builds the form and hands
 * it to the inherited Arrange, which stores the same object.
 */
using UnityEngine;
using GameUtils;
using SimpleJSON;


namespace BotList
{
	public class VersionCheckUnit : BaseUnit
	{
		public VersionCheckUnit() : base() {}

		protected override void InitURL()
		{
			url = netURL.SYSTEM_VERSION_CHECK;
		}


		public void Arrange()
		{
			form = new WWWForm ();
			form.AddField ("version", DunCallSample.NetVersion);
			Arrange (form);
	    }
	}
}
