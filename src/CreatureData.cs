using System.Collections.Generic;

/// <summary>
/// Data of one owned creature, hero job or PVP entry: ids, level, grade and upgrade, base stats,
/// its skills' upgrades and the inventory ids of the items it wears.
/// </summary>
[System.Serializable]
public class CreatureData
{
	public int DBIndex;
	public int TableIndex;
	public int Level;
	public int Grade;
	public int EXP;
	public byte Strengthen;

	public float minATK;
	public float maxATK;
	public float DEF;
	public float HP;
	public float MP;
	public float ACC;
	public float AGI;
	public float CRI;
	public float AttackSpeed;

	public Dictionary<WORLD_DEFINE.SKILL_TYPE, SkillStruct> SkillDic = new Dictionary<WORLD_DEFINE.SKILL_TYPE, SkillStruct>();

	Dictionary<WORLD_DEFINE.ITEM_EQUIP_TYPE, int> m_dicItemDBIndex = new Dictionary<WORLD_DEFINE.ITEM_EQUIP_TYPE, int>();

	/// <summary>
	/// A skill that was never set starts at upgrade 0, so callers can write its Strengthen at once.
	/// </summary>
	public SkillStruct GetSkill(WORLD_DEFINE.SKILL_TYPE in_type)
	{
		SkillStruct skill;
		if (SkillDic.TryGetValue(in_type, out skill) == false)
		{
			skill = new SkillStruct();
			SkillDic.Add(in_type, skill);
		}
		return skill;
	}

	public void AddSkill(WORLD_DEFINE.SKILL_TYPE in_type, SkillStruct in_skill)
	{
		SkillDic[in_type] = in_skill;
	}

	/// <summary>
	/// Skill table index of the given slot; -1 when the creature has none.
	/// </summary>
	public virtual int GetSkillIndex(WORLD_DEFINE.SKILL_TYPE in_type)
	{
		return -1;
	}

	public void AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE in_type, int in_dbIndex)
	{
		m_dicItemDBIndex[in_type] = in_dbIndex;
	}

	/// <summary>
	/// 0 when nothing is worn in the slot.
	/// </summary>
	public int GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE in_type)
	{
		int dbIndex;
		m_dicItemDBIndex.TryGetValue(in_type, out dbIndex);
		return dbIndex;
	}

	public void ClearItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE in_type)
	{
		m_dicItemDBIndex.Remove(in_type);
	}
}
