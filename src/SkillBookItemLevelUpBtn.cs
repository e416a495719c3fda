/*
 * Shows the level, costs and stone icon for one combo skill and passes level-up clicks to
 * ComboSkillBookManager. Init(int) stores the combo index and Init() recalculates from the
 * player's combo data. The manager calls Init() again after a server reply.
 */
using UnityEngine;
using SmartLocalization;

public class SkillBookItemLevelUpBtn : MonoBehaviour
{
	readonly static private int MAX_LEVEL = 5;

	private static readonly short LIMIT_LEVEL_SKILL_UP = 50;

	public GameObject Cover;  
	public UILabel lbLevel;
	public UILabel lbMoney;	
	public UILabel lbSkillStone;
	public UISprite spSkillStone;
	public GameObject info;
	public UILabel btnLabel;

	private int ComboIndex; 

	public int SkillIndex;
	public int level;
	public int money;
	public int stoneCount;
	public int stoneIdx = 0;

	private static ComboSkillData refComboSkillData;

	public ChildIndex skillSlot;

	public void Init( int idx )
	{
		ComboIndex = idx;

		Init();
	}

	public void Init()
	{
		if( refComboSkillData == null) refComboSkillData = Singleton<WorldData>.Instance.m_playerData.m_comboSkillData;

		// The cover stays up unless the village level check for 50 passes and the combo has a
		// record. When it is up, OnClickLevelUp does nothing.
		bool isUnlockType = Singleton<WorldData>.Instance.m_playerData.AboveVillageLevel( LIMIT_LEVEL_SKILL_UP );

		ComboSkillItemData tr = refComboSkillData.GetData( ComboIndex );

		Cover.SetActive(!(isUnlockType && tr != null));

		if( isUnlockType && tr!= null)
		{
			SkillData skData = Singleton<XMLSingleton>.Instance.FindSkillList( ComboIndex );
			// Cost is derived from the current strengthen value. The stone item comes from the
			// skill's capa.
			Formula.PayInfo temp = Formula.Pay_SkillUp( 7 , tr.Strengthen );
			int stone = GameUtils.Functions.GetSkillStoneIndex(skData.skillCapa);

			this.money = temp.Cnt_PayGold;
			this.stoneCount = temp.Cnt_PayRune;
			this.stoneIdx = stone;
			// SkillIndex comes from the record's sk_use, not from ComboIndex, and it is what the
			// server request sends.
			this.SkillIndex = tr.data.sk_use;
			this.level = tr.Strengthen;
		}

		draw();
	}

	public void draw()
	{
		this.lbLevel.text = "LV."+this.level;
		this.lbMoney.text = this.money+string.Empty;
		this.lbSkillStone.text = "X"+this.stoneCount; 

		ItemData itemData = XMLSingleton.Instance.FindItemList( stoneIdx );

		string iconName = string.Empty;
		if( itemData != null ){
			iconName = itemData.icon;
		}

		this.spSkillStone.spriteName = iconName;

		// Keeps the slot's strengthen display in step with the level label.
		skillSlot.strengthen=(byte)level;

		// At level 5 the cost info is hidden and the button reads MAX.
		if( this.level == MAX_LEVEL )
		{
			this.info.SetActive(false);
			this.btnLabel.text = "MAX";
		}
		else
		{
			this.info.SetActive(true);
			this.btnLabel.text = LanguageManager.Instance.GetTextValue("code.485");
		}
		
	}

	public void OnClickLevelUp()
	{
		if( Cover.activeInHierarchy ) return;

		if( this.level != MAX_LEVEL )
		{
			ComboSkillBookManager.Instance.SkillLevelUp( this );
		}
	}

}
