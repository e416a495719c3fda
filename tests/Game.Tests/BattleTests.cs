using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Battle rules through the game's own creatures and cooldowns, driven by the engine host's clock.
public class BattleTests
{
    public BattleTests() { Host.Reset(); }

    // A monster as a dungeon prefab carries it: agent, collider, Range trigger and selection ring,
    // with its table row. It is switched off so only the rules under test run, not its AI.
    static MonScript Monster(string name, Vector3 pos, MonsterData row)
    {
        var go = new GameObject(name);
        go.tag = "Monster";
        go.transform.position = pos;
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<CapsuleCollider>();
        var range = new GameObject(Define.Define.str_Range);
        range.transform.parent = go.transform;
        range.AddComponent<SphereCollider>();
        range.AddComponent<CheckMon>();
        range.AddComponent<RangeSkill>();
        go.AddComponent<Animation>();
        new GameObject("EFF_Choice02").transform.parent = go.transform;
        var mon = go.AddComponent<MonScript>();
        mon.enabled = false;
        mon.setCRTData(row);
        mon.StatChange();
        mon.NOW_HP = mon.P_HP;
        mon.m_listDebuff = new List<DEBUFF>();  // as CreatureBase.Start makes it
        return mon;
    }

    static MonsterData Row(int hp = 100, float hit = 50, float dod = 0, int att = 40, float def = 0, int capa = 1)
    {
        return new MonsterData { MT_HP = hp, MT_Hit = hit, MT_Dod = dod, MT_Attack = att, MT_MAttack = att, MT_Defence = def, MT_Capa = capa };
    }

    [Fact]
    public void AHitLandsWhenAccuracyBeatsEvasionAndMissesWhenEvasionBeatsIt()
    {
        var attacker = Monster("Attacker", Vector3.zero, Row(hit: 100));
        var slow = Monster("Slow", Vector3.one, Row(dod: 0));
        var nimble = Monster("Nimble", Vector3.one, Row(dod: 100));
        var blind = Monster("Blind", Vector3.zero, Row(hit: 10));

        for (int i = 0; i < 50; i++)
        {
            Assert.False(InGameFunc.isMiss(attacker, slow));
            Assert.True(InGameFunc.isMiss(blind, nimble));
        }
        int misses = 0;
        for (int i = 0; i < 400; i++)
            if (InGameFunc.isMiss(attacker, nimble)) misses++;
        // Evasion counts up to 80 only, so 100 accuracy still lands about a fifth of the hits.
        Assert.InRange(misses, 260, 380);
    }

    [Fact]
    public void AnItemsOptionsGrowATenthPerUpgradeAndAddUpIntoItsBonus()
    {
        var item = new ItemData
        {
            option1 = OPTION_INDEX.VALUE_MINATK, option1Value = 50,
            option2 = OPTION_INDEX.DEFENCE, option2Value = 1.5f,
            option3 = OPTION_INDEX.VALUE_MINATK, option3Value = 10,
        };
        EquipAbility bonus = Formula.getValue(item, 3);
        Assert.Equal(65f + 13f, bonus.Equip_minAtk);
        Assert.Equal(2.0f, bonus.Equip_Def);
        Assert.Equal(0f, bonus.Equip_HP);
    }

    [Fact]
    public void DefenceTakesItsPercentOffAHitAndHarmReductionItsShareOfTheNextOne()
    {
        var mon = Monster("Guard", Vector3.zero, Row(def: 25));
        Assert.Equal(150, mon.CalculateDamage(200));

        mon.Harm_ReductionStart(0.5f, 10f);
        Assert.Equal(75, mon.CalculateDamage(200));
        Assert.Equal(150, mon.CalculateDamage(200));
    }

    [Fact]
    public void AnAttackBuffRaisesAttackUntilItsTimeRunsOut()
    {
        var mon = Monster("Buffed", Vector3.zero, Row(att: 40));
        mon.AttUpStart(1.5f, 3f, null);
        Assert.Equal(60, mon.get_attMin());

        Host.Run(2.5f);
        Assert.Equal(60, mon.get_attMin());
        Host.Run(2.0f);
        Assert.Equal(40, mon.get_attMin());
    }

