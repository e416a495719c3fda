/*
 * Handles presses on a slot whose ChildIndex component supplies the index, strengthen level and
 * kind flag. Those values choose between opening the equip panel and showing a tooltip. On press,
 * makeItemTooltip fills one of the shared tooltip boxes on Global.MAIN from XMLSingleton data, and
 * setPosition places it near the button. On release, OnPress hides whichever box was last stored
 * in ToolTipBox. BackgroundManager.m_ableBackButton is set while a tooltip is held and cleared
 * when it is hidden.
 */
using UnityEngine;

public class ButtonEvent : MonoBehaviour {

	
	/// <summary>
	/// Last tooltip box shown by this button, kept from press to release so the release can hide
	/// it; it stays null until a lookup succeeds.
	/// </summary>
	private GameObject ToolTipBox;

	#region -- OnPress
	public Define.EquipKindType equipKind;
	
	/// <summary>
	/// Index 0 with an equip kind is an equip slot. On press it opens the equip panel only if the
	/// Empty_Item child is active. It returns whether pressed or released, so no tooltip is shown
	/// or hidden for it.
	/// </summary>
	private void OnPress(bool isDown)
	{
		int Index = 0;
		Index = this.transform.GetComponent<ChildIndex>().index;
		
		if (Index == 0 && equipKind != Define.EquipKindType.None && isDown)
		{
			if(this.transform.FindChild("Empty_Item").gameObject.activeSelf)
				gotoEquip();
			
			return;
		}
		
		if(isDown)
		{	
			
			BackgroundManager.m_ableBackButton = true;
			
			makeItemTooltip(Index);
	}else{
		// A release with no box yet, e.g. after a failed data lookup, only logs.
		if(ToolTipBox != null){
			
			ToolTipBox.SetActive(false);
			BackgroundManager.m_ableBackButton = false;
			
		}else
		{
				GameUtils.GameDebug.Log("Not Create ToolTipBox");
		}
	   }	
		
	}
	#endregion
	
