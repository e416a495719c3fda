/*
 * Sets up a creature when its component starts and tracks which creatures it fights. Start runs a
 * fixed chain of initializers, including the UI bar, the range sensor and five SkillPlay slots
 * that set_effSet later fills from skill data by SKILL_TYPE index. Targeting goes through
 * setTARGET, which refuses a change while provoked, while unable to attack, or when the target is
 * hidden. addTarget and targetProc feed setTARGET from the in-range enemy list, which
 * sortByDistance re-measures and orders nearest first. Buffs live in m_list_Buff, one entry per
 * SKILL_OPTION with an optional effect object, and HashSets classify options for isGoodBuff and
 * the passive checks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameUtils;
using ObscuredType = CodeStage.AntiCheat.ObscuredTypes;

public partial class CreatureBase : EffectMaker {
	
    /// <summary>
    /// Builds the set that isGoodBuff reads; count_del_GoodBuff only strips buffs whose option is
    /// in this set. An option can belong to several sets: AGIUP and ATTUP are also in
    /// m_hset_attPas.
    /// </summary>
    private void init_hset_goodBuff() {
        m_hset_GoodBuff = new HashSet<SKILL_OPTION>();       //상태이상..
        m_hset_GoodBuff.Add( SKILL_OPTION.ATTUP );   //소모형만 적용        
        m_hset_GoodBuff.Add( SKILL_OPTION.DEFUP );
        m_hset_GoodBuff.Add( SKILL_OPTION.AGIUP );
        m_hset_GoodBuff.Add( SKILL_OPTION.ACCUP );
        m_hset_GoodBuff.Add( SKILL_OPTION.CRIUP );
        m_hset_GoodBuff.Add( SKILL_OPTION.DAMAGE_TO_HP );
        m_hset_GoodBuff.Add( SKILL_OPTION.DAMAGE_TO_MP );
        m_hset_GoodBuff.Add( SKILL_OPTION.NO_MORE_ENEMY );
        m_hset_GoodBuff.Add( SKILL_OPTION.ATTSPEED_UP );
        m_hset_GoodBuff.Add( SKILL_OPTION.MOVESPEED_UP );
        m_hset_GoodBuff.Add( SKILL_OPTION.COUNTERATT );
        m_hset_GoodBuff.Add( SKILL_OPTION.HIDE );
        m_hset_GoodBuff.Add( SKILL_OPTION.HARM_REDUCTION );     //피해 감소
    }
    
    /// <summary>
    /// Builds the set behind is_attPas. HashSet.Add ignores duplicates, so listing an option twice
    /// here would not change the result.
    /// </summary>
    private void init_hset_attPas() {
        m_hset_attPas = new HashSet<SKILL_OPTION>();
        m_hset_attPas.Add( SKILL_OPTION.HPDAMAGE );          //도트뎀 시전자가 타격 할때 작동..
        m_hset_attPas.Add( SKILL_OPTION.HPHEAL );            //도트 모드체크
        m_hset_attPas.Add( SKILL_OPTION.MPHEAL );
        m_hset_attPas.Add( SKILL_OPTION.POISON );
        m_hset_attPas.Add( SKILL_OPTION.BLEEDING );
        m_hset_attPas.Add( SKILL_OPTION.DONTMOVE );
        m_hset_attPas.Add( SKILL_OPTION.FREEZE );   
        m_hset_attPas.Add( SKILL_OPTION.SLOWLY );
        m_hset_attPas.Add( SKILL_OPTION.KNOCKBACK );
        m_hset_attPas.Add( SKILL_OPTION.ATTSPEED_DOWN );
        m_hset_attPas.Add( SKILL_OPTION.BLIND );        // 실명 .. (적군에세만 적용)
        m_hset_attPas.Add( SKILL_OPTION.NONHPHEAL );    //힐킬..
        m_hset_attPas.Add( SKILL_OPTION.NONMPHEAL );
        m_hset_attPas.Add( SKILL_OPTION.ATTDOWN );
        m_hset_attPas.Add( SKILL_OPTION.SILENCE );      //침묵
        m_hset_attPas.Add( SKILL_OPTION.CRIDOWN );
        m_hset_attPas.Add( SKILL_OPTION.DEFDOWN );
        m_hset_attPas.Add( SKILL_OPTION.AGIUP );        //공격..

        m_hset_attPas.Add( SKILL_OPTION.ATTUP );       //공격력...((g호환 전용))
    }
    /// <summary>
    /// Builds the set behind is_attPas_CA, a separate and smaller classification from
    /// m_hset_attPas; HPDAMAGE and FREEZE appear in both.
    /// </summary>
    private void init_hset_attPas_CA() {    //궁극기를 받았때..
        m_hset_attPas_CA = new HashSet<SKILL_OPTION>();
        m_hset_attPas_CA.Add( SKILL_OPTION.HPDAMAGE );
        m_hset_attPas_CA.Add( SKILL_OPTION.FREEZE );
        m_hset_attPas_CA.Add( SKILL_OPTION.HARDEN );
        m_hset_attPas_CA.Add( SKILL_OPTION.NO_MORE_ENEMY ); //맞으면 풀림..
        m_hset_attPas_CA.Add( SKILL_OPTION.HARM_REDUCTION );//맞으면 풀림
        m_hset_attPas_CA.Add( SKILL_OPTION.COUNTERATT );    //맞으면 풀림..
    }
    /// <summary>
    /// Builds the set behind is_hitPas. HPHEAL and MPHEAL are in both this set and m_hset_attPas.
    /// </summary>
    private void init_hset_hitPas() {
        m_hset_hitPas = new HashSet<SKILL_OPTION>();
        m_hset_hitPas.Add( SKILL_OPTION.HPHEAL );
        m_hset_hitPas.Add( SKILL_OPTION.MPHEAL);
        m_hset_hitPas.Add( SKILL_OPTION.DAMAGE_TO_HP );
        m_hset_hitPas.Add( SKILL_OPTION.DAMAGE_TO_MP );
    }
    /// <summary>
    /// Fills arrElectronicShockTime with four float pairs in a fixed order. The first two keys come
    /// from the NANTA_STOP_DIST and FEAR_POS_SIZE constants, and the values step down from 1.0 to
    /// 0.12.
    /// </summary>
    private void initElecTime() {
        arrElectronicShockTime = new KeyValuePair<float, float>[] {
            new KeyValuePair<float, float>( NANTA_STOP_DIST, 1.0f ),
            new KeyValuePair<float, float>( FEAR_POS_SIZE, 0.5f ),
            new KeyValuePair<float, float>( 10.0f, 0.25f ),
            new KeyValuePair<float, float>( 5.0f, 0.12f )
        };
    }    
    /// <summary>
    /// Fills the table that get_waitTime indexes by position. The keys are not in ascending order,
    /// so index 2 yields (7, 2) and index 3 yields (9, 4).
    /// </summary>
    private void initWaitTime() {
        m_arrWaitTime = new KeyValuePair<int, int>[] {
            new KeyValuePair<int, int>( 6, 1 ),
            new KeyValuePair<int, int>( 8, 3 ),
            new KeyValuePair<int, int>( 7, 2 ),
            new KeyValuePair<int, int>( 9, 4 ),
            new KeyValuePair<int, int>( 10, 5 )
        };
    }
    #region getter_target

    /// <summary>
    /// Checks run in a strict order: provoke blocks every change, including clearing. Being unable
    /// to attack blocks only non-null targets, so a target can still be cleared. A hidden creature
    /// is rejected. An inactive object passes all the checks and is still assigned, which
    /// isTARGET_null then reports as no target. Returns true only when TARGET was actually written.
    /// </summary>
    public virtual bool setTARGET( GameObject in_obj ) {
        if( bIs_Provoke ) {
            return false;
        }
        //타겟이 null상황에서도, 공격&이동 불가능 상황이면 무시해야하는 상황인가?
        if( is_DontAtt() && in_obj != null ) {
            return false;
        }
        if( in_obj != null && in_obj.activeSelf ) {
            CreatureBase crt = in_obj.GetComponent<CreatureBase>();
            if( crt != null && crt.bIs_Hide ) {         //은신중이라면..타겟설정을 break;
                return false;
            }
        } else if( in_obj == null && ( TARGET!=null ) && !is_DontMove() && !HARDEN ) {
            //어택땅.. 현재 타겟이 0 이 되면서 멈춰버림.. 정지타임에 한번씩 돌던것이...멈출수가 없음
            setDestination( transform.position );
        }
        TARGET = in_obj;
        return true;
    }
    public GameObject getTARGET() {
        return TARGET;
    }
    /// <summary>
    /// Uses isTARGET_null first, so a target that is set but inactive returns null here rather than
    /// its component.
    /// </summary>
    public CreatureBase getTARGET_CRT() {
        if( isTARGET_null() ) {
            return null;
        }        
        return TARGET.GetComponent<CreatureBase>();
    }
    /// <summary>
    /// Treats a deactivated target the same as a missing one. An inactive creature therefore never
    /// counts as a live target for callers of this check.
    /// </summary>
    public bool isTARGET_null() {
        if( TARGET == null || !TARGET.activeSelf ) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Compares by reference only, so passing null returns true when no target is set. Unlike
    /// isTARGET_null, it does not check whether the target is active.
    /// </summary>
    public bool isTARGET_Same( GameObject in_compare ) {
        if( TARGET==in_compare ) {
            return true;
        }
        return false;
    }
    #endregion getter_target

    protected virtual void Start() {
		// Both anti-cheat types are re-keyed with a random key before any initializer runs.
		// Unity's integer Random.Range excludes its maximum, so the key falls between 1 and 998.
		ObscuredType.ObscuredFloat.SetNewCryptoKey (UnityEngine.Random.Range (1, 999));
		ObscuredType.ObscuredInt.SetNewCryptoKey (UnityEngine.Random.Range (1, 999));
        initSkillData();
        initLocalScale();
        initAgentRadius();
        // Puts the range object on the ignore-raycast layer so that ray casts do not hit the
        // detection volume. init_Range later enables its CheckMon component.
        Range.layer = LAYER_IGNORE_RAY_CAST;

        DiffuseShader = Shader.Find( Define.SHADER_PATH.Diffuse );
        HideShader = Shader.Find( Define.SHADER_PATH.HIDE );
        AngShader = Shader.Find( Define.SHADER_PATH.AngShder );
        initUI_BAR(); 
        initShodowPos();
        init_Range();
        // The debuff list starts empty on every Start.
        m_listDebuff = new List<DEBUFF>();

        orgShaderInit();

        initCoolTimeManager();
        initEffectLoad();
        // The shadow manager is attached last, after the scale, UI bar and shadow position have
        // been set up.
        makeSummonPos();
        Singleton<ShadowManager>.Instance.AttachChildShadow( transform );
    }

    /************************************************************************/
    /* 스킬 쿨타임                                                            
    /************************************************************************/
    public virtual void initCoolTimeManager() {

    }
    /************************************************************************/
    /* 이펙트매니저!                                                            */
    /************************************************************************/
    public GameObject loadData( string in_path ) {
        // An empty string or "0" in the data means "no asset", so null is returned without
        // touching Resources. A path that fails to load is logged and also returns null.
        if( in_path == string.Empty || in_path == "0" ) {
            return null;
        }           
        GameObject obj = Resources.Load<GameObject>( in_path );       
        if( obj == null ) {
            GameDebug.Log( "load failed " + in_path );
            return null;
        }
        return obj;
    }
    /// <summary>
    /// Creates five empty SkillPlay slots, indexed by the integer value of Define.SKILL_TYPE.
    /// is_ListSkillPlay_OK and get_skillPlay depend on this count for their bounds.
    /// </summary>
    public virtual void initEffectLoad() {
        m_list_SkillPlay = new List<SkillPlay>();
        int count = 5;
        for( int i=0; i<count; ++i ) {
            SkillPlay skillPlay = new SkillPlay();
            m_list_SkillPlay.Add( skillPlay );
        }
    }
    /// <summary>
    /// Bounds check for the SkillPlay list: returns false when the list is missing or when the
    /// SKILL_TYPE's integer value is negative or at least the slot count. For example, with five
    /// slots, value 5 is rejected and values 0 to 4 pass.
    /// </summary>
    public bool is_ListSkillPlay_OK( Define.SKILL_TYPE in_skNum ) {
        if( m_list_SkillPlay == null ) {
            return false;
        }       
        int arrIndex = ( int ) in_skNum;
        int count = m_list_SkillPlay.Count;
        if( count <= arrIndex || arrIndex < 0 ) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Loads effects for the three active skills and the passive into their own slots. Each call is
    /// independent, so an unknown ID simply leaves its slot untouched.
    /// </summary>
    public void set_skillEff( int in_sk1ID, int in_sk2ID, int in_sk3ID, int in_passiveID ) {
        set_effSet( Define.SKILL_TYPE.SK_1, in_sk1ID );
        set_effSet( Define.SKILL_TYPE.SK_2, in_sk2ID );
        set_effSet( Define.SKILL_TYPE.SK_3, in_sk3ID );
        set_effSet( Define.SKILL_TYPE.SK_P, in_passiveID );
    }
    /// <summary>
    /// Does nothing when the skill ID is not found. Otherwise it sets the cast effect and the
    /// single target effect, then walks the effect entries in SK_EFF_NUM order from 0.
    /// </summary>
    public void set_effSet( Define.SKILL_TYPE in_skType, int in_skID ) {
        SkillData skill_ = Singleton<XMLSingleton>.Instance.FindSkillList( in_skID );
        if( skill_ != null ) {
            set_SkillCastEff( in_skType, InGameFunc.loadData( skill_.ST_SkillEffCastFile ) );
            set_SkillTargetExp( in_skType, skill_.ST_SkillEffSinExpPos, InGameFunc.loadData( skill_.ST_SkillEffSinExp ) );

            int count = skill_.SkillEffDic.Count;
            for( int i=0; i<count; ++i ) {
                SkillEffData effData = skill_.SkillEffDic[ (SkillData.SK_EFF_NUM)i ];
                
                // The loop stops at the first empty entry or the first entry with effType 0, so
                // any entries after that gap are never loaded.
                if( effData == null || effData.effType == 0 ) {
                    break;
                }
                set_SkillExplosionEff( in_skType, (SkillData.SK_EFF_NUM)i, effData.ExplosionFilePos, InGameFunc.loadData( effData.ExplosionFileName ) );
            }
        }
    }
    /// <summary>
    /// get_skillPlay returns null for an out-of-range type. This setter and the two below it then
    /// quietly skip the write.
    /// </summary>
    public void set_SkillCastEff( Define.SKILL_TYPE in_skNum, GameObject in_obj ) {
        SkillPlay skPlay = get_skillPlay( in_skNum );
        if( skPlay == null ) {
            return;
        }
        skPlay.set_Cast_Eff( in_obj );
    }
    public void set_SkillExplosionEff( Define.SKILL_TYPE in_skNum, SkillData.SK_EFF_NUM in_effNum, int in_pos, GameObject in_obj ) {
        SkillPlay skPlay = get_skillPlay( in_skNum );
        if( skPlay == null ) {
            return;
        }
        skPlay.set_Exp_Eff( in_effNum, in_pos, in_obj );
    }
    public void set_SkillTargetExp( Define.SKILL_TYPE in_skNum, int in_pos, GameObject in_obj ) {
        SkillPlay skPlay = get_skillPlay( in_skNum );
        if( skPlay == null ) {
            return;
        }
        skPlay.set_target_Eff( in_pos, in_obj );
    }
    /// <summary>
    /// Returns the slot for a SKILL_TYPE, or null when is_ListSkillPlay_OK rejects it. The returned
    /// object is shared, so changes to it affect the creature's stored effects.
    /// </summary>
    public SkillPlay get_skillPlay( Define.SKILL_TYPE in_skNum ) {
        if( !is_ListSkillPlay_OK( in_skNum ) ) {            
            return null;
        }                
        int arrIndex = ( int ) in_skNum;
        return m_list_SkillPlay[ arrIndex ];
    }
    /************************************************************************/
    /* 공격속도 매니저!..스케일 매니저!..                                   */
    /************************************************************************/
    /// in damage을 받은 몬스터가 한대맞고 얼마나 쉬는지? in time - ( 5대면 5대 맞을때마다 ) && in kPer - %값
    public KeyValuePair<int, int> get_waitTime( int in_index ) {
        // An index past the end yields the pair (1, 1) instead of throwing; with the five-entry
        // table, any index of 5 or more gets (1, 1). A negative index is not caught here.
        if( m_arrWaitTime.Length <= in_index ) {
            return new KeyValuePair<int,int> ( 1, 1 );
        }
        return m_arrWaitTime[ in_index ];
    }
    /// <summary>
    /// Reuses an existing bar child found by name, or otherwise instantiates the original under
    /// this transform and gives it that name, so a second call finds it. If no original is
    /// available, it returns before the HP and MP sliders are looked up.
    /// </summary>
    protected virtual void initUI_BAR() {
        Transform trans = agent.transform.FindChild( Define.Define.str_BAR );
        if( trans == null ) {       
            GameObject obj = get_UI_Bar_orginal();
            if( obj == null ) {
                return;
            }
            Vector3 pos = get_UI_Bar_Pos();                              //UI의 포지션 설정
            UI_BAR = ( GameObject ) Instantiate( obj, transform.position, transform.rotation );
			UI_BAR.transform.parent = transform;
            UI_BAR.transform.localPosition = pos;
            UI_BAR.name = Define.Define.str_BAR;
        } else {
            UI_BAR = trans.gameObject;
        }
        // The offset above the bar scales with the creature's x scale; for example, a scale of 2
        // doubles EFF_POS_UPPER_BAR.
        add_UI_pos_calced = EFF_POS_UPPER_BAR * transform.localScale.x;
        // The HP and MP slider children must exist under agent at this point. FindChild would
        // return null, and GetComponent would then fail on it.
        HP = agent.transform.FindChild( Define.Define.str_HP_BAR ).GetComponent<UISlider>();
        MP = agent.transform.FindChild( Define.Define.str_MP_BAR ).GetComponent<UISlider>();
        // Keeps the bar's starting local position so that later code can refer back to it.
        pos_UI_BAR = UI_BAR.transform.localPosition;
    }
    /// <summary>
    /// Switches the HP bar's foreground sprite to the own-team sprite. It does nothing if the
    /// foreground child is absent.
    /// </summary>
    protected void init_myTeam_HP_bar() {
        Transform trans_ = agent.transform.FindChild( Define.Define.str_HP_BAR + "/Foreground" );
        if( trans_ != null ) {
            trans_.GetComponent<UISprite>().spriteName = Define.Define.str_HP_MY_TEAM;
        }
    }

    /// <summary>
    /// Moves the shadow effect child, if present, to the shared bottom Y offset while keeping x and
    /// z at 0.
    /// </summary>
    private void initShodowPos() {
        Transform shadow_ = agent.transform.FindChild( "EFF_Shadow01" );
        if( shadow_ != null ) {
            shadow_.localPosition = new Vector3( 0.0f, Define.Define.F_BOT_DISP_Y_VAL, 0.0f );
        }
    }

    /// <summary>
    /// Maps each animation clip name to its sound ID; the BA clip maps to ID_NONE. Dictionary.Add
    /// throws on a duplicate key, so every animation name string must be distinct.
    /// </summary>
    private void initDicAniSound() {
        m_dic_AniSound = new Dictionary<string, int>();
        m_dic_AniSound.Add( str_DI_ANI, Define.SOUND.ID_DI );
        m_dic_AniSound.Add( str_SK1_ANI, Define.SOUND.ID_SK1 );
        m_dic_AniSound.Add( str_SK2_ANI, Define.SOUND.ID_SK2 );
        m_dic_AniSound.Add( str_SK3_ANI, Define.SOUND.ID_SK3 );
        m_dic_AniSound.Add( str_ST_ANI, Define.SOUND.ID_ST );
        m_dic_AniSound.Add( str_AK1_ANI, Define.SOUND.ID_AK1 );
        m_dic_AniSound.Add( str_AK2_ANI, Define.SOUND.ID_AK2 );
        m_dic_AniSound.Add( str_HT_ANI, Define.SOUND.ID_HT );           //히어로타격ANI
        m_dic_AniSound.Add( str_CA_ANI, Define.SOUND.ID_CA );
        m_dic_AniSound.Add( str_BA_ANI, Define.SOUND.ID_NONE );
        m_dic_AniSound.Add( str_RN_ANI, Define.SOUND.ID_RN );
        m_dic_AniSound.Add( str_POSE_ANI, Define.SOUND.ID_POSE );
    }
    public virtual void initAniString() {

    }
	/// <summary>
	/// Only these five clips count as an attack in progress; any other clip, such as str_SK3_ANI,
	/// returns false.
	/// </summary>
	public bool isAttackAniPlay() {
		if( agent.animation.IsPlaying( str_AK1_ANI ) ||
            agent.animation.IsPlaying( str_AK2_ANI ) ||
            agent.animation.IsPlaying( str_SK1_ANI ) ||
            agent.animation.IsPlaying( str_SK2_ANI ) ||
            agent.animation.IsPlaying( str_SKCOMBO_ANI ) ) {
			return true;
		}
		return false;
	} 

    /// <summary>
    /// Each E_CAST_EFF value owns one slot in CAST_EFF. Adding to a slot destroys the object
    /// already in it, so only the newest cast effect per kind survives.
    /// </summary>
    public void addCastEffect( GameObject in_gameObj, E_CAST_EFF in_ceID ) {
        int index = (int) in_ceID;
        if( CAST_EFF[ index ] != null ) {
            Destroy( CAST_EFF[index] );
        }
        CAST_EFF[ index ] = in_gameObj;
    }
    /// <summary>
    /// While IgnoreDelCastEffect is set, cast effects are kept alive. Otherwise every slot's object
    /// is destroyed, but the slots keep their references.
    /// </summary>
    public void delCastEffect() {
        if( IgnoreDelCastEffect ) {  //(완전히 끊으면, 가지도 못하고 뭉치는 문제가..생기기도 한다..)
            return;
        }
        for( int i=0; i<CAST_EFF.Length; ++i ) {
            GameObject gameObj = CAST_EFF[i];
            if( gameObj != null ) {
                Destroy( gameObj );
            }
        }
    }

    #region is_dont_move_att_phase_2
    /// <summary>
    /// Stores the agent's current scale as m_backup_Size.
    /// </summary>
    protected void saveSize() {
        m_backup_Size = agent.transform.localScale;
    }
    public bool is_DontMove() {
        return m_b_DontMove ;
    }
    public bool is_DontAtt() {
        return m_b_DontAtt ;
    }

    /// <summary>
    /// Copies the no-move flags into a single int, so the result is true whenever any flag is set.
    /// Each blocking source keeps its own bit, and movement returns only when every bit is cleared.
    /// </summary>
    private void calc_DontMove() {
        int[] array = new int[ 1 ];
        m_ba_DontMove.CopyTo( array, 0 );
        m_b_DontMove = ( array[0] == 0 ? false : true );
    }
    /// <summary>
    /// Works the same way as calc_DontMove, but for the no-attack flags.
    /// </summary>
    private void calc_DontAtt() {
        int[] array = new int[ 1 ];
        m_ba_DontAtt.CopyTo( array, 0 );
        m_b_DontAtt = ( array[0] == 0 ? false : true );
    }

    /// <summary>
    /// Only SKILL_OPTIONs listed in m_dic_DontMoveIndex have a bit; any other option is ignored.
    /// The cached m_b_DontMove is recalculated after every write, so is_DontMove stays current.
    /// </summary>
    public void setDontMove( SKILL_OPTION in_skID, bool in_val ) {
        if( !m_dic_DontMoveIndex.ContainsKey( in_skID ) ) {                  
            return;
        }        
        int index = m_dic_DontMoveIndex[ in_skID ];
        m_ba_DontMove[ index ] = in_val;
        calc_DontMove();     
    }
    /// <summary>
    /// The no-attack counterpart of setDontMove, with its own index map and cached flag.
    /// </summary>
    public void setDontAtt( SKILL_OPTION in_skID, bool in_val ) {
        if( !m_dic_DontAttIndex.ContainsKey( in_skID ) ) {                  
            return;
        }            
        int index = m_dic_DontAttIndex[ in_skID ];
        m_ba_DontAtt[ index ] = in_val;
        calc_DontAtt();  
    }

    /// <summary>
    /// Turns on the CheckMon component on the range object and tells it which object it searches
    /// for. The range object must carry a CheckMon component.
    /// </summary>
    private void checkMonSet() {
        CheckMon lib = Range.GetComponent<CheckMon>();
        lib.enabled = true;
        lib.SearchOBJ = agent.gameObject;
    }
    #endregion
    protected virtual void init_Range() {
        checkMonSet();
    }
    /// <summary>
    /// Adds an enemy only once, matched by instance ID, and records its distance at that moment. It
    /// then re-runs target selection, so entering range can change TARGET. A repeat add does
    /// nothing.
    /// </summary>
    public virtual void addTarget( CreatureBase in_target ) {
        KeyValuePair<float, CreatureBase> findVal = m_listInRangeEnemy.Find( x => x.Value && (x.Value.GetInstanceID() == in_target.GetInstanceID() ) );
        if( findVal.Value == null ) {            
            float dist = Vector3.Distance( agent.transform.position, in_target.agent.transform.position );
            m_listInRangeEnemy.Add( new KeyValuePair<float, CreatureBase> ( dist, in_target ) );
            targetProc();
        }
    }
    /// <summary>
    /// Skips the add when the party list does not exist; duplicates are matched by instance ID and
    /// ignored.
    /// </summary>
    public void add_partyTarget( CreatureBase in_target ) {
        if( m_listInRangeParty == null ) {
            return;
        }
        bool findVal = m_listInRangeParty.Exists( x => x && ( x.GetInstanceID() == in_target.GetInstanceID() ) );
        if( !findVal ) {
            m_listInRangeParty.Add( in_target );
        }
    }
    /// <summary>
    /// Skips the add for a null list or a null target. Duplicates are matched by instance ID, as in
    /// add_partyTarget.
    /// </summary>
    public void add_provokedTarget( CreatureBase in_target ) {
        if( m_listProvokedCRT == null || in_target == null ) {
            return;
        }
        bool findVal = m_listProvokedCRT.Exists( x => x && ( x.GetInstanceID() == in_target.GetInstanceID() ) );
        if( !findVal ) {
            m_listProvokedCRT.Add( in_target );
        }
    }
    /// <summary>
    /// Removes the stored entry with the same instance ID, if there is one. Null inputs are
    /// ignored.
    /// </summary>
    public void del_provokedTarget( CreatureBase in_target ) {
        if( m_listProvokedCRT == null || in_target == null ) {
            return;
        }
        CreatureBase findCenter = m_listProvokedCRT.Find( x => x && ( x.GetInstanceID() == in_target.GetInstanceID() ) );
        if( findCenter ) {
            m_listProvokedCRT.Remove( findCenter );
        }
    }

    /// <summary>
    /// Routes findTarget's choice through setTARGET, so the provoke, no-attack and hidden checks
    /// still apply, and a null choice can stop the creature.
    /// </summary>
    public virtual void targetProc() {
        setTARGET( findTarget() );      
    }
    public bool is_InRangeEnemy( CreatureBase in_crt ) {
        if( in_crt == null ) {
            return false;
        }
        // List.Find returns a default pair with a null Value when nothing matches, which is why a
        // null Value means the enemy is not in range.
        KeyValuePair<float, CreatureBase> findVal = m_listInRangeEnemy.Find( x => x.Value && ( x.Value.GetInstanceID() == in_crt.GetInstanceID() ) );
        bool isExist = ( findVal.Value == null ) ? false : true;
        return isExist;
    }
    /// <summary>
    /// Removes the matching entry but does not re-run targetProc, so TARGET may still point at the
    /// removed creature.
    /// </summary>
    public virtual void delTarget( CreatureBase in_target ) {
        KeyValuePair<float, CreatureBase> findVal = m_listInRangeEnemy.Find( x => x.Value && ( x.Value.GetInstanceID() == in_target.GetInstanceID() ) );
        if( findVal.Value != null ) {            
            m_listInRangeEnemy.Remove( findVal );
        }
    }
    public void del_partyTarget( CreatureBase in_target ) {
        CreatureBase findVal = m_listInRangeParty.Find( x => x && ( x.GetInstanceID() == in_target.GetInstanceID() ) );
        if( findVal ) {
            m_listInRangeParty.Remove( findVal );
        }
    }

    #region buffHash

    /// <summary>
    /// Returns false before the set exists. The same null guard is used in the three passive checks
    /// below.
    /// </summary>
    public bool isGoodBuff( SKILL_OPTION in_option ) {
        if( m_hset_GoodBuff == null ) {
            return false;
        }
        bool ret = m_hset_GoodBuff.Contains( in_option );
        return ret;
    }
    public bool is_attPas( SKILL_OPTION in_option ) {
        if( m_hset_attPas == null ) {
            return false;
        }
        bool ret = m_hset_attPas.Contains( in_option );
        return ret;
    }
    public bool is_attPas_CA( SKILL_OPTION in_option ) {
        if( m_hset_attPas_CA == null ) {
            return false;
        }
        bool ret = m_hset_attPas_CA.Contains( in_option );
        return ret;
    }
    public bool is_hitPas( SKILL_OPTION in_option ) {
        if( m_hset_hitPas == null ) {
            return false;
        }
        bool ret = m_hset_hitPas.Contains( in_option );
        return ret;
    }
    /// <summary>
    /// Keeps at most one entry per SKILL_OPTION: re-adding an option first destroys the old entry's
    /// effect. The new entry always goes to the end, so the list ends up ordered by the most recent
    /// add.
    /// </summary>
    public void add_Buff( SKILL_OPTION in_id, GameObject in_obj = null ) {        //이펙트사용!..
        if( m_list_Buff.Exists( x => x.Key == in_id ) ) {
            del_Buff( in_id );
        }
        m_list_Buff.Add( new KeyValuePair<SKILL_OPTION, GameObject>( in_id, in_obj ) );     //겹치는 놈이있으면 먼저 컬링
    }
    /// <summary>
    /// Destroys the effect object of the first entry with this option, if it has one, and then
    /// removes that entry.
    /// </summary>
    public void del_Buff( SKILL_OPTION in_id ) {        
        if( m_list_Buff.Exists( x => x.Key == in_id ) ) {
            KeyValuePair<SKILL_OPTION, GameObject> find = m_list_Buff.Find( x=>x.Key==in_id );
            if( find.Value != null ) {
                Destroy( find.Value );
            }
            m_list_Buff.Remove( find );
        }
    }
    /// <summary>
    /// Shows or hides every buff effect object without removing any entries.
    /// </summary>
    public void setAciveBuff( bool in_isActive ) {
        foreach( KeyValuePair<SKILL_OPTION, GameObject> obj in m_list_Buff ) {
            if( obj.Value != null ) {
                obj.Value.SetActive( in_isActive );
            }
        }
    }
    /// <summary>
    /// Destroys every effect object and empties the list.
    /// </summary>
    public void del_allBuff() {
        foreach( KeyValuePair<SKILL_OPTION, GameObject> obj in m_list_Buff ) {
            if( obj.Value != null ) {
                Destroy( obj.Value );
            }
        }
        m_list_Buff.Clear();
    }
    /// <summary>
    /// Removes up to in_count good buffs, starting from the end of the list, so the most recently
    /// added ones go first. For example, with [ATTUP, POISON, DEFUP] and a count of 2, it removes
    /// DEFUP and then ATTUP, and POISON stays because it is not a good buff. The cap is based on
    /// the total list size, so fewer good buffs than in_count may be removed.
    /// </summary>
    public void count_del_GoodBuff( int in_count, SkillData skillData ) {
        int myBuffSize = m_list_Buff.Count;
        if( myBuffSize == 0 || in_count == 0 ) {
            return;
        }
        int delSize = Mathf.Min( in_count, myBuffSize );
        DF_Del del = (int in_delSize)=>          //뒤에서 부터 지워나간다..1개면 뒤에서 1개지운다
        {
            int delCount=0;
            for( int i=m_list_Buff.Count-1; i>= 0; --i ) {
                SKILL_OPTION sk_id = m_list_Buff[i].Key;                
                if( isGoodBuff( sk_id ) ) {
                    // Resets the buff's timer before removing it.
                    buff_time_init( sk_id );    //시간 공유 문제 초기화..
                    if( m_list_Buff[ i ].Value != null ) {
                        Destroy( m_list_Buff[ i ].Value );
                    }
                    // Removing by index while walking backward keeps the indexes still to be
                    // visited valid.
                    m_list_Buff.RemoveAt( i );
                    delCount++;
                    if( delCount >= delSize ) {
                        break;
                    }
                }
            }
        };
        del( delSize );
        // The battle message is sent whenever the early return was not taken, even if no good buff
        // was actually found.
        BattleMessageMake( skillData );
    }
    #endregion buffHash

    /// <summary>
    /// Rebuilds the enemy list with freshly measured distances and sorts it nearest first. For
    /// example, 5, 2 and 8 become 2, 5 and 8. Destroyed entries and entries that are both dead and
    /// inactive are dropped; a dead creature that is still active is kept.
    /// </summary>
    public void sortByDistance() {
        if( m_listInRangeEnemy.Count == 0 ) {
            return;
        }

        List<KeyValuePair<float, CreatureBase>> dummy_ = new List<KeyValuePair<float, CreatureBase>>();
        foreach( KeyValuePair<float, CreatureBase> pairs in m_listInRangeEnemy ) {
            if( pairs.Value ) {
                if( pairs.Value.DEAD && !pairs.Value.gameObject.activeSelf ) {
                    continue;
                }
                float dist = Vector3.Distance( agent.transform.position, pairs.Value.agent.transform.position );
                dummy_.Add( new KeyValuePair<float, CreatureBase>( dist, pairs.Value ) );
            }
        }
        m_listInRangeEnemy.Clear();
        // The field now refers to a new list object.
        m_listInRangeEnemy = dummy_;

        if( m_listInRangeEnemy.Count <=1 ) {
            return;
        }

        m_listInRangeEnemy.Sort(
        delegate( KeyValuePair<float, CreatureBase> c1, KeyValuePair<float, CreatureBase> c2 ) {
            return c1.Key.CompareTo( c2.Key );
        }
        );
    }
   
    /// <summary>
    /// Does nothing while battle messages are off. Otherwise it instantiates the template under
    /// in_trans at local (0, 10, 0) with unit scale and no rotation. in_rot is not applied.
    /// </summary>
    public void makeDmgEffect( GameObject in_orgObj, Transform in_trans, Quaternion in_rot ) {
        if( !Global.IS_BATT_MSG_ON ) {
            return;
        }
        Transform hit_child = ( Instantiate( in_orgObj ) as GameObject ).transform;        // UI_ROOT
        hit_child.parent = in_trans;                                       //부모를 hit_trans.transform 로 세팅..
        hit_child.localPosition = new Vector3( 0f, 10f, 0f );
        hit_child.localScale = Vector3.one;                                //localScale = 1
        hit_child.localEulerAngles = Vector3.zero;                       //localEulerAngles = 0
    }

    /// <summary>
    /// Builds a damage number under the UI root, facing the camera, from the chosen label template.
    /// It returns without doing anything when there is no UI root or camera.
    /// </summary>
    public void makeDMG_NUM( int in_printVal, int in_labelType, float in_add_YPos, float in_rot_y=0.0f ) {
        GameObject ui = get_UI();
        Camera camera_ = get_Camera();
        if( ui == null || camera_ == null ) {
            return;
        }
        UILabel outLabel=null;
        makeDmgNumberUI( ref outLabel, ui.transform, getUILabel( in_labelType ), in_printVal.ToString(),
            camera_.transform.rotation, 
            new Vector3( UIWORLDPOS.x, UIWORLDPOS.y + in_add_YPos, 1f ), 
            LocalPosType.SELF_Z_ZERO,
            Vector3.zero, in_rot_y );
    }
    /// <summary>
    /// Returns Vector3.zero, leaving out_label as it was, when battle messages are off, when the
    /// template is null, or when there is no UI_BAR. On success the label is parented to UI_BAR and
    /// moved to local (0, 10, 0), so in_initPos only sets where it is instantiated before that
    /// move.
    /// </summary>
    public Vector3 makeDmgNumberUI( ref UILabel out_label,Transform in_parentTransForm, UILabel in_label, string in_text, Quaternion in_rot,
        Vector3 in_initPos=default(Vector3),LocalPosType in_posType=LocalPosType.SELF, Vector3 in_localPosition=default(Vector3) ,float in_rotY = 0 ) {
            
        if( !Global.IS_BATT_MSG_ON ) {
            return Vector3.zero;
        }
        if( in_label == null ) {
            return Vector3.zero;
        }

        if( UI_BAR ) {
            out_label = ( UILabel ) Instantiate( in_label, in_initPos, in_rot );
            // A rotation of 0 means no rotation, so the DamageDiss component is only required when
            // a non-zero angle is passed.
            if( in_rotY != 0 ) {
                out_label.GetComponent<DamageDiss>().rotationY = in_rotY;  //카메라 적의 방향에 따라 회전해야할 각도 넘겨줌
            }
            Transform insTransform = out_label.transform;
            insTransform.transform.parent = UI_BAR.transform;       //부모를 hit_trans.transform 로 세팅..            
            insTransform.transform.localPosition = new Vector3( 0f, 10f, 0f );
            insTransform.transform.localScale = Vector3.one;                                //localScale = 1
            insTransform.transform.localEulerAngles = Vector3.zero;                       //localEulerAngles = 0
            out_label.fontSize = 2;
            out_label.effectDistance = new Vector2( 0.25f, 0.25f );
            out_label.text = in_text;            
            return out_label.transform.localPosition;
        } else {
            return Vector3.zero;
        }
    }

    /****
     * 셋팅하고 다시 들어왔을때...
    */
    public void changeBuffEnable() {
        // Re-applies the global effect setting to every buff effect object.
        bool isOn = Global.IS_EFFECT_ON;
        setAciveBuff( isOn );
    }

    /// <summary>
    /// Uses the effect dummy's position when there is one, and falls back to the agent's position.
    /// </summary>
    public Vector3 getHitPos() {
        if( Eff_Dummy == null ) {
            return agent.transform.position;
        }
        return Eff_Dummy.transform.position;
    }
    /// <summary>
    /// Fallback chain: the fire point, then the hit point, then the agent's position.
    /// </summary>
    public Vector3 getFirePos() {
        if( Eff_FirePos == null ) {
            return getHitPos();
        }
        return Eff_FirePos.transform.position;
    }
}
