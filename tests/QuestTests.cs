/*
 * Checks the quest panel and quest progress: opening and closing the panel, what setScore writes
 * to CurrentScore for a given quest, what getReward pays, and how money targets are set. Tests
 * either call Game.Scene.quests members directly or send Game.Do commands. They then read
 * CurrentQuest, CurrentScore, Money and the Target keys from PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class QuestTests
{
    /// <summary>
    /// Horizontal local position of the challenge panel. -350 means hidden and a value near 0 means
    /// shown.
    /// </summary>
    static float PanelX => Game.Scene.menu.challengePanel.transform.localPosition.x;

    [Fact]
    public void ThePanelOpensWithTheCurrentQuestAndClosesAfterFourSecondsOrASecondPress()
    {
        Game.Launch(() => Game.TutorialDone());
        const float hidden = -350;

        Assert.Contains("sound: tap", Game.Do("quest"));
        Assert.Equal("Have 10000 coins", Game.Scene.quests.description.text);
        // Quest 1 asks for 10000 coins, so with no money the counter reads 0/10000. The challenge
        // counter 0/20 later reads 1/20 as QuestsDone.
        Assert.Equal("0/20", Game.Scene.quests.challengeCounter.text);
        Assert.Equal("0/10000", Game.Scene.quests.questCounter.text);

        Game.Do("wait 1");
        Assert.InRange(PanelX, -5, 5);
        // Without a second press the panel slides back on its own: it is shown after 1 second and
        // hidden again by 5 seconds.
        Game.Do("wait 4");
        Assert.Equal(hidden, PanelX);

        Game.Do("quest");
        Game.Do("wait 1");
        // A second press after 1 second closes the panel within 1.5 seconds.
        Game.Do("quest");
        Game.Do("wait 1.5");
        Assert.Equal(hidden, PanelX);
    }

    [Fact]
    public void ReachingTheMoneyTargetPaysAndAdvancesTheQuest()
    {
        // 9900 is 100 short of the 10000 target, so this round's earnings complete quest 1.
        Game.Launch(() => { Game.TutorialDone(); PlayerPrefs.SetInt("Money", 9900); });
        Game.Do("tap");
        Game.TapPerfect();
        Game.TapPerfect();
        Game.TapMiss();
        var earned = PlayerPrefs.GetInt("Money");

        // The score is credited a few seconds after game over. The done banner follows, and one
        // second later quest 2 begins, paying 20000 and resetting CurrentScore.
        Game.Do("wait 3");
        Assert.Equal(earned, PlayerPrefs.GetInt("CurrentScore"));
        var said = Game.Do("wait 2.2");
        Assert.Contains("QuestDone: [quest done]", said);
        said = Game.Do("wait 1");

        Assert.Equal(2, PlayerPrefs.GetInt("CurrentQuest"));
        Assert.Equal(earned + 20000, PlayerPrefs.GetInt("Money"));
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentScore"));
        Assert.Contains("QuestMoney: 20000", said);
        said = Game.Do("quest");
        Assert.Contains("QuestsDone: 1/20", said);
        Assert.Contains("Quest: Reach the suburbs 3 times", said);
    }

    [Fact]
    public void EachQuestKindCountsItsOwnResult()
    {
        Game.Launch(() => Game.TutorialDone());
        // Sets the quest and feeds setScore the same eight values, so the returned score shows
        // what each quest counts. Quest 1 takes the first argument (101), quest 3 the third (102)
        // and quest 4 the fourth (4). Quest 2 adds up: 1, then 2.
        int Count(int quest)
        {
            PlayerPrefs.SetInt("CurrentQuest", quest);
            Game.Scene.quests.setScore(101, 1, 102, 4, 2, 3, 5, 6);
            return PlayerPrefs.GetInt("CurrentScore");
        }

        Assert.Equal(101, Count(1));
        Assert.Equal(102, Count(3));
        Assert.Equal(4, Count(4));
        Assert.Equal(1, Count(2));
        Assert.Equal(2, Count(2));
        Assert.Equal(2, Count(6));
        Assert.Equal(3, Count(10));
        Assert.Equal(5, Count(14));
        Assert.Equal(6, Count(18));
        Assert.Equal(101, Count(17));

        // This count of quest 2 is enough to finish it, so after the wait CurrentQuest advances to
        // 3.
        Count(2);
        Game.Do("wait 3.1");
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentQuest"));
    }

    [Fact]
    public void RewardsPayMoneyEnergySliderOrASecretSkin()
    {
        Game.Launch(() => Game.TutorialDone());
        void Reward(int quest)
        {
            // Sets the quest, collects its reward, then waits a second for the reward to apply.
            PlayerPrefs.SetInt("CurrentQuest", quest);
            Game.Scene.quests.getReward();
            Game.Do("wait 1");
        }

        Reward(2);
        // Quest 2 pays 40000, quest 3 an energy level, and quest 4 a gum level with the decreaser
        // scaled by 0.98.
        Assert.Equal(40000, PlayerPrefs.GetInt("Money"));
        Reward(3);
        Assert.Equal(1, PlayerPrefs.GetInt("PowerLevel"));
        Reward(4);
        Assert.Equal(1, PlayerPrefs.GetInt("GumLevel"));
        Assert.Equal(2.9f * 0.98f, PlayerPrefs.GetFloat("WidthDecreaser"), 4);
        Reward(20);
        // Quest 20 unlocks skin 8, selects it and moves on to quest 21.
        Assert.Equal(1, PlayerPrefs.GetInt("Skin8"));
        Assert.Equal(8, Game.Scene.player.i);
        Assert.Equal(21, PlayerPrefs.GetInt("CurrentQuest"));
    }

    [Fact]
    public void AfterEveryFourthQuestTheNextMoneyTargetRisesAboveTheMoneyHeld()
    {
        // With 612345 held, quest 4's reward sets the target for quest 5.
        Game.Launch(() => { Game.TutorialDone(); PlayerPrefs.SetInt("Money", 612345); PlayerPrefs.SetInt("CurrentQuest", 4); });
        Game.Scene.quests.getReward();
        // 1.5 times the money, rounded down to hundreds.
        Assert.Equal(918500, PlayerPrefs.GetInt("Target5"));

        PlayerPrefs.SetInt("CurrentQuest", 8);
        Game.Scene.quests.getReward();
        // For the same money, quest 8's reward sets Target9 to 5000000, not 1.5 times the money
        // held.
        Assert.Equal(5000000, PlayerPrefs.GetInt("Target9"));
    }
}
