/*
 * Drives one dungeon monster or boss on top of CreatureDun. Start turns the MonsterData stored by
 * setCRTData into live stats, skills, a detection sphere, fade shaders and outline renderers.
 * FixedUpdate then runs a state machine each physics step: Idle finds a target or patrols, Run
 * chases and may open with a skill, Attack picks a skill or a normal swing and schedules the next
 * one through StartTime and UpdateTime, and queued damage in m_ATT_DAMAGE switches to Hit.
 * Animation events apply damage and casting effects at set frames of each clip. Death runs once
 * through DeadUpdate, which hands a fade-out closure to the skill routine manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameUtils;

using CodeStage.AntiCheat.ObscuredTypes;

public class MonScript : CreatureDun {

    private const float BOSS_START_SLOW_TIME_SCALE = 0.5f;              // 보스 시작시 슬로우 모션 시간계수
    private const float BOSS_START_DELAY_TIME = 1.5f;                   // 보스 시작시 슬로우 유지되는 시간 (단위:s)

    /// <summary>
    /// Added to the collider radius in Start to size the Range sphere that detects enemies. A
    /// collider radius of 40 gives a sphere of 150, or 180 in an alliance war.
    /// </summary>
    private const float MON_RANGE_ADD = 110f;                           // 인식 범위 추가값

    /// <summary>
    /// Filled once by OutLineSetting with one outline component per renderer. ColorChange switches
    /// them all on for 0.2 s after a player hit.
    /// </summary>
    public  List<EchoGameObject> OUTLINES;              // 몬스터 윤곽선 적용 상태값
    
    /// <summary>
    /// Stats for this instance, stored by setCRTData from MonsterData.Clone. PassiveStat edits it
    /// in place and StatChange derives the MT_ fields from it. FixedUpdate and the status overrides
    /// read it without a null check, so setCRTData must run before Start.
    /// </summary>
    private MonsterData     M_Stat;

    public MON_STATE        m_STATE;                    // 몬스터 상태
        
    /// <summary>
    /// Set by set_HPDamage and ThrowProc when the attacker is tagged Player. HitUpdate consumes it
    /// by starting ColorChange, which clears it again.
    /// </summary>
    public bool         PLAYER_ATTACK;               // 플레이어의 공격 판별
    public bool         SKILLHIT;                    // 스킬공격 판별

    // 로컬 스탯
    public int          P_HP;                        // P_HP  : 체력
    public  float          MT_Deffence;                 // MT_Defence : 방어
    public  float          MT_Acc;                      // MT_Hit : 명중
    public  float          MT_Agi;                      // MT_Dod : 회피
    public  float          MT_Critical;                 // MT_Critical : 치명타 확률
    /// <summary>
    /// Lower bound of the normal-hit roll in aniDamageCall. The integer Random.Range there excludes
    /// its upper bound, so with 10 and 20 a hit deals 10 to 19 before any critical multiplier.
    /// </summary>
    public  int            MT_Attack;                   // MT_Attack  : 공격력 MIN
    public  int            MT_MAttack;                  // MT_MAttack : 공격력 MAX
    /// <summary>
    /// Returned by get_attRan. AttackUpdate compares it with the target distance, and DamageProc
    /// passes it on with each normal hit.
    /// </summary>
    public  int            MT_AttRan;                   // MT_AttRan  : 공격 사거리
    public  int            MT_MoveVelocity;             // MT_MoveVelocity : 이동속도

    // 어빌리티 스탯
    public float FadeInDuration = 2f;
    /// <summary>
    /// Amount used by calculateAbility: added for sum stats and multiplied for multy stats. A value
    /// of 0 turns the ability bonus off for every stat.
    /// </summary>
    public float MON_AbilityLV = 0;
    /// <summary>
    /// Selects the one stat group ChangeAbility boosts. none leaves every stat as StatChange
    /// computed it.
    /// </summary>
    public MapLoadData.AbilityType MON_AbilityType = MapLoadData.AbilityType.none;
    // 스킬 강화 LV
    public int MON_SkillLV = 0;

    // 스킬
    ObscuredInt     MT_Skill1;                    // MT_Skill1 : 시전하는 스킬 종류
    ObscuredInt     MT_Skill2;                    // MT_Skill2 : 시전하는 스킬 종류
    ObscuredInt     MT_Skill3;                    // MT_Skill3 : 시전하는 스킬 종류
    ObscuredInt     MT_Skill1Prob;                // MT_Skill1Prob : 스킬1 시전확률    
    ObscuredInt     MT_Skill2Prob;                // MT_Skill2Prob : 스킬2 시전확률
    ObscuredInt     MT_Skill3Prob;                // MT_Skill3Prob : 스킬3 시전확률
    /// <summary>
    /// Each CheDelay becomes Delay when its skill is chosen, and SkillDelay then keeps SKILLABLE
    /// false for that many seconds.
    /// </summary>
    ObscuredInt     MT_Skill1CheDelay;            // MT_Skill1CheDelay : 스킬1 시전 딜레이
    ObscuredInt     MT_Skill2CheDelay;            // MT_Skill2CheDelay : 스킬2 시전 딜레이
    ObscuredInt     MT_Skill3CheDelay;            // MT_Skill3CheDelay : 스킬3 시전 딜레이
    /// <summary>
    /// SkillConditionCheck also accepts 3, which tests the target's HP percentage. It returns false
    /// for 0 and for any code it does not list.
    /// </summary>
    ObscuredInt     MT_Skill1Condition;           // MT_Skill1Condition : 스킬1 시전 조건(0:제한없음,1:확률,2:체력)
    ObscuredInt     MT_Skill2Condition;           // MT_Skill2Condition : 스킬1 시전 조건(0:제한없음,1:확률,2:체력)
    ObscuredInt     MT_Skill3Condition;           // MT_Skill3Condition : 스킬1 시전 조건(0:제한없음,1:확률,2:체력)

    /// <summary>
    /// Filled by initSkillData from the skill table with the level applied. RunUpdate reads
    /// skillDist and the first effect's target type from these, and get_SkillData exposes them by
    /// slot.
    /// </summary>
    public SkillData    SK1;                                    // MT_Skill1 스킬
    public SkillData    SK2;                                    // MT_Skill2 스킬
    public SkillData    SK3;                                    // MT_Skill3 스킬
    public SkillData    Passive;                                // MT_PasSkill 스킬

    /// <summary>
    /// Skill component on the agent, fetched in Start. aniDamageCall sets its Main and Target
    /// before a skill resolves, and getSkill returns it.
    /// </summary>
    Skill sk;

    /// <summary>
    /// Started in Start for FadeInDuration seconds. While it runs, FixedUpdate sets the tint alpha
    /// from its progress. When it times out, FixedUpdate restores Shader0 and turns on searching
    /// and the collider.
    /// </summary>
    StopwatchTimer FadeInTimer;               // 페이드인 타이머
    /// <summary>
    /// Started by the death closure for the length of the death clip. When it times out,
    /// FixedUpdate deactivates, reports and destroys the monster.
    /// </summary>
    StopwatchTimer FadeOutTimer;              // 페이드아웃 타이머

    /// <summary>
    /// Material of the first skinned mesh, or else of the first mesh renderer. Start switches it to
    /// the dungeon fade shader, and set_fadeRender writes its _TintColor alpha.
    /// </summary>
    Material Material0;

    // 보스용 HP바
    public  UISlider                BossHP;     // 보스 보스용 HP Bar
    
    public DF_GM_ForEach        m_func_GroupMonForEach = null;      //MT_SkillGroup 부분 로직 스팩 관련 사항은 함수 주석 적어놨음.
    /// <summary>
    /// Two patrol points. SearchSectorProc always walks toward the farther one, so the monster
    /// shuttles between them. initMon allocates the array with both slots null, and patrolling
    /// waits until both are assigned.
    /// </summary>
    public Transform[]              RoamingSecter;          // RoamingSecter : 몬스터 어그로 범위 꼭짓점
    public GameObject               DeadEFF;               // DeadEFF : 몬스터 사망 이펙트
    /// <summary>
    /// Found in initMon as the child EFF_Choice02. Start scales its particles by monster size, and
    /// setRingActive toggles it.
    /// </summary>
    public GameObject               Ring;                   // Ring : 몬스터 원형 표시 링    
    public GameObject SK03_CASTING;                         // 스킬 시전 이펙트 : 기본공격A
    public GameObject SK04_CASTING;                         // 스킬 시전 이펙트 : 기본공격B
    /// <summary>
    /// Hit effects spawned on the target by aniDamageCall after a normal hit. An empty slot is
    /// filled with the dungeon's default hit effect the first time it is needed.
    /// </summary>
    public GameObject SK03_EXPLOSION;                       // 스킬 시전 후 폭발 타입 공격 : 기본공격A
    public GameObject SK04_EXPLOSION;                       // 스킬 시전 후 폭발 타입 공격 : 기본공격B

    /// <summary>
    /// Clip names that playBossStartAni plays in array order.
    /// </summary>
    public string[] arrBossStartAni;        // 보스 시작 시 
    /// <summary>
    /// True while the boss intro plays. IdleUpdate returns at once while it is set, so the boss
    /// neither targets nor patrols.
    /// </summary>
    bool        m_bIsBossStartAniPlay;
    float       m_backupTimeScale;
    /// <summary>
    /// Saved by bossAniShow and restored by the death closure before the dungeon ends.
    /// </summary>
    Quaternion  m_bossFirstRot;             //보스 첫번째 로테이션
    Vector3     m_bossFirstPos;             // 보스 첫번째 포지션

    //몬스터 딜레이 시전
    ObscuredInt     m_iDelay = 5;

    delegate void DF_MatSetColor(Material in_mat);
    delegate void DF_effObj_targetObj(GameObject in_effObj, GameObject in_targetObj);
    delegate void DelegateMakeEffect_attP(GameObject in_orgObj, Transform in_targetTran, SKILL_OPTION in_nameNum, float in_effTime);
    public delegate void DelegateMakeEffect_attP_ref(GameObject in_orgObj, Transform in_targetTran, SKILL_OPTION in_nameNum, float in_effTime, ref GameObject out_eff);
    /// <summary>
    /// Signature of the skill-start lambda in AttackUpdate. The ref parameter hands back the clip
    /// length, so the caller can add it to the wait before the next attack.
    /// </summary>
    delegate void Delegate_Skill_Play(string in_aniNum, int in_soundNum, int in_skillDelay, ref float out_aniDelay);
    /// <summary>
    /// Signature of the skill-start lambda in RunUpdate, which sets the timing fields itself
    /// instead of returning a length.
    /// </summary>
    delegate void Delegate_Skill_Play2(string in_aniNum, int in_soundNum, int in_skillDelay);

    #region Property
    /// <summary>
    /// 몬스터 상태
    /// </summary>
    public MON_STATE STATE
    {
        get 
        { 
            return m_STATE;
        }
        set
        {
            if (m_STATE != value)
            {
                m_STATE = value;
            }
        }
    }

    /// <summary>
    /// Whole seconds, held obscured, that the next SkillDelay run waits. It starts at 5, and each
    /// skill start writes its own CheDelay here before SkillDelay is started.
    /// </summary>
    int Delay
    {
        get{
            return m_iDelay;
        }
        set{
            m_iDelay = value;
        }
    }
    #endregion

    /// <summary>
    /// initMon runs here, before Start, because Start and most methods compare agent.name with the
    /// boss name.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        initMon();
    }

    /// <summary>
    /// Cuts the object name at the first '(' so an instance named "Orc(Clone)" becomes "Orc". That
    /// lets the equality checks against Define.Define.str_BOSS match instantiated copies. The child
    /// EFF_Choice02 must exist, or taking its gameObject throws.
    /// </summary>
    void initMon()
    {
        RoamingSecter = new Transform[2];
        string[] arrStr = agent.gameObject.name.Split('(');
        agent.gameObject.name = arrStr[0];
        Ring = agent.transform.FindChild("EFF_Choice02").gameObject;
    }

    /// <summary>
    /// Order matters here. PassiveStat edits M_Stat before StatChange derives the live stats, and
    /// P_HP must be final before NOW_HP is set from it.
    /// </summary>
    protected override void Start()
    {
        // 1. 비활성화 상태로 던전에 들어간 경우
        if (bIs_Summoned)
        {
            agent.enabled = true;
        }
        
        if (DungeonGlobal.m_gDunType == Define.DungeonType.ALLIANCE_WAR)
        {
            // In an alliance war the monster heads for the player at once instead of waiting to
            // detect a target.
            agent.SetDestination(DungeonGlobal.Player.transform.position);
        }

		// 일반 몹 강제로 렌더러 보이기 처리 추가
		if(agent.name == Define.Define.str_BOSS && DungeonGlobal.m_gDunType == Define.DungeonType.BOSS)
		{
			set_rendererVisi(true);
		}

        base.Start();
	    
        TemptationStopDist = Define.Define.TEMPTATION_STOP_DIST_CONTROL;


        initEX_POSITION();
        sk = agent.GetComponent<Skill>();
        if (M_Stat != null)
        {
            ParticleSystem ringEffect = Ring.GetComponent<ParticleSystem>();
            // Ring particle size grows with monster size. With MT_Size 2 the start size becomes
            // 3.4 times the prefab value.
            ringEffect.startSize = ringEffect.startSize * M_Stat.MT_Size * 1.7f;
        }
        // The collider stays off while the monster fades in. Non-boss monsters turn it back on a
        // few lines below; the boss gets it only when FadeInTimer times out in FixedUpdate.
        agent.collider.enabled = false;
        // StartTime anchors the attack timer. AttackUpdate fires when Time.time minus StartTime
        // reaches UpdateTime.
        StartTime = Time.time;

        // Must run before StatChange, because it changes M_Stat values that StatChange scales into
        // P_HP and the attack bounds.
        PassiveStat();
        
        if (M_Stat != null)
        {
            StatChange();
            set_attRan(M_Stat.MT_AttRan);
            // Table skill ids, chances, delays and conditions are copied into the obscured fields
            // that AttackUpdate and RunUpdate read.
            MT_Skill1 = M_Stat.MT_Skill1;
            MT_Skill2 = M_Stat.MT_Skill2;
            MT_Skill3 = M_Stat.MT_Skill3;
            MT_Skill1Prob = M_Stat.MT_Skill1Prob;
            MT_Skill2Prob = M_Stat.MT_Skill2Prob;
            MT_Skill3Prob = M_Stat.MT_Skill3Prob;
            MT_Skill1CheDelay = M_Stat.MT_Skill1CheDelay;
            MT_Skill2CheDelay = M_Stat.MT_Skill2CheDelay;
            MT_Skill3CheDelay = M_Stat.MT_Skill3CheDelay;
            MT_Skill1Condition = M_Stat.MT_Skill1Condition;
            MT_Skill2Condition = M_Stat.MT_Skill2Condition;
            MT_Skill3Condition = M_Stat.MT_Skill3Condition;
        }

        // The monster starts at full HP, after level, buffs and ability have set P_HP.
        NOW_HP = P_HP;
        
        // Detection radius is the collider radius plus MON_RANGE_ADD, raised by 20% in an alliance
        // war. RangeATTRadius keeps the final value.
        float agentRadius = getColliderRadius() + MON_RANGE_ADD;
        if (DungeonGlobal.m_gDunType == Define.DungeonType.ALLIANCE_WAR)
        {
            agentRadius *= 1.2f;
        }
        Range.GetComponent<SphereCollider>().radius = agentRadius;
        RangeATTRadius = Range.GetComponent<SphereCollider>().radius;

        // Uses the first skinned mesh if there is one, else the first mesh renderer, so at least
        // one of the two arrays must be non-empty.
        if (SkinnedMesh.Length != 0)
            Material0 = SkinnedMesh[0].material;
        else
            Material0 = MeshRen[0].material;

        changeShader();

        if (DungeonGlobal.D_GLOBAL != null)
        {
            Material0.shader = DungeonGlobal.D_GLOBAL.FadeShader;
        }

        FadeInTimer = new StopwatchTimer();

        // Non-boss monsters start searching right away. A monster named as the boss waits until
        // FadeInTimer finishes in FixedUpdate.
        if ( transform.name != Define.Define.str_BOSS )
        {
            SearchingStart = true;
            agent.collider.enabled = true;
        }

        setShader(Material0.shader);
        FadeInTimer.Begin(FadeInDuration);
        FadeOutTimer = new StopwatchTimer();

        // Every monster except the boss inside a boss dungeon turns to the player and starts fully
        // transparent so the fade-in shows. A boss-named monster in another dungeon type is logged
        // and handled the same way.
        if (agent.name != Define.Define.str_BOSS ||
			DungeonGlobal.m_gDunType != Define.DungeonType.BOSS)
        {
            if( agent.name == Define.Define.str_BOSS )
            {
                GameUtils.GameDebug.Log("normal boss!!");
            }

            if (DungeonGlobal.Player != null)
            {
                agent.transform.LookAt(DungeonGlobal.Player.transform);
            }
            startTransparentZero();
        }
        
        // Skills start locked for the initial Delay of 5 seconds.
        StartCoroutine(SkillDelay());

        // OUTLINES must exist before OutLineSetting fills it and before ColorChange loops over it.
        OUTLINES = new List<EchoGameObject>();
        OutLineSetting();

        //<----------------------------------------- 보스관련 추가
        // 보스면 보스체력바를 수행함
        if (agent.name == Define.Define.str_BOSS)
        {
            // The boss uses the shared dungeon HP bar instead of its own. The tutorial flag keeps
            // that bar hidden, but the name and slider are still wired up.
            if (DungeonGlobal.D_GLOBAL.isForceIgnoreUIByTutorial == false)
            {
                DungeonGlobal.BossUIHP.SetActive(true);	
            }
            
            DungeonGlobal.BossUIHP.transform.FindChild("Name").GetComponent<UILabel>().text = M_Stat.MT_Name;
            base.set_UI_BAR_active(false);
            BossHP = DungeonGlobal.BossUIHP.transform.FindChild(Define.Define.str_BOSS_UI_HP_BAR).GetComponent<UISlider>();
        }
        else
        {
            // Regular monsters hide their MP bar and drop the boss slider, so FixedUpdate falls
            // back to setHPRate for their own bar.
            MP.gameObject.SetActive(false);
            Destroy(BossHP);
        }
        //----------------------------------------->
        if (M_Stat != null)
        {
            if (M_Stat.MT_MonsterAttri == 5)
            {
                // 몬스터속성이 5(고정)이면 옵스타클도 넣어준다.
                NavMeshObstacle obstacle = agent.GetComponent<NavMeshObstacle>();
                // The NavMeshObstacle is fetched, not added, so the prefab must already carry one.
                obstacle.radius = agent.radius;
                obstacle.height = 20;
            }
            
            // Move speed is the buff multiplier times the table speed, after ChangeAbility may
            // have scaled MT_MoveVelocity.
            set_agentSpeed(ADDMoveSpeed * MT_MoveVelocity);
        }

        // Random value from 0 to 100 inclusive, because the integer overload of Random.Range
        // excludes its upper bound.
        Distance_Rate = Random.Range(0, 101);
        agent.gameObject.collider.isTrigger = true;
        saveSize();
        
        if (agent.name == Define.Define.str_BOSS &&
			DungeonGlobal.m_gDunType == Define.DungeonType.BOSS)
        {
            // The boss in a boss dungeon stays in its intro state. IdleUpdate does nothing until
            // playBossStartAni clears this flag.
            m_bIsBossStartAniPlay = true;
            if (DungeonGlobal.D_GLOBAL != null)
            {
                DungeonGlobal.D_GLOBAL.setBossReadyStart(BOSS_ANI_TYPE.MON_READY);
            }
        }

    }

    /**@brief
    캐릭터에 대한 스킬 정보 초기화 루틴
    @param 
    @see 
    @remarks  몹 또는 BOSS 할당에 대한 정보
    */

    public override void initSkillData()
    {
        // Each non-zero id is looked up in the skill table, and the Clone result goes through
        // updateSkill_LV for its slot. An id of 0, or an id the table lacks, leaves that slot as
        // it was.
        if (M_Stat == null)
        {
            return;
        }

        if (M_Stat.MT_PassSkill != 0)
        {
            SkillData sd_sk1 = XMLSingleton.Instance.FindSkillList(M_Stat.MT_PassSkill);
            if (sd_sk1 != null)
            {
                Passive = (SkillData)sd_sk1.Clone();
                updateSkill_LV(ref Passive, Define.SKILL_TYPE.SK_P);
            }
        }

        if (M_Stat.MT_Skill1 != 0)
        {
            SkillData sd_sk1 = XMLSingleton.Instance.FindSkillList(M_Stat.MT_Skill1);
            if (sd_sk1 != null)
            {
                SK1 = (SkillData)sd_sk1.Clone();
                updateSkill_LV(ref SK1, Define.SKILL_TYPE.SK_1);
            }
        }
        if (M_Stat.MT_Skill2 != 0)
        {
            SkillData sd_sk2 = XMLSingleton.Instance.FindSkillList(M_Stat.MT_Skill2);
            if (sd_sk2 != null)
            {
                SK2 = (SkillData)sd_sk2.Clone();
                updateSkill_LV(ref SK2, Define.SKILL_TYPE.SK_2);
            }
        }
        if (M_Stat.MT_Skill3 != 0)
        {
            SkillData sd_pas = XMLSingleton.Instance.FindSkillList(M_Stat.MT_Skill3);
            if (sd_pas != null)
            {
                SK3 = (SkillData)sd_pas.Clone();
                updateSkill_LV(ref SK3, Define.SKILL_TYPE.SK_3);
            }
        }
    }

    /**@brief
    스킬 강화 단계를 반환한다.
    @param 
    @see 
    @remarks  몹 또는 BOSS 할당
    */
    public override int 
        get_SK_Stren( Define.SKILL_TYPE in_type )
    {
        // Every skill slot shares the one MON_SkillLV, whatever type is asked for.
        return MON_SkillLV;
	}
	
	public override void initCoolTimeManager ()
	{
		if ( DungeonGlobal.D_GLOBAL != null )
		{
			// Without a dungeon global the manager stays unset, and g_cooltimeStart then does
			// nothing.
			m_coolTimeManager = DungeonGlobal.D_GLOBAL.coolTimeManager;
		}
	}

    /// <summary>
    /// 보스 시작 애니메이션
    /// </summary>
    public void bossAniShow()
    {
        // Position and rotation are saved first, so the death closure can put the boss back before
        // it ends the dungeon.
        m_bossFirstPos = agent.transform.position;
        m_bossFirstRot = agent.transform.rotation;
        GameDebug.Log("BOSS START ANI");
        StartCoroutine(playBossStartAni());
    }

	/**@brief
		Ring이펙트를 uniqueRing(보스한정)의 활성화 상태에 따라 활성화 제어합니다.
	@param 
	@see 
	@remarks		Ring의 활성화/비활성화 제어 action
   */
	public void setRingActive( bool in_active )
	{
		// A boss in a boss dungeon ignores requests to hide its ring. Requests to show it still go
		// through.
		if( in_active == false &&
			agent.name == Define.Define.str_BOSS &&
			DungeonGlobal.m_gDunType == Define.DungeonType.BOSS )
		{
			// 이펙트는 언제나 켜지도록 한다.
			return;
		}

		if( Ring != null )
		{
			Ring.SetActive(in_active);
		}
	}

    public override void initAniString()
    {
        // Maps each animation role to a clip name. Every state method and animation check below
        // plays or tests clips through these fields.
        str_DI_ANI = "09";
        str_SK1_ANI = "05";
        str_SK2_ANI = "06";
        str_SK3_ANI = "07";
        str_SKCOMBO_ANI = "none";
        str_ST_ANI = "10";
        str_AK1_ANI = "03";
        str_AK2_ANI = "04";
        str_HT_ANI = "08";
        str_CA_ANI = "12";
        str_BA_ANI = "01";
        str_RN_ANI = "02";
        str_POSE_ANI = "11";
	}

    /// <summary>
    /// 보스 시작 에니메이션 한번 재생
    /// </summary>
    /// <returns></returns>
    public IEnumerator playBossStartAni()
    {
        if (arrBossStartAni.Length <= 0)
        {
            yield return null;
        }
        
        m_bIsBossStartAniPlay = true;

        WrapMode backupWrapMode = WrapMode.Once;
        
        // Each intro clip is forced to play once so WaitForAnimation can finish, and then its own
        // wrap mode is restored. After the last clip the default animation resumes and the intro
        // flag clears.
        for (int i = 0; i < arrBossStartAni.Length; i++)
        {
            var nowAni = arrBossStartAni[i];
            backupWrapMode = agent.animation[nowAni].wrapMode;
            agent.animation[nowAni].wrapMode = WrapMode.Once;
            GameDebug.Log("mon ani play Time.time" + Time.time);
            playAni(nowAni, false);
            yield return StartCoroutine(Util.WaitForAnimation(agent.animation));
            agent.animation[nowAni].wrapMode = backupWrapMode;
        }

        agent.animation.Play();
        
        m_bIsBossStartAniPlay = false;
    }

    /// <summary>
    /// 무조건 플레이어 바라본다
    /// </summary>
    public void setPlayerLookAt()
    {
        if (DungeonGlobal.Player != null)
        {
            agent.transform.LookAt(DungeonGlobal.Player.transform);
        }
    }
    
    IEnumerator bossStartDelay()
    {
        m_backupTimeScale = Time.timeScale;
        DunBuTime.setTimeScale(BOSS_START_SLOW_TIME_SCALE, false);
        
        yield return new WaitForSeconds(BOSS_START_DELAY_TIME);

        DunBuTime.setTimeScale(m_backupTimeScale, false);
    }


    /// <summary>
    /// Passive 수치에 관한 함수
    /// </summary>
    protected override void PassiveStat()
    {
        
        // Applies the passive skill's stat effects to M_Stat itself, so they carry into every
        // later StatChange. Crit, dodge, hit and defence are additive. ATTUP and HPUP multiply: a
        // value of 1.2 turns max attack 100 into 120, and ATTUP changes only MT_MAttack, not
        // MT_Attack.
        SkillData skillPassive = get_SkillData(Define.SKILL_TYPE.SK_P);
        if (skillPassive == null || skillPassive.index.Equals(0)) 
            return;

        foreach (KeyValuePair<SkillData.SK_EFF_NUM, SkillEffData> eff in skillPassive.SkillEffDic)
        {
            float Val = eff.Value.Val;
            // A zero value ends the loop, so effects listed after it are not applied.
            if (Val == 0)
            {
                break;
            }
            SKILL_OPTION skillOpt = (SKILL_OPTION)eff.Value.effType;

            switch (skillOpt)
            {
                case SKILL_OPTION.CRIUP:
                    M_Stat.MT_Critical += Val;
                    break;
                case SKILL_OPTION.AGIUP:
                    M_Stat.MT_Dod += Val;
                    break;
                case SKILL_OPTION.ACCUP:
                    M_Stat.MT_Hit += Val;
                    break;
                case SKILL_OPTION.ATTUP:
                    {
                        float newValue = M_Stat.MT_MAttack * Val;
                        M_Stat.MT_MAttack = (int)newValue;
                        break;
                    }
                case SKILL_OPTION.DEFUP:
                    M_Stat.MT_Defence += Val;
                    break;
                case SKILL_OPTION.HPUP:
                    {
                        float newValue = M_Stat.MT_HP * Val;
                        M_Stat.MT_HP = (int)newValue;
                        break;
                    }
                // MPUP has no effect on monsters.
                case SKILL_OPTION.MPUP:
                    break;
            }

        }
    }

    /// <summary>
    /// Scales a base value by 30% for each level above 1. At level 3 a base of 100 becomes 100 ×
    /// 1.6 = 160, and level 1 leaves it unchanged. The double result is truncated toward zero.
    /// </summary>
    public int getLevelData (int in_val)
    {
        return (int)(in_val * (1 + ((m_ctrLevel - 1) * 0.3)));
    }

    /// <summary>
    /// 버프 디버프에 따른 수치 조정 함수
    /// </summary>
    public override void StatChange()
    {                   
        //수치 변경
        P_HP = getLevelData(M_Stat.MT_HP) + (int)ADDHP;
        // Defence, hit, dodge and crit take flat buff additions and debuff subtractions. P_HP
        // above and both attack bounds also scale with level.
        MT_Deffence = M_Stat.MT_Defence + ADDDef - DecDef;
        MT_Acc = M_Stat.MT_Hit + ADDAcc - DECAcc;

        // Knockdown sets dodge to zero outright.
        MT_Agi = bIs_KnockDown == true ? 0 : M_Stat.MT_Dod + ADDAgi - DECAgi;
        
        MT_Critical = M_Stat.MT_Critical + ADDCri - DecCri;
        // Attack uses buff multipliers rather than offsets. A level-scaled 160 with ADDATT 1.5 and
        // DecATT 0.5 gives 120.
        MT_Attack = (int)(getLevelData(M_Stat.MT_Attack) * ADDATT * DecATT);
        MT_MAttack = (int)(getLevelData(M_Stat.MT_MAttack) * ADDATT * DecATT);
        MT_MoveVelocity = M_Stat.MT_MoveVelocity;

        //최대체력 + 현재 체력 값 변경
        
        base.StatChange();

        // 능력치 변경
        ChangeAbility();

        // A summoned monster takes the summoner's derived stats, replacing its own level, buff and
        // ability results. Move speed stays its own.
        if (bIs_Summoned &&
            M_Stat != null &&
            Summoner != null)
        {
            var monScript = Summoner.GetComponent<MonScript>();
            if( monScript != null )
            {
                P_HP = monScript.P_HP;
                MT_Deffence = monScript.MT_Deffence;
                MT_Acc = monScript.MT_Acc;
                MT_Agi = monScript.MT_Agi;
                MT_Critical = monScript.MT_Critical;
                MT_Attack = monScript.MT_Attack;
                MT_MAttack = monScript.MT_MAttack;
			}
        }
    }

    /// <summary>
    /// 몬스터 능력치 추가 변환 함수
    /// </summary>
    private void ChangeAbility()
    {
        // Runs after base.StatChange, so the ability bonus lands on top of buffed values. Attack,
        // HP and move speed multiply by MON_AbilityLV; defence, accuracy, dodge and crit add it.
        // With ATT and a level of 1.5, attack bounds of 100 and 140 become 150 and 210.
        switch (MON_AbilityType)
        {
            case MapLoadData.AbilityType.ATT :
                MT_Attack = (int)calculateAbility(MT_Attack, AbilityAddType.multy);
                MT_MAttack = (int)calculateAbility(MT_MAttack, AbilityAddType.multy);
                break;
            case MapLoadData.AbilityType.HP:
                P_HP = (int)calculateAbility(P_HP, AbilityAddType.multy);
                break;
            case MapLoadData.AbilityType.DEF:
                MT_Deffence = calculateAbility(MT_Deffence, AbilityAddType.sum);
                break;
            case MapLoadData.AbilityType.ACC:
                MT_Acc = calculateAbility(MT_Acc, AbilityAddType.sum);
                break;
            case MapLoadData.AbilityType.AGI:                
                MT_Agi = calculateAbility(MT_Agi, AbilityAddType.sum);
                break;
            case MapLoadData.AbilityType.CRI:
                MT_Critical = calculateAbility(MT_Critical, AbilityAddType.sum);
                break;
            case MapLoadData.AbilityType.MOVE_SPPED:
                MT_MoveVelocity = (int)calculateAbility(MT_MoveVelocity, AbilityAddType.multy);
                break;
        }
    }
    /// <summary>
    /// calculateAbility handles only sum and multy; none and max return the value unchanged.
    /// </summary>
    enum AbilityAddType
    {
        none,
        sum,
        multy,
        max,
    }
    /// <summary>
    /// Returns the value unchanged when MON_AbilityLV is 0, whatever the type.
    /// </summary>
    private float calculateAbility(float value, AbilityAddType type)
    {
        float newVal = value;
        if (MON_AbilityLV != 0f)
        {
            switch (type)
            {
                case AbilityAddType.sum:
                    newVal = value + MON_AbilityLV; 
                    break;
                case AbilityAddType.multy:
                    newVal = value * MON_AbilityLV;                    
                    break;
            }
        }

        return newVal;


    }
    

    /// <summary>
    /// The alpha goes into the fade material's _TintColor with white RGB, then to the base
    /// renderers. For the boss the shared HP bar fades too, through its UIPanel if it has one, else
    /// through its UIWidget.
    /// </summary>
    public override void set_fadeRender(float in_alphaVal)
    {
		Material0.SetColor("_TintColor", new Color(1f, 1f, 1f, in_alphaVal));
		base.set_fadeRender( in_alphaVal );

		if( agent.gameObject.name == Define.Define.str_BOSS )
		{
			if( DungeonGlobal.BossUIHP.GetComponent<UIPanel>() == null )
			{
				DungeonGlobal.BossUIHP.GetComponent<UIWidget>().alpha = in_alphaVal;
			}
			else
			{
				DungeonGlobal.BossUIHP.GetComponent<UIPanel>().alpha  = in_alphaVal;
			}
		}
    }
    


    /// <summary>
    /// Each physics step it refreshes the UI position. It then runs either the full state machine
    /// or, for the branch marked fixed, only fade-in and damage. The summon leash, HP bar update
    /// and death check follow in both cases.
    /// </summary>
    protected void FixedUpdate()
    {
        update_UIPOS();
        
        // Once DEAD is set, fixed monsters also take this branch. It is the only one that advances
        // FadeOutTimer and removes the body.
        if (M_Stat.MT_MonsterAttri != 5 || DEAD)
        {
            if (!isTARGET_null() && !DEAD)
            {
                GameObject targetObj = getTARGET();
                CreatureBase targetCRT = getTARGET_CRT();

                if (agent.enabled == true)
                {
                    // Closer targets give a higher avoidance value: at a distance of 30 the value
                    // is 70.
                    int avoidValue = (int)(100.0f - InGameFunc.get_crtDist(this, targetCRT));
                    agent.avoidancePriority = avoidValue;
                }

                // A target whose collider is off, or which has left detection range, is dropped
                // and the monster goes idle.
                if (targetObj.collider.enabled)
                {
                    setStopDist(targetCRT);

                    if (targetCRT != null && is_InRangeEnemy(targetCRT) == false)
                    {
                        STATE = MON_STATE.Idle;
                        setTARGET(null);
                    }
                }
                else
                {
                    STATE = MON_STATE.Idle;
                    setTARGET(null);
                }
            }

            // Game over forces every monster into Dead.
            if (DungeonGlobal.GameOver)
            {
                STATE = MON_STATE.Dead;
            }
            
            if (FadeInTimer.IsStarted())
            {
                if (FadeInTimer.IsTimedOut())
                {
                    FadeInTimer.Stop();
                    // When fade-in ends, the original shader returns and searching and the
                    // collider start, for the boss as well.
                    setShader(Shader0);

                    SearchingStart = true;
                    agent.collider.enabled = true;
                }
                else
                {
                    if (!DEAD)
                    {
                        float curTime = FadeInTimer.GetTimeProgressRate();
						// 기존 0.2f + 0.6의 비율에 대해서는 가시성 문제가 존재.따라서 다음과 같이 계산한다.
                        set_fadeRender(curTime);
                    }
                }
            }

            if (FadeOutTimer.IsStarted())
            {
                if (FadeOutTimer.IsTimedOut())
                {
                    FadeOutTimer.Stop();
                    setShader(Shader0);
                    // The object is deactivated and reported to the dungeon global before it is
                    // destroyed.
                    agent.gameObject.SetActive(false);
                    if (DungeonGlobal.D_GLOBAL != null)
                    {
                        DungeonGlobal.D_GLOBAL.monsterFadeOut(agent.gameObject);
                    }
                    Destroy(agent.gameObject);                    
                }
                else
                {
                    float curTime = FadeOutTimer.GetTimeLeftRate();
                    set_fadeRender(curTime);

                }
            }

            // Attack is skipped while attacks are blocked or HARDEN is set; Run is skipped while
            // movement is blocked or HARDEN is set.
            switch (STATE)
            {
                case MON_STATE.Idle:
                    if (!DEAD)
                    {
                        IdleUpdate();
                    }
                    break;
                case MON_STATE.Attack:
                    if (!is_DontAtt() && !HARDEN)
                    {
                        AttackUpdate();
                    }
                    break;
                case MON_STATE.Dead:
                    DeadUpdate();
                    break;
                case MON_STATE.Run:
                    if (!is_DontMove() && !HARDEN)
                    {
                        RunUpdate();
                    }
                    break;
                case MON_STATE.Hit:
                    HitUpdate();
                    break;
            }

            // The switch above has already run, so queued damage is handled through HitUpdate on
            // the next step.
            if (m_ATT_DAMAGE.Count > 0)
            {
                STATE = MON_STATE.Hit;
            }
        }
        else //고정
        {
            if (FadeInTimer.IsStarted())
            {
                if (FadeInTimer.IsTimedOut())
                {
                    FadeInTimer.Stop();
                    setShader(Shader0);
                    
                    SearchingStart = true;
                    agent.collider.enabled = true;
                }
                else
                {
                    if (!DEAD)
                    {
                        playAni(str_BA_ANI, false);

                        float curTime = FadeInTimer.GetTimeProgressRate();
                        set_fadeRender(curTime);
                    }
                }
            }
            
            // Fixed monsters handle queued damage in place without changing state. HitUpdate skips
            // stateUpdate for them.
            if (m_ATT_DAMAGE.Count > 0)
            {
                HITMOTION = true;
                HitUpdate();

                if(NOW_HP < 0)
                {
                    DeadUpdate();
                }
            }
        }

        // A summon dies when its summoner is gone or is more than 100 units away.
        if (bIs_Summoned)
        {
            if (Summoner != null)
            {
                Vector3 sTarget = Summoner.transform.position;
                if (Vector3.Distance(sTarget, agent.transform.position) > 100f)
                {
                    STATE = MON_STATE.Dead;
                }
            }
            else
            {
                STATE = MON_STATE.Dead;
            }
        }

        // The boss slider gets the HP ratio directly; other monsters update their bar only when
        // the ratio changes. 250 of 1000 HP gives 0.25.
        float newHpRate = (float)NOW_HP/P_HP;
        
        if (BossHP != null)
        {
            BossHP.value = newHpRate;    
        }
        else if (HP.value != newHpRate)
        {
            setHPRate(newHpRate);
        }

        // Once HP reaches zero, Dead overrides any state set above.
        if (NOW_HP <= 0)
        {
            STATE = MON_STATE.Dead;
        }
    }

    /// <summary>
    /// Idle 상태 행동 패턴
    /// </summary>
    private void IdleUpdate()
    {   
        //시작 Ani 플레이 중이면 스킵.
        if (m_bIsBossStartAniPlay == true)
        {
            return;
        }

        // Refreshes the idle clip and looks for a target when allowed. It then attacks, chases or
        // patrols; nothing here runs during the boss intro.
        IdleAniUpdate();
        
        //탐지가 가능한것
        // 타겟이 없거나 타겟을 찾을수 있는 조건이 주어졌을때
        if (is_targetPossible())
        {
            targetProc();
        }

        if (SearchingStart)
        {
            if (!isTARGET_null())
            {
                GameObject targetObj = getTARGET();
                CreatureBase targetCRT = getTARGET_CRT();

                // The target is dropped while the game is over, while D_Player is set, or before
                // the dungeon starts.
                if (DungeonGlobal.GameOver || DungeonGlobal.D_Player || Global.Dungeon_Start == false)
                {
                    STATE = MON_STATE.Idle;
                    setTARGET(null);
                }
                else if (InGameFunc.get_crtCenDist(this, targetCRT) <= agent.stoppingDistance )
                {
                    // A center distance within the agent's stopping distance counts as attack
                    // range. Otherwise the monster runs, unless a normal attack clip is still
                    // playing.
                    STATE = MON_STATE.Attack;
                }
                else if (!agent.animation.IsPlaying(str_AK1_ANI) && !agent.animation.IsPlaying(str_AK2_ANI))
                {
                    setSTATE_RUN();
                }
            }
            else
            {
                // With no target the monster patrols.
                SearchSectorProc();
            }
        }
    }

    /// <summary>
    /// Starts the ENEMY_TEAM global cooldown on the dungeon's manager. It does nothing when
    /// initCoolTimeManager found no dungeon global.
    /// </summary>
    private void g_cooltimeStart () 
    {
        if (m_coolTimeManager != null) 
        {
            m_coolTimeManager.startGlobalCoolTime(Define.G_COOL_TIME_TYPE.ENEMY_TEAM);          
        }
    }

    /// <summary>
    /// Attack 상태 행동 패턴
    /// </summary>
    void AttackUpdate()
    {
        // Shared skill start: starts the global cooldown, stores the skill's delay in Delay, and
        // plays the clip if it exists. The clip length comes back through out_aniDelay; a missing
        // clip leaves that delay at 0.
        Delegate_Skill_Play skillPlayFunc = (string in_aniNum, int in_soundNum, int in_skillDelay, ref float out_aniDelay) =>
            {
                g_cooltimeStart();
                Delay = in_skillDelay;

                if (agent.animation.GetClip(in_aniNum))
                {
                    playAni(in_aniNum, false);
                    out_aniDelay = agent.animation.GetClip(in_aniNum).length;
                }
            };


        // Restores the standing radius, which RunUpdate replaces with the run radius while
        // chasing.
        agent.radius = AgentRadius;

        // While AbleSocialSkill is set, the monster does nothing in this state.
        if (!DungeonGlobal.AbleSocialSkill)
        {
            if (!isTARGET_null() )
            {
                GameObject targetObj = getTARGET();
                CreatureBase targetCRT = getTARGET_CRT();

                agent.transform.LookAt(targetObj.transform);

                // Attacks happen only inside attack range. Outside it, the monster runs back
                // toward the target once any normal attack clip has ended.
                if (InGameFunc.get_crtDist(this, targetCRT) <= get_attRan())
                {
                    PassTime = Time.time;

                    // The next attack is due when UpdateTime seconds have passed since StartTime.
                    // UpdateTime is then reset to the monster delay plus the chosen clip's length,
                    // so a 1.5 s clip with a 1 s delay gives 2.5 s between attacks.
                    if ((PassTime - StartTime) >= UpdateTime)
                    {
                        float AniDelay = 0;

                        // Skills are considered only when skill 1 is set, SkillDelay has unlocked
                        // SKILLABLE, and no enemy-team global cooldown is running.
                        if (MT_Skill1 != 0 &&
                            SKILLABLE && !CoolTimeManager.is_G_CoolTime(Define.G_COOL_TIME_TYPE.ENEMY_TEAM))
                        {
                            // Every skill whose condition passes becomes a candidate, and one is
                            // picked uniformly at random.
                            List<Define.SKILL_TYPE> listSkillNum = new List<Define.SKILL_TYPE>();

                            if (SkillConditionCheck(MT_Skill1Condition, MT_Skill1Prob) == true)
                            {
                                listSkillNum.Add(Define.SKILL_TYPE.SK_1);
                            }
                            if (SkillConditionCheck(MT_Skill2Condition, MT_Skill2Prob) == true)
                            {
                                listSkillNum.Add(Define.SKILL_TYPE.SK_2);
                            }
                            if (SkillConditionCheck(MT_Skill3Condition, MT_Skill3Prob) == true)
                            {
                                listSkillNum.Add(Define.SKILL_TYPE.SK_3);
                            }

                            if (listSkillNum.Count != 0)
                            {
                                //발동중에 가용스킬중에 랜덤하게 발동하도록함

                                int randomSkill = Random.Range(0, listSkillNum.Count);

                                switch (listSkillNum[randomSkill])
                                {
                                    case Define.SKILL_TYPE.SK_1:
                                        skillPlayFunc(str_SK1_ANI, Define.SOUND.ID_SK1, MT_Skill1CheDelay, ref AniDelay);
                                        break;
                                    case Define.SKILL_TYPE.SK_2:
                                        skillPlayFunc(str_SK2_ANI, Define.SOUND.ID_SK2, MT_Skill2CheDelay, ref AniDelay);
                                        break;
                                    case Define.SKILL_TYPE.SK_3:
                                        skillPlayFunc(str_SK3_ANI, Define.SOUND.ID_SK3, MT_Skill3CheDelay, ref AniDelay);
                                        break;
                                }

                                SKILL = true;
                            }
                            else
                            {
                                // When no condition passes, Delay becomes the integer average of
                                // the cast delays of the configured slots, and a normal attack is
                                // made instead. Delays of 6, 3 and 9 give 6; delays of 5 and 2
                                // give 3.
                                if (MT_Skill3 != 0)
                                {
                                    Delay = (MT_Skill3CheDelay + MT_Skill2CheDelay + MT_Skill1CheDelay) / 3;
                                }
                                else if (MT_Skill2 != 0)
                                {
                                    Delay = (MT_Skill2CheDelay + MT_Skill1CheDelay) / 2;
                                }
                                else
                                {
                                    Delay = MT_Skill1CheDelay;
                                }
                                AniDelay = AttackNormal();
                            }
                            // SkillDelay restarts after either outcome, locking skills for Delay
                            // seconds.
                            StartCoroutine(SkillDelay());
                        }
                        else
                        {
                            AniDelay = AttackNormal();
                        }

                        StartTime = Time.time;
                        UpdateTime = DungeonGlobal.Monster_DelayTime + AniDelay;
                    }
                    else
                    {
                        //공격 cool time 중에는 대기 상태 fail safety		
                        if (!agent.animation.isPlaying)
                        {
                            STATE = MON_STATE.Idle;
                        }
                    }                    
                }
                else
                {
                    if (!is_DontMove() && !HARDEN && !agent.animation.IsPlaying(str_AK1_ANI) && !agent.animation.IsPlaying(str_AK2_ANI))
                    {
                        if (!is_DontMove())
                        {
                            setSTATE_RUN();
                        }
                    }
                }
            }
            else
            {
                // Without a target the monster goes idle.
                STATE = MON_STATE.Idle;
            }
        }
    }

    /// <summary>
    /// Plays a normal attack and returns its real duration: clip length divided by playback speed,
    /// so a 1.2 s clip at speed 2 returns 0.6. When a second attack clip exists, even ATTCOUNT
    /// plays the first clip and odd plays the second, alternating each swing.
    /// </summary>
    private float AttackNormal()
    {
        float AniDelay = 0;

        DF_str playAniFunc = (in_aniName) =>
            {
                playAni(in_aniName, false);
                AniDelay = agent.animation.GetClip(in_aniName).length / agent.animation[in_aniName].speed;
            };

        if (agent.animation.GetClip(str_AK2_ANI) != null)
        {
            if (ATTCOUNT % 2 == 0)
            {
                playAniFunc(str_AK1_ANI);
            }
            else
            {
                playAniFunc(str_AK2_ANI);
            }
        }
        else
        {
            playAniFunc(str_AK1_ANI);
        }

        // AttPassive runs only when there is a target.
        if (!isTARGET_null())
        {
            AttPassive();
        }
        ATTCOUNT ++;

        return AniDelay;
    }


    public override int get_Full_HP()
    {
        return P_HP;
    }

    /// <summary>
    /// NOW_HP is not adjusted here; HitUpdate clamps it to P_HP after each hit.
    /// </summary>
    public override void set_Full_HP(int in_maxVal)
    {
        P_HP = in_maxVal;
    }

    /// <summary>
    /// Patrols only while the base idle clip plays, the dungeon has started and is not over, and
    /// the monster is alive and free to move. It heads for the farther of the two points: at 10
    /// from point 0 and 50 from point 1 it goes to point 1, so reaching one point makes the other
    /// the goal.
    /// </summary>
    void SearchSectorProc()
    {
        if (agent.animation.IsPlaying(str_BA_ANI) &&
            DungeonGlobal.GameOver == false && Global.Dungeon_Start == true
            && DEAD == false && is_DontMove() == false)
        {
            if (RoamingSecter != null && SearchingStart)
            {
                if (RoamingSecter[0] != null && RoamingSecter[1] != null)
                {
                    setSTATE_RUN();

                    if (Vector3.Distance(agent.transform.position, RoamingSecter[0].position) <
                        Vector3.Distance(agent.transform.position, RoamingSecter[1].position))
                    {
                        setDestination(RoamingSecter[1].position);
						// Each patrol leg sets the stopping distance to 20.
						agent.stoppingDistance = 20f;
                    }
                    else
                    {
                        setDestination(RoamingSecter[0].position);
						agent.stoppingDistance = 20f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Run 상태 행동 패턴
    /// </summary>
    void RunUpdate()
    {
        // A skill cast while running stops the agent in place and locks skills for the skill's
        // delay. It also times the next normal attack after the clip and switches to Attack.
        Delegate_Skill_Play2 skillPlayFunc =(string in_aniNum, int in_soundNum, int in_skillDelay) => 
            {				
				g_cooltimeStart();// 스킬 시전 체크 시점부터 스킬타이밍 적용되도록 변경
                setDestination(agent.transform.position);
                float AniDelay = 0;
                if (agent.animation.GetClip(in_aniNum))
                {
                    playAni(in_aniNum, false);
                    AniDelay = agent.animation.GetClip(in_aniNum).length;
                }
                SKILL = true;
				Delay = in_skillDelay;
				StartCoroutine(SkillDelay());
                StartTime = Time.time;
                UpdateTime = DungeonGlobal.Monster_DelayTime + AniDelay;
				STATE = MON_STATE.Attack;
            };

        // The run radius from Define.AGENT_VAL replaces the standing radius until AttackUpdate
        // restores it.
        agent.radius = Define.AGENT_VAL.f_mon_run_radius;

        // A set SKILL flag means a skill began earlier, so instead of chasing, the agent is
        // stopped and the flag cleared.
        if (!SKILL)
        {
			playAni(str_RN_ANI, true);
			if( !isTARGET_null() )
			{
				GameObject targetObj = getTARGET();
				CreatureBase targetCRT = getTARGET_CRT();

				float crtDist = InGameFunc.get_crtDist(this, targetCRT);
				float crtCenDist = InGameFunc.get_crtCenDist(this, targetCRT);
				// Beyond the stopping distance the monster keeps chasing with a short 0.1 s attack
				// wait, so the first swing comes soon after arrival. Within it the monster
				// switches to Attack while still tracking the target.
				if( crtCenDist > agent.stoppingDistance )
				{
					setDestination(targetObj.transform.position);

					UpdateTime = 0.1f;
				}
				else
				{
					setDestination(targetObj.transform.position);
					STATE = MON_STATE.Attack;
				}
                // Only the first slot whose skillDist covers the target is tested, in order 1, 2,
                // 3. If that skill targets HPLESS, MINE or PARTY, or skills are locked, no other
                // slot is tried this step.
                if (!CoolTimeManager.is_G_CoolTime(Define.G_COOL_TIME_TYPE.ENEMY_TEAM))
                {
                    if (SK1 != null && !SK1.index.Equals(0) && (crtDist <= SK1.skillDist))
                    {
                        // The first effect's Target decides whether the skill aims at an enemy.
                        TARGETING skillTarget = (TARGETING)SK1.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Target;
                        if (skillTarget != TARGETING.HPLESS && skillTarget != TARGETING.MINE && skillTarget != TARGETING.PARTY)
                        {
                            if (SKILLABLE)
                            {
                                skillPlayFunc(str_SK1_ANI, Define.SOUND.ID_SK1, MT_Skill1CheDelay);                            
                            }
                        }

                    }
                    else if (SK2 != null && !SK2.index.Equals(0) && (crtDist <= SK2.skillDist))
                    {
                        TARGETING skillTarget = (TARGETING)SK2.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Target;
                        if (skillTarget != TARGETING.HPLESS && skillTarget != TARGETING.MINE && skillTarget != TARGETING.PARTY)
                        {
                            if (SKILLABLE)
                            {
                                skillPlayFunc(str_SK2_ANI, Define.SOUND.ID_SK2, MT_Skill2CheDelay);
                            }
                        }
                    }
                    else if (SK3 != null && !SK3.index.Equals(0) && (crtDist <= SK3.skillDist))
                    {
                        TARGETING skillTarget = (TARGETING)SK3.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Target;
                        if (skillTarget != TARGETING.HPLESS && skillTarget != TARGETING.MINE && skillTarget != TARGETING.PARTY)
                        {
                            if (SKILLABLE)
                            {
                                skillPlayFunc(str_SK3_ANI, Define.SOUND.ID_SK3, MT_Skill3CheDelay);
                            }
                        }
                    }
                }
			}
			else if (agent.remainingDistance <= agent.stoppingDistance)
            {
                STATE = MON_STATE.Idle;
            }
        }
		else if( agent.enabled )
        {
            setDestination(agent.transform.position);
            SKILL = false;
        }
    }

    /// <summary>
    /// Hit 상태 다미지 연산 파트
    /// </summary>
    void HitUpdate()
    {
        // Drains every queued hit in one call. When DEAD is set, the queue is left untouched.
        if (!DEAD)
        {
            while (m_ATT_DAMAGE.Count > 0)
            {
                var tart_att = m_ATT_DAMAGE.Dequeue();

                // CalculateDamage turns the raw amount into the final damage that the counter, the
                // display and the HP loss below all use.
                int att = CalculateDamage(tart_att.damage);

                //반격기에 딸리지 않는 기본 카운터 어택
                if (!tart_att.isCounterAttack)
                {
                    if( tart_att.attacker != null )
                    {
                        CountAttProc( att, tart_att.attacker );
                    }
                }

                // A hit during the base idle clip forces the hit reaction. During a skill clip the
                // reaction is suppressed, so the cast is not interrupted. Otherwise HITMOTION
                // keeps its current value.
                if (agent.animation.IsPlaying(str_BA_ANI))
                {
                    HITMOTION = true;
                }
                else if(agent.animation.IsPlaying(str_SK1_ANI) || agent.animation.IsPlaying(str_SK2_ANI) || agent.animation.IsPlaying(str_SK3_ANI))
                {
                    HITMOTION = false;
                }
                
                if (HITMOTION == true)
                {
                    playAni(str_HT_ANI, true);                    
                    // UpdateTime becomes the hit clip's length, so the next normal attack waits
                    // that long, measured from the previous attack's StartTime.
                    UpdateTime = agent.animation.GetClip(str_HT_ANI).length;                    
                    HITMOTION = false;
                }
            
                SkillData skillPassive = get_SkillData(Define.SKILL_TYPE.SK_P);

                // A passive flagged skillPas 1 can fire on being hit, if is_hitPas accepts its
                // first effect type.
                if (skillPassive != null && skillPassive.skillPas == 1)
                {
                    SKILL_OPTION skillOpt = (SKILL_OPTION)skillPassive.getEff( SkillData.SK_EFF_NUM.SK1 );
                    if (is_hitPas(skillOpt))
                    {
                        skillProc(getTARGET_CRT(), Define.SKILL_TYPE.SK_P);
                        SoundMaker(Define.SOUND.ID_PASSIVE);
                    }
                }

                NOW_HP = NOW_HP - att;

                if (tart_att.attacker != null)
                {
                    CreatureDun attCrt = tart_att.attacker.GetComponent<CreatureDun>();
                    if (attCrt != null)
                    {
                        // Credits the damage to the attacker's position in the dungeon play log.
                        Singleton<DungeonPlayLog>.Instance.ChangeValue(attCrt.POSITION, DUNGEON_PLAY_LOG_TYPE.SUMATK, att);
                    }
                }

                if (PLAYER_ATTACK)
                {
                    StartCoroutine(ColorChange());                    
                }

                // An offset of up to 0.08 on each axis keeps stacked damage numbers from landing
                // on the same spot.
                float randOffset_x = Random.Range(-0.08f, 0.08f);
                float randOffset_y = Random.Range(-0.08f, 0.08f);
                UILabel label_dmg = null;
                Vector3 posOut = makeDmgNumberUI(ref label_dmg, DungeonGlobal.DungeonUI.transform, getUILabel(Define.LABEL_TYPE.HIT_BY_ENEMY),
                    "-" + att, DungeonGlobal.GuiCamera.transform.rotation, new Vector3(UIWORLDPOS.x + randOffset_x, UIWORLDPOS.y + randOffset_y, 1.0f),
                    LocalPosType.SELF_Z_ZERO, Vector3.zero,
                    agent.transform.eulerAngles.y);

                // With a heal-on-hit effect and no heal block, part of each hit comes back as HP.
                // 50 damage with a DHPValue of 0.2 heals 10, shown as its own label next to the
                // damage number.
                if (DOT_HPHEAL && NONHPHEAL == false)
                {
                    UILabel label_hpheal = null;
                    makeDmgNumberUI(ref label_hpheal, DungeonGlobal.DungeonUI.transform, getUILabel(Define.LABEL_TYPE.HP_HEAL), 
                        string.Empty+(int)Mathf.Floor(att * DHPValue), DungeonGlobal.GuiCamera.transform.rotation, new Vector3(UIWORLDPOS.x, UIWORLDPOS.y + 0.3f, 1), LocalPosType.IN_VALUE, new Vector3(posOut.x, posOut.y, 1), 0);
                    NOW_HP = NOW_HP + (int)Mathf.Floor(att * DHPValue);
                }

                // Fixed monsters keep their current state.
                if (M_Stat.MT_MonsterAttri != 5)
                {
                    stateUpdate();
                }


                // HP is capped after the heal, so it never exceeds P_HP.
                if (P_HP < NOW_HP)
                {
                    NOW_HP = P_HP;
                }
            }            
        }
    }

    /// <summary>
    /// Chooses the state after a hit: Dead at zero HP, or Idle with the stun clip when attacking
    /// and moving are both blocked. Otherwise it chooses Attack when the path is within stopping
    /// distance, else Run unless a normal attack clip is playing.
    /// </summary>
    protected override void stateUpdate()
    {
        if (NOW_HP <= 0)
        {
            setSTATE_DEAD();
        }
        else if ((is_DontAtt() && is_DontMove()))
        {
            setSTATE_IDLE();

            if (!agent.animation.IsPlaying(str_ST_ANI))
            {
                playAni(str_ST_ANI, true);
            }
        }
        else if (agent.remainingDistance <= agent.stoppingDistance)
        {
            setSTATE_ATTACK();
        }
        else
        {
            if (!agent.animation.IsPlaying(str_AK1_ANI) && !agent.animation.IsPlaying(str_AK2_ANI))
            {
                setSTATE_RUN();
            }
        }
    }

    /// <summary>
    /// Flashes the monster for 0.2 s: outlines on, then the glow colour of the second and third
    /// material set to white on renderers with at least three materials, then outlines off. Shaders
    /// are fetched again by their own names each time the outline is toggled. PLAYER_ATTACK is
    /// cleared first, so one hit starts one flash.
    /// </summary>
    IEnumerator ColorChange()
    {
        PLAYER_ATTACK = false;

        for (int i = 0; i < OUTLINES.Count; i++)
        {
            OUTLINES[i].Outline(true);

            OUTLINES[i].outlineMaterial.shader = Shader.Find(OUTLINES[i].outlineMaterial.shader.name);
            OUTLINES[i].outlineOverlayMaterial.shader = Shader.Find(OUTLINES[i].outlineOverlayMaterial.shader.name);
        }

        DF_MatSetColor df_setCol = (in_mat) =>
        {
            if (in_mat != null)
            {
                in_mat.SetColor("_echoGlowColor", new Color(1f, 1f, 1f));
            }
        };




		foreach( SkinnedMeshRenderer Skin in SkinnedMesh )
		{
			if( Skin != null && Skin.materials.Length>=3 )
			{
				df_setCol( Skin.materials[1] );
				df_setCol( Skin.materials[2] );
            }
		}

		foreach( MeshRenderer Mesh in MeshRen )
		{
			if( Mesh != null && Mesh.materials.Length>=3 )
			{
				df_setCol( Mesh.materials[1] );
				df_setCol( Mesh.materials[2] );
            }
		}

        yield return new WaitForSeconds(0.2f);

        for (int i = 0; i < OUTLINES.Count; i++)
        {
            OUTLINES[i].Outline(false);

            OUTLINES[i].outlineMaterial.shader = Shader.Find(OUTLINES[i].outlineMaterial.shader.name);
            OUTLINES[i].outlineOverlayMaterial.shader = Shader.Find(OUTLINES[i].outlineOverlayMaterial.shader.name);
        }
    }
     
    IEnumerator HitSkill()
    {
        SKILLHIT = false;
        Vector3 hitDir = ((agent.transform.position - (DungeonGlobal.Player != null ? DungeonGlobal.Player.transform.position : Vector3.zero) )).normalized;
        agent.transform.position = agent.transform.position + (hitDir * 30);
        yield return new WaitForSeconds(0.1f);
        agent.transform.position = agent.transform.position - (hitDir * 30);

    }
    /// <summary>
    /// 몬스터 다이 모션
    /// </summary>
    public void monsterDieProc()
    {
        // Death goes through the skill routine manager, which receives the closure below; nothing
        // happens without a dungeon global and that manager. The closure notifies the dungeon with
        // the death clip's length, 0 if the clip is missing, starts the fade-out once, and plays
        // the death clip. For the boss in a boss dungeon it also restores the first position and
        // rotation and ends the dungeon.
        DF_MON_DIE_proc df_initState =
           () =>
           {
               if (DungeonGlobal.D_GLOBAL != null)
               {
                   float aniLength = 0.0f;
                   if (agent.animation.GetClip(str_DI_ANI) != null)
                   {
                       aniLength = agent.animation.GetClip(str_DI_ANI).length;
                   }
                   DungeonGlobal.D_GLOBAL.MonsterDie(agent.gameObject, aniLength);
               }

               // The guard keeps the fade-out from restarting if the closure runs again.
               if (!FadeOutTimer.IsStarted())
               {
                   Material0.shader = DungeonGlobal.D_GLOBAL.FadeShader;                   
                   setShader(Material0.shader);
                   FadeOutTimer.Begin(agent.animation.GetClip(str_DI_ANI).length);

                   if (DungeonGlobal.m_gDunType == Define.DungeonType.BOSS && agent.name == Define.TAG.BOSS)
                   {
                       agent.transform.position = m_bossFirstPos;
                       agent.transform.rotation = m_bossFirstRot;

                       DungeonGlobal.DungeonEnd();
                   }
               }

               playAni(str_DI_ANI, true);
           };

        if (DungeonGlobal.D_GLOBAL != null && DungeonGlobal.D_GLOBAL.skillRoutineManager != null)
        {
            DungeonGlobal.D_GLOBAL.skillRoutineManager.monsterDie(df_initState);
        }        
    }

    /// <summary>
    /// The body runs once, guarded by DEAD. It releases focus fire, counts the kill for the
    /// tutorial, starts the death sequence and stops targeting. It then disables the agent and
    /// collider and hides the bar for non-bosses.
    /// </summary>
    public override void DeadUpdate()
    {
        if(DEAD == false)
        {	
            base.DeadUpdate();

            releaseConcentratedFire();

            DEAD = true;
            NewTutorialManger.next_deadCount++;

            monsterDieProc();

            agent.collider.isTrigger = false;
            setTARGET(null);

			agent.enabled = false;
			agent.radius = Define.AGENT_VAL.f_mon_die_radius;

            gameObject.collider.enabled = false;
            StartTime = Time.time;

            if (agent.name != Define.Define.str_BOSS)
            {
                set_UI_BAR_active(false);
            }

            if (DeadEFF != null)
            {
                GameObject eff = null;
				if( makeEffect(ref eff, DeadEFF, 
				               get_effPos(Define.EffPos.BOTTOM),
				               // 사망 이펙트는 방향을 캐릭터의 백터로 한다. 월드 좌표계 기준 Forward 사용 
				               agent.transform.rotation) )
                {
                    // Parenting the death effect to the monster makes it follow the body while it
                    // fades.
                    eff.transform.parent = transform;
                }
            }
        }
    }

    /// <summary>
    /// 스킬 목록 더하는 함수
    /// </summary>
    /// <param name="SKList"></param>
    /// <param name="skNum"></param>
    /// <param name="isInsert"></param>
    private void addSkill(ref List<Define.SKILL_TYPE> out_listSK, Define.SKILL_TYPE in_skNum, bool in_isInsert)
    {
        if (out_listSK == null)
        {
            return;
        }

        if (in_isInsert)
        {
            out_listSK.Add(in_skNum);
        }
    }

    /// <summary>
    /// bool 연산하여 목록에 id를 채움
    /// </summary>
    /// <param name="checkbool"></param>
    /// <param name="count"></param>
    /// <param name="arr"></param>
    /// <param name="InputNum"></param>
    /// <returns></returns>
    private int[] CheckSkill(bool checkbool, int count, int[] arr, int InputNum)
    {
        if (checkbool)
        {
            for (int i = 0; i < count; i++)
            {
                if (arr[i] == 0)
                {
                    arr[i] = InputNum;
                    break;
                }
            }
        }
        return arr;
    }


    /// <summary>
    /// 스킬조건에 맞는지 판단 하는 함수
    /// </summary>
    /// <param name="condition">조건(0 or null:제한없음,1:확률,2:체력)</param>
    /// <param name="prob">발동하기 위한 조건 값</param>
    /// <returns>조건 일치 판단</returns>
    bool SkillConditionCheck(int condition, int prob)
    {
        // Condition 1 is a percent roll: rNum runs from 0 to 100, so prob 30 passes on 0 to 29, 30
        // of 101 outcomes. Condition 2 passes when the monster's own HP percentage is below prob.
        // Condition 3 passes when the target's truncated HP percentage is below prob.
        bool resultCheck = false;
        switch (condition)
        {
            case 0:
                break;
            case 1: //발동 확률
                int rNum = Random.Range(0, 101);
                if (prob > rNum)
                    resultCheck = true;
                break;
            case 2: //자신의 체력 소모량 
                float nowHP = HP.value * 100;
                if (nowHP < prob)
                    resultCheck = true;
                break;
            case 3:
                if (!isTARGET_null())
                {
                    int targetHPRate = 0;
                    CreatureBase targetCrt = getTARGET_CRT();
                    if (targetCrt != null)
                    {
                        targetHPRate = (int)(targetCrt.HP.value*100);
                    }
                    
                    if (prob > targetHPRate)
                    {
                        resultCheck = true;
                    }
                }      
                break;
        }

        return resultCheck;
    }
    #region ani_event    
    /// <summary>
    /// Animation event: at this frame a skill resolves only if SKILL was set when the cast began.
    /// </summary>
    void SendPlayer()
    {
        aniDamageCall(true);
    }
    /// <summary>
    /// Animation event for a later frame: it resolves a skill whenever a skill clip is playing,
    /// whatever SKILL holds.
    /// </summary>
    void SendPlayerAgain()
    {
        aniDamageCall(false);
    }

    /// <summary>
    /// 몬스터의 에니메이션 공격 콜 이벤트
    /// </summary>
    /// <param name="in_isCheck_SKILL">스킬 체크 여부</param>
    void aniDamageCall(bool in_isCheck_SKILL)
    {
        // Spawns the given hit effect at the target's hit point. A null prefab is logged and
        // skipped.
        EffectMaker.DelegateMakeEffect_obj df_makeExplositonEFF = (in_obj) =>
        {
            CreatureBase tCrt = getTARGET_CRT();

            if (in_obj == null)
            {
                GameDebug.Log("in_obj1 is null:" + tCrt + "," + this);
                return;
            }
            GameObject temp = null;
            makeEffect(ref temp, in_obj, tCrt.get_effPos(Define.EffPos.HIT_DUMMY), in_obj.transform.rotation);
        };

        if (!isTARGET_null())
        {		
			GameObject targetObj = getTARGET();
			CreatureBase targetCRT = getTARGET_CRT();

            bool isCheckSkill1 = in_isCheck_SKILL ? SKILL : true;
            // While a skill clip plays, skillProc runs for whichever of the three clips is
            // playing. Afterwards SKILL clears, the target is released and the monster idles, so
            // it has to pick a target again.
            if (isCheckSkill1 && is_playSkillAni())
            {
                sk.Main = agent.gameObject;
                sk.Target = targetObj;

                if (agent.animation.IsPlaying(str_SK1_ANI))
                {                    
                    SkillData sd = get_SkillData(Define.SKILL_TYPE.SK_1);
                    
                    if (sd != null)
                    {
                        skillProc(targetCRT, Define.SKILL_TYPE.SK_1);
                    }
                }
                else if (agent.animation.IsPlaying(str_SK2_ANI) == true)
                {
                    SkillData sd = get_SkillData(Define.SKILL_TYPE.SK_2);

                    if (sd != null)
                    {
                        skillProc(targetCRT, Define.SKILL_TYPE.SK_2);
                    }
                }
                else if (agent.animation.IsPlaying(str_SK3_ANI) == true)
                {
                    SkillData sd = get_SkillData(Define.SKILL_TYPE.SK_3);

                    if (sd != null)
                    {
                        skillProc(targetCRT, Define.SKILL_TYPE.SK_3);
                    }
                }

                SKILL = false;
                setTARGET(null);
                STATE = MON_STATE.Idle;

            }
            else
            {

                if (targetCRT == null)
                    return;

                // A normal hit first rolls for a miss against the target. On a hit, damage is
                // rolled between the attack bounds, and the effect depends on which normal clip is
                // playing.
                bool isMiss = InGameFunc.isMiss(this, targetCRT);


                if (!isMiss)
                {
                    int ATT = Random.Range(MT_Attack, MT_MAttack);
                    DamageProc(ATT);
                    if (agent.animation.IsPlaying(str_AK1_ANI))
                    {
                        if (SK03_EXPLOSION == null)
                        {
                            SK03_EXPLOSION = DungeonGlobal.D_GLOBAL.Default_Hit_EFF;
                        }

                        df_makeExplositonEFF(SK03_EXPLOSION);
                    }
                    else
                    {
                        if (SK04_EXPLOSION == null)
                        {
                            SK04_EXPLOSION = DungeonGlobal.D_GLOBAL.Default_Hit_EFF;
                        }

                        df_makeExplositonEFF(SK04_EXPLOSION);
                    }
                }
                else
                {
                    targetCRT.makeMiss();
                }
            }
        }
    }

    /// <summary>
    /// Applies a normal hit according to the target's tag; targets with any other tag take no
    /// damage here. The critical roll is 1 to 100 against MT_Critical, so with 15 the rolls 1 to 15
    /// crit. A crit multiplies damage by 1.2, turning 100 into 120.
    /// </summary>
    private void DamageProc(int ATT)
    {
        if (!isTARGET_null())
        {	
            CreatureBase targetCRT = getTARGET_CRT();
            GameObject targetObj = getTARGET();

            switch (targetObj.tag)
            {
                case "Player" :
                    Player playerCTR = targetObj.GetComponent<Player>();
                    int NUM = Random.Range(1, 101);
                    if (NUM <= MT_Critical)
                    {
                        ATT = (int)(ATT * 1.2f);
                        playerCTR.HITMOTION = true;
                        makeDmgEffect(DungeonGlobal.D_GLOBAL.Critical, targetCRT.get_effTransform(Define.EffPos.HIT_DUMMY), DungeonGlobal.D_GLOBAL.Critical.transform.rotation);
                    }
                    playerCTR.dontMoveAddDamage(get_attRan(), ATT, this);
                    // An idle player who is not moving, not locked on and not blocked from
                    // attacking locks on to this monster and attacks back.
                    if (playerCTR.animation.IsPlaying("BA") && !playerCTR.MOVE && !playerCTR.LOCKON && !playerCTR.is_DontAtt())
                    {
                        playerCTR.setStopDist(this);
                        playerCTR.LOCKON = true;
                        playerCTR.setTARGET(agent.gameObject);
                        playerCTR.STATE = Player_STATE.Attack;
                        agent.collider.isTrigger = true;
                    }
                    break;
                case "Pet":
                    PETCTR petCtr = targetObj.GetComponent<PETCTR>();
                    // Against a pet, the same percent roll as against a player.
                    int rand = Random.Range(1, 101);
                    if (rand <= MT_Critical)
                    {
                        petCtr.HITMOTION = true;
                        ATT = (int)(ATT * 1.2f);
                        makeDmgEffect(DungeonGlobal.D_GLOBAL.Critical, targetCRT.get_effTransform(Define.EffPos.HIT_DUMMY), DungeonGlobal.D_GLOBAL.Critical.transform.rotation);
                    }
                    petCtr.dontMoveAddDamage(get_attRan(), ATT, this);
                    // A pet that already has a target and can attack switches its target to this
                    // monster.
                    if (!petCtr.isTARGET_null() && !petCtr.is_DontAtt())
                    {
                        petCtr.setTARGET(agent.gameObject);
                        petCtr.setStopDist(this);
                        petCtr.STATE = PET_STATE.Attack;
                    }
                    break;
            }
        }
    }
    #endregion

    #region ANI_EVENT_FUNCS

    /// <summary>
    /// normal attach 스킬의 캐스팅 및 이펙트 처리
    /// </summary>
    /// <param name="in_orgObj"></param>
    /// <param name="in_ceID"></param>
    private void castFunc(GameObject in_orgObj, E_CAST_EFF in_ceID)
    {
        // Spawns a cast effect at the monster's feet and registers it under in_ceID. When stats
        // exist it parents the effect to the agent and scales it by monster size: the particle
        // start size if it has a particle system, otherwise its local scale on all three axes.
        if (in_orgObj == null)
        {
            GameDebug.Log("castFunc Warnning : in_orgObj is null :" + in_ceID + ", " + gameObject.name);
            return;
        }

        GameObject effectBody = null;

        if (!makeEffect(ref effectBody, in_orgObj, 
		                get_effPos(Define.EffPos.BOTTOM), 
		                agent.transform.rotation))
        {
            return;
        }
        addCastEffect(effectBody, in_ceID);
        if (M_Stat == null)
        {
            return;
        }

        effectBody.transform.parent = agent.transform;
        ParticleSystem partic = effectBody.GetComponent<ParticleSystem>();
        if (partic != null)
        {
            partic.startSize = partic.startSize * M_Stat.MT_Size;
        }
        else
        {
            effectBody.transform.localScale = new Vector3(effectBody.transform.localScale.x * M_Stat.MT_Size, effectBody.transform.localScale.y * M_Stat.MT_Size, effectBody.transform.localScale.z * M_Stat.MT_Size);
        }
    }

    /// <summary>
    /// Animation event handlers called at a clip's casting frame. The normal attacks use the
    /// assigned casting prefabs, and the skills use the cast effect of their slot.
    /// </summary>
    void EFF03_CASTING()
    {
        castFunc(SK03_CASTING, E_CAST_EFF.C_AK1);
    }

    void EFF04_CASTING()
    {
        castFunc(SK04_CASTING, E_CAST_EFF.C_AK2);
    }

    void EFF05_CASTING()
    {
        castFunc(get_SkillCastEff(Define.SKILL_TYPE.SK_1), E_CAST_EFF.C_SK1);
    }

    void EFF06_CASTING()
    {
        castFunc(get_SkillCastEff(Define.SKILL_TYPE.SK_2), E_CAST_EFF.C_SK2);
    }

    void EFF07_CASTING()
    {
        castFunc(get_SkillCastEff(Define.SKILL_TYPE.SK_3), E_CAST_EFF.C_SK3);
    }
        
    #endregion


    #region BUFF

    /// <summary>
    /// 몬스터용 중독 함수
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="time"></param>
    /// <param name="skilldata"></param>
    /// <param name="in_eff"></param>
    public override void PoisonStart(int damage, float time, SkillData skilldata, GameObject in_eff = null)
    {
        // This override, like the other status overrides in this region that check attribute 5,
        // passes nothing to the base class for such monsters.
        if (M_Stat.MT_MonsterAttri != 5)
        {
            base.PoisonStart(damage, time, skilldata, in_eff);
        }
    }

    /// <summary>
    /// 몬스터용 출혈 함수
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="time"></param>
    /// <param name="skilldata"></param>
    public override void BleedingStart(int damage, float time, SkillData skilldata, GameObject in_eff = null)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            base.BleedingStart(damage, time, skilldata, in_eff);
        }
    }

    /// <summary>
    /// 몬스터에게는 MP 사용 스킬 이펙트 없음. 
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="time"></param>
    /// <param name="skilldata"></param>
    public override void MPD_DamageStart(int damage, float time, SkillData skilldata)
    {
    }
    /// <summary>
    /// 몬스터에게는 MP 사용 스킬 이펙트 없음.
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="time"></param>
    /// <param name="skilldata"></param>
    public override void MPD_HealStart(int damage, float time, SkillData skilldata)
    {
    }
    /// <summary>
    /// 몬스터용 속박 함수
    /// </summary>
    /// <param name="time"></param>
    /// <param name="skilldata"></param>
    /// <param name="in_eff"></param>
    public override void DontMoveStart(float time, SkillData skilldata, GameObject in_eff = null)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {

            // check_IMM_HALFTIME adjusts the duration against this monster's immunity before the
            // base effect starts. Sleep, freeze, harden, fear, stun and temptation make the same
            // call.
            float imm_time = check_IMM_HALFTIME(time);

            base.DontMoveStart(imm_time, skilldata, in_eff);
        }
    }

    /// <summary>
    /// 몬스터용 수면 함수
    /// </summary>
    /// <param name="time"></param>
    /// <param name="skilldata"></param>
    /// <param name="in_eff"></param>
    public override void SleepStart(float time, SkillData skilldata, GameObject in_eff = null)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            float imm_time = check_IMM_HALFTIME(time);

            base.SleepStart(imm_time, skilldata, in_eff);

        }
    }

    /// <summary>
    /// 몬스터용 둔화 함수
    /// </summary>
    /// <param name="time"></param>
    /// <param name="skilldata"></param>
    /// <param name="in_eff"></param>
    public override void FreezeStart(float time, SkillData skilldata, GameObject in_eff = null)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            float imm_time = check_IMM_HALFTIME(time);

            base.FreezeStart(imm_time, skilldata, in_eff);
        }
    }
    /// <summary>
    /// 몬스터용 슬러울리 함수
    /// </summary>
    /// <param name="value"></param>
    /// <param name="time"></param>
    /// <param name="skilldata"></param>
    /// <param name="in_eff"></param>
    public override void SlowlyStart(float value, float time, SkillData skilldata, GameObject in_eff = null)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            base.SlowlyStart(value, time, skilldata, in_eff);
        }
    }
    /// <summary>
    /// 몬스터용 피해증폭 함수
    /// </summary>
    /// <param name="value"></param>
    /// <param name="time"></param>
    /// <param name="skilldata"></param>
    /// <param name="in_eff"></param>
    public override void AttSpeedDownStart(float value, float time, SkillData skilldata, GameObject in_eff = null)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            base.AttSpeedDownStart(value, time, skilldata, in_eff);
        }
    }
    /// <summary>
    /// 몬스터용 실명 함수
    /// </summary>
    /// <param name="value"></param>
    /// <param name="time"></param>
    /// <param name="skilldata"></param>
    /// <param name="in_eff"></param>
    public override void BlindStart(float value, float time, SkillData skilldata, GameObject in_eff = null)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            base.BlindStart(value, time, skilldata, in_eff);
        }
    }
    /// <summary>
    /// 몬스터용 수호자 세팅 초기화 함수
    /// </summary>
    /// <param name="time"></param>
    /// <param name="skilldata"></param>
    /// <param name="in_eff"></param>
    public override void HardenStart(float time, SkillData skilldata, GameObject in_eff = null)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            float imm_time = check_IMM_HALFTIME(time);

            base.HardenStart(imm_time, skilldata, in_eff);
        }
    }
    /// <summary>
    /// 몬스터용 공포 함수
    /// </summary>
    /// <param name="fear"></param>
    /// <param name="time"></param>
    /// <param name="skilldata"></param>
    /// <param name="in_eff"></param>
    public override void FearStart(GameObject fear, float time, SkillData skilldata, GameObject in_eff = null)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            float imm_time = check_IMM_HALFTIME(time);

            base.FearStart(fear, imm_time, skilldata, in_eff);
        }
    }

    /// <summary>
    /// 몬스터용 경직 함수
    /// </summary>
    /// <param name="time"></param>
    /// <param name="skilldata"></param>
    /// <param name="in_eff"></param>
    public override void StunStart(float time, SkillData skilldata, GameObject in_eff = null)
    {
        // Stun is also ignored once the monster is dead.
        if (!DEAD)
        {
            if (M_Stat.MT_MonsterAttri != 5)
            {
                float imm_time = check_IMM_HALFTIME(time);

                base.StunStart(imm_time, skilldata, in_eff);
            }
        }
    }

    /// <summary>
    /// 몬스터용 유혹 함수
    /// </summary>
    /// <param name="temptation"></param>
    /// <param name="time"></param>
    /// <param name="skilldata"></param>
    /// <param name="in_eff"></param>
    public override void TemptationStart(GameObject temptation, float time, SkillData skilldata, GameObject in_eff = null)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            float imm_time = check_IMM_HALFTIME(time);

            base.TemptationStart(temptation, imm_time, skilldata, in_eff);
        }
    }

    /// <summary>
    /// 몬스터용 체력 증가 함수
    /// </summary>
    /// <param name="value"></param>
    /// <param name="Delay"></param>
    /// <param name="skilldata"></param>
    public override void HPUpStart(float value, float Delay, SkillData skilldata)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            base.HPUpStart(value, Delay, skilldata);
        }
    }

    /// <summary>
    /// 몬스터용 마나 증가 함수
    /// </summary>
    /// <param name="value"></param>
    /// <param name="Delay"></param>
    /// <param name="skilldata"></param>
    public override void MPUpStart(float value, float Delay, SkillData skilldata)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            base.MPUpStart(value, Delay, skilldata);
        }
    }
    /// <summary>
    /// 몬스터용 공격 증가 함수
    /// </summary>
    /// <param name="value"></param>
    /// <param name="Delay"></param>
    /// <param name="skilldata"></param>
    /// <param name="in_eff"></param>
    public override void AttUpStart(float value, float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            base.AttUpStart(value, Delay, skilldata, in_eff);
        }
    } 

    /// <summary>
    /// 몬스터용 공격 감소 함수
    /// </summary>
    /// <param name="value"></param>
    /// <param name="Delay"></param>
    /// <param name="skilldata"></param>
    /// <param name="in_eff"></param>
    public override void AttDownStart(float value, float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            base.AttDownStart(value, Delay, skilldata, in_eff);
        }
    }

    /// <summary>
    /// 몬스터용 방어 증가 함수
    /// </summary>
    /// <param name="value"></param>
    /// <param name="Delay"></param>
    /// <param name="skilldata"></param>
    /// <param name="in_eff"></param>
    public override void DefUpStart(float value, float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            base.DefUpStart(value, Delay, skilldata, in_eff);
        }
    }

    /// <summary>
    /// 몬스터용 방어 감소 함수
    /// </summary>
    /// <param name="value"></param>
    /// <param name="Delay"></param>
    /// <param name="skilldata"></param>
    /// <param name="in_eff"></param>
    public override void DefDownStart(float value, float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            base.DefDownStart(value, Delay, skilldata, in_eff);
        }
    }
    /// <summary>
    /// 몬스터용 민첩 증가 함수
    /// </summary>
    /// <param name="value"></param>
    /// <param name="Delay"></param>
    /// <param name="skilldata"></param>
    /// /// <param name="in_eff"></param>
    public override void AgiUpStart(float value, float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            base.AgiUpStart(value, Delay, skilldata, in_eff);
        }
    }

    /// <summary>
    /// 몬스터용 정확 증가 함수
    /// </summary>
    /// <param name="value"></param>
    /// <param name="Delay"></param>
    /// <param name="skilldata"></param>
    /// /// <param name="in_eff"></param>
    public override void AccUpStart(float value, float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            base.AccUpStart(value, Delay, skilldata, in_eff);
        }
    }

    /// <summary>
    /// 몬스터용 치명타 증가 함수
    /// </summary>
    /// <param name="value"></param>
    /// <param name="Delay"></param>
    /// <param name="skilldata"></param>
    /// <param name="in_eff"></param>
    public override void CriUpStart(float value, float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            base.CriUpStart(value, Delay, skilldata, in_eff);
        }
    }

    /// <summary>
    /// 몬스터용 서서히 체력 증가 함수
    /// </summary>
    /// <param name="value"></param>
    /// <param name="Delay"></param>
    /// <param name="skilldata"></param>
    public override void Dot_HPHealStart(float value, float Delay, SkillData skilldata)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            base.Dot_HPHealStart(value, Delay, skilldata);
        }
    }

    /// <summary>
    /// 몬스터용 치명타 감소 함수
    /// </summary>
    /// <param name="value"></param>
    /// <param name="Delay"></param>
    /// <param name="skilldata"></param>
    public override void CriDownStart(float value, float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            base.CriDownStart(value, Delay, skilldata, in_eff);
        }
    }

    /// <summary>
    /// 몬스터용 침묵 함수
    /// </summary>
    /// <param name="Delay"></param>
    /// <param name="skilldata"></param>
    public override void SilenceStart(float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            base.SilenceStart(Delay, skilldata, in_eff);
            // Silence also restarts SkillDelay, locking skills for the current Delay.
            StartCoroutine(SkillDelay());
        }
    }

    /// <summary>
    /// 몬스터용 스킬_사망캐스팅 함수
    /// </summary>
    /// <param name="Delay"></param>
    public override void Instant_DeadStart(float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            base.Instant_DeadStart(Delay, skilldata, in_eff);
        }
    }

    /// <summary>
    /// 몬스터용 서서히 체력 회복 함수
    /// </summary>
    /// <param name="damage"></param>
    /// <returns></returns>
    public override IEnumerator HPD_Heal(int damage)
    {
        // Heals once, then waits 7 s with social skills enabled or 2 s otherwise, takes 2 off
        // HPD_HealTime and restarts itself while the result stays positive. HPD_HealTime 5 gives
        // heals at 5, 3 and 1, three in all, and ends at 0. The dead, or a heal block, end it at
        // once.
        if (!DEAD && !NONHPHEAL)
        {
            add_HP(damage);

            makeDMG_NUM(damage, Define.LABEL_TYPE.HP_HEAL, 0.2f, 0);
            yield return new WaitForSeconds(DungeonGlobal.AbleSocialSkill ? 7 : 2);
            if (HPD_HealTime - 2 > 0)
            {
                HPD_HealTime = HPD_HealTime - 2;
                StartCoroutine(HPD_Heal(damage));
            }
            else
            {
                HPD_HealTime = 0;
            }
        }
        else
        {
            HPD_HealTime = 0;
        }
    }

    public override void Electric_ShockStart(int damage, float time, SkillData skilldata, GameObject in_eff = null)
    {
        if (M_Stat.MT_MonsterAttri != 5)
        {
            base.Electric_ShockStart(damage, time, skilldata, in_eff);
        }
    }
    #endregion

    public override void NonMPHealStart(float Delay, SkillData skilldata, GameObject in_eff = null)
    {
    }

    /// <summary>
    /// SKILLABLE gates every skill branch. It stays false for Delay seconds, as read when the wait
    /// starts; then skills unlock and any pending SKILL flag clears.
    /// </summary>
    IEnumerator SkillDelay()
    {
        SKILLABLE = false;
        yield return new WaitForSeconds(Delay);
        SKILLABLE = true;
        SKILL= false;
    }

    /// <summary>
    /// Adds one outline component per non-null renderer, using the dungeon's outline materials and
    /// target colours. Without a dungeon global, OUTLINES stays empty and ColorChange only tints
    /// materials.
    /// </summary>
    void OutLineSetting()
    {
        if (DungeonGlobal.D_GLOBAL == null)
        {
            return;
        }

        foreach (SkinnedMeshRenderer e in SkinnedMesh)
        {
            if (e != null)
            {
                EchoGameObject o = EchoGameObject.Add(e.gameObject, true, true
                    , DungeonGlobal.D_GLOBAL.OutLineMaterial, DungeonGlobal.D_GLOBAL.OutLineOverlayMaterial);
                o.SetOutlineColor(DungeonGlobal.TargetOutlineColor);
                o.SetOutlineOverlayColor(DungeonGlobal.TargetOutlineOverlayColor);
                OUTLINES.Add(o);
            }
        }

        foreach (MeshRenderer e in MeshRen)
        {
            if (e != null)
            {
                EchoGameObject o = EchoGameObject.Add(e.gameObject, true, true
                    , DungeonGlobal.D_GLOBAL.OutLineMaterial, DungeonGlobal.D_GLOBAL.OutLineOverlayMaterial);
                o.SetOutlineColor(DungeonGlobal.TargetOutlineColor);
                o.SetOutlineOverlayColor(DungeonGlobal.TargetOutlineOverlayColor);
                OUTLINES.Add(o);
            }
        }
    }

    public override int get_attRan()
    {
        return MT_AttRan;
    }

    public override void set_attRan(int in_attRan)
    {
        MT_AttRan = in_attRan;
    }

    public override int get_Capa()
    {
        if (M_Stat == null)
        {
            return 1;
        }
        return M_Stat.MT_Capa;
    }

	public override float
	get_defence()
	{
		// Defence and dodge are capped at MAX_DEF and MAX_AGI when read; the stored values may
		// exceed the caps.
		return Mathf.Min( MAX_DEF, MT_Deffence );
	}
    
	public override int
    get_attMin()
    {
        return MT_Attack;
    }

	public override int
    get_attMax()
    {
		return MT_MAttack;
    }


    public override float
    get_ACC()
    {
        return MT_Acc;
    }

	/**@brief
		AGI 실질적인 사용치는 제한치를 맞춰줍니다.	
		80(Limit)까지로 한다.
	@param 
	@see 
	@remarks
	*/	
	public override float
	get_AGI()
	{
		return Mathf.Min( MAX_AGI, MT_Agi );
		//먼저 damage 계산시 회피율 리턴하는 부분
		//본 함수를 좀더 사용할 수 있기 위해 최대값 제한을 먼저 두는 것으로 함.
		// - 다른 것들도 검토가 필요함.
	}

	public override void
	rangeAtt_damage( int in_damage, CreatureBase in_attacker )
	{
		base.rangeAtt_damage( in_damage, in_attacker );

		// A monster hit from range while it has no target takes the attacker as its target.
		if( isTARGET_null() == true )
		{
			setTARGET( in_attacker.gameObject );
		}
	}

	public override GameObject
	get_AttExplosionEff( int in_attNum )
	{
		// Index 1 maps to the first normal attack slot and 2 to the second. Any other index, or an
		// empty slot, gives the default hit effect.
		GameObject exp = null;
		switch( in_attNum )
		{
		case 1:
			exp = SK03_EXPLOSION;
			break;
		case 2:
			exp = SK04_EXPLOSION;
			break;
		}

		if( exp == null )
		{
			exp = get_EFF_Default_Hit();
		}

		return exp;
	}

    public override GameObject get_AttCastEff(int in_attNum)
    {
        // Same mapping as get_AttExplosionEff, and it also falls back to the default hit effect
        // when the slot is empty.
        GameObject exp = null;
        switch (in_attNum)
        {
            case 1:
                exp = SK03_CASTING;
                break;
            case 2:
                exp = SK04_CASTING;
                break;
        }

        if (exp == null)
        {
            exp = get_EFF_Default_Hit();
        }

        return exp;
    }

    public override void set_AttCastEff(int in_attNum, GameObject in_obj)
    {
        // Indexes other than 1 and 2 are ignored.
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
        SkillData skData = null;
        switch (in_skType)
        {
            case Define.SKILL_TYPE.SK_1: skData = SK1; break;
            case Define.SKILL_TYPE.SK_2: skData = SK2; break;
            case Define.SKILL_TYPE.SK_3: skData = SK3; break;
            case Define.SKILL_TYPE.SK_P: skData = Passive; break;
        }

        return skData;
    }

    public override void set_UI_BAR_active(bool in_active)
    {
		// Bosses keep their own bar hidden because they show the shared dungeon bar instead.
		if (agent.name != Define.Define.str_BOSS)
		{
			base.set_UI_BAR_active(in_active);
		}
    }

    public override void setSTATE(int in_state)
    {
        STATE = (MON_STATE)in_state;
    }

    public override void setSTATE_IDLE()
    {
        setSTATE((int)MON_STATE.Idle);
    }

    public override void setSTATE_ATTACK()
    {
        setSTATE((int)MON_STATE.Attack);
    }

    public override void setSTATE_RUN()
    {
        setSTATE((int)MON_STATE.Run);
    }

    public override void setSTATE_DEAD()
    {
        setSTATE((int)MON_STATE.Dead);
    }


    public override int get_SkillImm()
    {
        if (M_Stat == null)
        {
            return 0;
        }
        return M_Stat.MT_SkillImm;
    }

    public override void set_HPDamage(int in_damage, CreatureBase in_attacker)
    {
        base.set_HPDamage(in_damage, in_attacker);

        // Set again on every hit from the attacker's tag, so the latest hit before HitUpdate runs
        // decides whether the flash plays.
        PLAYER_ATTACK = in_attacker.tag == "Player" ? true : false;
    }

    public override void set_MPDamage(int in_damage)
    {
    }

    public override bool isEnemyTeam(string in_tag)
    {
        // Any tag other than Monster, untagged objects included, counts as an enemy.
        return in_tag == "Monster" ? false : true;
    }

    public override bool isMyTeam(string in_tag)
    {
        return in_tag == "Monster" ? true : false;
    }

	/**@brief
		몬스터의 스탯 데이터를 설정한다.
	@param 	in_data : 몬스터 옵션 데이터
	@see 
	@remarks
	*/
	public void
	setCRTData( object in_data )
	{
		// in_data is expected to be MonsterData; M_Stat holds what its Clone returns.
		MonsterData sm = in_data as MonsterData;
		M_Stat = sm.Clone( );
	}

    public override void ThrowProc(int in_throwAttRan, int in_throwAtt, CreatureBase in_attackerCRT)
    {
        // A player's throw sets PLAYER_ATTACK before the base class handles the throw, so the hit
        // flash follows.
        if (in_attackerCRT.agent.CompareTag("Player"))
        {
            PLAYER_ATTACK = true;
        }
        base.ThrowProc(in_throwAttRan, in_throwAtt, in_attackerCRT);
    }

	/**@brief
		이펙트 초기화의 변화 기능을 수행한다.
	@param 
	@see 
	@remarks
		기존에는 몬스터의 기본 이펙트를 초기화 하는 내용은 MainMenu에서 하였으나
		본 함수를 재정의 함으로써 한번만 수행되도록 수정하며,
		몬스터의 이펙트를 로딩하는 형태로 변경한다.
		몹 또는 BOSS 할당
	*/
	public override void 
	initEffectLoad( )
	{
		// Loads skill effects for all four slots from the table ids. Without stats, only the base
		// load runs.
		base.initEffectLoad( );
		
		if( M_Stat == null )
		{
			return;
		}
        
        set_skillEff(M_Stat.MT_Skill1, M_Stat.MT_Skill2, M_Stat.MT_Skill3, M_Stat.MT_PassSkill);
	}
	
	public override Skill getSkill()
	{
		return sk;
	}

	public override Vector3
	get_UI_Bar_Pos()
	{
		if( M_Stat == null )
		{
			return Vector3.zero;
		}
		string pos_str = M_Stat.MT_Hpbar;
		return get_str_UI_Pos_to_Vec3( pos_str );
	}

    public override void initLocalScale()
    {
        if (M_Stat == null)
        {
            return;
        }

        // Uniform scale from MT_Size; initAgentRadius later divides by the resulting x scale.
        agent.transform.localScale = 
            new Vector3(M_Stat.MT_Size, M_Stat.MT_Size, M_Stat.MT_Size);
    }

	/**@brief
		 몬스터의 agentRadius를 몬스터에 따라 변화한다.
	@param 
	@see 
	@remarks
		agent.radius의 사용치를 몹 사이즈의 transform.localScale.x로 나누어서 사용한다.
		예를 들어 2배 증가하였다면 실제 무게중심은 2배 넓어지므로 agent.radius는 transform.localScale.x 만큼
		반대로 축소해 주어야 한다.(증가한 만큼에 대한 수정)
		기존에 thisMonSize를 사용하던 부분은 강제한 2치 증가 문제 해결.
	*/
	public override void
	initAgentRadius( )
	{
		if( M_Stat == null )
		{
			return;
		}

		// The radius is divided by the current x scale so the world-space radius matches the
		// table. A table radius of 30 on a monster scaled 2 gives an agent radius of 15.
		// Tbl_agentR keeps the unscaled value.
		AgentRadius = M_Stat.MT_Radius / transform.localScale.x;

        Tbl_agentR = M_Stat.MT_Radius;
		
        agent.radius = AgentRadius;
        
	}
	
	public override bool
	isRunState()
	{
		return STATE == MON_STATE.Run ? true : false;
	}

	/**@brief
		현재의 State를 int값으로 반환한다.
	@param 
	@see 
	@remarks
	몹 또는 BOSS 할당
   */
	public override int
	getSTATE()
	{
		return (int)STATE;
	}
}
