using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Gives DailyReward the time: getTime reads the machine's clock and keeps it, and the two getters
/// return what the last getTime read.
/// </summary>
public class TimeManager : MonoBehaviour
{
    public static TimeManager sharedInstance = null;

    private DateTime currentDateTime;

    void Awake()
    {
        sharedInstance = this;
    }

    public IEnumerator getTime()
    {
        currentDateTime = DateTime.Now;
        yield break;
    }

    // A time of day that TimeSpan.Parse reads, such as "14:05:09".
    public string getCurrentTimeNow()
    {
        return currentDateTime.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
    }

    // The date as yyyyMMdd, so a later day is a larger number.
    public int getCurrentDateNow()
    {
        return int.Parse(currentDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
    }
}
