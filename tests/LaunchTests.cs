/*
 * Checks what a launch writes and keeps, which language the texts use, and how "reset" differs
 * from "wipe". The launches go through the shared static Game, PlayerPrefs and scene state, which
 * is why the assembly attribute runs the tests one at a time. Game.Launch clears the prefs before
 * it starts, while Game.Relaunch keeps them. The language test changes the thread's UI culture and
 * sets it back afterwards.
 */
using System.Globalization;
using Assets.SimpleLocalization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LaunchTests
{
    [Fact]
    public void FirstLaunchWritesTheDefaultsAndALaterLaunchKeepsWhatWasEarned()
    {
        Game.Launch();

        // Defaults written on a first launch: Energy 5, Skin0 1, Skin1 0, Skin5 -1, quest 1,
        // Target20 20, sign 0 waiting, sign 6 future, tutorial step Ed_Tap not done.
        Assert.Equal(5, PlayerPrefs.GetInt("Energy"));
        Assert.Equal(1, PlayerPrefs.GetInt("Skin0"));
        Assert.Equal(0, PlayerPrefs.GetInt("Skin1"));
        Assert.Equal(-1, PlayerPrefs.GetInt("Skin5"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentQuest"));
        Assert.Equal(20, PlayerPrefs.GetInt("Target20"));
        Assert.Equal(0, PlayerPrefs.GetInt("DailyReward0"));
        Assert.Equal(1, PlayerPrefs.GetInt("DailyReward6"));
        Assert.Equal(0, PlayerPrefs.GetInt("Ed_Tap"));

        PlayerPrefs.SetInt("Money", 5000);
        PlayerPrefs.SetInt("PowerLevel", 3);
        // Relaunch keeps the saved prefs, so the values set here survive, and the start output
        // reports the money.
        Game.Relaunch();

        Assert.Equal(5000, PlayerPrefs.GetInt("Money"));
        Assert.Equal(3, PlayerPrefs.GetInt("PowerLevel"));
        Assert.Contains("Money: 5000", Game.Said.ToString());
    }

    [Fact]
    public void TextsComeFromTheTableInTheSystemLanguage()
    {
        Game.Launch();
        // The tap also brings out the texts that appear once a round starts.
        Game.Do("tap");

        var said = Game.Said.ToString();
        Assert.Contains("TapToStart: TAP TO START", said);
        Assert.Contains("EnergyLevelUp: Level up", said);
        Assert.Contains("Claim: Claim", said);
        Assert.Contains("Everyday: Come back every day", said);
        Assert.Contains("TapHint: Tap when the marker is in the zone", said);
        // With the default quest 1 the description reads "Have 10000 coins".
        Assert.Equal("Have 10000 coins", Game.Scene.quests.description.text);

        // Each quest's text comes from its own keys.
        for (int quest = 1; quest <= 20; quest++)
        {
            PlayerPrefs.SetInt("CurrentQuest", quest);
            // Called directly, since changing "CurrentQuest" alone does not refresh the shown
            // text.
            Game.Scene.quests.updateDescription();
            var key = "Quest" + quest;
            // Each description is the quest's Begin text, a space, its saved target, a space and
            // its End text.
            Assert.Equal(LocalizationManager.Localize(key + ".Begin") + " " + PlayerPrefs.GetInt("Target" + quest) + " " + LocalizationManager.Localize(key + ".End"), Game.Scene.quests.description.text);
        }

        // A Russian system reads the Russian column, the medal captions too.
        var culture = CultureInfo.CurrentUICulture;
        // The stub's Application.systemLanguage reads the two-letter culture name, so "ru" selects
        // Russian.
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        try
        {
            Game.Launch(() => Game.TutorialDone());
            Game.Do("tap");
            // Three perfect taps reach the first medal, whose caption is checked below.
            for (int i = 0; i < 3; i++)
                Game.TapPerfect();
            Game.Do("wait 1");
            said = Game.Said.ToString();
            Assert.Contains("TapToStart: НАЖМИ ЧТОБЫ НАЧАТЬ", said);
            Assert.Contains("MedalCaption: Над городом!", said);
        }
        finally
        {
            // Restored so that later tests read English again.
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void ResetWipesAndReloadsWithTheDefaultsWhileWipeOnlyWipes()
    {
        Game.Launch(() => { Game.TutorialDone(); PlayerPrefs.SetInt("Money", 5000); PlayerPrefs.SetInt("CurrentQuest", 3); });
        var before = Game.Scene;

        var said = Game.Do("reset");

        // A reset builds a new scene and writes the defaults again: no money, quest 1.
        Assert.NotSame(before, Game.Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("Money"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentQuest"));
        Assert.Contains("Money: 0", said);

        PlayerPrefs.SetInt("Money", 700);
        var scene = Game.Scene;
        Game.Do("wipe");

        // A wipe keeps the same scene and only clears the prefs, "FirstLaunch" included.
        Assert.Same(scene, Game.Scene);
        Assert.False(PlayerPrefs.HasKey("FirstLaunch"));
        Assert.Equal(0, PlayerPrefs.GetInt("Money"));
    }
}
