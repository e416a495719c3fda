/*
 * Plays a social friend's skill through animation-event handlers. On Awake, if a social name is
 * set, it loads the skill and job tables and caches the cast, target and explosion effects in
 * SkillPlay. SocialSkillReady spawns the cast effect. SocialSkillPlayer spawns the target effect
 * and runs actEff. actEff applies the job-specific debuff to each monster, then runs a group
 * damage pass through DamageRoutine if any monster was affected. For priests it instead heals pets
 * and the player in two steps.
 */
using UnityEngine;
using System.Collections;

public class AnimationEvent : EffectMaker
{
    /// <summary>
    /// Matches makeSK_Eff's signature so priestSkillStart can create effects through a passed
    /// delegate.
    /// </summary>
    private delegate void DF_makeEff_skPlay(ref GameObject out_eff, SkillData.SK_EFF_NUM in_effNum, CreatureBase in_crt, float in_effTime = 1.0f, bool in_isDestroy = false);
    
	# region Local Variable

    /// <summary>
    /// Gap in seconds between the priest's HP heal and MP heal.
    /// </summary>
    private const float f_Skill_WaitTime = 1f;
    
    /// <summary>
    /// Stays null unless a social name was set at Awake; SocialSkillDamage and actEff do nothing
    /// while either table is null.
    /// </summary>
    private SkillData skData = null;
    private JobData jobData = null;

    /// <summary>
    /// Built with the component, so the null checks on it pass; its effects stay empty when
    /// initData loads nothing.
    /// </summary>
    private SkillPlay m_skillPlay = new SkillPlay();
    private DamageRoutine m_dmgRoutine = new DamageRoutine();
    
    #endregion
    
    #region Properties
    
    public DamageRoutine DMG_Routine
    {
        get { return m_dmgRoutine; }
    }

    #endregion
    
    #region Local Function

    void Awake()
    {
        initData();
    }
    
    private void initData()
    {
        // With no social name, no tables or effects are loaded.
        if (!string.IsNullOrEmpty(SocialFriendData.SocialName))
        {
            initSkillPlay();
            initJobData();
        }
    }

    private void initJobData()
    {
        skData = Singleton<XMLSingleton>.Instance.FindSkillList(SocialFriendData.SocialSkillNum);
        jobData = Singleton<XMLSingleton>.Instance.FindJobList(SocialFriendData.SocialJobTblID);
    }

    /// <summary>
    /// 소셜용 스킬 데미지/ bad상태를 그룹으로 데미지 혹은 bad상태를 준다
    /// </summary>
    /// <param name="in_dmgFunc"></param>
    public void socialDamageForEach(DF_socialDmg in_dmgFunc)
    {
        if (m_dmgRoutine == null)
            return;
        
        // The damage pass runs as a coroutine on this component.
        StartCoroutine(m_dmgRoutine.dmg_ForEach(in_dmgFunc));
    }
    
    private void initSkillPlay()
    {
        // This local shadows the field; the cached effects come from this separate lookup.
        SkillData skData = Singleton<XMLSingleton>.Instance.FindSkillList(SocialFriendData.SocialSkillNum);
        
        if (skData != null)
        {
            //skill
            m_skillPlay.set_Cast_Eff(InGameFunc.loadData(skData.ST_SkillEffCastFile));
            
            //target explosion
            m_skillPlay.set_target_Eff(skData.ST_SkillEffSinExpPos, InGameFunc.loadData(skData.ST_SkillEffSinExp));
            
            int skCnt = skData.SkillEffDic.Count;
            // Slots are read in enum order from 0; the first null or zero-type entry stops the
            // loop, leaving later slots unset.
            for (int i = 0; i < skCnt; i++)
            {
                SkillEffData effData = skData.SkillEffDic[(SkillData.SK_EFF_NUM)i];
                
                if (effData == null ||
                    effData.effType == 0)
                {
                    break;
                }
                
                m_skillPlay.set_Exp_Eff((SkillData.SK_EFF_NUM)i, effData.ExplosionFilePos, InGameFunc.loadData(effData.ExplosionFileName));
            }
        }
    }
    
