/*
 * Drives the main menu through Game's text commands and checks the upgrade, skin, music and money
 * rules against PlayerPrefs and against the lines each command returns. Each test starts with
 * Game.Launch, whose setup action seeds PlayerPrefs. It then sends commands such as "energy",
 * "right" or "wait 2" through Game.Do and searches the returned text for the expected lines. The
 * expected balances are traced from the seeded money: an 800 purchase from 10000 leaves 9200, and
 * the 9000 purchase that follows leaves 200.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Reads the Button component's interactable flag. The upgrade tests use it to see a button
    /// locked during a purchase and unlocked again afterwards.
    /// </summary>
    static bool Interactable(GameObject button) => button.GetComponent<Button>().interactable;

    [Fact]
    public void UpgradingEnergyTakesThePriceAndRaisesTheLevel()
    {
        // 10000 covers both prices used below: 10000 - 800 - 9000 = 200, the balance checked
        // later.
        Game.Launch(() => { Game.TutorialDone(); PlayerPrefs.SetInt("Money", 10000); });
        var button = Game.Scene.menu.upgradeEnergyButton;

        var said = Game.Do("energy");

        Assert.Equal(9200, PlayerPrefs.GetInt("Money"));
        Assert.Equal(1, PlayerPrefs.GetInt("PowerLevel"));
        // After level 1 is bought, the label offers the next step: level 2 for 9000.
        Assert.Contains("EnergyButtonPrice: 9000", said);
        Assert.Contains("EnergyButtonLevel: 2", said);
        Assert.Contains("sound: buy", said);
        // A second press right away is refused with the inactive message, and the button is
        // interactable again two seconds later.
        Assert.Contains("(EnergyButton is not active now)", Game.Do("energy"));

        Game.Do("wait 2");
        Assert.True(Interactable(button));
        // PowerLevel 1 gives 120 energy, and RoundTests expects 140 at PowerLevel 2.
        Assert.Equal("120", Game.Energy);

        Game.Do("energy");
        Game.Do("wait 1.5");
        // 9200 - 9000 leaves 200, so after the second purchase settles the button stays
        // non-interactable.
        Assert.Equal(200, PlayerPrefs.GetInt("Money"));
        Assert.False(Interactable(button));

        // Once a tap starts a round, the energy command reports the button as hidden.
        Game.Do("tap");
        Game.Do("wait 2");
        Assert.Contains("(EnergyButton is hidden)", Game.Do("energy"));
    }

    [Fact]
    public void UpgradingGumNarrowsTheZonesSlowerAndTheSliderLabelFollowsWhenThePieceLands()
    {
        Game.Launch(() => { Game.TutorialDone(); PlayerPrefs.SetInt("Money", 10000); });

        var said = Game.Do("gum");

        Assert.Equal(9200, PlayerPrefs.GetInt("Money"));
        Assert.Equal(1, PlayerPrefs.GetInt("GumLevel"));
        // One gum level is expected to store the decreaser as 2.9 scaled by 0.95. The quest reward
        // in QuestTests scales it by 0.98 instead.
        Assert.Equal(2.9f * 0.95f, PlayerPrefs.GetFloat("WidthDecreaser"), 4);
        Assert.Contains("GumButtonPrice: 9000", said);
        Assert.False(Interactable(Game.Scene.menu.upgradeGumButton));
        // The slider level label stays at 1 while the button is locked. It turns to 2, and the
        // button unlocks, only after the 1.5 second wait.
        Assert.Equal("1", Game.Text(Game.Scene.menu.slideLevelText));

        Game.Do("wait 1.5");
        Assert.Equal("2", Game.Text(Game.Scene.menu.slideLevelText));
        Assert.True(Interactable(Game.Scene.menu.upgradeGumButton));
    }

    [Fact]
    public void PricesFollowTheTablesAndCostTwoBillionPastThem()
    {
        // Reads the price from the first Text found under the button.
        string Price(GameObject button) => button.GetComponentInChildren<Text>().text;
        Game.Launch(() => Game.TutorialDone());
        Assert.Equal("800", Price(Game.Scene.menu.upgradeEnergyButton));
        Assert.Equal("800", Price(Game.Scene.menu.upgradeGumButton));

        // At level 39, energy already costs two billion while gum still costs one billion. Gum
        // reaches two billion at level 40.
        Game.Launch(() => { PlayerPrefs.SetInt("PowerLevel", 39); PlayerPrefs.SetInt("GumLevel", 39); });
        Assert.Equal("2000000000", Price(Game.Scene.menu.upgradeEnergyButton));
        Assert.Equal("1000000000", Price(Game.Scene.menu.upgradeGumButton));

        Game.Launch(() => PlayerPrefs.SetInt("GumLevel", 40));
        Assert.Equal("2000000000", Price(Game.Scene.menu.upgradeGumButton));
    }

    [Fact]
    public void ArrowsBrowseNineSkinsWithPricesOrTrophies()
    {
        // Before the tutorial is marked done, the skin arrows are hidden.
        Game.Launch();
        Assert.Contains("(RightArrow is hidden)", Game.Do("right"));

        Game.Launch(() => Game.TutorialDone());
        Assert.Contains("(LeftArrow is hidden)", Game.Do("left"));
        var said = Game.Do("right");
        // Skin 1 is priced in coins (80000, with a star icon). Skin 5 is priced at 5 with a trophy
        // icon.
        Assert.Contains("Player: [skin1 closed]", said);
        Assert.Contains("SkinPrice: 80000", said);
        Assert.Contains("SkinPriceIcon: [star]", said);

        for (int i = 2; i <= 5; i++)
            said = Game.Do("right");
        Assert.Contains("Player: [skin5 closed]", said);
        Assert.Contains("SkinPrice: 5", said);
        Assert.Contains("SkinPriceIcon: [trophy]", said);
        Game.Do("buy");
        // After this buy, Skin5 holds -1 rather than the 1 that a paid purchase stores in
        // BuyingASkin.
        Assert.Equal(-1, PlayerPrefs.GetInt("Skin5"));

        for (int i = 6; i <= 8; i++)
            Game.Do("right");
        // Eight right presses from skin 0 reach index 8, the last of nine skins, where the right
        // arrow disappears.
        Assert.Equal(8, Game.Scene.player.i);
        Assert.Contains("(RightArrow is hidden)", Game.Do("right"));
    }

    [Fact]
    public void BuyingASkinTakesItsPriceAndTheRoundStartsWithIt()
    {
        Game.Launch(() => { Game.TutorialDone(); PlayerPrefs.SetInt("Money", 100000); });
        Game.Do("right");

        var said = Game.Do("buy");

        // 100000 - 80000 leaves 20000.
        Assert.Equal(20000, PlayerPrefs.GetInt("Money"));
        Assert.Equal(1, PlayerPrefs.GetInt("Skin1"));
        Assert.Contains("Player: [skin1]", said);
        Assert.Contains("sound: buy", said);

        Game.Do("right");
        Game.Do("buy");
        // Buying the next skin leaves the money at 20000. Going back to skin 1 and tapping then
        // starts the round with CurrentSkin saved as 1.
        Assert.Equal(20000, PlayerPrefs.GetInt("Money"));
        Game.Do("left");
        Game.Do("tap");
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentSkin"));
    }

    [Fact]
    public void MusicOffSilencesEverySoundAndOnPlaysTheMenuMusic()
    {
        Game.Launch(() => Game.TutorialDone());

        var said = Game.Do("music");
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.Contains("MusicButton: [music off]", said);
        // Turning music off also deactivates the music object.
        Assert.False(Game.Scene.music.gameObject.activeSelf);

        // Clearing the log first means the checks below only see what this full round wrote:
        // claim, start, perfect tap, miss and game over.
        Game.Said.Clear();
        Game.Do("claim");
        Game.Do("tap");
        Game.Do("wait 1.5");
        Game.TapPerfect();
        Game.TapMiss();
        Game.Do("wait 8");
        Assert.DoesNotContain("sound:", Game.Said.ToString());
        Assert.DoesNotContain("music:", Game.Said.ToString());

        said = Game.Do("music");
        Assert.Contains("music: menu music", said);
        Assert.True(Game.Scene.music.gameObject.activeSelf);
    }

    [Fact]
    public void MoneyStopsAtTheCap()
    {
        // 2146999800 is 200 below the cap of 2147000000, which is itself below int.MaxValue
        // (2147483647). The claim, quest 11's reward and a round's score are each expected to stop
        // at the cap.
        Game.Launch(() => PlayerPrefs.SetInt("Money", 2146999800));
        Game.Do("claim");
        Assert.Equal(2147000000, PlayerPrefs.GetInt("Money"));

        Game.Launch(() => { PlayerPrefs.SetInt("Money", 2146999800); PlayerPrefs.SetInt("CurrentQuest", 11); });
        Game.Scene.quests.getReward();
        Assert.Equal(2147000000, PlayerPrefs.GetInt("Money"));

        // Only 10 below the cap, so even a short round's earnings must be clamped.
        Game.Launch(() => { PlayerPrefs.SetInt("Money", 2146999990); PlayerPrefs.SetInt("CurrentQuest", 2); });
        Game.Do("tap");
        Game.TapPerfect();
        Game.TapPerfect();
        Game.TapMiss();
        Assert.Equal(2147000000, PlayerPrefs.GetInt("Money"));
    }
}
