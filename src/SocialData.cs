/*
 * Static social API whose methods are all placeholders: EnterPortal and UseSocialSkill always
 * return UpdateResult.Exception and Info returns null. In UpdateResult, 0 means success, negative
 * codes mean specific failures, and 1 means an exception.
 */
using System.IO;
using UnityEngine;

public static class SocialData
{
    public enum UpdateResult
    {
        Exception = 1,
        Success = 0,
        LoginFailed = -1,
        NotExistData = -2,
        NotEnough = -3,
        AlreadyExist = -4,
    }

    /// <summary>
    /// 포탈에 입장 한다.
    /// </summary>
    /// <param name="characterName">requestor</param>
    public static UpdateResult EnterPortal(string characterName, string friendName, string friendJob, int friendLevel)
    {
        return UpdateResult.Exception;
    }

    public static Stream Info(string characterName)
    {
        // Callers must check for null before reading the stream.
        return null;
    }
    public static UpdateResult UseSocialSkill(string characterName, string friendName, int friendJob, int friendLevel)
    {
        return UpdateResult.Exception;
    }
}
