using System;
using System.IO;
using System.Linq;
using IgaworksUnityAOS;
using UnityEngine;
using Xunit;

// The village's coupon window and attendance book as the start's village scene joins them, each
// request answered by the local listener of the village tests.
public partial class VillageTests
{
	const string Coupon = Anchor + "Coupon/Panel/";
	const string Book = Anchor + "MainIconUI/RoolBook/";

	[Fact]
	public void ACouponCodeNeitherServiceKnowsShowsTheGamesFailureAndAnEmptyOneIsNotSent()
	{
		StartVillage(endpoint => LocalServer.Answer(100));
		TextWriter saved = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			Click(Anchor + "MainIconUI/RightButton/Btn_Coupon");
			int calls = IgaworksUnityPluginAOS.recorded.Count;
			Click(Coupon + "Btn_Submit");
			Assert.Equal(calls, IgaworksUnityPluginAOS.recorded.Count);

			// sixteen letters once the dashes are dropped: the partner's code, which it does not know
			Type(Coupon + "Input", "ABCD-EFGH-IJKL-MNOP");
			Click(Coupon + "Btn_Submit");
			Assert.Contains("code:NOT_FOUND", output.ToString());
			Assert.Equal("Coupon.checkCoupon(abcdefghijklmnop)", IgaworksUnityPluginAOS.recorded.Last());
			Assert.Contains("Toast: " + Text("code.475") + ":Unknown coupon", output.ToString());

			Click(Coupon + "Btn_Close");
			Assert.Null(GameObject.Find(Coupon));
		}
		finally
		{
			Console.SetOut(saved);
		}
	}

	[Fact]
	public void TheAttendanceBookOpensFromItsButtonWithTheDaysTheLoginAnswersChecked()
	{
		// the third day of attendance, for a player who has cleared a stage
		StartLogin(endpoint => endpoint == "SYSTEM_LOGIN_"
			? LocalServer.Answer(100, "{\"result_array\":{\"UserCode\":7,\"token\":\"t7\",\"char\":1,\"tutorial_cnt\":1,\"today_present\":3},"
				+ "\"resultMyInfo\":[{\"CharID\":\"Hero\",\"inven_cnt\":12,\"LastClearDunIndex1\":1}],\"resultCharMyInfo\":[{\"Job_voc\":1,\"Job_value\":1}]}")
			: LocalServer.Answer(100));
		Type("/Login/PanelLogin/InputID", "hero01");
		Type("/Login/PanelLogin/InputPassword", "secret1");
		Click("/Login/PanelLogin/BtnLogin");
		Assert.True(Host.RunUntil(() => GameObject.Find(Book + "Btn_Close") != null, 30f));
		Click(Book + "Btn_Close");
		Assert.Null(GameObject.Find(Book));

		Click(Anchor + "MainIconUI/RightButton/Btn_RoolBook");
		Assert.Equal(new[] { "Day1", "Day2", "Day3" }, Enumerable.Range(1, 28).Where(day => GameObject.Find(Book + "Checks/Day" + day) != null).Select(day => "Day" + day));
		Assert.Equal("2000", Label(Book + "RewardCount/2"));
		Click(Book + "Btn_Close");
		Assert.Null(GameObject.Find(Book));
	}
}
