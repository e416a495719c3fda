/*
 * Static fields hold the friend picked for a dungeon run and are shared by every caller; initData
 * resets most of them but leaves JobGrade and SocialSkillNum.
 */
using UnityEngine;

public class SocialFriendData
{
	#region Data
    public static int SocialJobTblID = 0;
    public static int SocialJobVoc = 0;
    public static int SocialLevel = 0;
    public static int SocialSkillNum = 0;
    public static int UserCode = 0;
    public static int JobGrade;
    public static string SocialName = null;
    public static void initData()
    {
        SocialName = string.Empty;
		SocialJobTblID = 0;
		SocialJobVoc = 0;
		SocialLevel = 0;
		UserCode = 0;
    }
	#endregion
}
