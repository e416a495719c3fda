/*
 * Shows the skill-upgrade window for either a character job or a pet. Init fills the five
 * skill-stone icons and caches the three skill slots. UpdateSkillUI fills those slots from the
 * target's table data and writes how many of each stone the player owns. OpenWindow(isChar,
 * targetIndex) opens the base window and then refreshes. The parameterless UpdateSkillUI reuses
 * the target stored by the last call, so it must follow one of the others. A refresh stops with a
 * message when the stage gate fails, and does nothing when UpdateDeckModel.EquipObjType is empty.
 */
using UnityEngine;

public class EventSkillStrengthen : WindowBase
{
	/// <summary>
	/// Compared against LastClearDunIndex. At 0 the gate only blocks a negative value. The same
	/// value is the world-map index whose name appears in the locked message.
	/// </summary>
	public static readonly short LIMIT_STAGE_SKILL_UPGRADE = 0;
	
	/// <summary>
	/// Filled in Init in the order passive, skill 1, skill 2. UpdateSkillUI indexes it 0 to 2, so
	/// Init must run first.
	/// </summary>
	private SkillSlot[] m_skillSlots;
	public SkillResetMsgBox m_skillResetMsgBox;
	
	/// <summary>
	/// Target of the last UpdateSkillUI call. It is a JobClass value when m_isChar is true,
	/// otherwise a pet data index.
	/// </summary>
	private bool m_isChar;
	public int m_targetIndex;
	
	public override void Init(string layerName = "Window", string titleName = "", bool showBackground = false, bool showModel = false, bool beforeUI = true)
	{
		base.Init(layerName,titleName,showBackground,showModel,beforeUI);
		
		// 스킬석 아이콘
		SetSkillStoneIcon(m_transform.FindChild("HaveSkillStone/ATKStone/ItemInfo/Slot"), Define.Define.OffSkillStone);
		SetSkillStoneIcon(m_transform.FindChild("HaveSkillStone/DEFStone/ItemInfo/Slot"), Define.Define.DefSkillStone);
		SetSkillStoneIcon(m_transform.FindChild("HaveSkillStone/RECStone/ItemInfo/Slot"), Define.Define.RecSkillStone);
		SetSkillStoneIcon(m_transform.FindChild("HaveSkillStone/TIGStone/ItemInfo/Slot"), Define.Define.TigSkillStone);
		SetSkillStoneIcon(m_transform.FindChild("HaveSkillStone/WEAStone/ItemInfo/Slot"), Define.Define.WeaSkillStone);
		
		// 스킬 슬롯
		m_skillSlots = new SkillSlot[3];
		m_skillSlots[0] = m_transform.FindChild("HaveSkillList/INFO_SK1").GetComponent<SkillSlot>();
		m_skillSlots[1] = m_transform.FindChild("HaveSkillList/INFO_SK2").GetComponent<SkillSlot>();
		m_skillSlots[2] = m_transform.FindChild("HaveSkillList/INFO_SK3").GetComponent<SkillSlot>();
		
		// 스킬 강화하기 UI
		m_skillResetMsgBox.Init(Define.Define.layer_WINDOW, string.Empty, true, false, true);
	}
	
	/// <summary>
	/// Looks up the item table entry for the stone index and shows it in the slot's EventSlot with
	/// the count label hidden. The Value labels written in UpdateSkillUI carry the owned amounts
	/// instead.
	/// </summary>
	private void SetSkillStoneIcon(Transform path, int SkillStoneIndex)
	{
		ItemData itemData = Singleton<XMLSingleton>.Instance.FindItemList(SkillStoneIndex);
		path.GetComponent<EventSlot>().setSlotData(itemData,1,0,0.4f,false);
		path.GetComponent<EventSlot>().SetActiveCountLabel(false);
	}
	
	public void OpenWindow(bool isChar, int targetIndex)
	{
		OpenWindow();
		UpdateSkillUI(isChar, targetIndex);
	}
	
	public void UpdateSkillUI()
	{
		UpdateSkillUI(m_isChar, m_targetIndex);
	}
	
	public void UpdateSkillUI(bool isChar, int targetIndex)
	{
		// Stored before the gate check, so a later parameterless refresh retries the same target
		// even when this call returned early.
		m_isChar = isChar;
		m_targetIndex = targetIndex;
		
		// 열리지 않았을 경우
		if(Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex < LIMIT_STAGE_SKILL_UPGRADE)
		{
			// The code.291 text receives the name of the world-map entry at the limit index as its
			// first argument.
			string msg = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("code.291"),
			                             Singleton<XMLSingleton>.Instance.FindWorldMapData(LIMIT_STAGE_SKILL_UPGRADE).MLT_Name);
			MsgBox.show(msg);
			return;
		}
		
