/*
 * Holds the signed-in player's profile: currencies, keys, potions, timers, counters and daily or
 * weekly package state, each behind a read-write property. It also owns the character, deck, item
 * inventory, pet inventory, stat gauge, pet collection and combo skill containers, and forwards
 * common inventory and pet calls to them. Init creates and initialises those containers and seeds
 * the free merchant table. It must run before any forwarding method, since the containers are null
 * until then. The skill-reset checks sum the strengthen levels of a creature's three skills.
 */
using System.Collections.Generic;
using GameUtils;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerData
{
    private string m_nickName;

    /// <summary>
    /// Stored as the anti-cheat library's ObscuredInt; the level properties convert implicitly to
    /// and from int.
    /// </summary>
    private ObscuredInt m_villageLevel;
    private ObscuredInt m_lastVillageLevel;

    private int m_exp;
    private int m_gold;
    private int m_diamond;
    private int m_feather;
    private int m_energy;
    /// <summary>
    /// Public, and also exposed by NextEnergyCheckTime, so the field and the property write the
    /// same storage.
    /// </summary>
    public float m_nextEnergyCheckTime;

    /// <summary>
    /// Public as well as behind GroupKey; the same holds for the group key check time below.
    /// </summary>
    public int m_groupKey;
    public float m_nextGroupKeyCheckTime;
    private Define.Association_TYPE m_groupType;
    private int m_groupPoint;

    private int m_battleKey;
    private int m_battleMaxKey;
    private int m_battlePoint;
    private int m_battleCoin;

    private int m_nowDunIndex;
    private int m_lastClearDunIndex;
    private bool m_openSecret;
    private int m_dailyDungeon;

    /// <summary>
    /// The rest mode fields are public and also reachable through RestMode, RestPoint and RestTime.
    /// </summary>
    public bool m_isRestMode;
    public int m_restPoint;
    public int m_restTime;
    private int m_heart;
    private int m_expPotion;
    private int m_goldPotion;
    private int m_speedPotion;
    private int m_goldBoxCount;
    private float m_nextGoldBoxTime;

    private int m_presentCnt;
    private int m_deathCnt;
    private bool m_deathAccept;

    /// <summary>
    /// Maps an item index to a flag; Init seeds five indices with false and SetFreeMerchant may add
    /// more.
    /// </summary>
    private Dictionary<int, bool> m_freeMerchantList;

    /// <summary>
    /// These check times are public fields with matching properties over the same storage.
    /// </summary>
    public float m_nextCreatureCheckTime;
    public float m_nextItemCheckTime;
    public float m_nextExpItemCheckTime;
    public float m_nextGoldItemCheckTime;
    public float m_nextSpeedItemCheckTime;

    private bool m_pocketMoneyAccept;
    private float m_nextPocketMoneyTime;

    private int m_recommendFriendCount;

    private int m_dailycashPackageIndex;
    private int m_dailycashRemainCount;
    private bool m_dailycashPackageAccept;
    private float m_nextDailycashOpenTime;
    private int m_removeDailycashPackageDays;

    private int m_thisWeekPackageIndex;
    private int m_nextWeekPackageIndex;
    private float m_nextWeekPackageRemainTime;

    /// <summary>
    /// Sub-containers, null until Init creates them.
    /// </summary>
    public CharacterData m_charData;
    public DeckData m_deckData;
    public ItemInvenData m_itemInvenData;
    public PetInvenData m_petInvenData;
    public AddStatGuageData m_addStatGuageData;
    public PetCollectData m_petCollectData;
    public ComboSkillData m_comboSkillData;

    public string NickName
    {
        get { return m_nickName; }
        set { m_nickName = value; }
    }

    public int VillageLevel
    {
        get { return m_villageLevel; }
        set { m_villageLevel = value; }
    }

    public int LastVillageLevel 
    {
        get { return m_lastVillageLevel; }
        set { m_lastVillageLevel = value; }
    }

    public int Exp
    {
        get { return m_exp; }
        set { m_exp = value; }
    }

    public int Gold
    {
        get { return m_gold; }
        set { m_gold = value; }
    }

    public int Diamond
    {
        get { return m_diamond; }
        set { m_diamond = value; }
    }

    public int Feather
    {
        get { return m_feather; }
        set { m_feather = value; }
    }

    public int Energy
    {
        get { return m_energy; }
        set { m_energy = value; }
    }

    public int MaxEnergy
    {
        // Uses integer division: village level 10 gives 10 / 3 = 3, plus 20 is 23, and levels 9 to
        // 11 all give 23.
        get { return VillageLevel / 3 + 20; }
    }

    public float NextEnergyCheckTime
    {
        get { return m_nextEnergyCheckTime; }
        set { m_nextEnergyCheckTime = value; }
    }

    public int GroupKey
    {
        get { return m_groupKey; }
        set { m_groupKey = value; }
    }

    public float NextGroupKeyCheckTime
    {
        get { return m_nextGroupKeyCheckTime; }
        set { m_nextGroupKeyCheckTime = value; }
    }

    public Define.Association_TYPE GroupType
    {
        get { return m_groupType; }
        set { m_groupType = value; }
    }

    public int GroupPoint
    {
        get { return m_groupPoint; }
        set { m_groupPoint = value; }
    }

    public int BattleKey
    {
        get { return m_battleKey; }
        set { m_battleKey = value; }
    }

    public int BattleMaxKey
    {
        get { return m_battleMaxKey; }
        set { m_battleMaxKey = value; }
    }

    public int BattlePoint
    {
        get { return m_battlePoint; }
        set { m_battlePoint = value; }
    }

    public int BattleCoin
    {
        get { return m_battleCoin; }
        set { m_battleCoin = value; }
    }

    public int NowDunIndex
    {
        get { return m_nowDunIndex; }
        set { m_nowDunIndex = value; }
    }

    public int LastClearDunIndex
    {
        get { return m_lastClearDunIndex; }
        set { m_lastClearDunIndex = value; }
    }

    public bool OpenSecret
    {
        get { return m_openSecret; }
        set { m_openSecret = value; }
    }

    public int DailyDungeon
    {
        get { return m_dailyDungeon; }
        set { m_dailyDungeon = value; }
    }

    public bool RestMode
    {
        get { return m_isRestMode; }
        set { m_isRestMode = value; }
    }

    public int RestPoint
    {
        get { return m_restPoint; }
        set { m_restPoint = value; }
    }

    public int RestTime
    {
        get { return m_restTime; }
        set { m_restTime = value; }
    }

    public int Heart
    {
        get { return m_heart; }
        set { m_heart = value; }
    }

    public int ExpPotion
    {
        get { return m_expPotion; }
        set { m_expPotion = value; }
    }

    public int GoldPotion
    {
        get { return m_goldPotion; }
        set { m_goldPotion = value; }
    }

    public int SpeedPotion
    {
        get { return m_speedPotion; }
        set { m_speedPotion = value; }
    }

    public int GoldBoxCount
    {
        get { return m_goldBoxCount; }
        set { m_goldBoxCount = value; }
    }

    public float NextGoldBoxTime
    {
        get { return m_nextGoldBoxTime; }
        set { m_nextGoldBoxTime = value; }
    }

    public int PresentCnt
    {
        get { return m_presentCnt; }
        set { m_presentCnt = value; }
    }

    public int DeathCnt
    {
        get { return m_deathCnt; }
        set { m_deathCnt = value;  }
    }

    public bool DeathAccept
    {
        get { return m_deathAccept; }
        set { m_deathAccept = value;  }
    }

    public float NextCreatureCheckTime
    {
        get { return m_nextCreatureCheckTime; }
        set { m_nextCreatureCheckTime = value; }
    }

    public float NextItemCheckTime 
    {
        get { return m_nextItemCheckTime; }
        set { m_nextItemCheckTime = value; }
    }

    public float NextExpItemCheckTime
    {
        get { return m_nextExpItemCheckTime; }
        set { m_nextExpItemCheckTime = value; }
    }

    public float NextGoldItemCheckTime
    {
        get { return m_nextGoldItemCheckTime; }
        set { m_nextGoldItemCheckTime = value; }
    }

    public float NextSpeedItemCheckTime
    {
        get { return m_nextSpeedItemCheckTime; }
        set { m_nextSpeedItemCheckTime = value; }
    }

    public bool PocketMoneyAccept
    {
        get { return m_pocketMoneyAccept; }
        set { m_pocketMoneyAccept = value; }
    }

    public float NextPocketMoneyTime
    {
        get { return m_nextPocketMoneyTime; }
        set { m_nextPocketMoneyTime = value; }
    }

    public int RecommendFriendCount
    {
        get { return m_recommendFriendCount; }
        set { m_recommendFriendCount = value; }
    }

    public int DailycashPackageIndex
    {
        get { return m_dailycashPackageIndex; }
        set { m_dailycashPackageIndex = value; }
    }

    public int DailycashRemainCount
    {
        get { return m_dailycashRemainCount; }
        set { m_dailycashRemainCount = value; }
    }

    public bool DailycashPackageAccept
    {
        get { return m_dailycashPackageAccept; }
        set { m_dailycashPackageAccept = value; }
    }

    public float NextDailycashOpenTime
    {
        get { return m_nextDailycashOpenTime; }
        set { m_nextDailycashOpenTime = value; }
    }

    public int RemoveDailycashPackageDays
    {
        get { return m_removeDailycashPackageDays; }
        set { m_removeDailycashPackageDays = value; }
    }

    public int ThisWeekPackageIndex
    {
        get { return m_thisWeekPackageIndex; }
        set { m_thisWeekPackageIndex = value; }
    }

    public int NextWeekPackageIndex
    {
        get { return m_nextWeekPackageIndex; }
        set { m_nextWeekPackageIndex = value; }
    }

    public float NextWeekPackageRemainTime
    {
        get { return m_nextWeekPackageRemainTime; }
        set { m_nextWeekPackageRemainTime = value; }
    }

    public void Init()
    {
        // Starts as an empty string rather than null.
        NickName = string.Empty;

        // All containers are constructed before any Init call; each needs its own Init before use,
        // which the block below provides.
        m_charData = new CharacterData();
        m_deckData = new DeckData();
        m_itemInvenData = new ItemInvenData();
        m_petInvenData = new PetInvenData();
        m_addStatGuageData = new AddStatGuageData();
        m_petCollectData = new PetCollectData();
        m_comboSkillData = new ComboSkillData();

        m_freeMerchantList = new Dictionary<int, bool>();
        // The seeded indices start with their flag false.
        m_freeMerchantList.Add(9000, false);
        m_freeMerchantList.Add(9101, false);
        m_freeMerchantList.Add(6001, false);
        m_freeMerchantList.Add(6101, false);
        m_freeMerchantList.Add(6201, false);

        m_charData.Init();
        m_deckData.Init();
        m_itemInvenData.Init();
        m_petInvenData.Init();
        m_addStatGuageData.Init();
        m_petCollectData.Init();
        m_comboSkillData.Init();
    }

    public bool AboveVillageLevel(int level)
    {
        // Inclusive, so an equal level counts.
        return VillageLevel >= level;
    }

    /// <summary>
    /// This and the inventory methods below pass straight through to m_itemInvenData and return its
    /// result unchanged.
    /// </summary>
    public List<InvenData> GetItemList()
    {
        return m_itemInvenData.GetItemList();
    }

    public bool FindExistItem(int idx) 
    {
        return m_itemInvenData.FindExistItem(idx);
    }

    public InvenData GetInvenItemByDataIndex(int itemDataIndex) 
    {
        return m_itemInvenData.GetInvenItemByDataIndex(itemDataIndex);
    }

    public InvenData GetInvenItemByXmlIndex(int itemIndex)
    {
        return m_itemInvenData.GetInvenItemByXmlIndex(itemIndex);
    }

    public int GetInvenItemCount()
    {
        return m_itemInvenData.GetInvenItemCount();
    }

    public void SetSoulStoneCount(int jobIndex, int count)
    {
        // Only updates a soul stone entry the inventory already holds.
        m_itemInvenData.SetSoulStoneCount(jobIndex, count);
    }

    public void SetSoulStoneCount(Define.JobClass jobClass, int count)
    {
        m_itemInvenData.SetSoulStoneCount(jobClass, count);
    }

    public int GetSoulStoneCount(int jobIndex)
    {
        // Reads zero when no soul stone for that job is held.
        return m_itemInvenData.GetSoulStoneCount(jobIndex);
    }

    public int GetSoulStoneCount(Define.JobClass jobClass)
    {
        return m_itemInvenData.GetSoulStoneCount(jobClass);
    }

    public void AddInvenItem(int DataIndex, int ItemIndex, int Amount = 1)
    {
        // The validation and stacking rules of ItemInvenData.AddInvenItem apply.
        m_itemInvenData.AddInvenItem(DataIndex, ItemIndex, Amount);
    }

    public void SetRemoveItem(int DataIndex, int RemoveCount = 1)
    {
        // The remaining amount returned by ItemInvenData.SetRemoveItem is dropped here.
        m_itemInvenData.SetRemoveItem(DataIndex, RemoveCount);
    }

    public List<PetItem> GetPetList()
    {
        // Returns the live list held by PetInvenData.
        return m_petInvenData.GetPetList();
    }

    public PetItem GetPetByDataIndex(int petDataIndex)
    {
        return m_petInvenData.GetPetByDataIndex(petDataIndex);
    }

    public int GetPetCount()
    {
        return m_petInvenData.GetPetCount();
    }

    public void RemovePetItem(int idx)
    {
        m_petInvenData.RemovePetItem(idx);
    }

    public bool GetFreeMerchant(int itemIndex)
    {
        // Unknown indices read as false.
        if (m_freeMerchantList.ContainsKey(itemIndex))
            return m_freeMerchantList[itemIndex];

        return false;
    }

    public void SetFreeMerchant(int itemIndex, bool b)
    {
        // Updates a known index or adds a new one.
        if (m_freeMerchantList.ContainsKey(itemIndex))
            m_freeMerchantList[itemIndex] = b;
        else
            m_freeMerchantList.Add(itemIndex, b);
    }

    /// <summary>
    /// True as soon as any flag is true; false for an empty or all-false table.
    /// </summary>
    public bool HaveFreeMerchant()
    {
        var iter = m_freeMerchantList.GetEnumerator();
        while (iter.MoveNext())
        {
            if (iter.Current.Value)
                return true;
        }

        return false;
    }

    public bool CheckPetSkillReset(int petDataIdx)
    {
        // A missing pet is logged and reported as false.
        CreatureData cData = GetPetByDataIndex(petDataIdx);
        if (cData == null)
        {
            Debug.Log("CheckPetSkillReset error : petDataIdx is null : " + petDataIdx);
            return false;
        }

        // The pet is looked up again here and passed to CheckSkillReset.
        return CheckSkillReset(GetPetByDataIndex(petDataIdx));
    }

    public bool CheckCharSkillReset(Define.JobClass jobClass)
    {
        // Passes the job data for jobClass to the same check used for pets.
        return CheckSkillReset(m_charData.GetJobData(jobClass));
    }

    /// <summary>
    /// Returns true only when SKILL1, SKILL2 and PASSIVE all have strengthen 0; e.g. levels 0, 0, 0
    /// give true, while 1, 0, 0 sum to 1 and give false.
    /// </summary>
    private bool CheckSkillReset(CreatureData data)
    {
        int totalSkillLevel = 0;

        totalSkillLevel += data.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1).Strengthen;
        totalSkillLevel += data.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2).Strengthen;
        totalSkillLevel += data.GetSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE).Strengthen;

        if (totalSkillLevel > 0)
            return false;

        return true;
    }
}
