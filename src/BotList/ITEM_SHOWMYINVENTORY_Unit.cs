using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameUtils;
using SimpleJSON;
using dsfsa;

namespace BotList
{
	/// <summary>
	/// Reads the inventory into an item inventory as the game does; any code but 100 throws.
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

		public override IEnumerator Act()
		{
			ResponseData r = new ResponseData ();

			yield return target.StartCoroutine(Singleton<SimpleNetConnect>.Instance.nExecute(url, r, form, header));

			if (r.isOK && r.responseCode == 100) {
				itemInven.SetInvenItemData(r);
			}
			else {
				Assert(r.responseCode + r.wwwText);
			}
		}
	}
}
