/*
 * Walks the tutorial from a fresh start. It checks that each hint appears once the previous one is
 * cleared, and that each hint's button stays hidden until then. Ed_Tap and Ed_Q in PlayerPrefs
 * mark the first and last steps done. Game.Relaunch shows that a launch between steps brings back
 * the pending hint.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void HintsComeInTurnAndTheirButtonsAppearWithThem()
    {
        // 5000 covers the two 800 upgrades that the hints ask for.
        Game.Launch(() => PlayerPrefs.SetInt("Money", 5000));
        Assert.Contains("(EnergyButton is hidden)", Game.Do("energy"));
        Assert.Contains("(QuestPanel is hidden)", Game.Do("quest"));

        Assert.Contains("TapHint: Tap when the marker is in the zone", Game.Do("tap"));
        Game.TapPerfect();
        Assert.Equal(1, PlayerPrefs.GetInt("Ed_Tap"));
        var said = Game.Said.ToString();
        Assert.Contains("TapHint: (gone)", said);
        Assert.Contains("EnergyBarHint: Every tap costs energy - when it runs out the gum pops", said);
        Game.TapPerfect();
        Assert.Contains("EnergyBarHint: (gone)", Game.Said.ToString());

        // The miss ends the round, and after the wait the energy hint and the right arrow appear.
        Game.TapMiss();
        said = Game.Do("wait 8");
        Assert.Contains("EnergyHint: Upgrade energy to blow longer", said);
        Assert.Contains("RightArrow: [right arrow]", said);

        // A later launch between two steps shows the step again and keeps the later buttons hidden.
        Game.Relaunch();
        Assert.Contains("EnergyHint: Upgrade energy to blow longer", Game.Said.ToString());
        Assert.Contains("(GumButton is hidden)", Game.Do("gum"));

        // Buying energy clears its hint and reveals the gum hint, and buying gum then leads to the
        // quest hint.
        said = Game.Do("energy");
        Assert.Contains("EnergyHint: (gone)", said);
        Assert.Contains("GumHint: Upgrade the gum to keep the zone wide", said);

        said = Game.Do("gum");
        Assert.Contains("GumHint: (gone)", said);
        Assert.Contains("QuestHint: Open the quests to earn rewards", said);

        Game.Do("wait 1");
        Assert.Contains("QuestHint: (gone)", Game.Do("quest"));
        Assert.Equal(1, PlayerPrefs.GetInt("Ed_Q"));
    }
}
