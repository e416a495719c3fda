/*
 * Groups small request units: dungeon exit, deck truncation, tutorial search and completion, a
 * diamond purchase, a gacha draw and slot extension. Most only set a netURL address and build a
 * fixed or field-driven form in Arrange. That Arrange hides the base one, so call it on the
 * concrete type. ExtendSlot_Unit alone overrides Act, to accept an extra success code.
 */
using UnityEngine;
using System.Collections;
using GameUtils;
using SimpleJSON;

namespace BotList
{
	public class Normal_DUNGEON_DUNGEONOUT_Unit : BaseUnit
	{
		public s_NORMAL_DUNGEON_INFO info;

		public Normal_DUNGEON_DUNGEONOUT_Unit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.DUNGEON_DUNGEONOUT;
		}

		/// <summary>
		/// Sends the same info fields as dungeon entry, minus friend and speed, plus the clear
		/// code; fill info before calling.
		/// </summary>
		public void Arrange()
		{
			form = new WWWForm ();

			form.AddField ("dungeon_index", info.dungeonIdx);
			form.AddField ("deck", info.deckNo);
			form.AddField ("clear_code", info.dungeon_clear_code);
			form.AddField ("gold_div", info.goldDiv);
			form.AddField ("exp_div", info.expDiv);
		}

	}

	public class DECK_DECKTRUNCATE_Unit : BaseUnit
	{
		public DECK_DECKTRUNCATE_Unit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.DECK_DECKTRUNCATE;
		}
	}

	public class QUEST_SEARCHTUTORIAL_Unit : BaseUnit
	{
		public QUEST_SEARCHTUTORIAL_Unit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.QUEST_SEARCHTUTORIAL;
		}
	}

	public class QUEST_TUTORIALCOMPLETE_Unit : BaseUnit
	{
		public QUEST_TUTORIALCOMPLETE_Unit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.QUEST_TUTORIALCOMPLETE;
		}
			
		/// <summary>
		/// Takes the tutorial index as an argument rather than a field, so each call builds a new
		/// form for that index.
		/// </summary>
		public void Arrange(int in_value)
		{
			form= new WWWForm ();
			form.AddField ("tutorial_index", in_value);
		}
	}

	public class ITEM_PURCHASE_DIAMOND_Unit : BaseUnit
	{
		public ITEM_PURCHASE_DIAMOND_Unit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.ITEM_PURCHASE_DIAMOND;
		}

		public void Arrange()
		{
			form = new WWWForm();
			form.AddField ("item_index", 6);
		}
	}

	public class GACHA_GETGACHA_Unit : BaseUnit
	{
		public GACHA_GETGACHA_Unit() : base (){	}

		protected override void InitURL()
		{
			url = netURL.GACHA_GETGACHA;
		}

		public void Arrange()
		{
			form = new WWWForm();
			form.AddField ("ItemIndex", 9102);
		}
	}

	public class ExtendSlot_Unit : BaseUnit
	{
		/// <summary>
		/// Copied into the form only when Arrange runs, so set it first; later changes don't reach
		/// a form already built.
		/// </summary>
		public int division = 0;

		public ExtendSlot_Unit() : base(){}

		protected override void InitURL()
		{
			url = netURL.OTHER_ADDINGSPACE;
		}

		public void Arrange()
		{
			form = new WWWForm();
			form.AddField ("division", division);
		}

		public override IEnumerator Act()
		{
			ResponseData r = new ResponseData ();
			
			yield return target.StartCoroutine(Singleton<SimpleNetConnect>.Instance.nExecute(url, r, form, header));
			
			JSONNode node = r.node;
			int err = r.responseCode;
			
			// As in dungeon-in, an isOK response passes only with code 100 or 8281; any other code
			// or a failed request throws.
			if (r.isOK) {
				switch (r.responseCode) {
				case 100:
				case 8281 :
					break;
				default:
					Assert(r.responseCode + r.wwwText);
					break;
				}
			}
			else {
				Assert(r.responseCode + r.wwwText);
			}
		}
	}
}
