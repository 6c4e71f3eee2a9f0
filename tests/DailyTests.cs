/*
 * Checks the daily reward panel through saved prefs: a claim pays the waiting sign, marks it taken
 * (-1), makes the next one waiting (0), and saves the claim's day as a yyyyMMdd number in "_date"
 * and its clock time in "_timer". The claim button is offered again once the saved day is before
 * today or the cooldown has run out, as the first two tests show. The third test checks the sign
 * looks and the wrap from the seventh sign back to the first.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DailyTests
{
    static bool Offered => Game.Scene.daily.timerButton.interactable;

    /// <summary>
    /// Today's date as an eight-digit yyyyMMdd number, the form the game saves in "_date".
    /// </summary>
    static int Today => int.Parse(DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture));

    [Fact]
    public void AClaimPaysTheWaitingSignAndStartsTheCooldownUntilANewDay()
    {
        Game.Launch();
        Assert.True(Offered);

        // The reward sound is looked for in the claim's own output and in the tenth of a second
        // after it.
        var said = Game.Do("claim") + Game.Do("wait 0.1");

        Assert.Equal(500, PlayerPrefs.GetInt("Money"));
        Assert.Contains("sound: reward", said);
        Assert.Equal(-1, PlayerPrefs.GetInt("DailyReward0"));
        Assert.Equal(0, PlayerPrefs.GetInt("DailyReward1"));
        Assert.Equal(Today, PlayerPrefs.GetInt("_date"));
        // TimeSpan.Parse throws, failing the test, unless "_timer" holds a readable time.
        TimeSpan.Parse(PlayerPrefs.GetString("_timer"));
        Assert.False(Offered);

        Game.Relaunch();
        Assert.False(Offered);
        // After the relaunch the button stays off, so the command reports the hidden button
        // instead of claiming.
        Assert.Contains("(ClaimButton is hidden)", Game.Do("claim"));

        // A date number below today's makes the saved claim count as made on an earlier day.
        PlayerPrefs.SetInt("_date", Today - 1);
        Game.Relaunch();
        Assert.True(Offered);
        Game.Do("claim");
        // The second sign pays 1000: 500 + 1000 = 1500.
        Assert.Equal(1500, PlayerPrefs.GetInt("Money"));
        Assert.Equal(-1, PlayerPrefs.GetInt("DailyReward1"));
        Assert.Equal(0, PlayerPrefs.GetInt("DailyReward2"));
    }

    [Fact]
    public void TheCooldownIsMeasuredAgainstTheClock()
    {
        void ClaimedAt(DateTime time)
        {
            // HH:mm:ss is a form that TimeSpan.Parse accepts.
            PlayerPrefs.SetString("_timer", time.ToString("HH:mm:ss", CultureInfo.InvariantCulture));
            PlayerPrefs.SetInt("_date", int.Parse(time.ToString("yyyyMMdd", CultureInfo.InvariantCulture)));
        }

        // The scene's cooldown is 2 minutes.
        Game.Launch(() => ClaimedAt(DateTime.Now.AddMinutes(-3)));
        Assert.True(Offered);

        Game.Launch(() => ClaimedAt(DateTime.Now));
        Assert.False(Offered);
    }

    [Fact]
    public void SignsShowTakenWaitingAndFutureAndTheSeventhRestartsTheCycle()
    {
        Game.Launch(() =>
        {
            // Signs 0 and 1 are taken, sign 2 is set to waiting just below, and signs 3 to 5 are
            // future (1).
            for (int i = 0; i < 6; i++)
                PlayerPrefs.SetInt("DailyReward" + i, i < 2 ? -1 : 1);
            PlayerPrefs.SetInt("DailyReward2", 0);
        });
        float Alpha(int sign) => Game.Scene.daily.rewardSigns[sign].GetComponent<Image>().color.a;
        Assert.Equal(0.75f, Alpha(0));
        Assert.Equal(1f, Alpha(2));
        Assert.Equal(0.3f, Alpha(3));
        // Compared to 3 decimal places: a taken sign is scaled to 0.8.
        Assert.Equal(0.8f, Game.Scene.daily.rewardSigns[0].transform.localScale.x, 3);

        Game.Launch(() =>
        {
            for (int i = 0; i < 6; i++)
                PlayerPrefs.SetInt("DailyReward" + i, -1);
            PlayerPrefs.SetInt("DailyReward6", 0);
        });
        Game.Do("claim");

        // The seventh sign pays 5000 and starts a new cycle: sign 0 waits again and signs 1 to 6
        // are future.
        Assert.Equal(5000, PlayerPrefs.GetInt("Money"));
        Assert.Equal(0, PlayerPrefs.GetInt("DailyReward0"));
        for (int i = 1; i < 7; i++)
            Assert.Equal(1, PlayerPrefs.GetInt("DailyReward" + i));

        // With no signs saved, all read as waiting: the first is paid.
        Game.Launch();
        // A wipe clears the prefs without reloading, so every "DailyReward" key reads 0, which
        // means waiting.
        Game.Do("wipe");
        Game.Do("claim");
        Assert.Equal(500, PlayerPrefs.GetInt("Money"));
        Assert.Equal(-1, PlayerPrefs.GetInt("DailyReward0"));
    }
}
