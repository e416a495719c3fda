/// <summary>
/// Defines data holders that pair server indices with rows from the XMLSingleton tables: combo
/// skill entries, pets, character jobs, inventory items and stat gauges. PetItem copies its pet
/// row's base stats when constructed. CharJobData picks a job row from the dungeon state and
/// ownership, then reads its skills from that row. GuageData refreshes its gauge row whenever its
/// count changes. The skill lookups return -1 when no row is available or when the type is not
/// passive, skill 1 or skill 2.
/// </summary>
public class SkillStruct {
	public byte Strengthen;
}

public class ComboSkillItemData {
	public int Index;
	public byte Strengthen;
	public ComboSkillUnlockType unlockType;

	private SkillComboData _data;
	/// <summary>
	/// While no row is cached, each read retries a lookup by skill ID using Index, and the first
	/// non-null result is kept.
	/// </summary>
	public SkillComboData data  {
		get {
			if (_data == null) {
				_data = Singleton<XMLSingleton>.Instance.FindSkillComboDataBySkillID(Index);
			}
			return _data;
		}
		set {
			_data = value;
		}
	}
}

public class PetItem : CreatureData
{
	public PetData petData;
	public float StrengthenPoint;

	public PetItem() { }

	/// <summary>
	/// A row must exist for xmlIndex, because the stat copies below dereference petData. A new pet
	/// starts at level 1 with no exp, strengthen or skills.
	/// </summary>
	public PetItem(int dataIndex, int xmlIndex)
	{
		this.DBIndex = dataIndex;
		this.TableIndex = xmlIndex;
		petData = Singleton<XMLSingleton>.Instance.FindPetList(xmlIndex); 
		Strengthen = 0;
		EXP = 0;
		Level = 1;
		StrengthenPoint = 0f;
		SkillDic.Clear();

		minATK = petData.Cre_Attack;
		maxATK = petData.Cre_MAttack;
		DEF = petData.Cre_Deffence;
		HP = petData.Cre_Hp;
		MP = petData.Cre_Mp;
		ACC = petData.Cre_Hit;
		AGI = petData.Cre_Dod;
		CRI = petData.Cre_Critical;
	}

	public override int GetSkillIndex(WORLD_DEFINE.SKILL_TYPE skillType) {
		if(petData == null)
			return -1;

		if(skillType.Equals(WORLD_DEFINE.SKILL_TYPE.PASSIVE))
			return petData.Cre_PassSkill;
		else if(skillType.Equals(WORLD_DEFINE.SKILL_TYPE.SKILL1))
			return petData.Cre_Skill;
		else if (skillType.Equals(WORLD_DEFINE.SKILL_TYPE.SKILL2))
			return petData.Cre_Skill2;

		return -1;
	}
}

public class CharJobData : CreatureData
{
	private int m_jobIndex;
	public int JobIndex { get { return m_jobIndex; } set { m_jobIndex = value; } }
	public int MaxLevel;
	public bool isHaved;
	private JobData curJobData = null;

	public void Init(int jobIndex)
	{
		isHaved = false;
		JobIndex = jobIndex;
	}

	public void SetTableIndex()
	{
		// For example, JobIndex 2 at Grade 3 gives 1*10+4 = 14.
		TableIndex = (JobIndex - 1) * 10 + (Grade + 1);
	}

	/// <summary>
	/// Every call refreshes curJobData: grade 6 when DungeonIndex is 0 and D_GLOBAL is set, the
	/// owned grade when isHaved, and grade 0 otherwise.
	/// </summary>
	public JobData GetXmlData()
	{
		// This branch returns grade 6 data and also stores it in curJobData, so GetSkillIndex
		// reads the same row.
		if(Global.DungeonIndex == 0 && DungeonGlobal.D_GLOBAL)
		{
			curJobData = Singleton<XMLSingleton>.Instance.FindJobData(JobIndex, 6);
			return curJobData;
		}
		if(isHaved)
		{
			curJobData = Singleton<XMLSingleton>.Instance.FindJobData(JobIndex, Grade); 
		}
		else
		{
			curJobData = Singleton<XMLSingleton>.Instance.FindJobData(JobIndex, 0);
		}

		return curJobData;
	}

	public override int GetSkillIndex(WORLD_DEFINE.SKILL_TYPE type)
	{
		// Called for its side effect of refreshing curJobData before the skill fields are read.
		GetXmlData();
		if(curJobData == null)
			return -1;

		if(type.Equals(WORLD_DEFINE.SKILL_TYPE.PASSIVE))
			return curJobData.paSkill;
		else if(type.Equals(WORLD_DEFINE.SKILL_TYPE.SKILL1))
			return curJobData.acSkill1;
		else if (type.Equals(WORLD_DEFINE.SKILL_TYPE.SKILL2))
			return curJobData.acSkill2;

		return -1;
	}
}

[System.Serializable]
public class InvenData
{
	public int DataIndex;
	public int TableIndex;
	public int Amount;
	public WORLD_DEFINE.ITEM_EQUIP_POS ItemPos;
	public byte Strengthen;
	public float Percentage;

	public ItemData itemData;

	public InvenData() { }

	/// <summary>
	/// A new inventory entry starts unequipped with a percentage of 0; itemData is resolved from
	/// the table index at construction.
	/// </summary>
	public InvenData(int dataIndex, int xmlIndex, int amount = 1, byte strengthen = 0)
	{
		this.DataIndex = dataIndex;
		this.TableIndex = xmlIndex;
		this.Amount = amount;
		this.ItemPos = WORLD_DEFINE.ITEM_EQUIP_POS.NONE;
		this.Strengthen = strengthen;
		this.Percentage = 0f;

		this.itemData = Singleton<XMLSingleton>.Instance.FindItemList(xmlIndex);
	}
}

public class GuageData
{
	private int cnt;
	public StatGuageData data;

	public int GetCnt() {
		return cnt;
	}
	/// <summary>
	/// Setting or increasing the count always re-fetches the gauge row for the new count, so data
	/// stays in step with cnt.
	/// </summary>
	public void SetCnt(int value) {
		cnt = value;
		SetXMLData();
	}

	public void SetXMLData() {
		data = Singleton<XMLSingleton>.Instance.FindStatGuageDataByCnt(cnt);
	}

	public void Increase(int _amount) {
		cnt += _amount;
		SetXMLData();
	}

}
