/*
 * Runs one pet companion in a dungeon fight. Start builds its table data, final stats, anchor
 * point and cooldowns, and Update then runs a per-frame state machine: the pet follows its anchor,
 * chases and strikes targets, and casts two active skills and one passive. An auto pass walks a
 * list of skill checks, from heals through damage skills, that ends in a normal attack.
 * UpdateTime, StartTime, SKILL, SKILLNUM and SKILLABLE gate how often the pet acts. Hits queued in
 * m_ATT_DAMAGE are drained in HitUpdate, and SendPlayer resolves the pet's own strikes and skills
 * against its target. Summoned pets take their level, anchor and cooldown objects from the
 * summoner rather than from the player's saved pet.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;
using Define;
using GameUtils;

/// <summary>
/// Overrides CreatureDun's stat, state, cooldown and effect hooks. The PT_ fields hold the final
/// stats that the getters near the end of the class return.
/// </summary>
public class PETCTR : CreatureDun
{
    // Number of Skill
    private const int COOL_SK_MAX = 2;

    private const int SOUND_NUM_SK1 = 5;
    private const int SOUND_NUM_SK2 = 6;

    private string Anistate;

    /// <summary>
    /// Cast and hit effects for the two normal attacks. Slot 1 of the get and set effect methods
    /// maps to SK03 and slot 2 to SK04. A null explosion is replaced at hit time by the dungeon's
    /// default hit effect.
    /// </summary>
    public GameObject SK03_CASTING;
    public GameObject SK04_CASTING;
    public GameObject SK03_EXPLOSION;
    public GameObject SK04_EXPLOSION;
    /// <summary>
    /// Point the pet returns to when it has no target. For normal pets it is a numbered child of
    /// the dungeon position root, and for summoned pets it is the summoner's summon point. It stays
    /// null when neither applies, which turns off the pre-start snapping in Update.
    /// </summary>
    private GameObject PETPOSITION;

    public StateUI PetStateUI;
    public Skill PetSkill;

    /// <summary>
    /// Death fade clock. DeadUpdate starts it with the death clip's length, and DeadState_ActiveOFF
    /// polls it.
    /// </summary>
    private StopwatchTimer FadeOutTimer;

    /// <summary>
    /// Queued skill code: 5 selects SK1, 6 selects SK2 and 0 means none. UseSkillNumber turns the
    /// code into the clip names "05" and "06", which match str_SK1_ANI and str_SK2_ANI.
    /// </summary>
    public int _SKILLNUM;   

    public int DINDEX;

    /// <summary>
    /// PT_ values are recomputed by StatChange from PetInfo and the ADD and Dec modifiers. PT_HP is
    /// the maximum HP, and NOW_HP is clamped to it each frame.
    /// </summary>
    public int PT_HP;
    public float PT_Critical;
    public int PT_MoveVelocity;
    public int PT_Attack;
    public int PT_MAttack;
    public float PT_Deffence;
    public float PT_Acc;
    public float PT_Agi;

    public int PT_AttRan;

    public int PT_Skill;
    public int PT_Skill2;

    public PET_STATE m_STATE;

    /// <summary>
    /// Per-instance stat sheet. InitStat rebuilds it and PassiveStat then adjusts it, while Info
    /// below keeps the table row looked up by object name.
    /// </summary>
    public PetData PetInfo;

    public PetData Info;

    public SkillData SK1;
    public SkillData SK2;    
    public SkillData Passive;

    /// <summary>
    /// Cooldown objects handed in through setCoolTime. get_CoolTime reads them only for pets that
    /// are not summoned.
    /// </summary>
    CoolTime SK1_Cooltime;
    CoolTime SK2_Cooltime;

    /// <summary>
    /// Used by summoned pets only. Slot 0 holds SK1's cooldown and slot 1 holds SK2's, and
    /// get_CoolTime indexes it by the skill type's integer value.
    /// </summary>
    CoolTime_simple[] m_arrCoolTime;

    private delegate void DelegateMakeEffect_attP(GameObject in_orgObj, Transform in_targetTran, Vector3 in_initPos, SKILL_OPTION in_nameNum, float in_effTime);
    private delegate void DelegateMakeEffect_attP_ref(GameObject in_orgObj, Transform in_targetTran, Vector3 in_initPos, SKILL_OPTION in_nameNum, float in_effTime, ref GameObject out_eff);
    /// <summary>
    /// Signature of the local hit-effect helper inside aniDamageCall, which takes the effect prefab
    /// and then the struck object.
    /// </summary>
    private delegate void DelegateMakeEffect_obj2(GameObject in_obj1, GameObject in_obj2);

    public int SKILLNUM
    {
        get
        {
            return _SKILLNUM;
        }
        set
        {
            _SKILLNUM = value;
        }
    }

    public PET_STATE STATE
    {
        get { return m_STATE; }
        set
        {
            // Only assigns when the value changes and has no other side effect, so state setters
            // can be called every frame.
            if (m_STATE != value)
            {
                m_STATE = value;
            }
        }
    }

    /// <summary>
    /// Only the exact keys "SK1" and "SK2" are stored, and any other name is ignored.
    /// </summary>
    public override void setCoolTime(string in_skName, CoolTime in_coolTime)
    {
        switch (in_skName)
        {
            case "SK1":
                SK1_Cooltime = in_coolTime;
                break;
            case "SK2":
                SK2_Cooltime = in_coolTime;
                break;
        }
    }

    /// <summary>
    /// Follow tolerance: how far the pet may be from its anchor before it is sent back. A live
    /// TestAssign instance overrides the built-in constant.
    /// </summary>
    private float f_flowDist
    {
        get
        {
            if (null == TestAssign.instance)
                return Define.CREATURE_CONST.PET_FOLLOW_DIST;
            return TestAssign.instance.TEMP_PET_FOLLOW_DIST;
        }
    }

    protected override void Start()
    {
        set_rendererVisi(true);
        base.Start();

        // A summoned pet gets its nav agent switched on here and its floating HP bar hidden.
        if (bIs_Summoned)
        {
            agent.enabled = true;
            set_UI_BAR_active(false);
        }

        TemptationStopDist = Define.Define.TEMPTATION_STOP_DIST_CONTROL;

        //팀원 hp UI 초기화
        init_myTeam_HP_bar();

        // Seeds the action timer. AttackUpdate acts once Time.time minus StartTime reaches
        // UpdateTime.
        StartTime = Time.time;
        initEX_POSITION();

        // Very high acceleration and turn rate make the agent reach full speed and face its path
        // almost at once.
        agent.acceleration = 500f;
        agent.angularSpeed = 400f;

        // Looked up by type name, so the result is null if no component named Skill is attached.
        PetSkill = this.transform.GetComponent("Skill") as Skill;

        // InitStat must run before Lving. InitStat builds PetInfo, and Lving runs PassiveStat and
        // StatChange on it, which produce the PT_HP and Max_MP values read a few lines below.
        InitStat();
        Lving();

        // If InitStat found no pet item, PetInfo is a fresh PetData, so these values are its
        // defaults.
        PT_MoveVelocity = PetInfo.Cre_MoveVelocity;
        set_attRan(PetInfo.Cre_AttRan);
        PT_Skill = PetInfo.Cre_Skill;
        PT_Skill2 = PetInfo.Cre_Skill2;

        agent.stoppingDistance = 1f;
        // Example: ADDMoveSpeed 1.2 with a table velocity of 5 gives an agent speed of 6.
        set_agentSpeed((ADDMoveSpeed) * PT_MoveVelocity);

        // The pet starts each dungeon at full HP and full MP.
        NOW_HP = PT_HP;
        NOW_MP = Max_MP;

        agent.gameObject.layer = 2;

        // This call may overwrite the Range collider radius with 250 or DUNGEON_FIND_RANGE, so the
        // radius must be read only after it.
        setPETPOSITION();
        RangeATTRadius = Range.GetComponent<SphereCollider>().radius;

        GameObject _obj = null;

        // The spawn effect is parented to the agent so it moves with the pet. Parenting happens
        // only when makeEffect reports success.
        if (makeEffect(ref _obj, DungeonGlobal.D_GLOBAL.CREATE_EFF, get_effPos(Define.EffPos.BOTTOM), agent.transform.rotation))
            _obj.transform.parent = agent.transform;

        FadeOutTimer = new StopwatchTimer();

        changeShader();

        // The int overload excludes the maximum, so the value is 0 to 100. AttackUpdate backs away
        // from the target when it is at most 70 for capacity-4 pets or at most 50 for others. A
        // roll of 60, for example, backs off only for capacity 4.
        Distance_Rate = UnityEngine.Random.Range(0, 101);

        // Needs SK1 and SK2 already loaded, because summoned pets create a cooldown only for the
        // slots that hold a skill.
        initCoolTime();

        saveSize();

        updateRot_Way();

        // Reads Info, so the table lookup in initSkillData must have succeeded before Start.
        Singleton<DungeonPlayLog>.Instance.addPets(POSITION, Info.Cre_Index);
    }

    public override void initSkillData()
    {
        // The pet's table row is found by its GameObject name. On a miss the method returns early
        // and every skill slot stays as it was.
        Info = Singleton<XMLSingleton>.Instance.FindPetName(agent.name);
        if (null == Info)
            return;

        // A skill id of 0 marks an empty slot. An id that the skill list cannot resolve also
        // leaves the slot unchanged.
        if (Info.Cre_PassSkill != 0)
        {
            SkillData psd = Singleton<XMLSingleton>.Instance.FindSkillList(Info.Cre_PassSkill);
            if (psd != null)
                Passive = psd.Clone() as SkillData;
        }

        if (Info.Cre_Skill != 0)
        {
            SkillData psd = Singleton<XMLSingleton>.Instance.FindSkillList(Info.Cre_Skill);
            if (psd != null)
            {
                // The slot keeps the Clone result rather than the table object, and updateSkill_LV
                // below works on that stored instance.
                SK1 = psd.Clone() as SkillData;

                // The coroutine receives whatever SK1_Cooltime refers to at this moment. Assigning
                // the field later through setCoolTime does not change what the coroutine holds.
                if (0 != SK1.skillHandle && !bIs_Summoned)
                    StartCoroutine(SkillHandler(SK1, Define.SKILL_TYPE.SK_1, SK1_Cooltime));
            }
        }
        if (Info.Cre_Skill2 != 0)
        {
            SkillData psd = Singleton<XMLSingleton>.Instance.FindSkillList(Info.Cre_Skill2);
            if (psd != null)
            {
                SK2 = psd.Clone() as SkillData;

                if (0 != SK2.skillHandle && !bIs_Summoned)
                    StartCoroutine(SkillHandler(SK2, Define.SKILL_TYPE.SK_2, SK2_Cooltime));
            }
        }

        // Runs for all three slots, including any left null above. The slots are passed by ref, so
        // the call can replace the stored SkillData.
        updateSkill_LV(ref SK1, Define.SKILL_TYPE.SK_1);
        updateSkill_LV(ref SK2, Define.SKILL_TYPE.SK_2);
        updateSkill_LV(ref Passive, Define.SKILL_TYPE.SK_P);
    }

    private void setPETPOSITION()
    {
        // The battle position is derived from the pet's data index and also keys the play log
        // entries.
        POSITION = DungeonGlobal.getPetItemKey_petIndex(DINDEX);

        // The anchor is a child named "1" to "4" under the dungeon's position root. A position
        // outside those four leaves PETPOSITION unset.
        if (!bIs_Summoned)
        {
            switch (POSITION)
            {
                case BATTLE_POSITION.FIRST:
                    PETPOSITION = DungeonGlobal.D_GLOBAL.POSITION.transform.FindChild("1").gameObject;
                    Range.GetComponent<SphereCollider>().radius = 250;
                    break;
                case BATTLE_POSITION.SECOND:
                    PETPOSITION = DungeonGlobal.D_GLOBAL.POSITION.transform.FindChild("2").gameObject;
                    Range.GetComponent<SphereCollider>().radius = 250;
                    break;
                case BATTLE_POSITION.THIRD:
                    PETPOSITION = DungeonGlobal.D_GLOBAL.POSITION.transform.FindChild("3").gameObject;
                    Range.GetComponent<SphereCollider>().radius = 250;
                    break;
                case BATTLE_POSITION.FOURTH:
                    PETPOSITION = DungeonGlobal.D_GLOBAL.POSITION.transform.FindChild("4").gameObject;
                    Range.GetComponent<SphereCollider>().radius = 250;
                    break;
            }

            // The 250 radius set above survives only in alliance war dungeons. Every other dungeon
            // type overwrites it with DUNGEON_FIND_RANGE.
            if (DungeonGlobal.m_gDunType != DungeonType.ALLIANCE_WAR)
                Range.GetComponent<SphereCollider>().radius = DUNGEON_FIND_RANGE;
        }
        else
        {
            // A summoned pet anchors to its summoner, and with no summoner the anchor stays null.
            if (null != Summoner)
                PETPOSITION = Summoner.getSummonPos();
        }
    }

    protected override void initAutoFunc()
    {
        // The list is rebuilt on each call, with entries running from healing to the normal
        // attack. Each entry returns true when it acted, and AttackNormal returns true in every
        // case.
        m_listAutoFunc = new List<DF_reVBool>();

        m_listAutoFunc.Add(HealSkill);
        m_listAutoFunc.Add(StateCure);
        m_listAutoFunc.Add(MPHealSkill);
        m_listAutoFunc.Add(StateUP);
        m_listAutoFunc.Add(DebuffSkill);
        m_listAutoFunc.Add(HPDamageSkill);
        m_listAutoFunc.Add(MPDamageSkill);
        m_listAutoFunc.Add(AttackNormal);
    }

    public override void initAniString()
    {
        // Clip names are two-digit codes. The skill entries "05" and "06" must stay in step with
        // SKILLNUM values 5 and 6, because UseSkillNumber builds clip names as "0" plus SKILLNUM.
        str_DI_ANI      = "09";
        str_SK1_ANI     = "05";
        str_SK2_ANI     = "06";
        str_SK3_ANI     = "07";
        str_ST_ANI      = "10";
        str_AK1_ANI     = "03";
        str_AK2_ANI     = "04";
        str_HT_ANI      = "08";
        str_CA_ANI      = "12";
        str_BA_ANI      = "01";
        str_RN_ANI      = "02";
        str_POSE_ANI    = "11";
    }

    public override CoolTimeInterface get_CoolTime(Define.SKILL_TYPE in_skillNum)
    {
        //새창 이어받는 펫이 아니면 쿨타임 방식 다름
        CoolTimeInterface ret = null;
        // Non-summoned pets return the externally set cooldown objects, and any other skill type,
        // such as the passive, gives null.
        if (false == bIs_Summoned)
        {
            switch (in_skillNum)
            {
                case Define.SKILL_TYPE.SK_1:
                    ret = SK1_Cooltime;
                    break;
                case Define.SKILL_TYPE.SK_2:
                    ret = SK2_Cooltime;
                    break;
            }
        }
        else
        {
            // Summoned pets index the array directly, so only types whose integer value is 0 or 1
            // are valid. A slot is null when that skill was missing at initCoolTime.
            int i = (int)in_skillNum;
            ret = m_arrCoolTime[i];
        }

        return ret;
    }

    private void startSkillCoolTime(Define.SKILL_TYPE in_skillNum)
    {
    }

    private void SkillstartSkillCoolTime(Define.SKILL_TYPE in_skillNum)
    {
        // The skill is pushed onto the combo stack before its cooldown starts. A null cooldown
        // skips only the cooldown, not the stack push.
        if (in_skillNum == Define.SKILL_TYPE.SK_1)
            Singleton<ComboSkillManager>.Instance.Stack(SK1);
        else if(in_skillNum == Define.SKILL_TYPE.SK_2)
            Singleton<ComboSkillManager>.Instance.Stack(SK2);        

        //쿨타임 on
        CoolTimeInterface ct = get_CoolTime(in_skillNum);

        if (ct != null)
            ct.startCoolTime();
    }

    void InitStat()
    {
        PetItem my_pet = null;

        // Summoned pets build a table-based item from their table index, battle position and the
        // summoner's level. Without Info or a summoner, my_pet stays null.
        if (bIs_Summoned)
        {
            if (null != Info && null != Summoner)
            {
                CreatureDun tempPet = Summoner.GetComponent<CreatureDun>();
                int position = (int)POSITION;
                short level = (short)(int)tempPet.m_ctrLevel;
                my_pet = InGameFunc.makePetItem_tbl(Info.Cre_Index, position, level);
            }
        }
        else
        {
            int petIndex = DINDEX;
            my_pet = DungeonGlobal.getPetItem_petIndex(petIndex);
        }

        // Rebuilt on each call so PassiveStat's additions and multiplications start from fresh
        // base values instead of stacking on earlier results.
        PetInfo = new PetData();

        // With no pet item the method stops here, leaving PetInfo as an empty default. Every field
        // below reads Info, so Info must be set whenever an item is found.
        if (null == my_pet)
            return;

        PetInfo.Cre_AttRan = Info.Cre_AttRan;
        PetInfo.Cre_Capa = Info.Cre_Capa;

        PetInfo.Cre_Icon = Info.Cre_Icon;
        PetInfo.Cre_Index = Info.Cre_Index;
        PetInfo.Cre_Model = Info.Cre_Model;
        PetInfo.Cre_MoveVelocity = Info.Cre_MoveVelocity;
        PetInfo.Cre_Name = Info.Cre_Name;

        PetInfo.Cre_Skill = Info.Cre_Skill;
        PetInfo.Cre_Skill2 = Info.Cre_Skill2;

        PetInfo.Cre_Value = Info.Cre_Value;

        PetInfo.Cre_PassSkill = Info.Cre_PassSkill;

        // Dungeon index 0 copies the item's stored stats directly. minATK becomes Cre_Attack and
        // maxATK becomes Cre_MAttack, and those two later bound the random hit damage.
        if (0 == Global.DungeonIndex)
        {
            PetInfo.Cre_Hp = (int)my_pet.HP;
            PetInfo.Cre_Mp = (int)my_pet.MP;
            PetInfo.Cre_Attack = (int)my_pet.minATK;
            PetInfo.Cre_MAttack = (int)my_pet.maxATK;
            PetInfo.Cre_Critical = my_pet.CRI;
            PetInfo.Cre_Deffence = my_pet.DEF;
            PetInfo.Cre_Dod = my_pet.AGI;
            PetInfo.Cre_Hit = my_pet.ACC;
        }
        else
        {
            // The item's table row is filled in only when missing, because the formula below reads
            // its Cre_Index.
            if (null == my_pet.petData)
                my_pet.petData = Singleton<XMLSingleton>.Instance.FindPetList(my_pet.TableIndex);

            var calAbility = Formula.SetAbilitySetting(TargetType.CreatureType, my_pet.Level, (int)my_pet.petData.Cre_Index, (short)my_pet.Strengthen, my_pet);

            // Player stat gauges multiply HP, MP and both attack bounds but add to critical,
            // defence, agility and accuracy. Example: Total_HP 1000 with a multiplier of 1.1 gives
            // 1100.
            var myStat = Singleton<WorldData>.Instance.m_playerData.m_addStatGuageData;
            PetInfo.Cre_Hp = (int)(calAbility.Total_HP * myStat.GetData(STAT_TYPE.HP).data.upStat_Multiple());
            PetInfo.Cre_Mp = (int)(calAbility.Total_MP * myStat.GetData(STAT_TYPE.MP).data.upStat_Multiple());
            PetInfo.Cre_Attack = (int)(calAbility.Total_minAtk * myStat.GetData(STAT_TYPE.ATK).data.upStat_Multiple());
            PetInfo.Cre_MAttack = (int)(calAbility.Total_maxAtk * myStat.GetData(STAT_TYPE.ATK).data.upStat_Multiple());
            PetInfo.Cre_Critical = calAbility.Total_Cri + myStat.GetData(STAT_TYPE.CRI).data.upStat_Plus();
            PetInfo.Cre_Deffence = calAbility.Total_Def + myStat.GetData(STAT_TYPE.DEF).data.upStat_Plus();
            PetInfo.Cre_Dod = calAbility.Total_Agi + myStat.GetData(STAT_TYPE.AGI).data.upStat_Plus();
            PetInfo.Cre_Hit = calAbility.Total_Acc + myStat.GetData(STAT_TYPE.ACC).data.upStat_Plus();
        }
    }

    void Lving()
    {
        PetItem my_pet = null;
        // A summoned pet gets a stand-alone item carrying only the summoner's level.
        if (bIs_Summoned)
        {
            CreatureDun tempPet = Summoner.GetComponent<CreatureDun>();
            my_pet = new PetItem();
            my_pet.Level = (short)(int)tempPet.m_ctrLevel;
        }
        else
        {
            my_pet = Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(DINDEX);
        }

        // With no item, passive and stat recalculation still run, but the ADD bonuses and
        // m_ctrLevel keep their current values.
        if (null == my_pet)
        {
            PassiveStat();
            StatChange();
            return;
        }

        // Additive bonuses are cleared before the stats are recomputed. ADDHP and ADDMP reset to
        // 0, which StatChange then turns into a multiplier of 1.
        ADDDef      = 0;
        ADDAgi      = 0;
        ADDAcc      = 0;
        ADDCri      = 0;
        ADDHP       = 0;
        ADDMP       = 0;

        PassiveStat();
        StatChange();

        m_ctrLevel = my_pet.Level;
    }

    private void initCoolTime()
    {
        //새창 이어받는 펫은 쿨타임 방식 다름
        if(bIs_Summoned)
        {
            // Only summoned pets build their own cooldown objects. Each active skill gets a new
            // GameObject with a CoolTime_simple whose delay is the skill's coolTime.
            m_arrCoolTime = new CoolTime_simple[COOL_SK_MAX];

            if (SK1 != null)
            {
                m_arrCoolTime[0] = new GameObject().AddComponent<CoolTime_simple>();
                m_arrCoolTime[0].setDelay(SK1.coolTime);

            }

            if (SK2 != null)
            {
                m_arrCoolTime[1] = new GameObject().AddComponent<CoolTime_simple>();
                m_arrCoolTime[1].setDelay(SK2.coolTime);
            }
        }
    }

    protected override void PassiveStat()
    {
        SkillData sd = get_SkillData(Define.SKILL_TYPE.SK_P);

        if (null == sd)
            return;

        // Walks the passive's effects in dictionary order. The first effect whose value is 0 stops
        // the loop, so later effects are not applied.
        foreach (KeyValuePair<SkillData.SK_EFF_NUM, SkillEffData> row in sd.SkillEffDic)
        {
            float eff_val = row.Value.Val;

            if (eff_val == 0)
                break;

            SKILL_OPTION effType = (SKILL_OPTION)row.Value.effType;

            switch (effType)
            {
                // Critical, agility, accuracy and defence effects are added as flat amounts.
                case SKILL_OPTION.CRIUP:
                    // 크리만 플러스 증가
                    PetInfo.Cre_Critical += eff_val;
                    break;

                case SKILL_OPTION.AGIUP:
                    // 회피만 플러스 증가
                    PetInfo.Cre_Dod += eff_val;
                    break;

                case SKILL_OPTION.ACCUP:
                    PetInfo.Cre_Hit += (eff_val);
                    break;

                case SKILL_OPTION.ATTUP:
                    // Attack, HP and MP effects multiply the current value and truncate the
                    // result. HPUP 1.2 on 1000 HP gives 1200, and ATTUP changes only the upper
                    // attack bound Cre_MAttack.
                    float final_att = PetInfo.Cre_MAttack * (eff_val);
                    PetInfo.Cre_MAttack = (int)(final_att);
                    break;
                case SKILL_OPTION.DEFUP:
                    PetInfo.Cre_Deffence += (eff_val);
                    break;
                case SKILL_OPTION.HPUP:
                    float final_hp = PetInfo.Cre_Hp * (eff_val);
                    PetInfo.Cre_Hp = (int)(final_hp);
                    break;
                case SKILL_OPTION.MPUP:
                    float final_mp = PetInfo.Cre_Mp * (eff_val);
                    PetInfo.Cre_Mp = (int)(final_mp);
                    break;
            }   //end switch (effType)
        }   //end foreach
    }
    public override void StatChange()
    {
        if (PetInfo != null)
        {
            // A zero HP or MP multiplier is stored back as 1 so the products below never drop the
            // pet's max HP or MP to 0.
            if (ADDHP == 0)
                ADDHP = 1;

            if (ADDMP == 0)
                ADDMP = 1;

            PT_HP = PetInfo.Cre_Hp * ADDHP;
            Max_MP = (ADDMP)* PetInfo.Cre_Mp;

            // Additive stats are base plus bonus minus decrease. Attack bounds are scaled by both
            // factors, for example 100 × 1.2 × 0.9 = 108.
            PT_Critical = PetInfo.Cre_Critical + ADDCri - DecCri;
            PT_Attack = (int)(PetInfo.Cre_Attack * ADDATT * DecATT);
            PT_MAttack = (int)(PetInfo.Cre_MAttack * ADDATT * DecATT);

            PT_Deffence = PetInfo.Cre_Deffence + ADDDef - DecDef;

            PT_Acc = PetInfo.Cre_Hit + ADDAcc - DECAcc;

            // A knocked-down pet has 0 agility until the next recalculation.
            PT_Agi = (bIs_KnockDown) ? 0f : (PetInfo.Cre_Dod + ADDAgi - DECAgi);
        }

        // The base recalculation runs even when PetInfo is null.
        base.StatChange();
    }

    public override void Update()
    {
        if (Global.Dungeon_Start)
        {
            if (!DEAD)
            {
                update_UIPOS();

                // A queued skill is cast only if MP would stay strictly above 0 after paying its
                // cost. Its first effect's target type then decides whether it needs an enemy
                // target.
                if (SKILLNUM != 0)
                {
                    TARGETING? effTarget = null;

                    if (SKILLNUM == 5 && NOW_MP - SK1.useMana > 0)
                        effTarget = (TARGETING)SK1.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Target;
                    else if (SKILLNUM == 6 && NOW_MP - SK2.useMana > 0)
                        effTarget = (TARGETING)SK2.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Target;

                    // Self, party and low-HP skills need no enemy, so they fire at once when
                    // skills are unlocked. Other queued skills wait for a target, and without one
                    // the queue is cleared and skills are locked for 3 seconds.
                    if (effTarget == TARGETING.MINE
                        || effTarget == TARGETING.PARTY
                        || effTarget == TARGETING.HPLESS)
                    {
                        if (SKILLABLE)
                            UseSkillNumber();
                    }
                    else if (isTARGET_null())
                    {
                        SKILLNUM = 0;
                        SkillAbleFalse();
                    }
                }

                // When HP has run out or D_Player is set, the else branch below marks the pet dead
                // instead.
                if (!DungeonGlobal.D_Player && NOW_HP > 0)
                {
                    // Queued damage is applied before the bar rates are computed, so the bars show
                    // this frame's hits.
                    if (m_ATT_DAMAGE.Count > 0)
                    {
                        HitUpdate();
                    }

                    // Keeps current HP within the maximum, which can shrink when StatChange lowers
                    // PT_HP.
                    if (PT_HP < NOW_HP)
                        NOW_HP = PT_HP;

                    // Example: 300 of 1200 HP gives a bar rate of 0.25.
                    float rate = (float)NOW_HP / (float)PT_HP;
                    float mp_rate = (float)NOW_MP / (float)Max_MP;

                    #region hp UI 표시

                    if (HP != null)
                    {
                        if (HP.value != rate)
                            setHPRate(rate);

                        // A hidden foreground sprite on either bar is switched back on every
                        // frame.
                        if (!HP.transform.FindChild("Foreground").gameObject.activeInHierarchy)
                            HP.transform.FindChild("Foreground").gameObject.SetActive(true);
                    }

                    if (MP != null)
                    {
                        if (MP.value != mp_rate)
                            MP.value = mp_rate;

                        if (!MP.transform.FindChild("Foreground").gameObject.activeInHierarchy)
                            MP.transform.FindChild("Foreground").gameObject.SetActive(true);
                    }

                    #endregion

                    updateMoveSpeed();
                    if (is_targetPossible())
                        targetProc();

                    // With no target the pet idles, unless it is running, so a run back to the
                    // anchor is not cut short.
                    if (isTARGET_null())
                    {
                        if (STATE != PET_STATE.Run)
                            setSTATE_IDLE();
                    }
                    else
                    {
                        CreatureBase crt = getTARGET_CRT();
                        
                        if (crt != null && crt.DEAD == false)
                        {
                            float _dist = InGameFunc.get_crtDist(this, crt);
                            float _cen_dist = InGameFunc.get_crtCenDist(this, crt);

                            if (agent.enabled)
                            {
                                // The avoidance priority falls as the pet gets farther from its
                                // target: a distance of 3 gives 97 and a distance of 40 gives 60.
                                agent.avoidancePriority = (int)(100 - _dist);
                            }

                            // The centre distance is compared with the agent's stopping distance
                            // to choose between closing in and attacking.
                            if (_cen_dist > agent.stoppingDistance)
                            {
                                setSTATE_RUN();
                            }
                            else
                            {
                                setSTATE_ATTACK();
                            }
                        }
                        else if (crt != null && crt.DEAD == true)
                        {
                            // A dead target triggers a new target search.
                            if (is_targetPossible())
                                targetProc();
                        }
                        else
                            if (STATE != PET_STATE.Run)
                                setSTATE_IDLE();
                    }
                }
                else
                {
                    DEAD = true;
                    setSTATE_DEAD();
                }

                // Dispatches on the state chosen above within the same frame. Run and Attack also
                // honour movement and attack locks and the harden effect, and Attack waits for any
                // attack clip still playing.
                switch (STATE)
                {
                    // DeadUpdate runs only once: DEAD is set before it, so on later frames the
                    // whole block above is skipped.
                    case PET_STATE.Dead:
                        DeadUpdate();
                        break;

                    case PET_STATE.Idle:
                        IdleUpdate();
                        break;

                    case PET_STATE.Run:
                        if (!is_DontMove() && !HARDEN)
                            RunUpdate();
                        break;

                    case PET_STATE.Attack:
                        if (!is_DontAtt() && !HARDEN && !isAttackAniPlay())
                            AttackUpdate();
                        break;

                    case PET_STATE.Hit:
                        HitUpdate();
                        break;
                }
            }
        }
        else if (!DungeonGlobal.GameOver && null != PETPOSITION && agent.transform.position != PETPOSITION.transform.position && !isAttackAniPlay())
        {
            // Before the dungeon starts, the pet is moved straight onto its anchor whenever it is
            // elsewhere. The null checks below guard only the copy of the player's facing.
            agent.transform.position = PETPOSITION.transform.position;
            setSTATE_RUN();
            setDestination(PETPOSITION.transform.position);

            if (null == DungeonGlobal.Player)
            {
                GameDebug.LogError(this.ToString() + " error");
                return;
            }

            if (null == agent)
            {
                GameDebug.LogError(this.ToString() + " error");
                return;
            }

            agent.transform.rotation = DungeonGlobal.Player.transform.rotation;
        }
    }

    public override void DeadUpdate()
    {
        // Bonuses return to neutral: ADDATT to the multiplier 1, and ADDHP and ADDMP to 0, which
        // StatChange reads as 1.
        base.DeadUpdate();

        ADDHP = 0;
        ADDMP = 0;
        ADDATT = 1f;
        ADDDef = 0f;
        ADDCri = 0f;
        ADDAgi = 0f;
        ADDAcc = 0f;

        StatChange();

        if (!isTARGET_null())
            setTARGET(null);

        // The pet is stopped on the spot, and its collider and agent are switched off so it no
        // longer blocks or gets targeted by movement.
        playAni(str_DI_ANI, false);
        setDestination(this.transform.position);
        agent.collider.enabled = false;
        agent.enabled = false;
        // The timer is started before the fade coroutine because the coroutine reads the
        // remaining-time rate on its first step.
        FadeOutTimer.Begin(agent.animation.GetClip(str_DI_ANI).length);
        StartCoroutine(DeadState_ActiveOFF());
        dead_reserveCancel();
    }

    private void IdleUpdate()
    {
        if (!DungeonGlobal.GameOver)
        {
            // The destination is pinned to the pet's own position with a stopping distance of 0,
            // so an idle pet holds still.
            setDestination(agent.transform.position);
            agent.stoppingDistance = 0f;
            // When both attacking and moving are blocked, the ST clip plays. Otherwise the battle
            // idle clip plays unless a skill, cast or idle clip is already running.
            if (is_DontAtt() && is_DontMove())
            {
                playAni(str_ST_ANI, true);
            }
            else if (!agent.animation.IsPlaying(str_SK1_ANI) &&
                !agent.animation.IsPlaying(str_SK2_ANI) &&
                !agent.animation.IsPlaying(str_CA_ANI) &&
                !agent.animation.IsPlaying(str_BA_ANI))
            {
                playAni(str_BA_ANI, true);
            }

            // With a target in hand, the pet switches to Attack and runs the attack step in the
            // same frame.
            if (null != getTARGET_CRT())
            {
                setSTATE_ATTACK();
                AttackUpdate();
            }
            else
            {
                if (null != PETPOSITION && !is_DontMove() && !is_FEAR)
                {
                    if (InGameFunc.isMovePossible(PETPOSITION.transform.position, agent))
                    {
                        // The destination was just set to the pet's own position, so this is its
                        // distance from the anchor. With a follow distance of 3, being 4 units
                        // away starts a run back.
                        if (Vector3.Distance(agent.destination, PETPOSITION.transform.position) > f_flowDist)
                        {
                            playAni(str_RN_ANI, false);
                            setSTATE_RUN();
                            setDestination(PETPOSITION.transform.position);
                        }
                        else if (is_targetPossible())
                            targetProc();
                    }
                    else if (NavMeshPathStatus.PathComplete == agent.pathStatus)
                    {
                        // When the anchor is not accepted as a move target but the agent's current
                        // path is complete, the pet looks for a target instead.
                        if (is_targetPossible())
                            targetProc();
                    }
                    else
                    {
                        GameDebug.Log("agent.pathStatus:" + agent.pathStatus);
                    }
                }
            }
        }
    }

    private void AttackUpdate()
    {
        if (null == DungeonGlobal.Player)
            return;

        // Restores the table radius, which RunUpdate shrinks to 0.1 while moving.
        agent.radius = AgentRadius;

        // No attack logic runs while DungeonGlobal.AbleSocialSkill is set.
        if(!DungeonGlobal.AbleSocialSkill)
        {
            GameObject TargetMonster = getTARGET();
            CreatureBase TARGET_CRT = getTARGET_CRT();
            float distance = 0f;
            if (null != TARGET_CRT)
                distance = InGameFunc.get_crtDist(this, TARGET_CRT);

            // Leash check: a pet too far from the player drops its target and runs back to its
            // anchor at a speed scaled by ANG_CRT_SIZE, turning to face the player's direction.
            if (!is_DontMove() && !is_FEAR && Vector3.Distance(agent.transform.position, DungeonGlobal.Player.transform.position) > Define.CREATURE_CONST.PET_PLAYER_DIST_MAX)
            {
                if (!isAttackAniPlay())
                {
                    setTARGET(null);
                    set_agentSpeed((ADDMoveSpeed * PT_MoveVelocity * ANG_CRT_SIZE));

                    if (agent.enabled)
                    {
                        setSTATE_RUN();
                        setDestination(PETPOSITION.transform.position);
                        agent.transform.rotation = DungeonGlobal.Player.transform.rotation;
                    }
                }
            }
            else if (isTARGET_null())
            {
                setSTATE_IDLE();
            }
            else if (distance > get_attRan() && agent.remainingDistance >= agent.stoppingDistance)
            {
                // The target is out of attack range and the agent has not arrived, so the pet
                // keeps running unless an attack clip is still playing.
                if (!isAttackAniPlay())
                {
                    setSTATE_RUN();
                }
            }
            else if (DISTANCE_CHECK && distance <= get_attRan() * Define.Define.f_Dist_AttRan_rate)
            {
                // Too close to the target: depending on the Distance_Rate roll, the pet backs
                // away. In either case DistanceCheck pauses this check for 5 seconds and then
                // rerolls.
                if (Distance_Rate <= ((PetInfo.Cre_Capa == 4) ? 70f : 50f))
                {
                    if (!isAttackAniPlay())
                    {
                        DISTANCE_START = true;
                        agent.stoppingDistance = 1f;

                        if (!is_DontMove() && !HARDEN)
                        {
                            // Moves directly away from the target by the shortfall. With an attack
                            // range of 5 and a distance of 2, the pet moves 3 units, ending at
                            // range 5.
                            Vector3 _pos = this.agent.transform.position
                                + ((this.agent.transform.position
                                    - TargetMonster.transform.position).normalized
                                    * (get_attRan() - distance));

                            setSTATE_RUN();

                            // If the retreat point cannot be set as a destination, the pet attacks
                            // from where it stands.
                            if (setDestination(_pos))
                            {
                                Distance_Position = _pos;
                            }
                            else
                                setSTATE_ATTACK();
                        }

                        StartCoroutine(DistanceCheck());
                    }
                }
                else
                    StartCoroutine(DistanceCheck());
            }
            else if (!TargetMonster.GetComponent<MonScript>().DEAD)
            {
                // From here the pet is in range of a living target, faces it, and acts once
                // UpdateTime has passed since the last action.
                agent.transform.LookAt(TargetMonster.transform);
                PassTime = Time.time;

                if ((float)PassTime - (float)StartTime >= UpdateTime)
                {
                    if (SKILL)
                    {
                        // A queued skill needs MP at least equal to its cost; here, unlike the
                        // check in Update, reaching exactly 0 is allowed. An unknown code clears
                        // SKILL.
                        switch (SKILLNUM)
                        {
                            case 5:
                                if (NOW_MP - SK1.useMana >= 0)
                                    skillPlay(str_SK1_ANI, SK1.useMana);
                                break;
                            case 6:
                                if (NOW_MP - SK2.useMana >= 0)
                                    skillPlay(str_SK2_ANI, SK2.useMana);
                                break;
                            default:
                                SKILL = false;
                                break;
                        }
                    }
                    else
                    {
                        // Manual pets only use normal attacks. Auto or summoned pets try the auto
                        // list first when skills are unlocked, the team cooldown allows it and
                        // half-auto is off.
                        if(AUTO || bIs_Summoned)
                        { 
                            if (SKILLABLE && isSK_AutoPossible(Define.G_COOL_TIME_TYPE.MY_TEAM) && !DungeonGlobal.Half_Auto)
                            {
                                AutoProgress();
                            }
                            else
                            {
                                AttackNormal();
                            }
                        }
                        else
                        {
                            AttackNormal();
                        }
                    }

                    // The action timer restarts after any action, so the next one waits a full
                    // UpdateTime.
                    StartTime = Time.time;
                }

                else if (!agent.animation.isPlaying)
                    playAni(str_BA_ANI, false);
            }
            else
            {
                // The target died, so it is dropped and the pet idles to pick another.
                setTARGET(null);
                setSTATE_IDLE();
            }
        }
    }

    private void RunUpdate()
    {
        // A running skill clip is never interrupted by movement.
        if (SKILL && (agent.animation.IsPlaying(str_SK1_ANI) || agent.animation.IsPlaying(str_SK2_ANI)))
            return;

        CreatureBase crt = getTARGET_CRT();
        
        // With no target the pet heads for its anchor. isMove_possible itself sets the Run state
        // and destination, and on success only the run clip is played.
        if (null == crt)
        {
            setDestination(PETPOSITION.transform.position);
            if (isMove_possible())
            {
                playAni(str_RN_ANI, false);
                return;
            }
            else
                playAni(str_BA_ANI, true);
        }

        // The agent radius is shrunk while running so the pet can squeeze past other agents.
        // AttackUpdate restores it.
        agent.radius = 0.1f;

        if (!SKILL)
        {
            playAni(str_RN_ANI, true);
            // Each running frame resets the action delay to the default, so an attack right after
            // arriving waits only that long.
            UpdateTime = Define.Define.f_DefaultUpdateTime;

            if (null != crt && crt.DEAD == false)
            {
                float distance = InGameFunc.get_crtDist(this, crt);

                if (distance > get_attRan())
                {
                    // Chases a living target that is out of attack range, adjusting the stop
                    // distance to it.
                    setStopDist(crt);

                    setDestination(crt.transform.position);

                    if (SKILLABLE)
                    {
                        if (DungeonGlobal.DUNGEONAUTO || bIs_Summoned)
                        {
                            if (isSK_AutoPossible(Define.G_COOL_TIME_TYPE.MY_TEAM) && !DungeonGlobal.Half_Auto)
                            {
                                // SK1 is preferred whenever the target is within its skill
                                // distance. SK2 is considered only when SK1 is missing or the
                                // target is beyond SK1's distance, so SK1 on cooldown does not
                                // fall back to SK2.
                                if (SK1 != null && distance <= SK1.skillDist)
                                {
                                    TARGETING eff_type = (TARGETING)SK1.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Target;

                                    // Self, party and low-HP skills are left to the auto list.
                                    // Here only enemy-targeted skills are cast, and only if off
                                    // cooldown and affordable.
                                    if (eff_type != TARGETING.HPLESS &&
                                        eff_type != TARGETING.MINE &&
                                        eff_type != TARGETING.PARTY &&
                                        !is_SkillCoolTime(Define.SKILL_TYPE.SK_1) &&
                                        NOW_MP - SK1.useMana >= 0)
                                    {
                                        SKILL = true;

                                        startSkillCoolTime(Define.SKILL_TYPE.SK_1);
                                        skillPlay(str_SK1_ANI, SK1.useMana);
                                    }
                                }
                                else if (SK2 != null && distance <= SK2.skillDist)
                                {
                                    TARGETING eff_type = (TARGETING)SK2.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Target;

                                    if (eff_type != TARGETING.HPLESS &&
                                        eff_type != TARGETING.MINE &&
                                        eff_type != TARGETING.PARTY &&
                                        !is_SkillCoolTime(Define.SKILL_TYPE.SK_2) &&
                                        NOW_MP - SK2.useMana >= 0)
                                    {
                                        SKILL = true;

                                        startSkillCoolTime(Define.SKILL_TYPE.SK_2);
                                        skillPlay(str_SK2_ANI, SK2.useMana);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // In range: any retreat in progress is cancelled and the pet attacks.
                    DISTANCE_START = false;
                    setStopDist(crt);
                    setSTATE_ATTACK();
                }
            }
            else if ((!is_FEAR && Vector3.Distance(agent.destination, agent.transform.position) > f_flowDist))
            {
                // With no living target and more than the follow distance still to cover, speed
                // returns to normal and the pet heads back to its anchor if a move there is
                // accepted.
                set_agentSpeed(ADDMoveSpeed * PT_MoveVelocity);

                if (agent.enabled)
                {
                    if (InGameFunc.isMovePossible(PETPOSITION.transform.position, agent))
                    {
                        setDestination(PETPOSITION.transform.position);
                        setSTATE_RUN();
                    }
                    agent.transform.rotation = DungeonGlobal.Player.transform.rotation;
                }
            }
            else if (isTARGET_null()
                && DungeonGlobal.Monsters.Count != 0)
            {
                // No target while monsters remain: idling lets IdleUpdate pick a new target.
                setSTATE_IDLE();
            }
            else if (null != agent && agent.remainingDistance <= agent.stoppingDistance)
            {
                // Arrived: the pet searches for a target, and its speed is set to ten times normal
                // until another set_agentSpeed call changes it.
                targetProc();
                set_agentSpeed((ADDMoveSpeed * PT_MoveVelocity * 10f));
                setSTATE_IDLE();
            }
            else if (!isTARGET_null())
            {
                setSTATE_ATTACK();
            }
        }
        else    //SKILLUSE
        {
            if (agent.enabled)
            {
                // With a skill pending, the pet closes in on its target and switches to Attack so
                // the skill can be cast. Without a target the skill is abandoned.
                DISTANCE_START = false;

                if (null != crt)
                {
                    setDestination(crt.agent.transform.position);
                    setStopDist(crt);
                    setSTATE_ATTACK();
                }
                else
                {
                    TARGET = null;
                    setSTATE_IDLE();
                }
            }
        }
    }

    private void HitUpdate()
    {
        // The whole damage queue is drained in one call, so every hit queued this frame is shown
        // and applied.
        while (m_ATT_DAMAGE.Count > 0)
        {                
            ATT_DAMAGE a_dmg = m_ATT_DAMAGE.Dequeue();

            int dmg = CalculateDamage(a_dmg.damage);
            // Counter attacks are skipped for hits already flagged as counters and for hits with
            // no attacker.
            if (!a_dmg.isCounterAttack && a_dmg.attacker != null)
                CountAttProc(dmg, a_dmg.attacker);

            // The hit position is converted from the main camera to the GUI camera. A random
            // offset of up to 0.08 on each axis keeps stacked numbers from overlapping.
            Vector3 screenPos = Camera.main.WorldToViewportPoint(agent.transform.position);
            Vector3 pos_v3 = DungeonGlobal.GuiCamera.ViewportToWorldPoint(screenPos);
            float pos_x = UnityEngine.Random.Range(-0.08f, 0.08f);
            float pos_y = UnityEngine.Random.Range(-0.08f, 0.08f);

            UILabel hit_label = null;
            // The label is created empty and filled in once HP has been reduced below.
            Vector3 dmgNum_belong = makeDmgNumberUI(ref hit_label, DungeonGlobal.DungeonUI.transform, getUILabel(Define.LABEL_TYPE.HIT_BY_MY_TEAM), string.Empty, DungeonGlobal.GuiCamera.transform.rotation, new Vector3(pos_v3.x + pos_x, pos_v3.y + pos_y, 1f), LocalPosType.SELF_Z_ZERO, Vector3.zero, 0f);

            update_Dot_MPHeal(dmg, new Vector3(UIWORLDPOS.x + pos_x, UIWORLDPOS.y + pos_y + 0.2f, 1f), new Vector3(dmgNum_belong.x, dmgNum_belong.y, 0f));

            // The hit reaction plays only when the pet was in battle idle. A skill clip or a
            // pending skill suppresses it.
            if (agent.animation.IsPlaying(str_BA_ANI))
                HITMOTION = true;
            else if (agent.animation.IsPlaying(str_SK1_ANI) ||
                    agent.animation.IsPlaying(str_SK2_ANI) ||
                    SKILL == true)
                HITMOTION = false;

            if (HITMOTION)
            {
                playAni(str_HT_ANI, false);
                // After a hit reaction, the next action waits for the pet delay plus the hit
                // clip's length.
                UpdateTime = DungeonGlobal.Pet_DelayTime + agent.animation[str_HT_ANI].length;
                HITMOTION = false;
            }

            SkillData pasive = get_SkillData(Define.SKILL_TYPE.SK_P);
            if (pasive != null)
            {
                // A passive flagged as triggered by hits fires at the current target when
                // is_hitPas accepts its first effect type. HP and MP are clamped before this hit's
                // damage is applied.
                if (pasive.skillPas == 1)
                {
                    SKILL_OPTION ot = (SKILL_OPTION)pasive.getEff(SkillData.SK_EFF_NUM.SK1);

                    if(is_hitPas(ot))
                    {
                        skillProc(getTARGET_CRT(), Define.SKILL_TYPE.SK_P);
                        SoundMaker(Define.SOUND.ID_PASSIVE);
                    }

                    clampHP();
                    clampMP();
                }
            }

            // Damage taken is added to the pet's play-log total under its battle position.
            NOW_HP -= dmg;
            Singleton<DungeonPlayLog>.Instance.ChangeValue(POSITION, DUNGEON_PLAY_LOG_TYPE.SUMDAM, dmg);

            if (hit_label)
            {
                hit_label.text = "-" + dmg;
            }

            // Drain healing returns the floor of damage times DHPValue. For example, 57 damage at
            // 0.1 heals 5.
            if (DOT_HPHEAL && !NONHPHEAL)
            {
                UILabel hp_heal_label = null;
                makeDmgNumberUI(ref hp_heal_label, DungeonGlobal.DungeonUI.transform, getUILabel(Define.LABEL_TYPE.HP_HEAL), string.Empty + (int)Mathf.Floor(dmg * (float)DHPValue), DungeonGlobal.GuiCamera.transform.rotation, new Vector3(pos_v3.x, pos_v3.y + 0.3f, 1f), LocalPosType.IN_VALUE, new Vector3(dmgNum_belong.x, dmgNum_belong.y, 1f), 0f);
                NOW_HP += (int)(Mathf.Floor(dmg * (float)DHPValue));
            }

            stateUpdate();
        }   //end while
    }

    private void UseSkillNumber()
    {
        // SKILLNUM 5 gives clip "05" (SK1) and 6 gives "06" (SK2).
        string aniName = ("0" + SKILLNUM);
        playAni(aniName, false);

        // Mana cost is SK1's for code 5 and SK2's for anything else. This path neither sets SKILL
        // nor starts a cooldown.
        MANA_ZeroCheck((SKILLNUM == 5) ? SK1.useMana : SK2.useMana);
        
        SkillAbleFalse();

        UpdateTime = DungeonGlobal.Pet_DelayTime + agent.animation[("0" + SKILLNUM)].length;
    }

    private void skillPlay(string in_aniNum, int in_useMana)
    {
        // Combo and auto skills need a target; without one nothing is played or spent.
        if (isTARGET_null())
        {
            GameDebug.Log("combo skill target is null");
            return;
        }

        float length = 0f;
        // A missing clip leaves the length at 0, so the next action waits only the pet delay.
        if (agent.animation.GetClip(in_aniNum))
        {
            playAni(in_aniNum, false);
            length = agent.animation[in_aniNum].length;
        }

        //쿨타임 on
        if (in_aniNum == str_SK1_ANI)
            SkillstartSkillCoolTime(Define.SKILL_TYPE.SK_1);
        else if (in_aniNum == str_SK2_ANI)
            SkillstartSkillCoolTime(Define.SKILL_TYPE.SK_2);

        // Cooldown and combo tracking are keyed by clip name, after which mana is spent and skills
        // are locked for 3 seconds.
        MANA_ZeroCheck(in_useMana);

        SkillAbleFalse();

        UpdateTime = DungeonGlobal.Pet_DelayTime + length;
    }

    /// <summary>
    /// Tries SK1 when its heal check passes and it is off cooldown, falls back to SK2 if SK1 cannot
    /// be cast or fails its check, and returns true only when a skill was actually played. The five
    /// methods below follow the same pattern.
    /// </summary>
    private bool HealSkill()
    {
        // Casting additionally needs HealUseCheck to pass and enough MP, at least the skill's
        // cost.
        DelegateAutoSkill_type healSkillProc = (SkillData in_skillData, string in_aniName, Define.SKILL_TYPE in_type) =>
            {
                if (null == in_skillData)
                    return false;

                if (HealUseCheck() && NOW_MP - in_skillData.useMana >= 0)
                {
                    SKILL = true;
                    startSkillCoolTime(in_type);
                    skillPlay(in_aniName, in_skillData.useMana);
                    return true;
                }

                return false;
            };

        //1번스킬 체크
        if (HealSkillCheck(SK1) && !is_SkillCoolTime(Define.SKILL_TYPE.SK_1))
        {
            //1번스킬 실행
            if (healSkillProc(SK1, str_SK1_ANI, Define.SKILL_TYPE.SK_1))
            {
            }
            else //2번스킬 체크
            {
                if (HealSkillCheck(SK2) && !is_SkillCoolTime(Define.SKILL_TYPE.SK_2))
                {
                    //2번스킬 실행
                    if (healSkillProc(SK2, str_SK2_ANI, Define.SKILL_TYPE.SK_2))
                    {
                    }//실행 실패
                    else
                        return false;
                }
                else
                    return false;
            }
        }
        else//2번스킬 체크
        {
            if (HealSkillCheck(SK2) && !is_SkillCoolTime(Define.SKILL_TYPE.SK_2))
            {
                //2번스킬 실행
                if (healSkillProc(SK2, str_SK2_ANI, Define.SKILL_TYPE.SK_2))
                {
                }//실패
                else
                    return false;
            }//체크 실패
            else
                return false;
        }

        return true;
    }
    /// <summary>
    /// Same SK1-then-SK2 pattern for cure skills.
    /// </summary>
    private bool StateCure()
    {
        DelegateAutoSkill_type stateCureProc = (SkillData in_skillData, string in_aniName, Define.SKILL_TYPE in_type) =>
        {
            if (null == in_skillData)
                return false;

            // A cure is cast only while the pet has a debuff and can afford the skill.
            if (DEBUFF_STATE && NOW_MP - in_skillData.useMana >= 0)
            {
                SKILL = true;
                startSkillCoolTime(in_type);
                skillPlay(in_aniName, in_skillData.useMana);
                return true;
            }

            return false;
        };

        //1번스킬 체크
        if (StateCureCheck(SK1) && !is_SkillCoolTime(Define.SKILL_TYPE.SK_1))
        {
            //1번스킬 실행
            if (stateCureProc(SK1, str_SK1_ANI, Define.SKILL_TYPE.SK_1))
            {
            }
            else //2번스킬 체크
            {
                if (StateCureCheck(SK2) && !is_SkillCoolTime(Define.SKILL_TYPE.SK_2))
                {
                    //2번스킬 실행
                    if (stateCureProc(SK2, str_SK2_ANI, Define.SKILL_TYPE.SK_2))
                    {
                    }//실행 실패
                    else
                        return false;
                }
                else
                    return false;
            }
        }
        else//2번스킬 체크
        {
            if (StateCureCheck(SK2) && !is_SkillCoolTime(Define.SKILL_TYPE.SK_2))
            {
                //2번스킬 실행
                if (stateCureProc(SK2, str_SK2_ANI, Define.SKILL_TYPE.SK_2))
                {
                }//실패
                else
                    return false;
            }//체크 실패
            else
                return false;
        }

        return true;
    }
    /// <summary>
    /// Same SK1-then-SK2 pattern for MP recovery skills.
    /// </summary>
    private bool MPHealSkill()
    {
        DelegateAutoSkill_type mpHealSkillProc = (SkillData in_skillData, string in_aniName, Define.SKILL_TYPE in_type) =>
        {
            if (null == in_skillData)
                return false;

            // Casting needs MPHealUseCheck to pass and MP at least equal to the skill's cost.
            if (MPHealUseCheck() && NOW_MP - in_skillData.useMana >= 0)
            {
                SKILL = true;
                startSkillCoolTime(in_type);
                skillPlay(in_aniName, in_skillData.useMana);
                return true;
            }

            return false;
        };

        //1번스킬 체크
        if (MPHealSkillCheck(SK1) && !is_SkillCoolTime(Define.SKILL_TYPE.SK_1))
        {
            //1번스킬 실행
            if (mpHealSkillProc(SK1, str_SK1_ANI, Define.SKILL_TYPE.SK_1))
            {
            }
            else //2번스킬 체크
            {
                if (MPHealSkillCheck(SK2) && !is_SkillCoolTime(Define.SKILL_TYPE.SK_2))
                {
                    //2번스킬 실행
                    if (mpHealSkillProc(SK2, str_SK2_ANI, Define.SKILL_TYPE.SK_2))
                    {
                    }//실행 실패
                    else
                        return false;
                }
                else
                    return false;
            }
        }
        else//2번스킬 체크
        {
            if (MPHealSkillCheck(SK2) && !is_SkillCoolTime(Define.SKILL_TYPE.SK_2))
            {
                //2번스킬 실행
                if (mpHealSkillProc(SK2, str_SK2_ANI, Define.SKILL_TYPE.SK_2))
                {
                }//실패
                else
                    return false;
            }//체크 실패
            else
                return false;
        }

        return true;
    }
    /// <summary>
    /// Same pattern for buff skills. Once StateUPCheck passes, only the MP cost is checked.
    /// </summary>
    private bool StateUP()
    {
        DelegateAutoSkill_type stateUPProc = (SkillData in_skillData, string in_aniName, Define.SKILL_TYPE in_type) =>
        {
            if (null == in_skillData)
                return false;

            if (NOW_MP - in_skillData.useMana >= 0)
            {
                SKILL = true;
                startSkillCoolTime(in_type);
                skillPlay(in_aniName, in_skillData.useMana);
                return true;
            }

            return false;
        };

        //1번스킬 체크
        if (StateUPCheck(SK1) && !is_SkillCoolTime(Define.SKILL_TYPE.SK_1))
        {
            //1번스킬 실행
            if (stateUPProc(SK1, str_SK1_ANI, Define.SKILL_TYPE.SK_1))
            {
            }
            else //2번스킬 체크
            {
                if (StateUPCheck(SK2) && !is_SkillCoolTime(Define.SKILL_TYPE.SK_2))
                {
                    //2번스킬 실행
                    if (stateUPProc(SK2, str_SK2_ANI, Define.SKILL_TYPE.SK_2))
                    {
                    }//실행 실패
                    else
                        return false;
                }
                else
                    return false;
            }
        }
        else//2번스킬 체크
        {
            if (StateUPCheck(SK2) && !is_SkillCoolTime(Define.SKILL_TYPE.SK_2))
            {
                //2번스킬 실행
                if (stateUPProc(SK2, str_SK2_ANI, Define.SKILL_TYPE.SK_2))
                {
                }//실패
                else
                    return false;
            }//체크 실패
            else
                return false;
        }

        return true;
    }
    /// <summary>
    /// Same pattern for debuff skills. Once DebuffSkillCheck passes, only the MP cost is checked.
    /// </summary>
    private bool DebuffSkill()
    {
        DelegateAutoSkill_type debuffSkillProc = (SkillData in_skillData, string in_aniName, Define.SKILL_TYPE in_type) =>
        {
            if (null == in_skillData)
                return false;

            if (NOW_MP - in_skillData.useMana >= 0)
            {
                SKILL = true;
                startSkillCoolTime(in_type);
                skillPlay(in_aniName, in_skillData.useMana);
                return true;
            }

            return false;
        };

        //1번스킬 체크
        if (DebuffSkillCheck(SK1) && !is_SkillCoolTime(Define.SKILL_TYPE.SK_1))
        {
            //1번스킬 실행
            if (debuffSkillProc(SK1, str_SK1_ANI, Define.SKILL_TYPE.SK_1))
            {
            }
            else //2번스킬 체크
            {
                if (DebuffSkillCheck(SK2) && !is_SkillCoolTime(Define.SKILL_TYPE.SK_2))
                {
                    //2번스킬 실행
                    if (debuffSkillProc(SK2, str_SK2_ANI, Define.SKILL_TYPE.SK_2))
                    {
                    }//실행 실패
                    else
                        return false;
                }
                else
                    return false;
            }
        }
        else//2번스킬 체크
        {
            if (DebuffSkillCheck(SK2) && !is_SkillCoolTime(Define.SKILL_TYPE.SK_2))
            {
                //2번스킬 실행
                if (debuffSkillProc(SK2, str_SK2_ANI, Define.SKILL_TYPE.SK_2))
                {
                }//실패
                else
                    return false;
            }//체크 실패
            else
                return false;
        }

        return true;
    }
    /// <summary>
    /// Same pattern for HP damage skills. Once HPDamageSkillCheck passes, only the MP cost is
    /// checked.
    /// </summary>
    private bool HPDamageSkill()
    {
        DelegateAutoSkill_type HPDamageSkillProc = (SkillData in_skillData, string in_aniName, Define.SKILL_TYPE in_type) =>
        {
            if (null == in_skillData)
                return false;

            if (NOW_MP - in_skillData.useMana >= 0)
            {
                SKILL = true;
                startSkillCoolTime(in_type);
                skillPlay(in_aniName, in_skillData.useMana);
                return true;
            }

            return false;
        };

        //1번스킬 체크
        if (HPDamageSkillCheck(SK1) && !is_SkillCoolTime(Define.SKILL_TYPE.SK_1))
        {
            //1번스킬 실행
            if (HPDamageSkillProc(SK1, str_SK1_ANI, Define.SKILL_TYPE.SK_1))
            {
            }
            else //2번스킬 체크
            {
                if (HPDamageSkillCheck(SK2) && !is_SkillCoolTime(Define.SKILL_TYPE.SK_2))
                {
                    //2번스킬 실행
                    if (HPDamageSkillProc(SK2, str_SK2_ANI, Define.SKILL_TYPE.SK_2))
                    {
                    }//실행 실패
                    else
                        return false;
                }
                else
                    return false;
            }
        }
        else//2번스킬 체크
        {
            if (HPDamageSkillCheck(SK2) && !is_SkillCoolTime(Define.SKILL_TYPE.SK_2))
            {
                //2번스킬 실행
                if (HPDamageSkillProc(SK2, str_SK2_ANI, Define.SKILL_TYPE.SK_2))
                {
                }//실패
                else
                    return false;
            }//체크 실패
            else
                return false;
        }

        return true;
    }
    /// <summary>
    /// Same pattern for MP damage skills. Once MPDamageSkillCheck passes, only the MP cost is
    /// checked.
    /// </summary>
    private bool MPDamageSkill()
    {
        DelegateAutoSkill_type MPDamageSkillProc = (SkillData in_skillData, string in_aniName, Define.SKILL_TYPE in_type) =>
        {
            if (null == in_skillData)
                return false;

            if (NOW_MP - in_skillData.useMana >= 0)
            {
                SKILL = true;
                startSkillCoolTime(in_type);
                skillPlay(in_aniName, in_skillData.useMana);
                return true;
            }

            return false;
        };

        //1번스킬 체크
        if (MPDamageSkillCheck(SK1) && !is_SkillCoolTime(Define.SKILL_TYPE.SK_1))
        {
            //1번스킬 실행
            if (MPDamageSkillProc(SK1, str_SK1_ANI, Define.SKILL_TYPE.SK_1))
            {
            }
            else //2번스킬 체크
            {
                if (MPDamageSkillCheck(SK2) && !is_SkillCoolTime(Define.SKILL_TYPE.SK_2))
                {
                    //2번스킬 실행
                    if (MPDamageSkillProc(SK2, str_SK2_ANI, Define.SKILL_TYPE.SK_2))
                    {
                    }//실행 실패
                    else
                        return false;
                }
                else
                    return false;
            }
        }
        else//2번스킬 체크
        {
            if (MPDamageSkillCheck(SK2) && !is_SkillCoolTime(Define.SKILL_TYPE.SK_2))
            {
                //2번스킬 실행
                if (MPDamageSkillProc(SK2, str_SK2_ANI, Define.SKILL_TYPE.SK_2))
                {
                }//실패
                else
                    return false;
            }//체크 실패
            else
                return false;
        }

        return true;
    }
    private bool AttackNormal()
    {
        DF_str NormalAttackProc = delegate(string in_aniName)
        {
            playAni(in_aniName, false);
            // The delay is divided by the clip's playback speed. A 0.5 s delay plus a 1.0 s clip
            // at speed 1.5 gives 1.0 s.
            UpdateTime = (DungeonGlobal.Pet_DelayTime + agent.animation[in_aniName].length) / agent.animation[in_aniName].speed;
        };

        // Attack
        if (agent.animation.GetClip(str_AK2_ANI) != null)
        {
            // When a second attack clip exists, attacks alternate by ATTCOUNT parity: even counts
            // use AK1 and odd counts AK2.
            if(ATTCOUNT%2 == 0)
            {
                NormalAttackProc(str_AK1_ANI);
            }
            else
            {
                NormalAttackProc(str_AK2_ANI);
            }
        }
        else
        {
            NormalAttackProc(str_AK1_ANI);
        }

        if (!isTARGET_null())
        {
            // Attack-triggered passives run only when a target exists. The counter advances on
            // every call.
            AttPassive();
        }

        ATTCOUNT++;

        return true;
    }

    public override int get_Full_HP()
    {
        return PT_HP;
    }
    /// <summary>
    /// Overrides the maximum HP only until StatChange recomputes PT_HP.
    /// </summary>
    public override void set_Full_HP(int in_maxVal)
    {
        PT_HP = in_maxVal;
    }

    private bool isMove_possible()
    {
        Vector3 destination_pos = PETPOSITION.transform.position;

        // Already standing on the anchor counts as no move needed.
        if (destination_pos == agent.transform.position)
            return false;

        //CalculatePath
        NavMeshPath Path = new NavMeshPath();
        agent.CalculatePath(destination_pos, Path);

        // Only a complete path to the anchor is accepted. The Run state is set before the
        // destination checks, so it stays set even when those checks return false.
        if (Path.status == NavMeshPathStatus.PathComplete)
        {
            setSTATE_RUN();

            if (!setDestination(destination_pos))
                return false;

            // Rejected if the agent ended up with a different destination than the one requested.
            if (agent.destination != destination_pos)
                return false;
        }
        else
        {
            return false;
        }
        return true;
    }

    private IEnumerator DeadState_ActiveOFF()
    {
        // Alpha comes from the fade timer's remaining-time rate, applied through the fade shader's
        // _TintColor on every mesh and skinned mesh.
        float fDisappearTime = FadeOutTimer.GetTimeLeftRate();
        foreach (var render in MeshRen)
        {
            if (render.material.shader != DungeonGlobal.D_GLOBAL.FadeShader)
            {
                render.material.shader = DungeonGlobal.D_GLOBAL.FadeShader;
            }

            render.material.SetColor("_TintColor", new Color(1f, 1f, 1f, fDisappearTime));
        }

        foreach (var render in SkinnedMesh)
        {
            if (render.material.shader != DungeonGlobal.D_GLOBAL.FadeShader)
            {
                render.material.shader = DungeonGlobal.D_GLOBAL.FadeShader;
            }

            render.material.SetColor("_TintColor", new Color(1f, 1f, 1f, fDisappearTime));
        }

        yield return new WaitForSeconds(0.01f);
        // The fade steps every 0.01 s by starting a fresh copy of this coroutine until the timer
        // runs out.
        if (FadeOutTimer.IsTimedOut())
        {
            FadeOutTimer.Stop();

            foreach (var render in MeshRen)
            {
                // Renderers get Shader0 back before the object is switched off.
                render.material.shader = Shader0;
            }
            foreach (var render in SkinnedMesh)
            {
                render.material.shader = Shader0;
            }

            agent.gameObject.SetActive(false);

            // Summoned pets are removed from the global pet list and destroyed, while other pets
            // are only deactivated.
            if (bIs_Summoned)
            {
                DungeonGlobal.del_pet(this.agent.gameObject);
                Destroy(agent.gameObject);
            }
        }
        else
        {
            StartCoroutine(DeadState_ActiveOFF());
        }
    }

    private void SendPlayer()
    {
        // Logs the skill use, then resolves the hit. The skill path is taken only while SKILL is
        // set.
        CheckSkillLog();

        aniDamageCall(true);
    }

    private void SendPlayerAgain()
    {
        // Resolves the hit with the skill path open whenever a skill clip is playing, regardless
        // of SKILL, and without logging.
        aniDamageCall(false);
    }

    private void aniDamageCall(bool in_isCheck_SKILL)
    {
        CreatureBase TARGET_CRT = getTARGET_CRT();
        DelegateMakeEffect_obj2 DelegateAttackEffect = (in_obj1, in_obj2) =>
        {
            if (null == in_obj1)
            {
                GameDebug.Log("in_obj1 is null:" + TARGET_CRT + "," + this);
                return;
            }

            if (null == in_obj2)
            {
                GameDebug.Log("in_obj1 is null:" + TARGET_CRT + "," + this);
                return;
            }

            // The struck object must carry a MonScript, whose hit dummy position places the
            // effect.
            MonScript scrMon = in_obj2.GetComponent<MonScript>();
            GameObject _eff = null;
            makeEffect(ref _eff, in_obj1, scrMon.get_effPos(Define.EffPos.HIT_DUMMY), in_obj1.transform.rotation);
        };

        bool isCheck = false;

        if (in_isCheck_SKILL == false)
            isCheck = true;
        else
            isCheck = SKILL;

        // Skill path: whichever skill clip is playing decides which skill resolves, and SKILL and
        // SKILLNUM are cleared afterwards.
        if (isCheck &&
            is_playSkillAni())
        {
            PetSkill.Main = agent.gameObject;
            PetSkill.Target = getTARGET();

            if (agent.animation.IsPlaying(str_SK1_ANI))
            {
                SkillData sk_Val = get_SkillData(Define.SKILL_TYPE.SK_1);

                if (sk_Val != null)
                {
                    skillProc(TARGET_CRT, Define.SKILL_TYPE.SK_1);

                    SKILL = false;
                    SKILLNUM = 0;
                }
            }
            else if (agent.animation.IsPlaying(str_SK2_ANI))
            {
                SkillData sk_Val = get_SkillData(Define.SKILL_TYPE.SK_2);

                if (sk_Val != null)
                {
                    skillProc(TARGET_CRT, Define.SKILL_TYPE.SK_2);

                    SKILL = false;
                    SKILLNUM = 0;
                }
            }
        }
        else if (TARGET_CRT != null && !TARGET_CRT.DEAD)
        {
            // Normal strike on a living target: first a miss roll, and on a miss only a miss
            // marker is shown.
            bool Miss = InGameFunc.isMiss(this, TARGET_CRT);

            MonScript COL_SCRIPT = TARGET_CRT.GetComponent<MonScript>();
            
            if (!Miss)
            {
                // Damage is a float drawn between the two attack bounds.
                float Damage = UnityEngine.Random.Range(PT_Attack, PT_MAttack);
                int rand = UnityEngine.Random.Range(1, 101);
                // The roll is 1 to 100, so a critical value of 15 gives a 15% chance. A critical
                // hit multiplies damage by 1.2 and truncates it, for example 87 becomes 104.
                if (rand <= PT_Critical)
                {
                    DungeonGlobal.D_GLOBAL.DungeonDirect(1);
                    COL_SCRIPT.HITMOTION = true;
                    makeDmgEffect(DungeonGlobal.D_GLOBAL.Critical, COL_SCRIPT.get_effTransform(Define.EffPos.HIT_DUMMY),
                                    DungeonGlobal.D_GLOBAL.Critical.transform.rotation);

                    Damage = (int)(Damage * 1.2f);
                }

                // The AK1 clip uses the first explosion effect and any other clip uses the second.
                // A missing effect is replaced by the default and kept in the field.
                if (agent.animation.IsPlaying(str_AK1_ANI))
                {
                    if (SK03_EXPLOSION == null)
                    {
                        SK03_EXPLOSION = DungeonGlobal.D_GLOBAL.Default_Hit_EFF;
                    }

                    DelegateAttackEffect(SK03_EXPLOSION, COL_SCRIPT.gameObject);
                }
                else
                {
                    if (SK04_EXPLOSION == null)
                    {
                        SK04_EXPLOSION = DungeonGlobal.D_GLOBAL.Default_Hit_EFF;
                    }

                    DelegateAttackEffect(SK04_EXPLOSION, COL_SCRIPT.gameObject);
                }

                // The hit is delivered with the pet's attack range and the truncated damage.
                COL_SCRIPT.dontMoveAddDamage(get_attRan(), (int)Damage, this);
            }
            else
            {
                COL_SCRIPT.makeMiss();
            }
        }
    }

    #region 공격 이펙트

    private void castFunc(GameObject in_orgObj, CreatureBase.E_CAST_EFF in_ceID)
    {
        if (null == in_orgObj)
            return;

        GameObject _castEff_SK1 = null;
        // Nothing happens for a null prefab or when makeEffect fails. Otherwise the effect is
        // parented to the pet and registered under its cast slot.
        if (false == makeEffect(ref _castEff_SK1, in_orgObj, get_effPos(Define.EffPos.BOTTOM), agent.transform.rotation))
            return;

        _castEff_SK1.transform.parent = agent.transform;

        addCastEffect(_castEff_SK1, in_ceID);
    }

    private void EFF03_CASTING()
    {
        castFunc(SK03_CASTING, CreatureBase.E_CAST_EFF.C_AK1);
    }

    private void EFF04_CASTING()
    {
        castFunc(SK04_CASTING, CreatureBase.E_CAST_EFF.C_AK2);
    }

    /// <summary>
    /// The skill cast effects come from the skill data rather than from the fields above.
    /// </summary>
    private void EFF05_CASTING()
    {
        castFunc(get_SkillCastEff(Define.SKILL_TYPE.SK_1), CreatureBase.E_CAST_EFF.C_SK1);
    }

    private void EFF06_CASTING()
    {
        castFunc(get_SkillCastEff(Define.SKILL_TYPE.SK_2), CreatureBase.E_CAST_EFF.C_SK2);
    }

    #endregion//공격 이펙트

    private void SkillAbleFalse()
    {
        // Locks auto and queued skills for 3 seconds. Each call starts its own timer, so the
        // earliest pending timer unlocks them.
        SKILLABLE = false;
        StartCoroutine(SkillAbleDelay());
    }

    private IEnumerator SkillAbleDelay()
    {
        yield return new WaitForSeconds(3f);

        // Unlocking also clears any queued skill code and the pending SKILL flag.
        SKILLNUM = 0;
        SKILLABLE = true;
        SKILL = false;
    }

    public override void FearStart(GameObject fear, float time, SkillData skilldata, GameObject in_eff = null)
    {
        // Each crowd-control duration is passed through check_IMM_HALFTIME before the base effect
        // starts.
        float _time = check_IMM_HALFTIME(time);
        base.FearStart(fear, _time, skilldata, in_eff);
    }

    public override void DontMoveStart(float time, SkillData skilldata, GameObject in_eff = null)
    {
        float _time = check_IMM_HALFTIME(time);
        base.DontMoveStart(_time, skilldata, in_eff);
    }

    public override void SleepStart(float time, SkillData skilldata, GameObject in_eff = null)
    {
        float _time = check_IMM_HALFTIME(time);
        base.SleepStart(_time, skilldata, in_eff);
    }

    public override void FreezeStart(float time, SkillData skilldata, GameObject in_eff = null)
    {
        float _time = check_IMM_HALFTIME(time);
        base.FreezeStart(_time, skilldata, in_eff);
    }

    public override void HardenStart(float time, SkillData skilldata, GameObject in_eff = null)
    {
        float _time = check_IMM_HALFTIME(time);
        base.HardenStart(_time, skilldata, in_eff);
    }

    public override void StunStart(float time, SkillData skilldata, GameObject in_eff = null)
    {
        float _time = check_IMM_HALFTIME(time);
        base.StunStart(_time, skilldata, in_eff);
    }

    public override void TemptationStart(GameObject temptation, float time, SkillData skilldata,GameObject in_eff = null)
    {
        // Temptation also cancels any retreat in progress.
        DISTANCE_START = false;
        float _time = check_IMM_HALFTIME(time);
        base.TemptationStart(temptation, _time, skilldata, in_eff);
    }

    public override IEnumerator HPD_Heal(int damage)
    {
        // Heals once, waits 7 s (when AbleSocialSkill is set) or 2 s, then repeats while more than
        // 2 s of HPD_HealTime remain.
        if (!DEAD && !NONHPHEAL)
        {
            add_HP(damage);
            makeDMG_NUM(damage, Define.LABEL_TYPE.HP_HEAL, 0.2f, 0f);

            yield return new WaitForSeconds((DungeonGlobal.AbleSocialSkill) ? 7 : 2);
            // The budget drops by 2 per tick whatever the wait. Starting at 6 gives three heals: 6
            // becomes 4, then 2, then the last tick sets it to 0.
            if (HPD_HealTime - 2 > 0)
            {
                HPD_HealTime -= 2f;
                StartCoroutine(HPD_Heal(damage));
            }
            else
                HPD_HealTime = 0f;
        }
        else
        {
            HPD_HealTime = 0f;
        }
    }

    private IEnumerator DistanceCheck()
    {
        // Blocks the too-close check immediately, ends the retreat flag after 3 s, and after 2 s
        // more rerolls Distance_Rate and re-enables the check.
        DISTANCE_CHECK = false;
        yield return new WaitForSeconds(3f);

        DISTANCE_START = false;

        yield return new WaitForSeconds(2f);
        Distance_Rate = UnityEngine.Random.Range(0, 101);
        DISTANCE_CHECK = true;
    }

    public override int get_attRan()                    { return PT_AttRan;}
    public override void set_attRan(int in_attRan)      {PT_AttRan = in_attRan;}
    public override int get_Capa()                      { return PetInfo.Cre_Capa; }
    /// <summary>
    /// Defence and agility are capped by MAX_DEF and MAX_AGI.
    /// </summary>
    public override float get_defence()                 {return Mathf.Min(MAX_DEF, PT_Deffence); }
    public override int get_attMin()                    { return PT_Attack; }
    public override int get_attMax()                    { return PT_MAttack; }
    public override float get_ACC()                       { return PT_Acc; }
    public override float get_AGI()                       { return Mathf.Min(MAX_AGI, PT_Agi); }
    public override void rangeAtt_damage(int in_damage, CreatureBase in_attacker)
    {
        // An idle pet retaliates against a ranged attacker.
        base.rangeAtt_damage(in_damage, in_attacker);

        if(isTARGET_null())
        {
            setTARGET(in_attacker.gameObject);
        }
    }
    public override GameObject get_AttExplosionEff(int in_attNum)
    {
        GameObject _eff = null;
        switch (in_attNum)
        {
            case 1:
                _eff = SK03_EXPLOSION;
                break;
            case 2:
                _eff = SK04_EXPLOSION;
                break;
        }

        // Unknown slots and unset effects fall back to the default hit effect.
        if (null == _eff)
            _eff = get_EFF_Default_Hit();

        return _eff;
    }
    public override GameObject get_AttCastEff(int in_attNum)
    {
        GameObject _eff = null;
        switch (in_attNum)
        {
            case 1:
                _eff = SK03_CASTING;
                break;
            case 2:
                _eff = SK04_CASTING;
                break;
        }

        // The casting lookup also falls back to the default hit effect.
        if (null == _eff)
            _eff = get_EFF_Default_Hit();

        return _eff;
    }
    public override void set_AttCastEff(int in_attNum, GameObject in_obj)
    {
        switch (in_attNum)
        {
            case 1:
                SK03_CASTING = in_obj;
                break;
            case 2:
                SK04_CASTING = in_obj;
                break;
        }
    }

    public override void set_AttExplosionEff(int in_attNum, GameObject in_obj)
    {
        switch (in_attNum)
        {
            case 1:
                SK03_EXPLOSION = in_obj;
                break;
            case 2:
                SK04_EXPLOSION = in_obj;
                break;
        }
    }
    public override SkillData get_SkillData(Define.SKILL_TYPE in_skType)
    {
        SkillData _ret = null;
        switch (in_skType)
        {
            case Define.SKILL_TYPE.SK_1:
                _ret = SK1;
                break;
            case Define.SKILL_TYPE.SK_2:
                _ret = SK2;
                break;
            case Define.SKILL_TYPE.SK_P:
                _ret = Passive;
                break;
            default:
                break;
        }

        return _ret;
    }
    public override int get_SK_Stren(Define.SKILL_TYPE in_type)
    {
        PetItem my_pet = null;
        // Only a non-summoned pet with a saved item reads strengthen levels from that item. Every
        // other case uses the base result.
        if (!bIs_Summoned)
            my_pet = Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(DINDEX);

        if (null == my_pet)
        {
            return base.get_SK_Stren(in_type);
        }

        int _strengthen = 0;
        // Skill types other than the three slots give 0.
        switch (in_type)
        {
            case Define.SKILL_TYPE.SK_1:
                _strengthen = my_pet.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1).Strengthen;
                break;
            case Define.SKILL_TYPE.SK_2:
                _strengthen = my_pet.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2).Strengthen;
                break;
            case Define.SKILL_TYPE.SK_P:
                _strengthen = my_pet.GetSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE).Strengthen;
                break;
        }

        return _strengthen;
    }

    public override void setSTATE(int in_state)
    {
        // Every named state setter goes through this cast, so an out-of-range integer still
        // becomes a PET_STATE value.
        STATE = (PET_STATE)in_state;
    }
    public override void setSTATE_IDLE()
    {
        setSTATE((int)PET_STATE.Idle);
    }
    public override void setSTATE_ATTACK()
    {
        setSTATE((int)PET_STATE.Attack);
    }
    public override void setSTATE_RUN()
    {
        setSTATE((int)PET_STATE.Run);
    }
    public override void setSTATE_DEAD()
    {
        setSTATE((int)PET_STATE.Dead);
    }
    public override int get_SkillImm()
    {
        if (null == PetInfo)
            return 0;

        return PetInfo.Cre_SkillImm;
    }
    public override void insertTarget(GameObject in_target)
    {
        setTARGET(in_target);
        // A newly assigned target cancels any retreat in progress.
        DISTANCE_START = false;
    }

    public override bool isEnemyTeam(string in_tag)
    {
        // Only the exact tag "Monster" counts as an enemy, and isMyTeam treats every other tag as
        // a friend.
        return (in_tag == "Monster") ? true : false;
    }
    public override bool isMyTeam(string in_tag)
    {
        return (in_tag != "Monster") ? true : false;
    }
    public override int get_MoveVelocity()
    {
        return PT_MoveVelocity;
    }
    public override void ThrowProc(int in_throwAttRan, int in_throwAtt, CreatureBase in_attackerCRT)
    {
        dontMoveAddDamage(in_throwAttRan, in_throwAtt, in_attackerCRT);

        // Retaliates against the thrower only when idle and not retreating.
        if(isTARGET_null() && false == DISTANCE_START)
        {
            setTARGET(in_attackerCRT.gameObject);
        }
    }

    public override void initSkillUI()
    {
        coolTimeInit(SK1_Cooltime);
        coolTimeInit(SK2_Cooltime);
    }

    public override void updateMP()
    {
        updateManaShort();
    }

    public override void updateStateErrorProc()
    {
        updateConcentratedFire_btnState();
    }

    public override void initEffectLoad()
    {
        base.initEffectLoad();

        PetData pd = Singleton<XMLSingleton>.Instance.FindPetName(agent.name);
        if (null == pd)
            return;
        // The third skill slot is passed as 0 because the pet has only two active skills and a
        // passive.
        set_skillEff(pd.Cre_Skill, pd.Cre_Skill2, 0, pd.Cre_PassSkill);
    }

    public override Skill getSkill()
    {
        return PetSkill;
    }

    public override Vector3 get_UI_Bar_Pos()
    {
        // With no table row the bar sits at the zero vector; otherwise it uses the position string
        // from Info.Cre_Hpbar.
        if (null == Info)
            return Vector3.zero;

        string str = Info.Cre_Hpbar;

        return get_str_UI_Pos_to_Vec3(str);
    }

    public override void initAgentRadius()
    {
        if (null == Info)
            return;
        // The table radius is divided by the x scale so the scaled agent keeps the table size. A
        // radius of 1.5 at scale 3 is stored as 0.5.
        AgentRadius = Info.Cre_Radius / transform.localScale.x;
        Tbl_agentR = Info.Cre_Radius;

        agent.radius = AgentRadius;
    }

    public override bool isRunState()
    {
        return (STATE == PET_STATE.Run) ? true : false;
    }

    public override int getSTATE()
    {
        return (int)STATE;
    }

    public override void setHPRate(float in_val)
    {
        base.setHPRate(in_val);


        // After the base update, the HP rate is also passed to funcSetHP when a callback is set.
        if (null != funcSetHP)
            funcSetHP((float)in_val);
    }
}
