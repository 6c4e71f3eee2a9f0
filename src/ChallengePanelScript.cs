/*
 * Shows and advances the quest chain stored in PlayerPrefs. After a run, setScore picks the stat
 * the current quest tracks and stores the progress under CurrentScore, or under an accumulating
 * key. When the target is met, it schedules the reward animation after 2 seconds and getReward
 * after 3. getReward clears CurrentScore, hides the animation, logs an analytics design event and
 * pays out through MainMenuController. updateDescription re-reads CurrentQuest, CurrentScore and
 * the matching Target key to redraw the counter, the fill bar and the localized text, and
 * resetButton wipes all saved data and reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.SimpleLocalization;
using GameAnalyticsSDK;

public class ChallengePanelScript : MonoBehaviour
{

    /// <summary>
    /// The reward effect is hidden in Start. It is shown only between buttonAnimationEnable and
    /// getReward, about one second for each completed quest.
    /// </summary>
    public GameObject buttonAnimation;
    public MainMenuController menu;
    /// <summary>
    /// Fetched in Start and used only by buttonAnimationEnable, which runs later through Invoke.
    /// </summary>
    AudioSource audio;
    public AudioClip reward;

    public Text challengeCounter;
    public Text description;
    public Text questCounter;
    public Image filler;

    /// <summary>
    /// The localization table is loaded before the language is chosen, so the Localize calls in
    /// Start already have data. Russian and Ukrainian system languages both use the Russian
    /// strings, and every other language uses English.
    /// </summary>
    private void Awake()
    {

        LocalizationManager.Read("Localization");

        switch (Application.systemLanguage)
        {
            case SystemLanguage.Russian:
                LocalizationManager.Language = "Russian";
                break;
            case SystemLanguage.Ukrainian:
                LocalizationManager.Language = "Russian";
                break;
            default:
                LocalizationManager.Language = "English";
                break;
        }

    }

    void Start()
    {
        audio = GetComponent<AudioSource>();

        // Draws the stored quest state as soon as the panel starts, so saved progress is visible
        // before any new run.
        updateDescription();

        buttonAnimation.SetActive(false);
    }

    void Update()
    {

    }

    public void updateDescription() // Отображение текущего квеста.
    {

        // Shows completed quests out of the total: CurrentQuest 1 with QuestCount 20 gives 0/20,
        // because the current quest is not yet done.
        challengeCounter.text = (PlayerPrefs.GetInt("CurrentQuest") - 1) + "/" + PlayerPrefs.GetInt("QuestCount");

        // The float cast avoids integer division: CurrentScore 2500 against Target1 10000 gives
        // 0.25 rather than 0.
        filler.fillAmount = (float)PlayerPrefs.GetInt("CurrentScore") / PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest"));

        // Each case joins the quest's Begin text, its target number and its End text. A quest
        // number outside 1 to 20 matches no case and leaves the previous text in place.
        switch (PlayerPrefs.GetInt("CurrentQuest"))
        {

            case 1:
                description.text = LocalizationManager.Localize("Quest1.Begin") + " " + PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")) + " " + LocalizationManager.Localize("Quest1.End");
                break;
            case 2:
                description.text = LocalizationManager.Localize("Quest2.Begin") + " " + PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")) + " " + LocalizationManager.Localize("Quest2.End");
                break;
            case 3:
                description.text = LocalizationManager.Localize("Quest3.Begin") + " " + PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")) + " " + LocalizationManager.Localize("Quest3.End");
                break;
            case 4:
                description.text = LocalizationManager.Localize("Quest4.Begin") + " " + PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")) + " " + LocalizationManager.Localize("Quest4.End");
                break;
            case 5:
                description.text = LocalizationManager.Localize("Quest5.Begin") + " " + PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")) + " " + LocalizationManager.Localize("Quest5.End");
                break;
            case 6:
                description.text = LocalizationManager.Localize("Quest6.Begin") + " " + PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")) + " " + LocalizationManager.Localize("Quest6.End");
                break;
            case 7:
                description.text = LocalizationManager.Localize("Quest7.Begin") + " " + PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")) + " " + LocalizationManager.Localize("Quest7.End");
                break;
            case 8:
                description.text = LocalizationManager.Localize("Quest8.Begin") + " " + PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")) + " " + LocalizationManager.Localize("Quest8.End");
                break;
            case 9:
                description.text = LocalizationManager.Localize("Quest9.Begin") + " " + PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")) + " " + LocalizationManager.Localize("Quest9.End");
                break;
            case 10:
                description.text = LocalizationManager.Localize("Quest10.Begin") + " " + PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")) + " " + LocalizationManager.Localize("Quest10.End");
                break;
            case 11:
                description.text = LocalizationManager.Localize("Quest11.Begin") + " " + PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")) + " " + LocalizationManager.Localize("Quest11.End");
                break;
            case 12:
                description.text = LocalizationManager.Localize("Quest12.Begin") + " " + PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")) + " " + LocalizationManager.Localize("Quest12.End");
                break;
            case 13:
                description.text = LocalizationManager.Localize("Quest13.Begin") + " " + PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")) + " " + LocalizationManager.Localize("Quest13.End");
                break;
            case 14:
                description.text = LocalizationManager.Localize("Quest14.Begin") + " " + PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")) + " " + LocalizationManager.Localize("Quest14.End");
                break;
            case 15:
                description.text = LocalizationManager.Localize("Quest15.Begin") + " " + PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")) + " " + LocalizationManager.Localize("Quest15.End");
                break;
            case 16:
                description.text = LocalizationManager.Localize("Quest16.Begin") + " " + PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")) + " " + LocalizationManager.Localize("Quest16.End");
                break;
            case 17:
                description.text = LocalizationManager.Localize("Quest17.Begin") + " " + PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")) + " " + LocalizationManager.Localize("Quest17.End");
                break;
            case 18:
                description.text = LocalizationManager.Localize("Quest18.Begin") + " " + PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")) + " " + LocalizationManager.Localize("Quest18.End");
                break;
            case 19:
                description.text = LocalizationManager.Localize("Quest19.Begin") + " " + PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")) + " " + LocalizationManager.Localize("Quest19.End");
                break;
            case 20:
                description.text = LocalizationManager.Localize("Quest20.Begin") + " " + PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")) + " " + LocalizationManager.Localize("Quest20.End");
                break;

        }

        // Shows raw progress, for example 2500/10000, read after setScore has stored CurrentScore.
        questCounter.text = PlayerPrefs.GetInt("CurrentScore") + "/" + PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest"));

    }

    /// <summary>
    /// Receives every stat from a finished run and uses only the one the current quest tracks. The
    /// remainder branches are tested first, so quests with remainder 2 reach the exact checks for
    /// 2, 6, 10, 14 and 18, which cover every such quest up to 20.
    /// </summary>
    public void setScore(int money, int prig, int gameScore, int perf, int ball, int moon, int jup, int uran)
    {

        // Quests 1, 5, 9, 13 and 17 track money from one run. CurrentScore is overwritten rather
        // than added to, so the target has to be reached within a single run.
        if(PlayerPrefs.GetInt("CurrentQuest") % 4 == 1) {

            PlayerPrefs.SetInt("CurrentScore", money);

            if(money >= PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")))
            {

                // The animation starts after 2 seconds, and getReward pays out one second later,
                // which also hides the animation again.
                Invoke("buttonAnimationEnable", 2f);
                Invoke("getReward", 3f);

            }

        } 
        
        else if(PlayerPrefs.GetInt("CurrentQuest") % 4 == 3) {

            // Quests 3, 7, 11, 15 and 19 track the run's game score, which is also replaced on
            // each run.
            PlayerPrefs.SetInt("CurrentScore", gameScore);
            
            if (gameScore >= PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")))
            {

                Invoke("buttonAnimationEnable", 2f);
                Invoke("getReward", 3f);

            }

        } 
        
        else if(PlayerPrefs.GetInt("CurrentQuest") % 4 == 0) {

            // Quests 4, 8, 12, 16 and 20 track the run's perf value in the same replacing way.
            PlayerPrefs.SetInt("CurrentScore", perf);

            if (perf >= PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")))
            {

                Invoke("buttonAnimationEnable", 2f);
                Invoke("getReward", 3f);

            }

		}

        else if(PlayerPrefs.GetInt("CurrentQuest") == 2) {

            // Quest 2 adds prig to a running total kept in its own key, so progress builds up over
            // several runs. A missing key reads as 0, so the first run starts from zero, and
            // CurrentScore mirrors the total for display.
            PlayerPrefs.SetInt("Prigorod", PlayerPrefs.GetInt("Prigorod") + prig);
			PlayerPrefs.SetInt("CurrentScore", PlayerPrefs.GetInt("Prigorod"));
            
            if (PlayerPrefs.GetInt("Prigorod") >= PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")))
            {

                Invoke("buttonAnimationEnable", 2f);
                Invoke("getReward", 3f);

            }

        } 
        
        else if(PlayerPrefs.GetInt("CurrentQuest") == 6) {

            // Quests 6, 10, 14 and 18 accumulate ball, moon, jup and uran in the same way, under
            // the Shar, Moon, Jup and Uran keys.
            PlayerPrefs.SetInt("Shar", PlayerPrefs.GetInt("Shar") + ball);
			PlayerPrefs.SetInt("CurrentScore", PlayerPrefs.GetInt("Shar"));
            
            if (PlayerPrefs.GetInt("Shar") >= PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")))
            {

                Invoke("buttonAnimationEnable", 2f);
                Invoke("getReward", 3f);

            }

        } 
        
        else if(PlayerPrefs.GetInt("CurrentQuest") == 10) {

            PlayerPrefs.SetInt("Moon", PlayerPrefs.GetInt("Moon") + moon);
			PlayerPrefs.SetInt("CurrentScore", PlayerPrefs.GetInt("Moon"));
            
            if (PlayerPrefs.GetInt("Moon") >= PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")))
            {

                Invoke("buttonAnimationEnable", 2f);
                Invoke("getReward", 3f);

            }

        } 
        
        else if(PlayerPrefs.GetInt("CurrentQuest") == 14) {

            PlayerPrefs.SetInt("Jup", PlayerPrefs.GetInt("Jup") + jup);
			PlayerPrefs.SetInt("CurrentScore", PlayerPrefs.GetInt("Jup"));
            
            if (PlayerPrefs.GetInt("Jup") >= PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")))
            {

                Invoke("buttonAnimationEnable", 2f);
                Invoke("getReward", 3f);

            }

        } 
        
        else if(PlayerPrefs.GetInt("CurrentQuest") == 18) {

            PlayerPrefs.SetInt("Uran", PlayerPrefs.GetInt("Uran") + uran);
			PlayerPrefs.SetInt("CurrentScore", PlayerPrefs.GetInt("Uran"));
            
            if (PlayerPrefs.GetInt("Uran") >= PlayerPrefs.GetInt("Target" + PlayerPrefs.GetInt("CurrentQuest")))
            {

                Invoke("buttonAnimationEnable", 2f);
                Invoke("getReward", 3f);

            }

		}

        // Redraws after the score is stored, so the bar and the counter show this run's progress
        // straight away, before any reward is paid.
        updateDescription();

    }

    /// <summary>
    /// setScore calls this by its string name through Invoke, so the name passed there must match
    /// this method's name.
    /// </summary>
    void buttonAnimationEnable()
    {

        buttonAnimation.SetActive(true);

        // The reward sound follows the Music setting and is skipped when no clip is assigned.
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            if (reward)
                audio.PlayOneShot(reward, 0.8f);
        }

        // The Animator is enabled only after the object has been made active.
        buttonAnimation.GetComponent<Animator>().enabled = true;

    }


    /// <summary>
    /// Reverses buttonAnimationEnable in the opposite order: it stops the Animator first, then
    /// hides the object.
    /// </summary>
    void buttonAnimationDisable()
    {

        buttonAnimation.GetComponent<Animator>().enabled = false;

        buttonAnimation.SetActive(false);

    }

    /// <summary>
    /// Runs through Invoke 3 seconds after a target is met. It reads the quest number first, then
    /// zeroes CurrentScore so the next quest's bar starts empty.
    /// </summary>
    public void getReward() // Выплата награды.
    {
        int i = PlayerPrefs.GetInt("CurrentQuest");

        PlayerPrefs.SetInt("CurrentScore", 0);

        buttonAnimationDisable();

        // Logs the completed quest number as the event's value.
        GameAnalytics.NewDesignEvent("Challenge:Quest", i);

        // Rewards cycle every five quests: two money payouts, then energy, a slider and a secret
        // character. The money grows tenfold each cycle, so quest 1 pays 20000 and quest 6 pays
        // 200000, and quests 5, 10, 15 and 20 unlock secret characters 1 to 4.
        switch (i)
        {

            case 1:
                menu.giveMoney(20000);
                break;

            case 2:
                menu.giveMoney(40000);
                break;

            case 3:
                menu.giveEnergy();
                break;

            case 4:
                menu.giveSlider();
                break;

            case 5:
                menu.openSecretCharacter(1);
                break;

            case 6:
                menu.giveMoney(200000);
                break;

            case 7:
                menu.giveMoney(400000);
                break;

            case 8:
                menu.giveEnergy();
                break;

            case 9:
                menu.giveSlider();
                break;

            case 10:
                menu.openSecretCharacter(2);
                break;

            case 11:
                menu.giveMoney(2000000);
                break;

            case 12:
                menu.giveMoney(4000000);
                break;

            case 13:
                menu.giveEnergy();
                break;

            case 14:
                menu.giveSlider();
                break;

            case 15:
                menu.openSecretCharacter(3);
                break;

            case 16:
                menu.giveMoney(20000000);
                break;

            case 17:
                menu.giveMoney(40000000);
                break;

            case 18:
                menu.giveEnergy();
                break;

            case 19:
                menu.giveSlider();
                break;

            case 20:
                menu.openSecretCharacter(4);
                break;
        }

        if(i % 4 == 0) { // Установка новой цели при выполнении каждой четвертой задачи. 

            // The next quest has remainder 1, so it is a money quest. If the player already holds
            // more money than its target, the target becomes 1.5 times the current Money rounded
            // down to a multiple of 100. For example, Money 123457 gives 185185.5, which is
            // truncated to 1851 after dividing by 100, giving 185100.
            if(PlayerPrefs.GetInt("Target" + (i + 1)) < PlayerPrefs.GetInt("Money"))
            {

                PlayerPrefs.SetInt("Target" + (i + 1), (int)((PlayerPrefs.GetInt("Money") * 1.5f)/100)*100);

            }

        }

		
    }

    public void resetButton() // Сброс данных.
    {

        // This deletes every saved key, including FirstLaunch, so CameraController.Awake seeds
        // fresh defaults the next time it runs. Reloading the active scene then restarts every
        // script from that state.
        PlayerPrefs.DeleteAll();

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

    }

}
