/*
 * A countdown timer built on Unity's Time.time that can be paused. Begin records the start time
 * and duration. Pause stores the moment it was paused, and Resume moves the start forward by the
 * paused span. The query methods derive elapsed, remaining and progress values from these fields,
 * using the pause moment instead of the current time while paused.
 */
using UnityEngine;


public class StopwatchTimer
{

    float startTime;
    float pauseTime;
    float duration;
    bool started;
    bool paused;


    public void Begin(float countDownDuration)
    {
        startTime = Time.time;
        pauseTime = 0;
        duration = countDownDuration;
        started = true;
        paused = false;
    }

    public void Reset()
    {
        // Restarting with zero duration makes IsTimedOut true at once.
        Begin(0);
    }

    public void Stop()
    {
        pauseTime = 0;
        duration = 0;
        started = false;
        paused = false;
    }

    public void Pause()
    {
        // already paused
        if (paused)
            return;

        // pause
        pauseTime = Time.time;
        paused = true;
    }

    /// <summary>
    /// Moving startTime by the paused span keeps elapsed time continuous: started at 4 s, paused at
    /// 10 s and resumed at 13 s, startTime becomes 7 and elapsed still reads 6.
    /// </summary>
    public void Resume()
    {
        // not paused
        if (!paused) return;

        // resume
        startTime += Time.time - pauseTime;
        pauseTime = 0;
        paused = false;
    }

    /// <summary>
    /// A timer that was never started, or was stopped, counts as timed out.
    /// </summary>
    public bool IsTimedOut()
    {
        // not started
        if (!started)
            return true;

        // paused
        if (paused)
            return pauseTime - startTime >= duration;

        return Time.time - startTime >= duration;
    }

    public bool IsStarted()
    {
        return started;
    }

    public bool IsPaused()
    {
        return paused;
    }

    public float GetElapsedTime()
    {
        // Before Begin, startTime is 0, so this returns the time since the game started.
        if (paused) return pauseTime - startTime;
        return Time.time - startTime;
    }


    public void AddDuration(float additionalTime)
    {
        duration += additionalTime;

        // A negative addition can shorten the countdown but never below zero, and zero times a
        // running timer out.
        if (duration < 0)
        {
            duration = 0;
        }
    }

    public float GetDuration()
    {
        return duration;
    }

    /// <summary>
    /// Returns the amount, in seconds, of time left before completion of the countdown timer.
    /// Returns 0 if timeout or timer not started.
    /// </summary>
    public float GetTimeLeft()
    {
        // timed out
        if (IsTimedOut()) return 0;

        // paused
        if (IsPaused())
            return (startTime + duration) - pauseTime;

        // Remaining time is start plus duration minus now: started at 4 s with 30 s, at 10 s it
        // gives 24.
        return (startTime + duration) - Time.time;
    }

    public float GetTimeLeftRate()
    {
        // A zero duration returns 0 instead of dividing by zero.
        if (duration == 0.0f) return 0;
        return GetTimeLeft() / duration;
    }

    public float GetTimeProgress()
    {
        // Progress comes from the remaining time, so it equals the full duration once timed out or
        // when the timer was never started.
        return duration - GetTimeLeft();
    }

    public float GetTimeProgressRate()
    {
        if (duration == 0.0f) return 0;
        return GetTimeProgress() / duration;
    }

    public string getMinuteSecond()
    {
        string strRtn = string.Empty;
        float  f_nowSecond = GetTimeLeft();
        // Both parts are floored and padded to two digits: 125.7 s left gives "02:05".
        string minute = Mathf.Floor(f_nowSecond / 60f).ToString("00");
        string second = Mathf.Floor(f_nowSecond % 60f).ToString("00");
        
        strRtn = minute + ":" + second;
        return strRtn;
    }
}
