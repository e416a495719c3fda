using UnityEngine;
using System.Collections.Generic;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	/// <summary>
	/// Reads the inventory into an item inventory as the game does; the base Act throws on any code but 100.
	/// </summary>
	public class ITEM_SHOWMYINVENTORY_Unit : BaseUnit
	{
		ItemInvenData itemInven = new ItemInvenData();

		public ITEM_SHOWMYINVENTORY_Unit() : base (){ itemInven.Init(); }

		protected override void InitURL()
		{
			url = netURL.ITEM_SHOWMYINVENTORY;
		}

		public List<InvenData> itemList
		{
			get { return itemInven.GetItemList(); }
		}

		// the base Act calls this on code 100 only
		protected override void ProcessData(JSONNode node)
		{
			ResponseData r = new ResponseData ();
			r.node = node;
			r.isOK = true;
			r.responseCode = 100;
			itemInven.SetInvenItemData(r);
		}
	}
}
