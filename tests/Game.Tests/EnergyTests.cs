using UnityEngine;
using Xunit;

// The village's energy as the start's village scene joins it: the countdown to the next point
// that GARMUN_CHECKENERGY's remain_time gives, and the point the client counts at its end.
public partial class VillageTests
{
	[Fact]
	public void TheEnergyCountdownFromTheServerAddsAPointWhenItEnds()
	{
		StartVillage(endpoint => endpoint == "GARMUN_CHECKENERGY"
			? LocalServer.Answer(100, "{\"Energy\":10,\"remain_time\":90,\"restCnt\":0,\"rest_time\":0}")
			: LocalServer.Answer(100));

		Assert.Equal("10/20", Label(Anchor + "MainIconUI/Goods/Energy"));
		Assert.Equal("1 : 30", Label(Anchor + "MainIconUI/Goods/EnergyTime"));
		Host.Run(90f);

		Assert.Equal("11/20", Label(Anchor + "MainIconUI/Goods/Energy"));
		Assert.Equal("5 : 00", Label(Anchor + "MainIconUI/Goods/EnergyTime"));

		PlayerData player = WorldData.Instance.m_playerData;
		player.Energy = player.MaxEnergy;
		Host.Run(1f);
		player.Energy = player.MaxEnergy - 1;
		Host.Run(1f);
		Assert.Equal("19/20", Label(Anchor + "MainIconUI/Goods/Energy"));
		Assert.Equal("5 : 00", Label(Anchor + "MainIconUI/Goods/EnergyTime"));
	}
}
