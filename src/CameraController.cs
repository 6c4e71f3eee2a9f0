/*
 * Initializes GameAnalytics on every Awake, and on the first run only seeds every PlayerPrefs key
 * the other scripts read: energy, upgrade levels, money, sound settings, daily rewards, skins, the
 * twenty quest targets and the tutorial flags. The FirstLaunch key guards the seeding block, so
 * later launches keep saved progress until that key is deleted.
 */
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class CameraController : MonoBehaviour
{
    void Awake()
    {
        GameAnalytics.Initialize();
		
        // ChallengePanelScript.resetButton calls PlayerPrefs.DeleteAll, which also removes
        // FirstLaunch, so the next Awake seeds all these defaults again.
        if (!PlayerPrefs.HasKey("FirstLaunch"))
        {

            PlayerPrefs.SetInt("FirstLaunch", 1);
            PlayerPrefs.SetInt("Energy", 5);

            PlayerPrefs.SetInt("PowerLevel", 0);
            PlayerPrefs.SetInt("GumLevel", 0);
            PlayerPrefs.SetFloat("WidthDecreaser", 2.9f);

            PlayerPrefs.SetInt("Money", 0);
            PlayerPrefs.SetInt("Music", 1);
            PlayerPrefs.SetInt("Vibrate", 1);

            for (int i = 0; i < 7; i++)
                PlayerPrefs.SetInt("DailyReward" + i, 1);

            // This must follow the loop: all seven entries are first set to 1, then entry 0 alone
            // is overwritten with 0.
            PlayerPrefs.SetInt("DailyReward0", 0);

            PlayerPrefs.SetInt("SkinCount", 9);

            PlayerPrefs.SetInt("CurrentSkin", 0);

            // Skin0 is the only skin unlocked at start; Skin1 to Skin4 are for sale (0) and the
            // secret Skin5 to Skin8 are locked behind quests (-1), matching SkinCount 9.
            PlayerPrefs.SetInt("Skin0", 1);

            for (int i = 1; i < 5; i++)
                PlayerPrefs.SetInt("Skin" + i, 0);
            for (int i = 5; i < 9; i++)
                PlayerPrefs.SetInt("Skin" + i, -1);

            // Targets 1 to 20 match QuestCount. setScore picks the stat by quest number: quests 1,
            // 5, 9, 13 and 17 compare money (Target1 10000), quests 3, 7, 11, 15 and 19 compare
            // the game score, quests 4, 8, 12, 16 and 20 compare perf, and quests 2, 6, 10, 14 and
            // 18 compare running totals (Target2 3).
            PlayerPrefs.SetInt("QuestCount", 20);
            PlayerPrefs.SetInt("CurrentQuest", 1);

            PlayerPrefs.SetInt("Target1", 10000);
            PlayerPrefs.SetInt("Target2", 3);
            PlayerPrefs.SetInt("Target3", 50000);
            PlayerPrefs.SetInt("Target4", 5);
            PlayerPrefs.SetInt("Target5", 500000);
            PlayerPrefs.SetInt("Target6", 4);
            PlayerPrefs.SetInt("Target7", 500000);
            PlayerPrefs.SetInt("Target8", 8);
            PlayerPrefs.SetInt("Target9", 5000000);
            PlayerPrefs.SetInt("Target10", 5);
            PlayerPrefs.SetInt("Target11", 5000000);
            PlayerPrefs.SetInt("Target12", 11);
            PlayerPrefs.SetInt("Target13", 50000000);
            PlayerPrefs.SetInt("Target14", 6);
            PlayerPrefs.SetInt("Target15", 15000000);
            PlayerPrefs.SetInt("Target16", 14);
            PlayerPrefs.SetInt("Target17", 500000000);
            PlayerPrefs.SetInt("Target18", 7);
            PlayerPrefs.SetInt("Target19", 25000000);
            PlayerPrefs.SetInt("Target20", 20);

            // The tutorial flags start at 0, and EducationScript deactivates itself once Ed_Q is
            // 1.
            PlayerPrefs.SetInt("Ed_Tap", 0);
            PlayerPrefs.SetInt("Ed_Q", 0);
            PlayerPrefs.SetInt("Ed_Energy", 0);
            PlayerPrefs.SetInt("Ed_Gum", 0);
            PlayerPrefs.SetInt("Ed_Bar", 0);
            PlayerPrefs.SetInt("GameOver", 0);

        }

    }
}
