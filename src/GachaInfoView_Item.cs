/*
 * Result popup for an item gacha pull, built on WindowBase. Init wires the OK and re-roll buttons
 * by message name to OnClickOk and OnClickRe on this window's object, and caches the slot, labels
 * and scale tween. ShowItemGacha opens the window and fills it from the item's XML data. It also
 * stores the callbacks, starts or reuses the effect object, and replays the tween. CloseWindow
 * hides the effect but keeps it for the next pull.
 */
using UnityEngine;

public class GachaInfoView_Item : WindowBase
{
		public delegate void DelegateFunc_OnClickOk ();

		public delegate void DelegateFunc_OnClickRe ();

		/// <summary>
		/// Created on the first ShowItemGacha call and reused afterwards; null until then, which
		/// CloseWindow checks.
		/// </summary>
		private GameObject m_effect;
		private UIButtonMessage m_okButton;

		private UIButtonMessage m_reButton;
		private EventSlot m_itemSlot;
		private UILabel m_name;
		private UILabel m_desc;
		private TweenScale m_tweener;
		private DelegateFunc_OnClickOk m_onClickOk;
		private DelegateFunc_OnClickRe m_onClickRe;

		public override void Init (string layerName = "Window", string titleName = "", bool showBackground = false, bool showModel = false, bool beforeUI = true)
		{
				base.Init (layerName, titleName, showBackground, showModel, beforeUI);

				this.m_okButton = m_transform.FindChild ("Btn_Ok").GetComponent<UIButtonMessage> ();
				this.m_okButton.target = m_transform.gameObject;
				// UIButtonMessage calls these methods by name, so renaming OnClickOk or OnClickRe
				// breaks the buttons.
				this.m_okButton.functionName = "OnClickOk";

				this.m_reButton = m_transform.FindChild ("Btn_ReGacha").GetComponent<UIButtonMessage> ();
				this.m_reButton.target = m_transform.gameObject;
				this.m_reButton.functionName = "OnClickRe";

				this.m_itemSlot = m_transform.FindChild ("AniBox/ItemInfo/Slot").GetComponent<EventSlot> ();
				this.m_name = m_transform.FindChild ("AniBox/Name").GetComponent<UILabel> ();
				this.m_desc = m_transform.FindChild ("AniBox/Option").GetComponent<UILabel> ();
				this.m_tweener = m_transform.FindChild ("AniBox").GetComponent<TweenScale> ();

				m_effect = null;
		}

		public override void CloseWindow ()
		{
				base.CloseWindow ();

				if(null != this.m_effect)
						this.m_effect.SetActive (false);
		}

		/// <summary>
		/// Does nothing, and does not open the window, when xmlIndex matches no item.
		/// </summary>
		public void ShowItemGacha (int xmlIndex, int itemCount, DelegateFunc_OnClickOk okFunc = null, DelegateFunc_OnClickRe reFunc = null)
		{
				ItemData itemData = Singleton<XMLSingleton>.Instance.FindItemList (xmlIndex);

				if (null != itemData) {
						OpenWindow ();

						// Fills the slot with the item and count; the last three arguments pass 0,
						// 1f and true.
						this.m_itemSlot.setSlotData (itemData, itemCount, 0, 1f, true);

						string itemName = string.Empty;
						string itemDesc = string.Empty;

						// 아이템 이름 및 설명.
						if (itemData.kind.Equals ((int)Define.ItemKindIndex.Gem) || itemData.kind.Equals ((int)Define.ItemKindIndex.Armor) || itemData.kind.Equals ((int)Define.ItemKindIndex.Weapon)) {
								// Gear kinds show their name plus three option lines from
								// SetGameItemOption with 0 as its second argument. Other kinds
								// show "name X count" with the tip text, for example "Potion X3"
								// for a count of 3.
								itemName = itemData.name;

								GameItemOption option = Formula.SetGameItemOption (itemData, 0);
								itemDesc = string.Format ("{0}\n{1}\n{2}", option.ItemOption_1, option.ItemOption_2, option.ItemOption_3);

						} else {
								itemName = Util.CombineString (itemData.name, " X", itemCount.ToString ());
								itemDesc = itemData.tipMsg;
						}

						this.m_name.text = itemName;
						this.m_desc.text = itemDesc;
            
						this.m_onClickOk = okFunc;
						this.m_onClickRe = reFunc;

						// The re-roll button is shown only when a reFunc was given.
						NGUITools.SetActive (this.m_reButton.gameObject, (null != this.m_onClickRe));

						if (null != this.m_effect) {
								this.m_effect.SetActive (true);
						} else {
								// The effect comes from the CDN loader or from Resources depending
								// on DunCallSample._VerCDN.
								if(DunCallSample._VerCDN)
									this.m_effect = CDNLoadManager.CreateModel("EV_ItemGacha", Vector3.zero, Quaternion.Euler(Vector3.zero));
								else
									this.m_effect = Instantiate (Resources.Load ("Effects/Robby/EV_ItemGacha")) as GameObject;
								
								this.m_effect.name = "Eff_ItemGacha";
						
								// Parented under the window with identity local transform so it
								// appears at the window's origin.
								this.m_effect.transform.parent = m_transform;
								this.m_effect.transform.localPosition = Vector3.zero;
								this.m_effect.transform.localRotation = Quaternion.Euler (Vector3.zero);			
								this.m_effect.transform.localScale = Vector3.one;
						}

						// Resetting before PlayForward makes the pop-in animation replay on every
						// call, even when the window is already open.
						this.m_tweener.ResetToBeginning ();
						this.m_tweener.PlayForward ();
				}
		}

		/// <summary>
		/// Closes before invoking the callback, so the callback can open another window without
		/// this one closing it afterwards.
		/// </summary>
		public void OnClickOk ()
		{
				this.CloseWindow ();

				if (null != this.m_onClickOk)
						this.m_onClickOk ();
		}

		/// <summary>
		/// Unlike OK, re-roll leaves the window open; the callback decides what to show next.
		/// </summary>
		public void OnClickRe ()
		{
				if (null != this.m_onClickRe)
						this.m_onClickRe ();
		}
}
