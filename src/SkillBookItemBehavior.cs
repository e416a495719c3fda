/*
 * One row of the skill book's scrolling list. setData maps a scroll index to a combo definition
 * and its unlock record, then shows either the revealed group with labels, icons, name and new
 * marker, or the unknown group. Both paths refresh the row's level-up button. Clicks and presses
 * are passed to the list populator with the row's data index.
 */
using UnityEngine;

public class SkillBookItemBehavior : InfiniteItemBehavior
{

	public GameObject GroupShow;
	public GameObject GroupUnknown;
	public UISprite spCover0;
	public UISprite spCover1;
	public UISprite spCover2;
	public UILabel lbSlot0;
	public UILabel lbSlot1;
	public UILabel lbSlot2;
	public UISprite spCombo;

	public UISprite spNew;

	public UILabel lbNumber;
	public SkillBookItemLevelUpBtn btn;

	protected SkillData tempSkData;

	public int idx;
	public int skillLv;

	/// <summary>
	/// Static, so it is fetched once and then shared by every row.
	/// </summary>
	private static ComboSkillData refComboSkillData;

	protected readonly string ICON_BACK_NAME = "IMG_SK_COMBO";

	public void setData( int scrollIndex )
	{
		if( refComboSkillData == null) refComboSkillData = Singleton<WorldData>.Instance.m_playerData.m_comboSkillData;

		// Row 0 looks up combo 1. idx stays scrollIndex+1 unless a definition is found, in which
		// case its sk_use replaces it.
		this.idx = scrollIndex+1;
		SkillComboData cData = Singleton<XMLSingleton>.Instance.FindSkillComboData( scrollIndex+1); 
		
		
		if( cData != null ){
			this.idx = cData.sk_use;
		}

		if( refComboSkillData.isUnlock( idx) )
		{ 
			ComboSkillItemData d = refComboSkillData.GetData(  idx );
			if( d == null )
			{
				Debug.Log("SkillBookItemBehavior error not found idx:"+idx);
				initUI(idx);
				return;
			}
			SkillComboData SK = d.data;
			setLabel( lbSlot0 , SK.group_1);
			setLabel( lbSlot1 , SK.group_2);
			setLabel( lbSlot2 , SK.group_3);
			
			setIcon( spCover0 , ICON_BACK_NAME );
			setIcon( spCover1 , ICON_BACK_NAME );
			setIcon( spCover2 , ICON_BACK_NAME );
			
			tempSkData = XMLSingleton.Instance.FindSkillList( SK.sk_use );
			
			if( btn != null ){
				btn.Init( idx );
			}

			spCombo.spriteName 		= tempSkData.icon;

			if( spNew != null)
			{
				// The new marker is shown only while the unlock type equals nowUnlock.
				spNew.gameObject.SetActive(d.unlockType.Equals(ComboSkillUnlockType.nowUnlock));
			}

			if( spCombo.GetComponent<ChildIndex>() ){
				spCombo.GetComponent<ChildIndex>().index = tempSkData.index;
				spCombo.GetComponent<ChildIndex>().strengthen = d.Strengthen;
			}
			
			
			if( this.lbNumber ){
				// The number uses the scroll position, not idx.
				this.lbNumber.text = "No. "+ (scrollIndex+1) +" "+ tempSkData.name;
			}
			
			GroupShow.SetActive(true);
			GroupUnknown.SetActive(false);
			
		}else{
			initUI( idx );
		}
	}
	
	public void setLabel( UILabel lb, int pattern )
	{

		if( lb != null )
		{
			// A pattern of 0 hides the label. Any other value is shown through Util.IntToChar.
			if( pattern == 0 ){
				lb.gameObject.SetActive(false);
			}else{
				lb.text = Util.IntToChar( pattern );
				if( lb.gameObject.activeSelf == false ) lb.gameObject.SetActive(true);
			}
		}
	}
	
	public void setIcon( UISprite sp ,string iconName )
	{

		if( sp != null ){ 	 

			if( string.IsNullOrEmpty(iconName) ){
				
				sp.gameObject.SetActive(false); 
				
			}else{
				
				sp.spriteName = iconName;
				if( sp.gameObject.activeSelf == false ) sp.gameObject.SetActive(true);
			}
		}
	}
	
	protected void initUI( int idx = 0)
	{
		GroupShow.SetActive(false);
		GroupUnknown.SetActive(true);

		// For example, idx 9003 shows "No. 4 ???".
		this.lbNumber.text = "No. "+ ( idx - 8999 )+" ???";
		
		if( btn != null ){
			btn.Init( idx );
		}
	}
	
	private void OnClick(){

		listPopulator.itemClicked( itemDataIndex );
	}
	private void OnPress( bool isDown ){
		
		listPopulator.itemIsPressed( itemDataIndex , isDown );
	}
}