	#region -- gotoEquip
	private void gotoEquip()
	{
		// Does nothing while either deck flag in UpdateDeckModel is set.
		if(UpdateDeckModel.DeckAble || UpdateDeckModel.DeckSwitch)
			return;
		
		GameUtils.GameDebug.Log("gotoEquip :" + equipKind);
		Singleton<NavigatorManager>.Instance.showEquipPanel(equipKind);
	}
	#endregion
	#region -- makeItemTooltip
	protected void makeItemTooltip(int index)
	{
		// Index 0 means no content, so no tooltip is built.
		if (index == 0)
			return;		
		
		byte Strengthen	= this.transform.GetComponent<ChildIndex>().strengthen;		
		byte type 				= this.transform.GetComponent<ChildIndex>().flag;
		
		
		// flag picks the data kind: 0 item, 1 pet, 2 skill, 3 a fixed localized message. A failed
		// lookup returns before ToolTipBox is changed or shown.
		switch(type)
		{
			case 0:
				
				ItemData Itemdata = Singleton<XMLSingleton>.Instance.FindItemList(index);
				
				if(Itemdata == null)	return;
				
				ToolTipBox = Global.MAIN.ItemToolTipBox;
				// Cleared first because the three option lines below are appended with +=.
				ToolTipBox.transform.FindChild("option").GetComponent<UILabel>().text = string.Empty;
				
				GameItemOption _GameItemOption = Formula.SetGameItemOption(Itemdata, Strengthen);
			
				ToolTipBox.transform.FindChild("ItemInfo/Slot").GetComponent<EventSlot>().setSlotData(Itemdata, 1, Strengthen );
				ToolTipBox.transform.FindChild("ItemInfo/Slot").GetComponent<EventSlot>().SetActiveCountLabel(false);
				
				string _name = string.Empty;
				// A non-zero strengthen is appended to the name, e.g. strengthen 3 gives name+3.
				_name = (Strengthen == 0 ? Itemdata.name : Itemdata.name + "+" + Strengthen);
				UIManager.SetItemValueColor(Itemdata.value, ToolTipBox.transform.FindChild("name").GetComponent<UILabel>(), _name);
				
				ToolTipBox.transform.FindChild("option").GetComponent<UILabel>().text += string.Format("{0}\n", _GameItemOption.ItemOption_1);
				ToolTipBox.transform.FindChild("option").GetComponent<UILabel>().text += string.Format("{0}\n", _GameItemOption.ItemOption_2);
				ToolTipBox.transform.FindChild("option").GetComponent<UILabel>().text += string.Format("{0}", _GameItemOption.ItemOption_3);
		
				ToolTipBox.transform.FindChild("tip").GetComponent<UILabel>().text = _GameItemOption.ItemOption_Tip;
				
				ToolTipBox.SetActive(true);
			break;
			
			case 1:
			
				// Pet lookups take a short, so the index is narrowed here.
				PetData pd = Singleton<XMLSingleton>.Instance.FindPetList((short)index);
				
				if(pd == null){	return; }
			
				ToolTipBox = Global.MAIN.CreToolTipBox;
				ToolTipBox.transform.FindChild("ic").GetComponent<UISprite>().spriteName = pd.Cre_Icon;
				ToolTipBox.transform.FindChild("ic/Sprite").GetComponent<UISprite>().spriteName = UIManager.CreatureRank(pd.Cre_Value);
				ToolTipBox.transform.FindChild("ic/Sprite").GetComponent<UISprite>().MakePixelPerfect();
				
				ToolTipBox.transform.FindChild("name").GetComponent<UILabel>().text = pd.Cre_Name;
				ToolTipBox.transform.FindChild("Minatk").GetComponent<UILabel>().text = string.Format("{0} : {1}", SmartLocalization.LanguageManager.Instance.GetTextValue("code.293"), pd.Cre_Attack);
				ToolTipBox.transform.FindChild("Maxatk").GetComponent<UILabel>().text = string.Format("{0} : {1}", SmartLocalization.LanguageManager.Instance.GetTextValue("code.294"), pd.Cre_MAttack);
				ToolTipBox.transform.FindChild("Def").GetComponent<UILabel>().text = string.Format("{0} : {1}", SmartLocalization.LanguageManager.Instance.GetTextValue("code.295"), pd.Cre_Deffence);
				ToolTipBox.transform.FindChild("Hp").GetComponent<UILabel>().text = string.Format("{0} : {1}", SmartLocalization.LanguageManager.Instance.GetTextValue("code.296"), pd.Cre_Hp);
				ToolTipBox.transform.FindChild("Mp").GetComponent<UILabel>().text = string.Format("{0} : {1}", SmartLocalization.LanguageManager.Instance.GetTextValue("code.297"), pd.Cre_Mp);
				ToolTipBox.transform.FindChild("Acc").GetComponent<UILabel>().text = string.Format("{0} : {1}", SmartLocalization.LanguageManager.Instance.GetTextValue("code.298"), pd.Cre_Hit);
				ToolTipBox.transform.FindChild("Agi").GetComponent<UILabel>().text = string.Format("{0} : {1}", SmartLocalization.LanguageManager.Instance.GetTextValue("code.299"), pd.Cre_Dod);
				ToolTipBox.transform.FindChild("Cri").GetComponent<UILabel>().text = string.Format("{0} : {1}", SmartLocalization.LanguageManager.Instance.GetTextValue("code.301"), pd.Cre_Critical);

				ToolTipBox.SetActive(true);
			break;
			
			case 2:
			
				SkillData sd = Singleton<XMLSingleton>.Instance.FindSkillList(index);
				
				if(sd == null)	{	return; }
			
				ToolTipBox = Global.MAIN.SkillToolTipBox;
				
				ToolTipBox.transform.FindChild("Pattern").GetComponent<UILabel>().text = Util.IntToChar(sd.ST_LinkSkillP);
				ToolTipBox.transform.FindChild("ic").GetComponent<UISprite>().spriteName = sd.icon;
				ToolTipBox.transform.FindChild("name").GetComponent<UILabel>().text = string.Format("[47C83E]{0}[-] +{1}", sd.name, Strengthen);
			
				// Picks the tip for strengthen 0 to 5; any other level leaves the tip text already
				// on the shared box.
				switch(Strengthen)
				{
					case 0: ToolTipBox.transform.FindChild("tip").GetComponent<UILabel>().text = string.Format("\n{0}", sd.ST_En0Msg); break;
					case 1: ToolTipBox.transform.FindChild("tip").GetComponent<UILabel>().text = string.Format("\n{0}", sd.ST_En1Msg); break;
					case 2: ToolTipBox.transform.FindChild("tip").GetComponent<UILabel>().text = string.Format("\n{0}", sd.ST_En2Msg); break;
					case 3: ToolTipBox.transform.FindChild("tip").GetComponent<UILabel>().text = string.Format("\n{0}", sd.ST_En3Msg); break;
					case 4: ToolTipBox.transform.FindChild("tip").GetComponent<UILabel>().text = string.Format("\n{0}", sd.ST_En4Msg); break;
					case 5: ToolTipBox.transform.FindChild("tip").GetComponent<UILabel>().text = string.Format("\n{0}", sd.ST_En5Msg); break;	
				}
				ToolTipBox.SetActive(true);
			break;
			
			case 3:	
				ToolTipBox = Global.MAIN.CommonToolTipBox;
				
				string noSlot = SmartLocalization.LanguageManager.Instance.GetTextValue("code.276");
				ToolTipBox.transform.FindChild("tip").GetComponent<UILabel>().text = string.Format("{0}\n", noSlot);
				
				ToolTipBox.SetActive(true);
			break;
		}
		
		// Positions whichever box the switch stored, after it has been filled and activated.
		setPosition(ToolTipBox.transform);
		
	}
	#endregion
	
