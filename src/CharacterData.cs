using System.Collections.Generic;
using SimpleJSON;
using Define;

/// <summary>
/// The player's hero: one CharJobData per job class, which of them is played now, and where the
/// hero stands in the current deck.
/// </summary>
public class CharacterData
{
	private Dictionary<JobClass, CharJobData> m_jobDataList;

	public JobClass ACTIVEJOBINDEX;

	/// <summary>
	/// Deck position (1 to 4) of the hero in the current deck.
	/// </summary>
	public int DECKPOS;

	/// <summary>
	/// One entry per job class, none of them owned yet.
	/// </summary>
	public void Init()
	{
		m_jobDataList = new Dictionary<JobClass, CharJobData>();
		for (JobClass job = JobClass.Warr; job <= JobClass.Priest; job++)
		{
			CharJobData jobData = new CharJobData();
			jobData.Init((int)job);
			m_jobDataList.Add(job, jobData);
		}
		ACTIVEJOBINDEX = JobClass.None;
		DECKPOS = 0;
	}

	public Dictionary<JobClass, CharJobData> GetJobDataList()
	{
		return m_jobDataList;
	}

	/// <summary>
	/// Null for a value that is no job class.
	/// </summary>
	public CharJobData GetJobData(JobClass job)
	{
		CharJobData jobData;
		m_jobDataList.TryGetValue(job, out jobData);
		return jobData;
	}

	public CharJobData GetJobData(int jobIndex)
	{
		return GetJobData((JobClass)jobIndex);
	}

	public CharJobData GetCurJobData()
	{
		return GetJobData(ACTIVEJOBINDEX);
	}

	public void SetCurChar(JobClass job)
	{
		ACTIVEJOBINDEX = job;
	}

	public int GetHaveJobCount()
	{
		int count = 0;
		foreach (CharJobData jobData in m_jobDataList.Values)
		{
			if (jobData.isHaved)
				count++;
		}
		return count;
	}

	/// <summary>
	/// A deck answer put the hero at posNum of deck deckNum; only the current deck moves DECKPOS.
	/// </summary>
	public void SetCurCharData(int deckNum, JSONNode node, byte posNum)
	{
		if (deckNum == Singleton<WorldData>.Instance.m_playerData.m_deckData.CurDeckNum)
			DECKPOS = posNum;
	}

	/// <summary>
	/// Fills the owned jobs from the job list answer, one entry per owned job with the same fields
	/// as the login's current job.
	/// </summary>
	public void SetJobData(ResponseData r)
	{
		if (!r.isOK || r.responseCode != 100)
			return;

		for (int i = 0; i < r.node.Count; i++)
		{
			JSONNode job = r.node[i];
			CharJobData jobData = GetJobData(job["Job_voc"].AsInt);
			if (jobData == null)
				continue;

			jobData.Grade = job["Job_value"].AsInt;
			jobData.Level = job["JobLevel"].AsShort;
			jobData.MaxLevel = job["JobMaxLevel"].AsShort;
			jobData.EXP = job["JobExp"].AsInt;
			jobData.Strengthen = job["JobStrengthen"].AsByte;

			jobData.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON, job["slot_weapon1"].AsInt);
			jobData.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR, job["slot_armor1"].AsInt);
			jobData.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM, job["slot_ability1"].AsInt);

			jobData.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1).Strengthen = job["skill1_strengthen"].AsByte;
			jobData.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2).Strengthen = job["skill2_strengthen"].AsByte;
			jobData.GetSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE).Strengthen = job["passive_strengthen"].AsByte;

			jobData.isHaved = true;
			jobData.SetTableIndex();
		}
	}
}
