/*
 * Sends an equip request to netURL.ITEM_EQUIPPED. Set item_index and equipped_position first:
 * Arrange copies them into a new form, with the position as its integer enum value and a fixed
 * "char" target.
 */
using UnityEngine;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	public class ITEM_EQUIPPED_Unit : BaseUnit
	{
		public int item_index = 0;
		public Define.EquipKindType equipped_position;

		public ITEM_EQUIPPED_Unit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.ITEM_EQUIPPED;
		}

		public void Arrange()
		{
			form = new WWWForm();
			
			form.AddField ("item_index", item_index);
			form.AddField ("equipped", "char");
			form.AddField ("equipped_position", (int)equipped_position);
		}
	}
}
