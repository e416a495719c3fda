// Stand-in for the Android Native plug-in's Google Play games client: signed out (no player, no account); achievement, score and UI calls are recorded and do nothing else.
using System.Collections.Generic;
using SA.Android.GMS.Social;

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	/// <summary>Each call, as "Method(arguments)", in order.</summary>
	public List<string> recorded = new List<string>();

	public GooglePlayerTemplate player { get { return null; } }

	public string currentAccount { get { return null; } }

	public void ShowLeaderBoardsUI() { recorded.Add("ShowLeaderBoardsUI()"); }

	public void ShowAchievementsUI() { recorded.Add("ShowAchievementsUI()"); }

	public void UnlockAchievementById(string achievementId) { recorded.Add("UnlockAchievementById(" + achievementId + ")"); }

	public void SetStepsImmediate(string achievementId, int steps) { recorded.Add("SetStepsImmediate(" + achievementId + ", " + steps + ")"); }

	public void SubmitScoreById(string leaderboardId, long score) { recorded.Add("SubmitScoreById(" + leaderboardId + ", " + score + ")"); }
}

namespace SA.Android.GMS.Social
{
	/// <summary>The signed-in player; never made here, since nobody signs in.</summary>
	public class GooglePlayerTemplate
	{
		public string playerId;
	}
}
