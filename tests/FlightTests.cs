/*
 * Plays whole flights through timed taps on the slider and watches the scene after every frame.
 * The first test taps perfectly until no perfect window comes, then checks the medal captions in
 * their order, the shrinking and sinking city, the clouds, the rocket and the three score formats.
 * It then plays a round with far taps to check when the space background fades in. The second test
 * times the menu car and counts the zeppelin's turns.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlightTests
{
    /// <summary>
    /// Saves the tutorial steps as done, PowerLevel 25 and WidthDecreaser 0.2 before the first
    /// launch, then taps to start the flight.
    /// </summary>
    static void TakeOff()
    {
        Game.Launch(() => { Game.TutorialDone(); PlayerPrefs.SetInt("PowerLevel", 25); PlayerPrefs.SetFloat("WidthDecreaser", 0.2f); });
        Game.Do("tap");
    }

    [Fact]
    public void TheGumLiftsThePlayerOverTheCityThroughTheSkyIntoSpaceWithTheMedals()
    {
        TakeOff();
        var gum = Game.Scene.gum;
        var captions = new List<string>();
        var scores = new HashSet<string>();
        // Each tracker starts at a bound that the extremes seen during the flight must pass: the
        // city's scale below 1, its y below 0, the rocket's x above where it starts.
        float smallestCity = 1, lowestCity = 0, rocketX = gum.rocket.transform.localPosition.x;
        bool cloudsShown = false;
        // Runs after every frame and after the loop's taps; a caption is kept only while the medal
        // shows and only the first time, so the list follows the order in which medals appeared.
        void Watch()
        {
            var caption = Game.Text(gum.medalObject.GetComponent<MedalScript>().txt);
            if (gum.medalObject.activeSelf && !captions.Contains(caption))
                captions.Add(caption);
            scores.Add(gum.scoreText.text);
            smallestCity = System.Math.Min(smallestCity, gum.cityLayers[0].transform.localScale.x);
            lowestCity = System.Math.Min(lowestCity, gum.cityLayers[5].transform.localPosition.y);
            cloudsShown |= gum.cloud1[0].activeInHierarchy;
            rocketX = System.Math.Max(rocketX, gum.rocket.transform.localPosition.x);
        }

        // TapPerfect gives false when no perfect window comes within 20 seconds (1200 frames),
        // which ends the flight.
        while (Game.TapPerfect(Watch))
            Watch();

        Assert.Equal(new[] { "Above the city!", "The suburbs!", "In the clouds!", "Past the balloon!", "The stars!", "The Moon!", "Mars!",
            "Jupiter!", "Saturn!", "Uranus!", "Neptune!", "Pluto!", "Gum god!" }, captions);
        Assert.True(smallestCity < 0.09f);
        Assert.True(lowestCity < -1300);
        Assert.True(cloudsShown);
        Assert.True(rocketX > 0);
        // Scores are shown in three forms: plain digits (at least 3), whole thousands with K such
        // as 250K, and millions with two decimals and M such as 1.25M.
        Assert.Contains(scores, s => Regex.IsMatch(s, @"^\d+$") && s.Length > 2);
        Assert.Contains(scores, s => Regex.IsMatch(s, @"^\d{3}K$"));
        Assert.Contains(scores, s => Regex.IsMatch(s, @"^\d+\.\d\dM$"));
        var said = Game.Said.ToString();
        foreach (var sound in new[] { "sound: medal city", "sound: medal clouds", "sound: medal balloon", "sound: medal planet", "music: space music" })
            Assert.Contains(sound, said);

        // A lower round, with far taps, starts its fade into space where it enters the sky.
        Assert.True(Game.WaitFor(() => Game.Scene.slider.needTapToStart && PlayerPrefs.GetInt("GameOver") == 0, 20));
        Game.Do("tap");
        Game.Said.Clear();
        // Taps 8 to 10 points away from the zone's middle, short of a perfect hit, until the
        // clouds medal sounds.
        while (!Game.Said.ToString().Contains("sound: medal clouds"))
            Assert.True(Game.TapWithin(8, 10));
        Game.Do("wait 1");
        // A second after the clouds medal the space background is still fully transparent.
        Assert.Equal(0f, gum.spaceBackground.GetComponent<Image>().color.a);
        Assert.True(Game.TapWithin(8, 10));
        Game.Do("wait 1");
        // After one more tap the background has begun to fade in.
        Assert.True(gum.spaceBackground.GetComponent<Image>().color.a > 0);
    }

    [Fact]
    public void CarsDriveAcrossTheMenuNowAndThenAndFlyersGoBackAndForth()
    {
        Game.Launch();
        var car = Game.Scene.menu.car;
        // Each car and cloud sprite is one of three, chosen at random.
        Assert.Matches(@"^car[0-2]$", car.GetComponent<Image>().sprite.name);
        Assert.Matches(@"^cloud[0-2]$", Game.Scene.gum.cloud1[0].GetComponent<Image>().sprite.name);
        var x = car.transform.localPosition.x;
        Game.Do("wait 2");
        // After two seconds the car is nearer the middle than where it started.
        Assert.True(System.Math.Abs(car.transform.localPosition.x) < System.Math.Abs(x));
        Game.Do("wait 7");
        Assert.False(car.activeSelf);
        Game.Do("wait 7");
        // After 9 seconds the car is gone, and it comes back by 16 seconds.
        Assert.True(car.activeSelf);

        TakeOff();
        var zeppelin = Game.Scene.gum.ceppelin;
        // Taps perfectly until the zeppelin shows, or until no perfect window comes.
        while (!zeppelin.activeInHierarchy && Game.TapPerfect()) { }
        Game.Do("wait 3");
        // A new entry is added only when the x scale differs from the last one, so three entries
        // mean the zeppelin turned twice within 60 seconds.
        var turns = new List<float> { zeppelin.transform.localScale.x };
        Game.WaitFor(() =>
        {
            if (zeppelin.transform.localScale.x != turns.Last())
                turns.Add(zeppelin.transform.localScale.x);
            return turns.Count == 3;
        }, 60);
        Assert.Equal(3, turns.Count);
    }
}
