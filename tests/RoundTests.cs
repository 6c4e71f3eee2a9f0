/*
 * Plays rounds through Game's tap helpers and checks the slider rules: energy cost per tap, how
 * the zones narrow, lift heights, the turn-by-turn drain, game over, and the number and fade
 * helpers in LerpFunctions. TapPerfect, TapDefault, TapWithin and TapMiss each return a bool that
 * the tests assert. Energy is read from Game.Energy, zone widths from the slider, and events from
 * Game.Said. The costs traced here are 15 for a perfect tap, 20 for a far default tap and 17 for a
 * near one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests
{
    [Fact]
    public void TapOnThePromptStartsARound()
    {
        Game.Launch(() => PlayerPrefs.SetInt("PowerLevel", 2));
        // The upgrade panel's y is saved so the check below can see it moved down by more than
        // 1500 once the round starts.
        var panelY = Game.Scene.menu.upgradePanel.transform.position.y;

        var said = Game.Do("tap") + Game.Do("wait 2");

        Assert.False(Game.Scene.slider.needTapToStart);
        // PowerLevel 2 starts the round with 140 energy.
        Assert.Equal("140", Game.Energy);
        Assert.Contains("TapHint: Tap when the marker is in the zone", said);
        Assert.Contains("music: city music", said);
        Assert.True(Game.Scene.menu.upgradePanel.transform.position.y < panelY - 1500);
        Assert.True(Game.Scene.slider.sliderMovement);
    }

    [Fact]
    public void APerfectTapNarrowsTheZonesAndBringsTheDonutFromTheSecondHit()
    {
        Game.Launch();
        Game.Do("tap");

        // The first perfect tap takes energy to 85 and narrows both zones by half the decreaser of
        // 2.9: perfect 5 - 1.45 = 3.55, default 13.55 - 1.45 = 12.1.
        Assert.True(Game.TapPerfect());
        Game.Do("wait 0.5");
        Assert.Equal("85", Game.Energy);
        Assert.Equal(3.55f, Game.Scene.slider.perfectWidth, 3);
        Assert.Equal(12.1f, Game.Scene.slider.defaultWidth, 3);
        // The donut stays at zero scale after the first hit and grows only from the second.
        Assert.Equal(0f, Game.Scene.slider.donutObject.transform.localScale.x);
        Assert.Contains("sound: perfect", Game.Said.ToString());

        Assert.True(Game.TapPerfect());
        Game.Do("wait 1");
        Assert.Equal("70", Game.Energy);
        Assert.True(Game.Scene.slider.donutObject.transform.localScale.x > 1);
        // Two lifts of 20 (less a jitter under 1 each) give a height of 38 to 40.
        var score = int.Parse(Game.Scene.gum.scoreText.text);
        Assert.InRange(score, 307, 322);
    }

    [Fact]
    public void ADefaultTapCostsMoreAndLiftsLessTheFurtherItIsFromThePerfectZone()
    {
        Game.Launch();
        Game.Do("tap");
        var slider = Game.Scene.slider;

        // The near part of the zone reaches (perfect + default) / 4 from the middle once this tap
        // has narrowed both: 3.9, inside the perfect zone (5) the tap missed, so it counts as far.
        Assert.True(Game.TapDefault());
        Game.Do("wait 0.5");
        // The far default tap costs 20, leaving 80, and narrows the zones exactly as a perfect tap
        // does.
        Assert.Equal("80", Game.Energy);
        Assert.Equal(12.1f, slider.defaultWidth, 3);
        Assert.Equal(3.55f, slider.perfectWidth, 3);

        // Widened, the near part reaches (3.55 + 57.1) / 4 = 15.2 to both sides.
        slider.perfectWidth = 5;
        slider.defaultWidth = 60;
        // Waits up to 20 seconds for the moving marker to sit between 62 and 68. That tap costs
        // 17, leaving 63.
        Assert.True(Game.WaitFor(() => slider.sliderMovement && Game.MarkerScore > 62 && Game.MarkerScore < 68, 20));
        Game.Do("tap");
        Game.Do("wait 0.5");
        Assert.Equal("63", Game.Energy);

        // A tap between 20 and 40 counts as far again and costs 20, leaving 43.
        Assert.True(Game.TapWithin(20, 40));
        Game.Do("wait 1");
        Assert.Equal("43", Game.Energy);
        // Lifts of 12, 15 and 12 give a height of 36 to 39.
        Assert.InRange(int.Parse(Game.Scene.gum.scoreText.text), 294, 316);
    }

    [Fact]
    public void EnergyDrainsAPointATurnOnceBothEndsAreReachedAndTheRoundEndsAtZero()
    {
        Game.Launch(() => PlayerPrefs.SetInt("Energy", 1));
        Game.Do("tap");
        Assert.True(Game.TapPerfect());

        // The ends the marker reaches before the first drain: it restarts at one end, reaches the
        // other and the first again (both ends reached), and the next arrival costs a point.
        var ends = new List<bool>();
        var seen = new List<string>();
        // The ends list records an arrival at an end (above 90 or below 10) only when energy is
        // still at least 5 and the end differs from the last one recorded, so back-and-forth
        // travel gives alternating entries. The seen list records each new energy value of 5 or
        // below. Polling stops once the blowing gum shows, within 30 seconds.
        Assert.True(Game.WaitFor(() =>
        {
            var atTop = Game.MarkerScore > 90;
            if (int.Parse(Game.Energy) >= 5 && (atTop || Game.MarkerScore < 10) && (ends.Count == 0 || ends[ends.Count - 1] != atTop))
                ends.Add(atTop);
            if (int.Parse(Game.Energy) <= 5 && (seen.Count == 0 || Game.Energy != seen[seen.Count - 1]))
                seen.Add(Game.Energy);
            return Game.Scene.gum.blowingGum.activeSelf;
        }, 30));

        // Energy falls one point at a time from 5 to 1. Four alternating ends are recorded, after
        // which the round waits for a tap to start again.
        Assert.Equal(new[] { "5", "4", "3", "2", "1" }, seen);
        Assert.Equal(4, ends.Count);
        Assert.True(Game.WaitFor(() => Game.Scene.slider.needTapToStart, 10));
    }

    [Fact]
    public void GameOverExplodesVibratesAndCreditsTheScoreAsMoney()
    {
        Game.Launch();
        Game.Do("tap");
        Game.TapPerfect();
        Game.TapPerfect();
        Game.Do("wait 1");
        // Two perfect taps and a one-second wait give a score to compare the credited money
        // against.
        var score = int.Parse(Game.Scene.gum.scoreText.text);

        var said = "";
        // A miss ends the round at once: GameOver is set and the claps, explosion and vibration
        // are logged. The money gains the score, with one coin of rounding allowed.
        Assert.True(Game.TapMiss());
        Assert.Equal(1, PlayerPrefs.GetInt("GameOver"));
        said += Game.Said.ToString();
        Assert.Contains("sound: claps", said);
        Assert.Contains("Explosion: [gum explosion]", said);
        Assert.Contains("  vibration\n", said);
        Assert.InRange(PlayerPrefs.GetInt("Money"), score, score + 1);
        Game.Do("wait 0.5");
        Assert.Equal("0", Game.Energy);

        said = Game.Do("wait 4.5");
        // After 5 seconds the prompt returns and CurrentScore matches the money. The earned-money
        // and total-money labels then follow 1.5 and 2 seconds apart.
        Assert.True(Game.Scene.slider.needTapToStart);
        Assert.Contains("TapToStart: TAP TO START", said);
        Assert.Equal(PlayerPrefs.GetInt("Money"), PlayerPrefs.GetInt("CurrentScore"));

        said = Game.Do("wait 1.5");
        Assert.Contains("EarnedMoney: " + PlayerPrefs.GetInt("Money"), said);
        said = Game.Do("wait 2");
        Assert.Contains("Money: " + PlayerPrefs.GetInt("Money"), said);
    }

    [Fact]
    public void WithVibrationOffGameOverDoesNotVibrate()
    {
        Game.Launch();
        // Turning vibration off stores 0 under Vibrate. The round below still ends but logs no
        // vibration.
        var said = Game.Do("vibrate");
        Assert.Contains("VibrateButton: [vibrate off]", said);
        Assert.Equal(0, PlayerPrefs.GetInt("Vibrate"));

        Game.Do("tap");
        Game.TapMiss();
        Game.Do("wait 2");

        Assert.True(Game.Scene.gum.blowingGum.activeSelf);
        Assert.DoesNotContain("vibration", Game.Said.ToString());
    }

    [Fact]
    public void ZonesNarrowToTheirFloorsAndTheDefaultZoneStaysWider()
    {
        // A decreaser of 100 drives both zones to their floors in one tap: 0.1 for perfect and 0.5
        // for default.
        Game.Launch(() => PlayerPrefs.SetFloat("WidthDecreaser", 100));
        Game.Do("tap");
        Game.TapPerfect();
        Assert.Equal(0.1f, Game.Scene.slider.perfectWidth, 3);
        Assert.Equal(0.5f, Game.Scene.slider.defaultWidth, 3);

        Game.Launch(() => PlayerPrefs.SetFloat("WidthDecreaser", 1));
        Game.Do("tap");
        // With a decreaser of 1 each zone loses 0.5 (5 to 4.5 and 5.5 to 5), so the default zone
        // stays 0.5 wider.
        Game.Scene.slider.perfectWidth = 5;
        Game.Scene.slider.defaultWidth = 5.5f;
        Game.TapPerfect();
        Assert.Equal(4.5f, Game.Scene.slider.perfectWidth, 3);
        Assert.Equal(5f, Game.Scene.slider.defaultWidth, 3);
    }

    [Fact]
    public void SmoothNumberChangeStepsATenthOfTheGapPlusOneAndAFadeStartsFromTheGivenAlpha()
    {
        Game.Launch();
        var counter = Game.Scene.slider.energyBarScoreText;
        var up = new List<string>();
        var down = new List<string>();

        // StartCoroutine runs the coroutine up to its first yield, so the first value is read
        // before any Engine.Step.
        Game.Scene.slider.StartCoroutine(LerpFunctions.smoothNumberChange(counter, 0, 100, 10));
        up.Add(Game.Text(counter));
        while (Game.Text(counter) != "100")
        {
            Engine.Step();
            up.Add(Game.Text(counter));
        }
        Game.Scene.slider.StartCoroutine(LerpFunctions.smoothNumberChange(counter, 100, 97, 10));
        down.Add(Game.Text(counter));
        Engine.Step();
        down.Add(Game.Text(counter));

        // Each step adds the gap integer-divided by 10, plus 1: 0 + 10 + 1 = 11, 11 + 8 + 1 = 20,
        // 20 + 8 + 1 = 29, 29 + 7 + 1 = 37. Fewer than 30 values reach 100.
        Assert.Equal(new[] { "11", "20", "29", "37" }, up.GetRange(0, 4));
        Assert.Equal("100", up[up.Count - 1]);
        Assert.True(up.Count < 30);
        // 100 to 97 steps to 99, then snaps to 97 as the gap is under 2.
        Assert.Equal(new[] { "99", "97" }, down);

        // A fade starts from the alpha it is given, not from the one the image has.
        var shade = Game.Scene.daily.background.GetComponent<Image>();
        shade.color = new Color(0, 0, 0, 1);
        Game.Scene.slider.StartCoroutine(LerpFunctions.fromAlphaToAlpha(shade, 0, 0.6f, 0.5f));
        // Right after the fade starts, the alpha is near the given start value of 0, although the
        // image was set to 1.
        Assert.InRange(shade.color.a, 0, 0.05f);
    }
}
