/*
 * Wraps the Android Google Play plugin for achievements, leaderboards, logout and a disconnect
 * notice. Start keeps the object across scene loads and fills two tables that map local enums to
 * the ID strings given to the plugin. Each API method calls initKey first, so the lookups are
 * filled even if Start has not run. Achievement calls either unlock or set a step count.
 * Leaderboard scores go to the chosen board and, for any board other than PVP, also to AL_ALL.
 */
using UnityEngine;
using System.Collections.Generic;
using SA.Android.GMS.Plus;
using SA.Android.Patterns;
using SA.Android.GMS.Social;

public class GooglePlayServiceManager : Singleton<GooglePlayServiceManager>
{
	protected void Start()
	{
		// DontDestroyOnLoad keeps this object alive through scene loads.
		DontDestroyOnLoad(this);

		initKey();
	}
	
	public void OnClickLogout()
	{
		SA_Singleton<GooglePlusAPI>.Instance.ClearDefaultAccount();
	}
	
	private void OnPlayerDisconnected()
	{
		BlockPannel.showMessage(SmartLocalization.LanguageManager.Instance.GetTextValue("code.446"), true);
		// The handler removes itself after the first disconnect, so each AddDisconnectListener
		// call shows the message at most once.
		GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;

	}

	public void AddDisconnectListener()
	{
		// Each call adds one more subscription to the plugin's disconnect event.
		GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
	}
#region Key
	/// <summary>
	/// NONE and MAX get no entry in dicAchievement.
	/// </summary>
	public enum AchievementType
    {
		NONE,
		CLEAR_8_8,
		CLEAR_16_8,
		CLEAR_24_8,
		CHAR_7_10,
		CREATURE_7_10,
		SEVENSTAR_WEAPON,
		SEVENSTAR_ARMOR,
		SEVENSTAR_GEM,
		SECRET_CLEAR_ALL,
		SECRET_INTO_WEEK,
		AL_WIN,
		CLEAR_BOSS_HARD,
		CHAR_LV_70,		
		MAX,
    }

	public enum LeaderBoardType
	{
		NONE,
		PVP,
		AL_ALL,
		AL_ROYAL,
		AL_HUNTER,
		AL_DAMON,
		MAX,
	}

	public enum QuestType
	{
		NONE,
		PlayDungeon,
		PlayAssociation,
		PlayBoss,
		PlaySecret,
		PlayDaily,
		ItemGet,
		ItemStrengthen,
		ItemRevolution,
		ItemCraft,
		CretureGet,
		CreatureStrengthen,
		CreatureRevolution,
		CreatureTresend,
		CreatureDivide,
		CharRevolution,
		CharTresend,
		PlayPVP,
		SkillUpgrade,
		CallFriend,
		SendHeart,
		BuyEnergy,
		BuyGold,
		MAX,
	}
	
	private	Dictionary<AchievementType, string>	dicAchievement = new Dictionary<AchievementType, string>();
	private	Dictionary<LeaderBoardType, string>	dicLeaderBoard = new Dictionary<LeaderBoardType, string>();
	
	private	bool	isinited;
	
