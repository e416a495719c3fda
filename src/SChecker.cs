/*
 * Keeps a whole-hour offset of the local clock from a server time; getNow and getDiffTime subtract
 * it from local time.
 */
using UnityEngine;
using System;

public class SChecker
{
    public static int defHour;
    static int checkSec = 60;

    //serverTime : String form ex) "2014-04-17 09:57:55.390000"
    public static void setTime(string strServerTime) { setTime(DateTime.Parse(strServerTime)); }
    public static void setTime(DateTime serverTime)
    {
        // Floor keeps whole hours: local 12:30 against server 10:00 gives 2.5, stored as 2.
        defHour = (int)(Math.Floor((DateTime.Now - serverTime).TotalHours));
    }

    public static void getDiffTime(string strServerTime)
    {
        DateTime cmpTime = DateTime.Parse(strServerTime);
        TimeSpan ts = DateTime.Now.AddHours(-(double)defHour) - cmpTime;

        // Logs when the adjusted local time and the given time differ by more than checkSec
        // seconds either way.
        if (ts.TotalSeconds > checkSec || ts.TotalSeconds < -checkSec)
        {
            Debug.Log("!!!!찾음");
        }

    }

    public static DateTime getNow()
    {
        return DateTime.Now.AddHours(-(double)defHour);
    }
}