    [Fact]
    public void PoisonHitsEveryStepAndLeavesTheDebuffListWhenItEnds()
    {
        var mon = Monster("Poisoned", Vector3.zero, Row(hp: 100));
        mon.PoisonStart(10, 7f, null);
        Assert.Equal(90, (int)mon.NOW_HP);
        Assert.Contains(DEBUFF.Poison, mon.m_listDebuff);

        Host.Run(3.5f);
        Assert.Equal(70, (int)mon.NOW_HP);
        Assert.DoesNotContain(DEBUFF.Poison, mon.m_listDebuff);
        Assert.False((bool)mon.DEBUFF_STATE);
    }

    [Fact]
    public void TheTeamGlobalCooldownLocksSkillsForHalfASecondAndAButtonsOwnCooldownRunsOnLonger()
    {
        var manager = new GameObject("CoolTimeManager").AddComponent<CoolTimeManager>();
        var button = new GameObject("SK1").AddComponent<CoolTime_simple>();
        button.setDelay(2);
        Host.Frame();
        manager.add_G_CoolTime(Define.G_COOL_TIME_TYPE.MY_TEAM, button);

        manager.startGlobalCoolTime(Define.G_COOL_TIME_TYPE.MY_TEAM);
        Assert.True(CoolTimeManager.is_G_CoolTime(Define.G_COOL_TIME_TYPE.MY_TEAM));
        Assert.False(CoolTimeManager.is_G_CoolTime(Define.G_COOL_TIME_TYPE.ENEMY_TEAM));
        Assert.False(button.is_Useable());

        Host.Run(0.6f);
        Assert.False(CoolTimeManager.is_G_CoolTime(Define.G_COOL_TIME_TYPE.MY_TEAM));
        Assert.False(button.is_Useable());
        Host.Run(1.6f);
        Assert.True(button.is_Useable());
    }

    [Fact]
    public void AFarAttackerPicksTheDefenderFirstAndTheNearestOtherwise()
    {
        var caster = Monster("Caster", Vector3.zero, Row());
        caster.set_attRan(CreatureBase.LIMIT_ATT_RANGE);
        caster.FAR_ATT_PROBABILITY = 100f;
        var near = Monster("Near", new Vector3(10, 0, 0), Row());
        var tank = Monster("Tank", new Vector3(30, 0, 0), Row(capa: 2));
        caster.addTarget(near);
        caster.addTarget(tank);

        Assert.Same(tank.gameObject, caster.findTarget());
        Assert.Same(near.gameObject, caster.findTarget(CreatureBase.FIND_TYPE.NEAR));
    }

    [Fact]
    public void APartySkillBuffsTheAlliesInRangeAndNotTheEnemies()
    {
        var caster = Monster("Caster", Vector3.zero, Row(att: 40));
        var friend = Monster("Friend", new Vector3(20, 0, 0), Row(att: 40));
        var enemy = Monster("Enemy", new Vector3(15, 0, 0), Row(att: 40));
        enemy.gameObject.tag = "Pet";
        caster.add_partyTarget(friend);
        caster.addTarget(enemy);

        var buff = new SkillEffData { effType = (int)SKILL_OPTION.ATTUP, Target = (int)TARGETING.PARTY, Val = 1.5f, Time = 3f, Prob = 100, Area = 100 };
        var skill = new SkillData { index = 1, SkillEffDic = new Dictionary<SkillData.SK_EFF_NUM, SkillEffData> { { SkillData.SK_EFF_NUM.SK1, buff } } };
        caster.gameObject.AddComponent<Skill>().skillProc(caster.gameObject, null, null, skill, SkillData.SK_EFF_NUM.SK1);

        Assert.Equal(60, friend.get_attMin());
        Assert.Equal(40, enemy.get_attMin());
        Assert.Equal(40, caster.get_attMin());
    }
}