    private void SocialSkillReady()
    {
        if (m_skillPlay == null)
            return;
        
        //cast effect
        GameObject skillEff = m_skillPlay.get_CastEff();
        
        if (skillEff == null)
            return;
        
        GameObject eff = null;
        makeEffect(ref eff, skillEff, this.transform.position, this.transform.rotation);
    }

    private void dmgForeach()
    {
        socialDamageForEach(this.SocialSkillDamage);
    }

    # region AnimationEvent 등록 함수

    private void SocialSkillPlayer()
    {
        if (m_skillPlay == null)
            return;
        
        GameObject targetEff = m_skillPlay.get_targetEff();
        
        if (targetEff != null)
        {
            GameObject eff = (GameObject)Instantiate(targetEff, this.transform.position, this.transform.rotation);
        }
        
        actEff();
    }

    /// <summary>
    /// Spawns a slot's explosion effect at the creature's effect position and parents it to the
    /// creature's agent. It is skipped if the slot has no prefab or its position is NONE. The
    /// effect is destroyed after in_effTime only when in_isDestroy is set.
    /// </summary>
    private void makeSK_Eff(ref GameObject out_eff, SkillData.SK_EFF_NUM in_effNum, CreatureBase in_crt, float in_effTime = 1.0f, bool in_isDestroy = false)
    {
        GameObject effGO = m_skillPlay.get_ExpEff(in_effNum);
        Define.EffPos effPos = m_skillPlay.get_ExpEff_Pos(in_effNum);

        if (effGO != null && effPos != Define.EffPos.NONE)
        {
            if (makeEffect(
                    ref out_eff, 
                    effGO, 
                    in_crt.get_effPos(effPos), 
                    in_crt.transform.rotation))
            {
                out_eff.transform.parent = in_crt.agent.transform;

                if (in_isDestroy)
                {
                    Destroy(out_eff, in_effTime);
                }
            }
        }
    }

    /// <summary>
    /// Group damage pass: every monster gets the SK2 effect and damage equal to get_RanAtt × the
    /// SK2 value.
    /// </summary>
    private void SocialSkillDamage()
    {
        if (skData == null ||
            jobData == null)
        {
            return;
        }

        //skData
        SkillData.SK_EFF_NUM eff_num = SkillData.SK_EFF_NUM.SK2;
        
        // CreatureBase.foreach -> create dmg Effct, Damage
        DF_crtDo crt_work = delegate(CreatureBase in_crt)
        {
            GameObject eff = null;
            makeSK_Eff(ref eff, eff_num, in_crt, 1.0f);
            
            // The int cast truncates: 101 × 1.5 = 151.5 deals 151.
            in_crt.SetATT_DAMAGE((int)(jobData.get_RanAtt() * skData.getEffVal(eff_num)), null);
        };
        
        DungeonGlobal.monstersForEach(crt_work);
    }