	private void initKey()
	{
		if(isinited == true)	return;
		
		// The Count checks keep repeated calls from adding the same keys again, which would make
		// Add throw.
		if(dicAchievement.Count == 0)
		{
			dicAchievement.Add(AchievementType.CLEAR_8_8		, "ACHIEVEMENT_ID_CLEAR_8_8");
			dicAchievement.Add(AchievementType.CLEAR_16_8		, "ACHIEVEMENT_ID_CLEAR_16_8");
			dicAchievement.Add(AchievementType.CLEAR_24_8		, "ACHIEVEMENT_ID_CLEAR_24_8");
			dicAchievement.Add(AchievementType.CHAR_7_10		, "ACHIEVEMENT_ID_CHAR_7_10");
			dicAchievement.Add(AchievementType.CREATURE_7_10	, "ACHIEVEMENT_ID_CREATURE_7_10");
			dicAchievement.Add(AchievementType.SEVENSTAR_WEAPON	, "ACHIEVEMENT_ID_SEVENSTAR_WEAPON");
			dicAchievement.Add(AchievementType.SEVENSTAR_ARMOR	, "ACHIEVEMENT_ID_SEVENSTAR_ARMOR");
			dicAchievement.Add(AchievementType.SEVENSTAR_GEM	, "ACHIEVEMENT_ID_SEVENSTAR_GEM");
			dicAchievement.Add(AchievementType.SECRET_CLEAR_ALL	, "ACHIEVEMENT_ID_SECRET_CLEAR_ALL");
			dicAchievement.Add(AchievementType.SECRET_INTO_WEEK	, "ACHIEVEMENT_ID_SECRET_INTO_WEEK");
			dicAchievement.Add(AchievementType.AL_WIN			, "ACHIEVEMENT_ID_AL_WIN");
			dicAchievement.Add(AchievementType.CLEAR_BOSS_HARD	, "ACHIEVEMENT_ID_CLEAR_BOSS_HARD");
			dicAchievement.Add(AchievementType.CHAR_LV_70		, "ACHIEVEMENT_ID_CHAR_LV_70");
		}
		
		if(dicLeaderBoard.Count == 0)
		{
			dicLeaderBoard.Add(LeaderBoardType.PVP			, "LEADERBOARD_ID_PVP");
			dicLeaderBoard.Add(LeaderBoardType.AL_ALL		, "LEADERBOARD_ID_AL_ALL");
			dicLeaderBoard.Add(LeaderBoardType.AL_ROYAL		, "LEADERBOARD_ID_AL_ROYAL");
			dicLeaderBoard.Add(LeaderBoardType.AL_HUNTER	, "LEADERBOARD_ID_AL_HUNTER");
			dicLeaderBoard.Add(LeaderBoardType.AL_DAMON		, "LEADERBOARD_ID_AL_DAMON");
		}
	}
#endregion key

#region api
	public void showLeaderBoardsUI()
	{
		Debug.Log ("showLeaderBoardsUI" + GooglePlayConnection.CheckState());

		SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI();
	}
	
	public void showAchievementsUI()
	{
		Debug.Log ("showAchievementsUI" + GooglePlayConnection.CheckState());
		
		SA_Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
	}
	
	public void IncrementAchievement(AchievementType type, int value = 0)
	{
		initKey();
		
		string key =  string.Empty;
		// TryGetValue leaves key null for types with no entry, such as NONE and MAX, so those
		// calls do nothing.
		dicAchievement.TryGetValue(type, out key);
		
		if(string.IsNullOrEmpty(key) == false)
		{
			// A value of 0 unlocks the achievement outright; any other value sets the step count
			// directly, so 5 sets 5 steps.
			if(value == 0)
			{
				SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(key);
			}
			else
			{
				SA_Singleton<GooglePlayManager>.Instance.SetStepsImmediate(key, value);
			}
		}
	}
	
	public void ClearDungeon(int dungeonIdx)
	{
		// Dungeon indexes of 1000 and above report nothing.
		if(dungeonIdx >= 1000)	return;
		
		initKey();
		
		// The same index is sent as the step count to all three dungeon-clear achievements, so
		// index 12 sets 12 steps on each.
		SA_Singleton<GooglePlayManager>.Instance.SetStepsImmediate(dicAchievement[AchievementType.CLEAR_8_8], dungeonIdx);
		SA_Singleton<GooglePlayManager>.Instance.SetStepsImmediate(dicAchievement[AchievementType.CLEAR_16_8], dungeonIdx);
		SA_Singleton<GooglePlayManager>.Instance.SetStepsImmediate(dicAchievement[AchievementType.CLEAR_24_8], dungeonIdx);
	}
	
	public void SubmitScore(LeaderBoardType type, int value)
	{
		initKey();
		
		// A PVP score goes to the PVP board only. Any other type goes to its own board and to
		// AL_ALL, so AL_ALL itself is submitted twice, and NONE or MAX throws
		// KeyNotFoundException.
		if(type == LeaderBoardType.PVP)
		{
			SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById(dicLeaderBoard[LeaderBoardType.PVP], value);
		}
		else
		{
			SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById(dicLeaderBoard[type], value);
			SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById(dicLeaderBoard[LeaderBoardType.AL_ALL], value);
		}
	}
#endregion api
}