		// 영웅, 마수 선택후 스킬셋 버튼 눌렀을때만 정보를 보여준다
		if( UpdateDeckModel.EquipObjType != string.Empty)
		{
			// Hides the deck model while the skill info is shown.
			Singleton<ModelGroup>.Instance.Model_Deck.SetActive(false);
			
			m_skillSlots[0].Init();
			m_skillSlots[1].Init();
			m_skillSlots[2].Init();
			
			// 캐릭터인 경우
			if(m_isChar)
			{
				// targetIndex is cast straight to a JobClass here, while the pet branch treats the
				// stored index as a pet data index.
				CharJobData charData = Singleton<WorldData>.Instance.m_playerData.m_charData.GetJobData((Define.JobClass)targetIndex);
				JobData jobData = charData.GetXmlData();
				
				// SK1 패시브
				if(jobData.paSkill != 0)
				{
					Singleton<XMLSingleton>.Instance.FindSkillList(jobData.paSkill);
					m_skillSlots[0].UpdateCharacterSkillSlot(charData, WORLD_DEFINE.SKILL_TYPE.PASSIVE);
				}
				else
				{
					NGUITools.SetActive(m_skillSlots[0].gameObject, false);
				}
				
				// SK2 1번
				if(jobData.acSkill1 != 0)
				{
					Singleton<XMLSingleton>.Instance.FindSkillList(jobData.acSkill1);
					m_skillSlots[1].UpdateCharacterSkillSlot(charData, WORLD_DEFINE.SKILL_TYPE.SKILL1);
				}
				else
				{
					NGUITools.SetActive(m_skillSlots[1].gameObject, false);
				}
				
				// SK3 2번
				if(jobData.acSkill2 != 0)
				{
					Singleton<XMLSingleton>.Instance.FindSkillList(jobData.acSkill2);
					m_skillSlots[2].UpdateCharacterSkillSlot(charData, WORLD_DEFINE.SKILL_TYPE.SKILL2);
				}
				else
				{
					NGUITools.SetActive(m_skillSlots[2].gameObject, false);
				}
			}
			// 마수인 경우
			else
			{
				// Finds the owned pet by data index, then its table row by TableIndex to read the
				// skill ids.
				PetItem petData = Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(m_targetIndex);
				PetData peXMLData = Singleton<XMLSingleton>.Instance.FindPetList(petData.TableIndex);
				
				// SK1 패시브
				if(peXMLData.Cre_PassSkill != 0)
				{
					Singleton<XMLSingleton>.Instance.FindSkillList(peXMLData.Cre_PassSkill);
					m_skillSlots[0].UpdatePetSkillSlot(petData, WORLD_DEFINE.SKILL_TYPE.PASSIVE);
				}
				else
				{
					NGUITools.SetActive(m_skillSlots[0].gameObject, false);
				}
				
				// SK2 1번
				if(peXMLData.Cre_Skill != 0)
				{
					Singleton<XMLSingleton>.Instance.FindSkillList(peXMLData.Cre_Skill);
					m_skillSlots[1].UpdatePetSkillSlot(petData, WORLD_DEFINE.SKILL_TYPE.SKILL1);
				}
				else
				{
					NGUITools.SetActive(m_skillSlots[1].gameObject, false);
				}
				
				// SK3 2번
				if(peXMLData.Cre_Skill2 != 0)
				{
					Singleton<XMLSingleton>.Instance.FindSkillList(peXMLData.Cre_Skill2);
					m_skillSlots[2].UpdatePetSkillSlot(petData, WORLD_DEFINE.SKILL_TYPE.SKILL2);
				}
				else
				{
					NGUITools.SetActive(m_skillSlots[2].gameObject, false);
				}
			}
			
			// 스킬석 기본값
			m_transform.FindChild("HaveSkillStone/ATKStone/Value").GetComponent<UILabel>().text = "0";
			m_transform.FindChild("HaveSkillStone/DEFStone/Value").GetComponent<UILabel>().text = "0";
			m_transform.FindChild("HaveSkillStone/RECStone/Value").GetComponent<UILabel>().text = "0";
			m_transform.FindChild("HaveSkillStone/TIGStone/Value").GetComponent<UILabel>().text = "0";
			m_transform.FindChild("HaveSkillStone/WEAStone/Value").GetComponent<UILabel>().text = "0";
				
			// 보유중인 
			System.Collections.Generic.List<InvenData> ItemList = Singleton<WorldData>.Instance.m_playerData.GetItemList();
			// Each inventory entry whose table index matches a stone overwrites that stone's
			// label. If two entries share an index, the later entry's amount is shown.
			for(int i = 0; i < ItemList.Count; i++)
			{
				InvenData item_temp = ItemList[i];
				if(item_temp.TableIndex == Define.Define.OffSkillStone)
				{
					m_transform.FindChild("HaveSkillStone/ATKStone/Value").GetComponent<UILabel>().text = string.Format ("{0}", item_temp.Amount);
				}
				else if(item_temp.TableIndex == Define.Define.DefSkillStone)
				{
					m_transform.FindChild("HaveSkillStone/DEFStone/Value").GetComponent<UILabel>().text = string.Format ("{0}", item_temp.Amount);
				}
				else if(item_temp.TableIndex == Define.Define.TigSkillStone)
				{
					m_transform.FindChild("HaveSkillStone/TIGStone/Value").GetComponent<UILabel>().text = string.Format ("{0}", item_temp.Amount);
				}
				else if(item_temp.TableIndex == Define.Define.RecSkillStone)
				{
					m_transform.FindChild("HaveSkillStone/RECStone/Value").GetComponent<UILabel>().text = string.Format ("{0}", item_temp.Amount);
				}
				else if(item_temp.TableIndex == Define.Define.WeaSkillStone)
				{
					m_transform.FindChild("HaveSkillStone/WEAStone/Value").GetComponent<UILabel>().text = string.Format ("{0}", item_temp.Amount);
				}					
			}
		}
	}
	
	public int getNeedMoney()
	{
		int nummoney = 0;
		// Reads the cost back from the first slot's NeedMoneyValue label text. int.Parse throws a
		// FormatException if that text is not a plain integer, such as a value with separators.
		nummoney = int.Parse(m_transform.FindChild("HaveSkillList/INFO_SK1/G_NeedMoney/NeedMoneyValue").GetComponent<UILabel>().text);
		
		return nummoney;
	}
}
