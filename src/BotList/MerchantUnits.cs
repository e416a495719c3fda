/*
 * Two merchant units. MERCHANT_LOADITEM_Unit's Arrange posts item_division 0 to
 * netURL.MERCHANT_LOADITEM. MERCHANT_GETFREE_Unit calls netURL.MERCHANT_GETFREE with no form of
 * its own.
 */
using UnityEngine;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	public class MERCHANT_LOADITEM_Unit : BaseUnit
	{
		public MERCHANT_LOADITEM_Unit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.MERCHANT_LOADITEM;
		}

		public void Arrange()
		{
			form = new WWWForm ();
			form.AddField ("item_division", 0);
		}
	}

	public class MERCHANT_GETFREE_Unit : BaseUnit
	 {
		public MERCHANT_GETFREE_Unit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.MERCHANT_GETFREE;
		}
	 }
}