    private void actEff()
    {
        if (skData == null ||
            jobData == null)
        {
            return;
        }

        //skData
        Define.JobClass skEffTag = (Define.JobClass)SocialFriendData.SocialJobVoc;
        SkillData.SK_EFF_NUM eff_num = SkillData.SK_EFF_NUM.SK1;
        float skTime = skData.getEffTime(eff_num);
        float skVal = skData.getEffVal(eff_num);
        bool isDebuffed = false;
        
        // CreatureBase.foreach -> create Effct, BadStatus, Damage
        DF_crtDo crt_work = delegate(CreatureBase in_crt)
        {
            if (in_crt == null)
                return;

            // A creature is processed only when check_SK_Immune returns true for that class's
            // option. Priest and unlisted classes hit default and do nothing here.
            switch (skEffTag)
            {
                case Define.JobClass.Warr:
                {
                    if (false == in_crt.check_SK_Immune(SKILL_OPTION.STUN))
                        return;

                    GameObject eff = null;
                    makeSK_Eff(ref eff, eff_num, in_crt, skTime, true);

                    in_crt.StunStart(skTime, skData, eff);
                    
                    // Each affected monster only marks the group damage pass, which then runs once
                    // after all monsters have been processed.
                    isDebuffed = true;
                }
                break;
            
                case Define.JobClass.Hunt:
                {
                    if (false == in_crt.check_SK_Immune(SKILL_OPTION.BLIND))
                        return;

                    GameObject eff = null;
                    makeSK_Eff(ref eff, eff_num, in_crt, skTime, true);
                    
                    in_crt.BlindStart(skVal, skTime, skData, eff);
                    
                    isDebuffed = true;
                }
                break;
            
                case Define.JobClass.Mage:
                {
                    if (false == in_crt.check_SK_Immune(SKILL_OPTION.ATTDOWN))
                        return;

                    GameObject eff = null;
                    makeSK_Eff(ref eff, eff_num, in_crt, skTime, true);

                    in_crt.AttDownStart(skVal, skTime, skData, eff);
                    
                    isDebuffed = true;
                }
                break;
            
                case Define.JobClass.SoulNight:
                {
                    if (false == in_crt.check_SK_Immune(SKILL_OPTION.DEFDOWN))
                        return;

                    GameObject eff = null;
                    makeSK_Eff(ref eff, eff_num, in_crt, skTime, true);

                    in_crt.DefDownStart(skVal, skTime, skData, eff);
                    
                    isDebuffed = true;
                }
                break;
            
                case Define.JobClass.Scout:
                {
                    if (false == in_crt.check_SK_Immune(SKILL_OPTION.ATTSPEED_DOWN))
                        return;

                    GameObject eff = null;
                    makeSK_Eff(ref eff, eff_num, in_crt, skTime, true);
                    
                    in_crt.AttSpeedDownStart(skVal, skTime, skData, eff);
                    
                    isDebuffed = true;
                }
                break;
            
                default:
                
                break;
            }
        };
        
        // CreatureBase.foreach -> create Effct, BadStatus
        DF_crtDo heal_work = delegate(CreatureBase in_crt)
        {
            if (in_crt != null)
            {
                switch (skEffTag)
                {
                    case Define.JobClass.Priest:
                    {
                        StartCoroutine(priestSkillStart(new DF_makeEff_skPlay(makeSK_Eff), in_crt, jobData, skData));
                    }
                    break;
                }
            }
        };
        
        // Monsters are debuffed first, then the damage pass runs once if any was debuffed, then
        // pets and the player are healed.
        DungeonGlobal.monstersForEach(crt_work);
        if (isDebuffed)
            dmgForeach();
        DungeonGlobal.petsForEach(heal_work);

        // The player controller gets the same heal treatment as each pet.
        heal_work(DungeonGlobal.P_CTR);
    }

    /// <summary>
    /// Heals HP with the SK1 value and time at once, then MP with the SK2 values after
    /// f_Skill_WaitTime. It exits early if any argument is null.
    /// </summary>
    private IEnumerator priestSkillStart(DF_makeEff_skPlay in_funcMakeEff, CreatureBase in_targetCRT, JobData in_jobTblData, SkillData in_skillData)
    {
        if (in_funcMakeEff == null ||
            in_targetCRT == null ||
            in_jobTblData == null ||
            in_skillData == null)
        {
            yield break;
        }

        //hp
        GameObject makeEff1 = null;
        in_funcMakeEff(ref makeEff1, SkillData.SK_EFF_NUM.SK1, in_targetCRT, 1.0f);
 
        int addHP = in_jobTblData.get_addVal_HP(in_skillData.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Val);
        in_targetCRT.HPD_HealStart(addHP, in_skillData.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Time, in_skillData);

        yield return new WaitForSeconds(f_Skill_WaitTime);
        
        //mp
        GameObject makeEff2 = null;
        in_funcMakeEff(ref makeEff2, SkillData.SK_EFF_NUM.SK2, in_targetCRT, 1.0f);

        int addMP = in_jobTblData.get_addVal_MP(in_skillData.SkillEffDic[SkillData.SK_EFF_NUM.SK2].Val);
        in_targetCRT.MPD_HealStart(addMP, in_skillData.SkillEffDic[SkillData.SK_EFF_NUM.SK2].Time, in_skillData);
    }

    # endregion // AnimationEvent 등록 함수
    #endregion // Local Function
}