	#region -- setPosition
	/// <summary>
	/// Moves the tooltip to the button's world position, then works in its local coordinates. x is
	/// clamped so the Sprite child stays 10 units inside half the manual resolution on each side,
	/// e.g. with a resolution width of 1280 and a 200-wide sprite, x stays within -530 to 530.
	/// </summary>
	protected void setPosition(Transform tooltip)
	{
		
		if(null == tooltip)	return;
		
		UISprite sprite = tooltip.FindChild("Sprite").GetComponent<UISprite>();		
		if(null == sprite)	return;
		
		Vector3 p = this.transform.position;
		tooltip.position = p;
		
		int width = 0, height = 0;
		
		width = sprite.width;
		height = sprite.height;
		
		var maxX = Define.Define.MANUAL_RESOLUTION_X / 2f;
		var minX = Define.Define.MANUAL_RESOLUTION_X / -2f;
		var maxY = Define.Define.MANUAL_RESOLUTION_Y / 2f;
		
		var halfX = width / 2f;
		var halfY = height / 2f;
		
		var xPos = tooltip.localPosition.x;
		xPos = Mathf.Clamp(xPos, minX + halfX + 10f, maxX - halfX - 10f);
		
		// The box is lifted by half its height plus 80. The clamp uses yPos as its own lower
		// bound, so only the top edge is limited, e.g. local y 0 and height 100 give 130, capped
		// at maxY minus 60.
		var yPos = tooltip.localPosition.y + height/2f + 80f;
		yPos = Mathf.Clamp(yPos, yPos, maxY - halfY - 10f);
		
		tooltip.localPosition = new Vector3(xPos, yPos, 0);
		
		// The Dark child gets the negated offset, which cancels the tooltip's move and leaves it
		// over the tooltip parent's origin at unit scale.
		var dark = tooltip.FindChild("Dark");
		dark.localPosition = new Vector3(-xPos, -yPos, 0f);
	}
	#endregion	
}
