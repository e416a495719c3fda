using UnityEngine;
using Xunit;

// Battle rules through the game's own creatures and cooldowns, driven by the engine host's clock.
public class BattleTests
{
    public BattleTests() { Host.Reset(); }

    [Fact]
    public void TheTeamGlobalCooldownLocksSkillsForHalfASecondAndAButtonsOwnCooldownRunsOnLonger()
    {
        var go = new GameObject("CoolTimeManager");
        var manager = go.AddComponent<CoolTimeManager>();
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
}
