/*
 * Forwards retention, first-time-experience and custom cohort calls to the Adbrix interface of the
 * Igaworks Unity plugin, passing arguments unchanged. The string constants are key texts for those
 * calls. CheckLv maps a player level to a Cohort_Level name and sends it as cohort 1. CheckDun
 * maps a few specific dungeon numbers to a Cohort_Dungeon name and sends it as cohort 2. Cohort
 * values are sent as enum member names through ToString.
 */
using UnityEngine;

public class RetentionManager
{
    /// <summary>
    /// Each value is the exact text sent, so FTE_CLEAR_TUTORIAL_DUN sends "FTE_IN_TUTORIAL_DUN".
    /// </summary>
    public static readonly string PLAY_NORMALDUNGEON = "PlayNormalDungeon";
    public static readonly string PLAY_BOSSDUNGEON = "PlayBossDungeon";
    public static readonly string PLAY_GROUPWAR = "PlayGroupWar";
    public static readonly string PLAY_COLOSSEUM = "PlayColosseum";
    public static readonly string PLAY_RELAX = "PlayRelax";
    public static readonly string PLAY_SECRET = "PlaySecret";
    public static readonly string PLAY_DAILYDUNGEON = "PlayDailyDungeon";
    public static readonly string DUNOUT_NORMALDUNGEON = "DunoutNormalDungeon";
    public static readonly string MOONSTONE_GACHA_CREATURE = "MoonstoneGachaCreature";
    public static readonly string HEART_GACHA_CREATURE = "HeartGachaCreature";
    public static readonly string MOONSTONE_GACHA_ITEM = "MoonstoneGachaItem";
    public static readonly string GOLD_GACHA_ITEM = "GoldGachaItem";
    public static readonly string COMBIN_CREATURE = "CombinCreature";
    public static readonly string ITEM_UPGRADE = "ItemUpgrade";
    public static readonly string CHARACTER_EVOLUTION = "CharacterEvolution";
    public static readonly string FIND_COMBOSKILL = "FindComboSkill";
    public static readonly string USE_COMBOSKILL = "UseComboSkill";
    public static readonly string FTE_IN_PATCH = "FTE_IN_PATCH";
    public static readonly string FTE_IN_LOGIN = "FTE_IN_LOGIN";
    public static readonly string FTE_JOIN = "FTE_JOIN";
    public static readonly string FTE_CREATE_CHAR = "FTE_CREATE_CHAR";
    public static readonly string FTE_CLEAR_TUTORIAL_DUN = "FTE_IN_TUTORIAL_DUN";

    /// <summary>
    /// The wrappers add no checks, so any key or value, including null or empty, reaches the plugin
    /// as given.
    /// </summary>
    public static void retention(string key)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(key);
    }

    public static void retention(string key, string value)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(key, value);
    }

    public static void firstTimeExperience(string key)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(key);
    }

    public static void firstTimeExperience(string key, string value)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(key, value);
    }

    public static void setCustomCohort(IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable cohortVariable, string cohort)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.setCustomCohort(cohortVariable, cohort);
    }

    //레벨 체크
    public static void CheckLv(int before, int now)
    {
        // The cohort is updated only when the level actually changed.
        if (before != now)
        {
            // Every level above 90 maps to LV_99.
            if (now > 90)
            {
                RetentionManager.setCustomCohort(IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable.COHORT_1, Cohort_Level.LV_99.ToString());
            }
            else
            {
                // Integer division buckets levels by tens, and the enum starts at 1: level 35
                // gives 3 + 1 = 4, LV_40; level 9 gives LV_10; level 90 gives 10, LV_99. A level
                // of -10 or below gives 0 or less, a value with no member, whose ToString is just
                // the number.
                int divide = now / 10;
                Cohort_Level state = (Cohort_Level)(divide + 1);
                RetentionManager.setCustomCohort(IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable.COHORT_1, state.ToString());
            }
        }
    }


    /// <summary>
    /// Only the nine listed values set cohort 2; any other value leaves it unchanged.
    /// </summary>
    public static void CheckDun(int value)
    {
        switch (value)
        {
            case 25:    RetentionManager.setCustomCohort(IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable.COHORT_2, Cohort_Dungeon.D_3_1.ToString());   break;
            case 49:    RetentionManager.setCustomCohort(IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable.COHORT_2, Cohort_Dungeon.D_6_1.ToString());   break;
            case 73:    RetentionManager.setCustomCohort(IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable.COHORT_2, Cohort_Dungeon.D_9_1.ToString()); break;
            case 97:    RetentionManager.setCustomCohort(IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable.COHORT_2, Cohort_Dungeon.D_12_1.ToString()); break;
            case 121:   RetentionManager.setCustomCohort(IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable.COHORT_2, Cohort_Dungeon.D_15_1.ToString()); break;
            case 144:   RetentionManager.setCustomCohort(IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable.COHORT_2, Cohort_Dungeon.D_18_1.ToString()); break;
            case 168:   RetentionManager.setCustomCohort(IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable.COHORT_2, Cohort_Dungeon.D_21_1.ToString()); break;
            case 192:   RetentionManager.setCustomCohort(IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable.COHORT_2, Cohort_Dungeon.D_24_1.ToString()); break;
            case 200:   RetentionManager.setCustomCohort(IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable.COHORT_2, Cohort_Dungeon.D_24_8.ToString()); break;
        }
    }


    /// <summary>
    /// CheckDun sends only member names and never sends MAX.
    /// </summary>
    public enum Cohort_Dungeon
    {
        D_3_1 = 1,
        D_6_1,
        D_9_1,
        D_12_1,
        D_15_1,
        D_18_1,
        D_21_1,
        D_24_1,
        D_24_8,
        MAX,
    }

    /// <summary>
    /// CheckLv casts (level / 10) + 1 to this enum, so the members must stay in order from LV_10 =
    /// 1 to LV_99 = 10.
    /// </summary>
    public enum Cohort_Level
    {
        LV_10 = 1,
        LV_20,
        LV_30,
        LV_40,
        LV_50,
        LV_60,
        LV_70,
        LV_80,
        LV_90,
        LV_99,
        MAX,
    }
}
