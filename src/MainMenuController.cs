/*
 * Drives the game's main menu: it slides the menu panels on and off screen, counts the money
 * display toward the saved balance, sells energy and gum upgrades and skins, runs the step-by-step
 * tutorial, and loops a decorative car across the scene. Nearly all persistent state lives in
 * PlayerPrefs keys such as Money, PowerLevel, GumLevel, the Skin index flags and the Ed_ tutorial
 * flags; the methods read and write those keys and then refresh the UI from them. Per-frame motion
 * is driven from Update by boolean flags that public methods and Invoke callbacks switch on, and
 * each flag clears itself when its target is reached. Money changes are saved at once, while the
 * on-screen number catches up over several frames, so the saved balance and the shown balance can
 * differ for a moment.
 */
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;
 
public class MainMenuController : MonoBehaviour {
    public GameObject moneySign;
    public GameObject moneyText;
    /// <summary>
    /// Floating text that shows the amount just earned; it flies from the screen centre toward the
    /// money line and fades as it goes.
    /// </summary>
    public GameObject animationGetMoney; //Animation of the making money
    /// <summary>
    /// Floating text for quest rewards; it starts beside the challenge panel and travels like
    /// animationGetMoney.
    /// </summary>
    public GameObject questAnimationMoney; //Animation money at the quest panel

    /// <summary>
    /// Prefab cloned on each energy upgrade; the clone flies from the upgrade button into the
    /// energy panel and is then destroyed.
    /// </summary>
    public GameObject energyGumPiece; //Animation of the energyStorage growing
    /// <summary>
    /// Prefab cloned on each gum upgrade; the clone flies toward the slider level text and is then
    /// destroyed.
    /// </summary>
    public GameObject sliderGumPiece; //Animation of the gumSlider growing

    public GameObject energyGumPanel;
    public GameObject energyStar;

    public GameObject gumStar;

    public GameObject energyLevelNumberText;
    public GameObject gumLevelNumberText;

    public GameObject skinPrice;
    public GameObject skinPriceStar;

    public GameObject slideLevelText;

    public GameObject upgradePanel;
    public GameObject sliderPanel;
    public GameObject skinPanel;

    /// <summary>
    /// UI bar whose horizontal scale moneyLineChecker sets from the digit count of the balance; it
    /// is also the target the floating money texts fly toward.
    /// </summary>
    public GameObject moneyLine;


    /// <summary>
    /// While true, Update slides every menu panel toward its resting position; it clears itself
    /// once the upgrade panel is within 4 units of its target.
    /// </summary>
    private bool panelUp = false;
    /// <summary>
    /// While true, Update slides the panels off screen; this flag and panelUp are meant to run one
    /// at a time, because each one, when it finishes, sets targetUpgradePanelPos for the other.
    /// </summary>
    private bool panelDown = false;

    /// <summary>
    /// World-space target of the upgrade panel; it moves 2000 units down or up each time a slide
    /// finishes, so it always holds the next destination rather than a fixed spot.
    /// </summary>
    private Vector3 targetUpgradePanelPos;
    /// <summary>
    /// On-screen local positions of the menu elements, recorded in Start before they are pushed off
    /// screen and used as the slide-in targets.
    /// </summary>
    private Vector3 moneySignPos;
    private Vector3 moneyTextPos;
    private Vector3 energyGumPanelPos;
    private Vector3 sliderPanelPos;
    private Vector3 skinPanelPos;

    public GameObject skinBackground;
    public GameObject car;

    public GameObject challengePanel;
    public GameObject mouth;
    public GameObject cheek;

    /// <summary>
    /// Show and hide phases of the challenge panel; showChallengePanelClick and the timer in Update
    /// move between them, and panelDown clears both.
    /// </summary>
    private bool showChallengePanel = false;
    private bool hideChallengePanel = false;

    /// <summary>
    /// Off-screen and on-screen local positions of the challenge panel; the shown position keeps
    /// the hidden y and z but centres x at 0.
    /// </summary>
    private Vector3 hideChallengePos;
    private Vector3 showChallengePos;

    public GameObject educationCanvas;

    //Moving money transition variables
    private bool goMoneyToTheTop = false; //animation money
    /// <summary>
    /// While true, Update steps moneyFrom toward moneyTo and writes it into moneyText each frame.
    /// </summary>
    private bool startCountingMoney = false; //Showing money at the left top corner

    private bool goQuestMoneyToTheTop = false; // animation quest money

    /// <summary>
    /// moneyFrom is the value currently shown and moneyTo the saved balance it counts toward;
    /// moneyDifference keeps the last earned amount for the floating text.
    /// </summary>
    private int moneyFrom;
    private int moneyTo;
    private int moneyDifference;

    /// <summary>
    /// Levels one above the saved PowerLevel and GumLevel; they pick the next price from the price
    /// tables and are shown as the level numbers.
    /// </summary>
    private int nextEnergyLevel;
    private int nextGumLevel;

    private GameObject[] energyGums;

    /// <summary>
    /// Live clones of the upgrade animations; a non-null value means an animation is still running,
    /// and both purchases and quest rewards wait for it to clear.
    /// </summary>
    private GameObject gumAnimationObject;
    private GameObject sliderAnimationObject;

    public GameObject upgradeEnergyButton;
    public GameObject upgradeGumButton;
    public GameObject upgradeEnergyText;
    public GameObject upgradeGumText;

    public GameObject musicButton;
    public GameObject vibrateButton;

    public GameObject sliderController;

    public Sprite musicOn;
    public Sprite musicOff;
    public Sprite vibrateOn;
    public Sprite vibrateOff;

    public PlayerScript ps;
    public GameObject rightSkinButton;
    public GameObject leftSkinButton;
    public GameObject musicObject;

    private AudioSource audio;

    public AudioClip gettingMoneySound;
    public AudioClip buySound;
    public AudioClip clickSound;
    public AudioClip tapSound;

    public Image[] city;
    public Image[] branch;
    public Sprite[] cityBlur;
    public Sprite[] cityNormal;
    public Sprite[] branchNormal;
    public Sprite[] branchBlur;

    public Sprite star;
    public Sprite trophey;

    /// <summary>
    /// Seconds the challenge panel stays shown before it hides by itself; it is reset to 4 each
    /// time it runs out or the panel is closed early.
    /// </summary>
    float challengePanelTimer = 4;

    /// <summary>
    /// Loads the localisation table and picks the language before any Start runs, because Start
    /// here already calls Localize.
    /// </summary>
    void Awake()
    {
        //Add localisation
        Assets.SimpleLocalization.LocalizationManager.Read("Localization");

        // Russian and Ukrainian system languages both use the Russian table; every other language
        // falls back to English.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Russian:
                Assets.SimpleLocalization.LocalizationManager.Language = "Russian";
                break;
            case SystemLanguage.Ukrainian:
                Assets.SimpleLocalization.LocalizationManager.Language = "Russian";
                break;
            default:
                Assets.SimpleLocalization.LocalizationManager.Language = "English";
                break;
        }
    }

	// Use this for initialization
	void Start () {
        upgradeGumText.GetComponent<Text>().text = Assets.SimpleLocalization.LocalizationManager.Localize("LevelUp");
        upgradeEnergyText.GetComponent<Text>().text = Assets.SimpleLocalization.LocalizationManager.Localize("LevelUp");

        audio = GetComponent<AudioSource>();

        // The upgrade panel is the only panel tracked in world space; the others use local
        // positions, so their offsets are applied in different coordinate spaces.
        targetUpgradePanelPos = upgradePanel.transform.position;
        upgradePanel.transform.position = new Vector3(upgradePanel.transform.position.x, upgradePanel.transform.position.y - 2000, upgradePanel.transform.position.z);

        moneySignPos = moneySign.transform.localPosition;
        moneyTextPos = moneyText.transform.localPosition;
        energyGumPanelPos = energyGumPanel.transform.localPosition;
        sliderPanelPos = sliderPanel.transform.localPosition;
        skinPanelPos = skinPanel.transform.localPosition;

        hideChallengePos = challengePanel.transform.localPosition;
        showChallengePos = new Vector3(0, challengePanel.transform.localPosition.y, challengePanel.transform.localPosition.z);

        // Each element is offset 2000 units from its recorded position, in the direction it later
        // slides in from: money items and the challenge panel from the right, the slider from the
        // left, the energy panel from above and the skin panel from below.
        challengePanel.transform.localPosition = hideChallengePos + new Vector3(2000, 0, 0);

        moneySign.transform.localPosition = moneySignPos + new Vector3(2000, 0, 0);
        moneyText.transform.localPosition = moneyTextPos + new Vector3(2000, 0, 0);
        sliderPanel.transform.localPosition = sliderPanelPos + new Vector3(-2000, 0, 0);
        energyGumPanel.transform.localPosition = energyGumPanelPos + new Vector3(0, 2000, 0);
        skinPanel.transform.localPosition = skinPanelPos + new Vector3(0, -2000, 0);

        panelUp = true;

        moneyText.GetComponent<Text>().text = PlayerPrefs.GetInt("Money").ToString();
        animationGetMoney.GetComponent<Text>().text = "";
        questAnimationMoney.GetComponent<Text>().text = "";

        //Now set all texts
        nextEnergyLevel = PlayerPrefs.GetInt("PowerLevel") + 1;
        nextGumLevel = PlayerPrefs.GetInt("GumLevel") + 1;

        upgradeEnergyButton.GetComponentInChildren<Text>().text = ((int)upgradeEnergyPrice(nextEnergyLevel)).ToString();
        // The star next to the price moves right as the price gains digits; starPosition turns the
        // character count into an x offset.
        energyStar.transform.localPosition = new Vector3(starPosition(upgradeEnergyButton.GetComponentInChildren<Text>().text), -71.2f, 0);
        energyLevelNumberText.GetComponent<Text>().text = (nextEnergyLevel).ToString();

        upgradeGumButton.GetComponentInChildren<Text>().text = ((int)upgradeGumPrice(nextGumLevel)).ToString();
        gumStar.transform.localPosition = new Vector3(starPosition(upgradeGumButton.GetComponentInChildren<Text>().text), -71.2f, 0);
        gumLevelNumberText.GetComponent<Text>().text = (nextGumLevel).ToString();
        slideLevelText.GetComponentInChildren<Text>().text = (nextGumLevel).ToString();

        //Check if it's no money for buttons - turn them off.
        checkMoneyForButtons();

        //Buttons music & vibrate animation
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            musicButton.GetComponent<Image>().sprite = musicOn;
        }
        else
        {
            musicButton.GetComponent<Image>().sprite = musicOff;
        }

        if (PlayerPrefs.GetInt("Vibrate") == 1)
        {
            vibrateButton.GetComponent<Image>().sprite = vibrateOn;
        }
        else
        {
            vibrateButton.GetComponent<Image>().sprite = vibrateOff;
        }

        //Menu Scroll animation
        if (ps.i == ps.n - 1)
        {
            rightSkinButton.SetActive(false);
        }

        if (ps.i == 1)
            leftSkinButton.SetActive(true);

        if (ps.i == 0)
            leftSkinButton.SetActive(false);

        if (ps.i == ps.n - 2)
            rightSkinButton.SetActive(true);

        //Show correct skin
        updateShopView();

        moneyLineChecker();

        movingCar();

        //Activate education tutorial
        if (PlayerPrefs.GetInt("Ed_Tap") == 0)
        {
            upgradeEnergyButton.SetActive(false);
            upgradeGumButton.SetActive(false);
            challengePanel.SetActive(false);
            leftSkinButton.SetActive(false);
            rightSkinButton.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Ed_Tap") == 1 && PlayerPrefs.GetInt("Ed_Energy") == 0)
        {
            educationCanvas.GetComponent<EducationScript>().showHowToEnergy();
            upgradeGumButton.SetActive(false);
            challengePanel.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Ed_Tap") == 1 && PlayerPrefs.GetInt("Ed_Energy") == 1 && PlayerPrefs.GetInt("Ed_Gum") == 0)
        {
            educationCanvas.GetComponent<EducationScript>().showHowToGum();
            challengePanel.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Ed_Tap") == 1 && PlayerPrefs.GetInt("Ed_Energy") == 1 && PlayerPrefs.GetInt("Ed_Gum") == 1 && PlayerPrefs.GetInt("Ed_Q") == 0)
        {
            educationCanvas.GetComponent<EducationScript>().showHowToQuest();
        }

        //Let the music know that the game is not over
        PlayerPrefs.SetInt("GameOver", 0);

        //City blur
        for (int i = 0; i < city.Length; i++)
        {
            city[i].sprite = cityBlur[i];
        }

        for (int i = 0; i < branch.Length; i++)
        {
            branch[i].sprite = branchBlur[i];
        }
    }
	
	// Update is called once per frame
	void Update () {
        //Different transformations lerp
        if (panelUp)
        {
            upgradePanel.transform.position = Vector3.Lerp(upgradePanel.transform.position, targetUpgradePanelPos, 0.15f);
            moneySign.transform.localPosition = Vector3.Lerp(moneySign.transform.localPosition, moneySignPos, 0.15f);
            moneyText.transform.localPosition = Vector3.Lerp(moneyText.transform.localPosition, moneyTextPos, 0.15f);
            energyGumPanel.transform.localPosition = Vector3.Lerp(energyGumPanel.transform.localPosition, energyGumPanelPos, 0.15f);
            sliderPanel.transform.localPosition = Vector3.Lerp(sliderPanel.transform.localPosition, sliderPanelPos, 0.15f);
            skinPanel.transform.localPosition = Vector3.Lerp(skinPanel.transform.localPosition, skinPanelPos, 0.15f);
            challengePanel.transform.localPosition = Vector3.Lerp(challengePanel.transform.localPosition, hideChallengePos, 0.15f);

            // Within 4 units counts as arrived; the target is then moved 2000 units down so that
            // the next panelDown has a destination.
            if (Vector3.Distance(upgradePanel.transform.position, targetUpgradePanelPos) < 4f)
            {
                panelUp = false;
                targetUpgradePanelPos = new Vector3(upgradePanel.transform.position.x, upgradePanel.transform.position.y - 2000, upgradePanel.transform.position.z);
            }

            // The shop view is refreshed each frame while the panels slide in, so the skin price
            // and arrows match the current skin index.
            updateShopView();
        }

        if (panelDown)
        {
            // Sliding the menu away cancels any challenge panel show or hide that is under way.
            showChallengePanel = false;
            hideChallengePanel = false;
            

            // The upgrade panel moves at 0.05 per frame, slower than the 0.15 used for the other
            // elements. The energy and slider panels are not moved in this branch.
            upgradePanel.transform.position = Vector3.Lerp(upgradePanel.transform.position, targetUpgradePanelPos, 0.05f);
            moneySign.transform.localPosition = Vector3.Lerp(moneySign.transform.localPosition, moneySignPos + new Vector3(2000, 0, 0), 0.15f);
            moneyText.transform.localPosition = Vector3.Lerp(moneyText.transform.localPosition, moneyTextPos + new Vector3(2000, 0, 0), 0.15f);
            skinPanel.transform.localPosition = Vector3.Lerp(skinPanel.transform.localPosition, skinPanelPos + new Vector3(0, -2000, 0), 0.15f);
            challengePanel.transform.localPosition = Vector3.Lerp(challengePanel.transform.localPosition, hideChallengePos + new Vector3(2000, 0, 0), 0.15f);

            if (Vector3.Distance(upgradePanel.transform.position, targetUpgradePanelPos) < 4f)
            {
                // After arriving, the target is moved 2000 units up, ready for the next panelUp.
                panelDown = false;
                targetUpgradePanelPos = new Vector3(upgradePanel.transform.position.x, upgradePanel.transform.position.y + 2000, upgradePanel.transform.position.z);
            }
        }

        if (showChallengePanel)
        {
            challengePanel.transform.localPosition = Vector3.Lerp(challengePanel.transform.localPosition, showChallengePos, 0.1f);

            // The countdown starts with the show phase, so the panel spends 4 seconds both easing
            // in and staying on screen.
            challengePanelTimer -= Time.deltaTime;

            if (challengePanelTimer <= 0)
            {
                showChallengePanel = false;
                hideChallengePanel = true;
                challengePanelTimer = 4;
            }
        }

        if (hideChallengePanel)
        {
            challengePanel.transform.localPosition = Vector3.Lerp(challengePanel.transform.localPosition, hideChallengePos, 0.1f);
            // Within 5 units the panel is snapped exactly to its hidden position, so the lerp does
            // not approach it forever.
            if (Vector3.Distance(challengePanel.transform.localPosition, hideChallengePos) < 5)
            {
                challengePanel.transform.localPosition = hideChallengePos;
                hideChallengePanel = false;
            }
        }

        if (goMoneyToTheTop)
        {

            animationGetMoney.transform.position = Vector3.Lerp(animationGetMoney.transform.position, moneyLine.transform.position + new Vector3(-200, 0, 0), 0.12f);
            // Alpha falls by 0.01 each frame, so the text takes about 100 frames to fade out
            // completely unless it reaches the money line first.
            animationGetMoney.GetComponent<Text>().color = new Color(animationGetMoney.GetComponent<Text>().color.r, animationGetMoney.GetComponent<Text>().color.g, animationGetMoney.GetComponent<Text>().color.b, animationGetMoney.GetComponent<Text>().color.a - 0.01f);

            // The text stops 200 units to the left of the money line; within 10 units it is
            // cleared and the flag drops.
            if (Vector3.Distance(animationGetMoney.transform.position, moneyLine.transform.position + new Vector3(-200, 0, 0)) < 10)
                {
                    goMoneyToTheTop = false;
                    animationGetMoney.GetComponent<Text>().text = "";
                }
        }

        if (goQuestMoneyToTheTop)
        {
            questAnimationMoney.transform.position = Vector3.Lerp(questAnimationMoney.transform.position, moneyLine.transform.position + new Vector3(-200, 0, 0), 0.12f);
            questAnimationMoney.GetComponent<Text>().color = new Color(questAnimationMoney.GetComponent<Text>().color.r, questAnimationMoney.GetComponent<Text>().color.g, questAnimationMoney.GetComponent<Text>().color.b, questAnimationMoney.GetComponent<Text>().color.a - 0.01f);

            if (Vector3.Distance(questAnimationMoney.transform.position, moneyLine.transform.position + new Vector3(-200, 0, 0)) < 10)
            {
                goQuestMoneyToTheTop = false;
                questAnimationMoney.GetComponent<Text>().text = "";
            }
        }

        if (startCountingMoney)
        {

            if (moneyTo > moneyFrom)
            {
                // Each frame moves by one twelfth of the remaining gap plus 1, so large changes
                // ease out and small ones still finish. From 100 to 1000: 900 / 12 + 1 = 76, so
                // the display shows 176.
                moneyFrom += (moneyTo - moneyFrom) / 12 + 1;
            }
            else
            {
                // If moneyTo equals moneyFrom, this branch still subtracts 1; the check below then
                // finds a gap under 5 and snaps back to moneyTo.
                moneyFrom -= (moneyFrom - moneyTo) / 12 + 1;
            }
        
            // Once the gap is under 5 the display snaps to the exact balance and the button states
            // are checked again against the saved money.
            if (Mathf.Abs(moneyTo - moneyFrom) < 5)
            {
                moneyFrom = moneyTo;
                startCountingMoney = false;
                checkMoneyForButtons();
            }

            moneyText.GetComponent<Text>().text = moneyFrom.ToString();
        }
	}

    /// <summary>
    /// Ends the earned-money floater and jumps the display straight to moneyTo, skipping the
    /// counting.
    /// </summary>
    public void clearMoneyAnimations()
    {
        goMoneyToTheTop = false;
        animationGetMoney.GetComponent<Text>().text = "";
        moneyFrom = moneyTo;
        moneyText.GetComponent<Text>().text = moneyFrom.ToString();
    }

    /// <summary>
    /// Starts or stops the slide-off motion that Update performs.
    /// </summary>
    public void setPanelDown(bool h)
    {
        panelDown = h;
    }

    public void setPanelUp(bool h)
    {
        panelUp = h;
    }

    /// <summary>
    /// Adds an earning of s (truncated to int) to the saved balance and runs its display sequence:
    /// the number is saved at once, the floating text appears after 6 seconds, and counting starts
    /// 0.8 seconds after that. Amounts of 0 or less are ignored.
    /// </summary>
    public void refreshMoney(float s)
    {
        if (s > 0)
        {
            moneyText.GetComponent<Text>().text = PlayerPrefs.GetInt("Money").ToString();
            moneyFrom = PlayerPrefs.GetInt("Money");
            // The sum is computed as a long so that it cannot overflow int; any total at or above
            // 2,147,000,000 is stored as that cap, which sits just below int.MaxValue.
            if ((long)PlayerPrefs.GetInt("Money") + (int)s < 2147000000)
            {
                PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + (int)s);
            }
            else
            {
                PlayerPrefs.SetInt("Money", 2147000000);
            }

            moneyTo = PlayerPrefs.GetInt("Money");
            // Stored for delayBeforeAnimateEarningMoney, which shows it as the floating number;
            // when the cap applies it is smaller than s.
            moneyDifference = moneyTo - moneyFrom;

            Invoke("delayBeforeAnimateEarningMoney", 6);

            // Button states follow the saved balance immediately, even though the displayed number
            // only starts counting later.
            checkMoneyForButtons();

            //money line check
            moneyLineChecker();
        }
    }

    /// <summary>
    /// Invoked 6 seconds after refreshMoney: resets the earned-money text to full alpha at the
    /// centre, shows the difference and starts its flight, then schedules the counting.
    /// </summary>
    public void delayBeforeAnimateEarningMoney()
    {
        animationGetMoney.GetComponent<Text>().color = new Color(animationGetMoney.GetComponent<Text>().color.r, animationGetMoney.GetComponent<Text>().color.g, animationGetMoney.GetComponent<Text>().color.b, 1f);
        animationGetMoney.transform.localPosition = new Vector3(0, 0, 0);
        animationGetMoney.GetComponent<Text>().text = moneyDifference.ToString();
        goMoneyToTheTop = true;

        // When music is enabled, the menu music is started at this point of the earning sequence.
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            musicObject.GetComponent<MusicScript>().startPlayingMenu();
        }

        Invoke("delayBeforeStartRefreshMoney", 0.8f);
    }

    /// <summary>
    /// Starts counting the displayed money; this is called both after an earning and after a quest
    /// reward through giveMoney.
    /// </summary>
    public void delayBeforeStartRefreshMoney()
    {
        startCountingMoney = true;

        // Once the tap step is done, this moment is used to show the next unfinished tutorial
        // hint, as long as the slider controller is waiting for a tap to start, and to reveal the
        // control that hint points at.
        if (PlayerPrefs.GetInt("Ed_Tap") == 1)
        {
            //Activate education sertain level
            if (PlayerPrefs.GetInt("Ed_Energy") == 0)
            {
                if (sliderController.GetComponent<SliderController>().needTapToStart == true)
                {
                    upgradeEnergyButton.SetActive(true);
                    educationCanvas.GetComponent<EducationScript>().showHowToEnergy();
                }
            }
            else if (PlayerPrefs.GetInt("Ed_Gum") == 0)
            {
                if (sliderController.GetComponent<SliderController>().needTapToStart == true)
                {
                    upgradeGumButton.SetActive(true);
                    educationCanvas.GetComponent<EducationScript>().showHowToGum();
                }
            }
            else if (PlayerPrefs.GetInt("Ed_Q") == 0)
            {
                if(sliderController.GetComponent<SliderController>().needTapToStart == true)
                {
                    challengePanel.SetActive(true);
                    educationCanvas.GetComponent<EducationScript>().showHowToQuest();
                }
            }
        }

        if (PlayerPrefs.GetInt("Music") == 1)
        {
            audio.PlayOneShot(gettingMoneySound, 0.8f);
        }
        checkMoneyForButtons();
    }

    /// <summary>
    /// Buys the next energy level when the saved money covers its price and no energy animation is
    /// running; the gumAnimationObject check also blocks a purchase while a giveEnergy animation is
    /// running.
    /// </summary>
    public void upgradeEnergy()
    {
        if (PlayerPrefs.GetInt("Money") >= (int)upgradeEnergyPrice(nextEnergyLevel) && gumAnimationObject == null)
        {
            //Activate education
            if (PlayerPrefs.GetInt("Ed_Energy") == 0)
            {
                PlayerPrefs.SetInt("Ed_Energy", 1);
                educationCanvas.GetComponent<EducationScript>().hideHowToEnergy();
                if (PlayerPrefs.GetInt("Ed_Gum") == 0)
                {
                    upgradeGumButton.SetActive(true);
                    educationCanvas.GetComponent<EducationScript>().showHowToGum();
                }
            }

            //change energyStorage inside the Game Score
            PlayerPrefs.SetInt("PowerLevel", PlayerPrefs.GetInt("PowerLevel") + 1);

            // The pre-purchase balance becomes the counting start point, so the display counts
            // down to the new balance.
            moneyFrom = PlayerPrefs.GetInt("Money");

            // The price is taken with the old nextEnergyLevel; the level is advanced only below,
            // after the charge.
            PlayerPrefs.SetInt("Money", (PlayerPrefs.GetInt("Money") - (int)upgradeEnergyPrice(nextEnergyLevel)));

            moneyLineChecker();

            if (PlayerPrefs.GetInt("Music") == 1)
            {
                audio.PlayOneShot(buySound, 0.8f);
            }

            // From here on, the button shows the price of the level after the one just bought.
            nextEnergyLevel += 1;
            upgradeEnergyButton.GetComponentInChildren<Text>().text = ((int)upgradeEnergyPrice(nextEnergyLevel)).ToString();
            energyStar.transform.localPosition = new Vector3(starPosition(upgradeEnergyButton.GetComponentInChildren<Text>().text), -71.2f, 0);
            energyLevelNumberText.GetComponent<Text>().text = (nextEnergyLevel).ToString();

            if (PlayerPrefs.GetInt("Money") < (int)upgradeEnergyPrice(nextEnergyLevel))
            {
                upgradeEnergyButton.GetComponent<Button>().interactable = false;
            }

            moneyText.GetComponent<Text>().text = PlayerPrefs.GetInt("Money").ToString();
            moneyTo = PlayerPrefs.GetInt("Money");
            startCountingMoney = true;

            // The button stays disabled while the animation runs, whatever the balance;
            // destroyGumAnimationAndFillPanel re-checks it when the animation ends.
            upgradeEnergyButton.GetComponent<Button>().interactable = false;

            // The flying piece starts 100 units to the right of the button, at the upgrade panel's
            // height, and travels to the energy panel over 1.2 seconds while shrinking to 0.8
            // scale and fading over 1.3 seconds.
            gumAnimationObject = Instantiate(energyGumPiece, transform);
            gumAnimationObject.transform.localPosition = new Vector3(upgradeEnergyButton.transform.localPosition.x + 100, upgradePanel.transform.localPosition.y, 0);
            
            StartCoroutine(LerpFunctions.lerpByTime(gumAnimationObject.transform, energyGumPanel.transform.localPosition, 1.2f, 5));
            StartCoroutine(LerpFunctions.scaleByTime(gumAnimationObject.transform, new Vector3(0.8f, 0.8f, 0.8f), 1.2f, 0.01f));
            StartCoroutine(LerpFunctions.alphaToZero(gumAnimationObject.GetComponent<Image>(), 1.3f));

            //GA send data
            GameAnalytics.NewDesignEvent("Upgrade:Energy", nextEnergyLevel); 

            // 1.34 seconds is just past the 1.3 second fade, so the piece is destroyed after it
            // has become invisible.
            Invoke("destroyGumAnimationAndFillPanel", 1.34f);
        }
    }

    /// <summary>
    /// Runs when an energy animation ends: tells the slider controller to reload its energy
    /// settings, removes the clone so that new upgrades are allowed, and re-enables the buttons the
    /// balance now allows.
    /// </summary>
    void destroyGumAnimationAndFillPanel()
    {
        sliderController.GetComponent<SliderController>().refreshEnergySettings();
        Destroy(gumAnimationObject);
        checkMoneyForButtons();
    }

    /// <summary>
    /// Buys the next gum level under the same rules as upgradeEnergy, guarded by
    /// sliderAnimationObject, and also shrinks the saved WidthDecreaser value.
    /// </summary>
    public void upgradeGum()
    {
        if (PlayerPrefs.GetInt("Money") >= (int)upgradeGumPrice(nextGumLevel) && sliderAnimationObject == null)
        {
            //Activate education
            if (PlayerPrefs.GetInt("Ed_Gum") == 0)
            {
                PlayerPrefs.SetInt("Ed_Gum", 1);
                educationCanvas.GetComponent<EducationScript>().hideHowToGum();
                if (PlayerPrefs.GetInt("Ed_Q") == 0)
                {
                    challengePanel.SetActive(true);
                    educationCanvas.GetComponent<EducationScript>().showHowToQuest();
                }
            }

            moneyFrom = PlayerPrefs.GetInt("Money");

            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - (int)upgradeGumPrice(nextGumLevel));

            moneyLineChecker();

            moneyTo = PlayerPrefs.GetInt("Money");
            startCountingMoney = true;

            if (PlayerPrefs.GetInt("Music") == 1)
            {
                audio.PlayOneShot(buySound, 0.8f);
            }

            // Each purchase multiplies WidthDecreaser by 0.95; from 1.0, two purchases give
            // 0.9025.
            float w = PlayerPrefs.GetFloat("WidthDecreaser");
            w *= 0.95f;

            PlayerPrefs.SetFloat("WidthDecreaser", w);

            PlayerPrefs.SetInt("GumLevel", PlayerPrefs.GetInt("GumLevel") + 1);

            nextGumLevel += 1;
            upgradeGumButton.GetComponentInChildren<Text>().text = ((int)upgradeGumPrice(nextGumLevel)).ToString();
            gumStar.transform.localPosition = new Vector3(starPosition(upgradeGumButton.GetComponentInChildren<Text>().text), -71.2f, 0);
            gumLevelNumberText.GetComponent<Text>().text = (nextGumLevel).ToString();

            if (PlayerPrefs.GetInt("Money") < (int)upgradeGumPrice(nextGumLevel))
            {
                upgradeGumButton.GetComponent<Button>().interactable = false;
            }

            moneyText.GetComponent<Text>().text = PlayerPrefs.GetInt("Money").ToString();

            upgradeGumButton.GetComponent<Button>().interactable = false;

            sliderAnimationObject = Instantiate(sliderGumPiece, transform);
            sliderAnimationObject.transform.localPosition = new Vector3(upgradeGumButton.transform.localPosition.x, upgradePanel.transform.localPosition.y, 0);

            // The piece flies to a point 440 units left of and 400 units above the slider level
            // text, and the level text itself is only updated when the animation ends.
            StartCoroutine(LerpFunctions.lerpByTime(sliderAnimationObject.transform, slideLevelText.transform.localPosition + new Vector3(-440,400,0), 1.2f, 5));
            StartCoroutine(LerpFunctions.scaleByTime(sliderAnimationObject.transform, new Vector3(0.8f, 0.8f, 0.8f), 1.2f, 0.01f));
            StartCoroutine(LerpFunctions.alphaToZero(sliderAnimationObject.GetComponent<Image>(), 1.3f));

            //GA send data
            GameAnalytics.NewDesignEvent("Upgrade:Gum", nextGumLevel);

            Invoke("destroySliderAnimationAndFillPanel", 1.34f);
        }
    }

    /// <summary>
    /// Runs when a gum animation ends: updates the slider's level number, removes the clone and
    /// re-checks both buttons.
    /// </summary>
    void destroySliderAnimationAndFillPanel()
    {
        slideLevelText.GetComponentInChildren<Text>().text = (nextGumLevel).ToString();
        Destroy(sliderAnimationObject);
        checkMoneyForButtons();
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, which clears the balance, levels, skins and tutorial progress
    /// all at once.
    /// </summary>
    public void upgradeSomething()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Looks up the energy upgrade price for level x (1 to 40); any other level, including 0, gets
    /// 2,000,000,000. The result is returned as a float, and every caller casts it back to int.
    /// </summary>
    float upgradeEnergyPrice (int x) {
        int y = 2000000000;

        switch (x)
        {
            case 1:
                y = 800;
                break;
            case 2:
                y = 9000;
                break;
            case 3:
                y = 28000;
                break;
            case 4:
                y = 50000;
                break;
            case 5:
                y = 90000;
                break;
            case 6:
                y = 140000;
                break;
            case 7:
                y = 220000;
                break;
            case 8:
                y = 380000;
                break;
            case 9:
                y = 600000;
                break;
            case 10:
                y = 900000;
                break;
            case 11:
                y = 1350000;
                break;
            case 12:
                y = 1950000;
                break;
            case 13:
                y = 2600000;
                break;
            case 14:
                y = 3250000;
                break;
            case 15:
                y = 3900000;
                break;
            case 16:
                y = 4777777;
                break;
            case 17:
                y = 5600000;
                break;
            case 18:
                y = 7000000;
                break;
            case 19:
                y = 9000000;
                break;
            case 20:
                y = 12000000;
                break;
            case 21:
                y = 18000000;
                break;
            case 22:
                y = 25000000;
                break;
            case 23:
                y = 35000000;
                break;
            case 24:
                y = 50000000;
                break;
            case 25:
                y = 70000000;
                break;
            case 26:
                y = 95000000;
                break;
            case 27:
                y = 125000000;
                break;
            case 28:
                y = 145000000;
                break;
            case 29:
                y = 185000000;
                break;
            case 30:
                y = 250000000;
                break;
            case 31:
                y = 320000000;
                break;
            case 32:
                y = 400000000;
                break;
            case 33:
                y = 500000000;
                break;
            case 34:
                y = 620000000;
                break;
            case 35:
                y = 750000000;
                break;
            case 36:
                y = 900000000;
                break;
            case 37:
                y = 1100000000;
                break;
            case 38:
                y = 1350000000;
                break;
            case 39:
                y = 1700000000;
                break;
            case 40:
                y = 2000000000;
                break;
        }


        return y;
    }

    /// <summary>
    /// Looks up the gum upgrade price for level x (1 to 40); any other level gets 2,000,000,000,
    /// which is above level 40's price of 1,000,000,000.
    /// </summary>
    float upgradeGumPrice(int x)
    {
        int y = 2000000000;

        switch (x)
        {
            case 1:
                y = 800;
                break;
            case 2:
                y = 9000;
                break;
            case 3:
                y = 14000;
                break;
            case 4:
                y = 25000;
                break;
            case 5:
                y = 37500;
                break;
            case 6:
                y = 55000;
                break;
            case 7:
                y = 75000;
                break;
            case 8:
                y = 100000;
                break;
            case 9:
                y = 160000;
                break;
            case 10:
                y = 240000;
                break;
            case 11:
                y = 550000;
                break;
            case 12:
                y = 800000;
                break;
            case 13:
                y = 1100000;
                break;
            case 14:
                y = 1550000;
                break;
            case 15:
                y = 2000000;
                break;
            case 16:
                y = 2375000;
                break;
            case 17:
                y = 2800000;
                break;
            case 18:
                y = 3500000;
                break;
            case 19:
                y = 4777777;
                break;
            case 20:
                y = 6000000;
                break;
            case 21:
                y = 9000000;
                break;
            case 22:
                y = 12500000;
                break;
            case 23:
                y = 17500000;
                break;
            case 24:
                y = 25000000;
                break;
            case 25:
                y = 35000000;
                break;
            case 26:
                y = 47500000;
                break;
            case 27:
                y = 55000000;
                break;
            case 28:
                y = 75000000;
                break;
            case 29:
                y = 85000000;
                break;
            case 30:
                y = 125000000;
                break;
            case 31:
                y = 160000000;
                break;
            case 32:
                y = 200000000;
                break;
            case 33:
                y = 250000000;
                break;
            case 34:
                y = 310000000;
                break;
            case 35:
                y = 370000000;
                break;
            case 36:
                y = 450000000;
                break;
            case 37:
                y = 550000000;
                break;
            case 38:
                y = 650000000;
                break;
            case 39:
                y = 850000000;
                break;
            case 40:
                y = 1000000000;
                break;
        }
        return y;
    }

    /// <summary>
    /// Enables each upgrade button and its Animator when the saved money covers the next price;
    /// otherwise it disables the button and resets its rotation and scale, because an Animator that
    /// is switched off leaves the transform wherever the animation stopped.
    /// </summary>
    void checkMoneyForButtons()
    {
        if (PlayerPrefs.GetInt("Money") >= (int)upgradeEnergyPrice(nextEnergyLevel))
        {
            upgradeEnergyButton.GetComponent<Button>().interactable = true;
            upgradeEnergyButton.GetComponent<Animator>().enabled = true;
        }
        else
        {
            upgradeEnergyButton.GetComponent<Button>().interactable = false;
            upgradeEnergyButton.transform.eulerAngles = new Vector3(0, 0, 0);
            upgradeEnergyButton.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            upgradeEnergyButton.GetComponent<Animator>().enabled = false;
        }

        if (PlayerPrefs.GetInt("Money") >= (int)upgradeGumPrice(nextGumLevel))
        {
            upgradeGumButton.GetComponent<Button>().interactable = true;
            upgradeGumButton.GetComponent<Animator>().enabled = true;
        }
        else
        {
            upgradeGumButton.GetComponent<Button>().interactable = false;
            upgradeGumButton.transform.eulerAngles = new Vector3(0, 0, 0);
            upgradeGumButton.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            upgradeGumButton.GetComponent<Animator>().enabled = false;
        }
    }

    /// <summary>
    /// Toggles the saved Music flag, stops or starts the menu music, swaps the button sprite and
    /// deactivates or activates the music object; the click sound only plays when turning music on.
    /// </summary>
    public void changeMusicButton()
    {
        if (PlayerPrefs.GetInt("Music") == 1) //Turn off
        {
            PlayerPrefs.SetInt("Music", 0);

            musicObject.GetComponent<MusicScript>().stopPlayingMenu();

            musicButton.GetComponent<Image>().sprite = musicOff;

            // The music object is deactivated after stopPlayingMenu has been called on it, so that
            // call still reaches an active object.
            musicObject.SetActive(false);
        }
        else
        {
            PlayerPrefs.SetInt("Music", 1);

            musicObject.SetActive(true);
            musicButton.GetComponent<Image>().sprite = musicOn;

            if (PlayerPrefs.GetInt("Music") == 1)
            {
                musicObject.GetComponent<MusicScript>().startPlayingMenu();
            }


            if (PlayerPrefs.GetInt("Music") == 1)
            {
                audio.PlayOneShot(clickSound, 0.3f);
            }
        }
    }

    /// <summary>
    /// Toggles the saved Vibrate flag and swaps the button sprite; nothing else is changed here.
    /// </summary>
    public void changeVibrateButton()
    {
        if (PlayerPrefs.GetInt("Vibrate") == 1) //Turn off
        {
            PlayerPrefs.SetInt("Vibrate", 0);
            vibrateButton.GetComponent<Image>().sprite = vibrateOff;
        }
        else
        {
            PlayerPrefs.SetInt("Vibrate",1);
            vibrateButton.GetComponent<Image>().sprite = vibrateOn;
        }
    }

    /// <summary>
    /// Maps the character count of a price string to the star's x position; "800" has 3 characters
    /// and gives 13.615 * 3 + 11.108 = 51.953.
    /// </summary>
    float starPosition(string s)
    {
        //Upgrade star new position.

        int x = s.Length;

        return 13.615f * x + 11.1080f;
    }

    /// <summary>
    /// Moves the skin carousel one step right, hides whichever arrow is at an end, refreshes the
    /// shop and restarts both arrow animations from frame 0 when both arrows are visible.
    /// </summary>
    public void rightSkinButtonClick()
    {
        ps.toTheRight();

        if (PlayerPrefs.GetInt("Music") == 1)
        {
            audio.PlayOneShot(tapSound, 0.3f);
        }

        if (ps.i == 0)
            leftSkinButton.SetActive(false);
        else
        {
            // While Ed_Tap is 0, arrows are only ever hidden here, never shown, so the carousel
            // stays locked during the first tutorial step.
            if (PlayerPrefs.GetInt("Ed_Tap") != 0)
            {
                leftSkinButton.SetActive(true);
            }
        }

            

        if (ps.i == ps.n - 1)
            rightSkinButton.SetActive(false);
        else
        {
            if (PlayerPrefs.GetInt("Ed_Tap") != 0)
            {
                rightSkinButton.SetActive(true);
            }
        }
           

        updateShopView();

        // activeSelf is read after updateShopView has also set the arrows, so the animations
        // restart only when both arrows actually stay visible.
        if (rightSkinButton.activeSelf && leftSkinButton.activeSelf)
        {
            rightSkinButton.GetComponent<Animator>().Play("RightButtonAnimation", 0, 0f);
            leftSkinButton.GetComponent<Animator>().Play("LeftButtonAnimation", 0, 0f);
        }
    }

    /// <summary>
    /// Mirror of rightSkinButtonClick for the left step, with the same arrow and animation rules.
    /// </summary>
    public void leftSkinButtonClick()
    {
        Debug.Log("left but click");
        ps.toTheLeft();

        if (PlayerPrefs.GetInt("Music") == 1)
        {
            audio.PlayOneShot(tapSound, 0.3f);
        }

        if (ps.i == 0)
            leftSkinButton.SetActive(false);
        else
        {
            if (PlayerPrefs.GetInt("Ed_Tap") != 0)
            {
                leftSkinButton.SetActive(true);
            }
        }
            
        if (ps.i == ps.n - 1)
            rightSkinButton.SetActive(false);
        else
        {
            if (PlayerPrefs.GetInt("Ed_Tap") != 0)
            {
                rightSkinButton.SetActive(true);
            }
        }
            

        updateShopView();

        if (rightSkinButton.activeSelf && leftSkinButton.activeSelf)
        {
            rightSkinButton.GetComponent<Animator>().Play("RightButtonAnimation", 0, 0f);
            leftSkinButton.GetComponent<Animator>().Play("LeftButtonAnimation", 0, 0f);
        }
    }

    /// <summary>
    /// Shows the shop state of skin ps.i from its Skin key: 0 means it can be bought for money, -1
    /// means it is locked behind trophies, and any other value means it is owned. It then sets the
    /// arrows for the index.
    /// </summary>
    void updateShopView()
    {
        if (PlayerPrefs.GetInt("Skin" + ps.i) == 0)
        {
            skinPrice.SetActive(true);
            skinBackground.SetActive(true);
            skinPriceStar.SetActive(true);
            skinPriceStar.GetComponent<Image>().sprite = star;

            // Prices double with each index: 2^(i+2) * 10000 gives 40000 for skin 0 and 320000 for
            // skin 3. buySkin later reads this text back as the price.
            skinPrice.GetComponent<Text>().text = (Mathf.Pow(2, ps.i + 2) * 10000).ToString();
            mouth.SetActive(false);
            cheek.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Skin" + ps.i) == -1)
        {
            // skinBackground is left as it was in this branch; only the price, the trophy icon,
            // the mouth and the cheek are set.
            skinPrice.SetActive(true);

            skinPriceStar.SetActive(true);
            skinPriceStar.GetComponent<Image>().sprite = trophey;

            // The trophy count is (i - 4) * 5, so skin 5 shows 5 and skin 7 shows 15.
            skinPrice.GetComponent<Text>().text = ((ps.i - 4) * 5).ToString();
            mouth.SetActive(false);
            cheek.SetActive(false);
        }
        else
        {
            skinPrice.SetActive(false);
            skinPriceStar.SetActive(false);
            skinBackground.SetActive(false);
            mouth.SetActive(true);
            cheek.SetActive(true);
        }


        if (ps.i == 0)
            leftSkinButton.SetActive(false);
        else
        {
            if (PlayerPrefs.GetInt("Ed_Tap") != 0)
            {
                leftSkinButton.SetActive(true);
            }
        }

            

        if (ps.i == ps.n - 1)
            rightSkinButton.SetActive(false);
        else
        {
            if (PlayerPrefs.GetInt("Ed_Tap") != 0)
            {
                rightSkinButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Confirms the skin the player last browsed: a skin they own becomes CurrentSkin, while a
    /// locked one (0 or -1) is dropped in favour of the saved CurrentSkin. Either way the mouth and
    /// cheek are shown again.
    /// </summary>
    public void verifyPlayerSkin()
    {
        if (PlayerPrefs.GetInt("Skin" + ps.i) == 0 || PlayerPrefs.GetInt("Skin" + ps.i) == -1)
        {
            ps.setSkin(PlayerPrefs.GetInt("CurrentSkin"));
            mouth.SetActive(true);
            cheek.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("CurrentSkin", ps.i);
            ps.setSkin(PlayerPrefs.GetInt("CurrentSkin"));
            mouth.SetActive(true);
            cheek.SetActive(true);
        }
    }

    /// <summary>
    /// Brings the carousel back to the saved CurrentSkin, applying the skin and setting the index,
    /// then sets the arrows for that index.
    /// </summary>
    public void showCurrentSkin()
    {
        ps.setSkin(PlayerPrefs.GetInt("CurrentSkin"));
        ps.i = PlayerPrefs.GetInt("CurrentSkin");

        if (ps.i == 0)
            leftSkinButton.SetActive(false);
        else
        {
            if (PlayerPrefs.GetInt("Ed_Tap") != 0)
            {
                leftSkinButton.SetActive(true);
            }
        }
        
        if (ps.i == ps.n - 1)
            rightSkinButton.SetActive(false);
        else
        {
            if (PlayerPrefs.GetInt("Ed_Tap") != 0)
            {
                rightSkinButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Buys the shown skin when its key is 0 and the balance covers the price parsed from
    /// skinPrice, so the text set by updateShopView must be current and hold digits only. Trophy
    /// skins (-1) cannot be bought here.
    /// </summary>
    public void buySkin()
    {
        if(PlayerPrefs.GetInt("Skin"+ps.i) == 0 && PlayerPrefs.GetInt("Money") >= int.Parse(skinPrice.GetComponent<Text>().text))
        {
            moneyFrom = PlayerPrefs.GetInt("Money");
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - int.Parse(skinPrice.GetComponent<Text>().text));
            moneyTo = PlayerPrefs.GetInt("Money");

            if (PlayerPrefs.GetInt("Music") == 1)
            {
                audio.PlayOneShot(buySound, 0.8f);
            }
            startCountingMoney = true;

            moneyLineChecker();

            // Marking the skin as 1 makes updateShopView hide the price and treat it as owned, and
            // tells the player object to reload its skin access.
            PlayerPrefs.SetInt("Skin" + ps.i, 1);

            updateShopView();
            checkMoneyForButtons();
            ps.updateSkinAccess();

            //GA send data
            GameAnalytics.NewDesignEvent("Buy:Skin", ps.i);
        }
    }

    /// <summary>
    /// Adds m to the saved balance, capped at 2,147,000,000 the same way refreshMoney is, starts
    /// counting straight away and refreshes the challenge panel's description.
    /// </summary>
    public void updateMoney(int m)
    {
        moneyFrom = PlayerPrefs.GetInt("Money");

        if ((long)PlayerPrefs.GetInt("Money") + m < 2147000000)
        {
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + m);
        }
        else
        {
            PlayerPrefs.SetInt("Money", 2147000000);
        }

        moneyTo = PlayerPrefs.GetInt("Money");

        startCountingMoney = true;

        moneyLineChecker();
        checkMoneyForButtons();

        challengePanel.GetComponent<ChallengePanelScript>().updateDescription();
    }

    /// <summary>
    /// Sets the money line width from the number of decimal digits in the balance: 12345 has 5
    /// digits, so the width is 0.0733 * 5 + 0.2996 = 0.6661. A balance of 0 counts as 0 digits and
    /// gives 0.2996.
    /// </summary>
    void moneyLineChecker()
    {
        int x = PlayerPrefs.GetInt("Money");
        int y = 0;
        while (x > 0)
        {
            x /= 10;
            y++;
        }

        float w = 0.0733f * y + 0.2996f;

        StartCoroutine(LerpFunctions.scaleByTime(moneyLine.transform, new Vector3(w, moneyLine.transform.localScale.y, moneyLine.transform.localScale.z), 0.8f, 0.01f));
    }

    /// <summary>
    /// Sends the car across the top of the scene while the slider controller waits for a tap. The
    /// car comes from a random side, takes 5 to 7 seconds to cross, is hidden at 9 seconds, and the
    /// cycle repeats 4 to 6 seconds later.
    /// </summary>
    void movingCar()
    {
        //World cars
        if (sliderController.GetComponent<SliderController>().needTapToStart == true)
        {
            car.SetActive(true);

            car.GetComponent<CarScript>().setRandomCar();

            Vector3 targetPos;

            // Random.Range with int arguments excludes the upper bound, so it returns 0 or 1 and
            // each side is picked about half the time; the x scale of -1 mirrors the car to face
            // the way it moves.
            if (Random.Range(0, 2) < 1)
            {
                car.transform.localScale = new Vector3(-1, 1, 1);
                car.transform.localPosition = new Vector3(-1348, 609, 0);
                targetPos = new Vector3(1348, 609, 0);
            }
            else
            {
                car.transform.localScale = new Vector3(1, 1, 1);
                car.transform.localPosition = new Vector3(1348, 609, 0);
                targetPos = new Vector3(-1348, 609, 0);
            }

            StartCoroutine(LerpFunctions.lerpByTime(car.transform, targetPos, Random.Range(5f, 7f), 5));

            Invoke("deactivateCar", 9);
        }
        else
            car.SetActive(false);
    }

    void deactivateCar()
    {
        car.SetActive(false);
        Invoke("movingCar", Random.Range(4f, 6f));
    }

    /// <summary>
    /// Starts the car loop again after 4 to 7 seconds.
    /// </summary>
    public void enableMovingCar()
    {
        Invoke("movingCar", Random.Range(4f, 7f));
    }

    /// <summary>
    /// A click on the shown challenge panel starts hiding it; otherwise the click shows the panel,
    /// but only while no show, hide or menu slide is running.
    /// </summary>
    public void showChallengePanelClick()
    {
        if (showChallengePanel)
        {
            showChallengePanel = false;
            hideChallengePanel = true;
            challengePanelTimer = 4;
        }

        // After a close, hideChallengePanel is true, so this block does not run and the same click
        // cannot reopen the panel.
        if (showChallengePanel == false && hideChallengePanel == false && panelDown == false && panelUp == false)
        {
            // Opening the panel for the first time completes the quest tutorial step and hides its
            // hint.
            if (PlayerPrefs.GetInt("Ed_Q") == 0)
            {
                PlayerPrefs.SetInt("Ed_Q", 1);
                educationCanvas.GetComponent<EducationScript>().hideHowToQuest();
            }

            challengePanel.GetComponent<ChallengePanelScript>().updateDescription();
            showChallengePanel = true;

            if (PlayerPrefs.GetInt("Music") == 1)
            {
                audio.PlayOneShot(tapSound, 0.3f);
            }
        }

    }

    /// <summary>
    /// Quest reward: adds s to the saved balance with the same cap, sends the floating quest text
    /// from beside the challenge panel, counts the quest as done and starts counting after 0.5
    /// seconds through the same callback an earning uses.
    /// </summary>
    public void giveMoney(int s)
    {
        moneyFrom = PlayerPrefs.GetInt("Money");

        if ((long)PlayerPrefs.GetInt("Money") + s < 2147000000)
        {
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + s);
        }
        else
        {
            PlayerPrefs.SetInt("Money", 2147000000);
        }

        moneyTo = PlayerPrefs.GetInt("Money");

        questAnimationMoney.GetComponent<Text>().color = new Color(questAnimationMoney.GetComponent<Text>().color.r, questAnimationMoney.GetComponent<Text>().color.g, questAnimationMoney.GetComponent<Text>().color.b, 1f);
        questAnimationMoney.transform.localPosition = new Vector3(challengePanel.transform.localPosition.x + 100, challengePanel.transform.localPosition.y, 0);
        // The floating text shows the requested s, even when the cap stores less.
        questAnimationMoney.GetComponent<Text>().text = s.ToString();

        moneyLineChecker();

        goQuestMoneyToTheTop = true;

        PlayerPrefs.SetInt("CurrentQuest", PlayerPrefs.GetInt("CurrentQuest") + 1);

        Invoke("delayBeforeStartRefreshMoney", 0.5f);
    }

    /// <summary>
    /// Quest reward of one free energy level: it works like upgradeEnergy without charging money,
    /// starting the piece beside the challenge panel and using shorter 0.8 to 0.94 second timings.
    /// </summary>
    public void giveEnergy()
    {
        if (gumAnimationObject == null)
        {
            //change energyStorage inside the Game Score
            PlayerPrefs.SetInt("PowerLevel", PlayerPrefs.GetInt("PowerLevel") + 1);

            nextEnergyLevel += 1;
            upgradeEnergyButton.GetComponentInChildren<Text>().text = ((int)upgradeEnergyPrice(nextEnergyLevel)).ToString();
            energyStar.transform.localPosition = new Vector3(starPosition(upgradeEnergyButton.GetComponentInChildren<Text>().text), -71.2f, 0);
            energyLevelNumberText.GetComponent<Text>().text = (nextEnergyLevel).ToString();

            upgradeEnergyButton.GetComponent<Button>().interactable = false;

            gumAnimationObject = Instantiate(energyGumPiece, transform);
            gumAnimationObject.transform.localPosition = new Vector3(challengePanel.transform.localPosition.x + 100, challengePanel.transform.localPosition.y, 0);

            StartCoroutine(LerpFunctions.lerpByTime(gumAnimationObject.transform, energyGumPanel.transform.localPosition, 0.8f, 5));
            StartCoroutine(LerpFunctions.scaleByTime(gumAnimationObject.transform, new Vector3(0.8f, 0.8f, 0.8f), 0.8f, 0.01f));
            StartCoroutine(LerpFunctions.alphaToZero(gumAnimationObject.GetComponent<Image>(), 0.9f));

            PlayerPrefs.SetInt("CurrentQuest", PlayerPrefs.GetInt("CurrentQuest") + 1);

            Invoke("destroyGumAnimationAndFillPanel", 0.94f);
        }
        else
        {
            Invoke("giveEnergy", 1);
        }
    }

    /// <summary>
    /// Quest reward of one free gum level; WidthDecreaser shrinks by 0.98 here rather than the 0.95
    /// a purchase uses, and a running gum animation makes it retry every second.
    /// </summary>
    public void giveSlider()
    {
        if (sliderAnimationObject == null)
            {
                PlayerPrefs.SetFloat("WidthDecreaser", PlayerPrefs.GetFloat("WidthDecreaser") * 0.98f);
                PlayerPrefs.SetInt("GumLevel", PlayerPrefs.GetInt("GumLevel") + 1);

                nextGumLevel += 1;
                upgradeGumButton.GetComponentInChildren<Text>().text = ((int)upgradeGumPrice(nextGumLevel)).ToString();
                gumStar.transform.localPosition = new Vector3(starPosition(upgradeGumButton.GetComponentInChildren<Text>().text), -71.2f, 0);
                gumLevelNumberText.GetComponent<Text>().text = (nextGumLevel).ToString();

                upgradeGumButton.GetComponent<Button>().interactable = false;

                sliderAnimationObject = Instantiate(sliderGumPiece, transform);
                sliderAnimationObject.transform.localPosition = new Vector3(challengePanel.transform.localPosition.x + 100, challengePanel.transform.localPosition.y, 0);

                StartCoroutine(LerpFunctions.lerpByTime(sliderAnimationObject.transform, slideLevelText.transform.localPosition + new Vector3(-440, 400, 0), 0.8f, 5));
                StartCoroutine(LerpFunctions.scaleByTime(sliderAnimationObject.transform, new Vector3(0.8f, 0.8f, 0.8f), 0.8f, 0.01f));
                StartCoroutine(LerpFunctions.alphaToZero(sliderAnimationObject.GetComponent<Image>(), 0.9f));

                PlayerPrefs.SetInt("CurrentQuest", PlayerPrefs.GetInt("CurrentQuest") + 1);

                Invoke("destroySliderAnimationAndFillPanel", 0.94f);
            }
            else
            {
                Invoke("giveSlider", 1f);
            }
    }

    /// <summary>
    /// Quest reward that unlocks skin 5 + n - 1 (n = 1 gives skin 5), moves the carousel to it and
    /// counts the quest as done.
    /// </summary>
    public void openSecretCharacter(int n)
    {
        PlayerPrefs.SetInt("Skin" + (5 + n - 1), 1);

        ps.setI(5 + n - 1);
        updateShopView();
        checkMoneyForButtons();
        ps.updateSkinAccess();

        PlayerPrefs.SetInt("CurrentQuest", PlayerPrefs.GetInt("CurrentQuest") + 1);
    }

    /// <summary>
    /// Stops every money animation: both floating texts are cleared, counting stops, and moneyTo is
    /// set to moneyFrom, so the display keeps whatever value it had reached.
    /// </summary>
    public void clearAllAnimations()
    {
        animationGetMoney.GetComponent<Text>().text = "";
        startCountingMoney = false;
        moneyTo = moneyFrom;
        startCountingMoney = false;
        moneyDifference = 0;
        questAnimationMoney.GetComponent<Text>().text = "";
        goQuestMoneyToTheTop = false;
    }

    /// <summary>
    /// Swaps the city and branch images to their blurred sprites, using the same index in each
    /// sprite array.
    /// </summary>
    public void enableBlur()
    {
        for (int i = 0; i < city.Length; i++)
        {
            city[i].sprite = cityBlur[i];
        }

        for (int i = 0; i < branch.Length; i++)
        {
            branch[i].sprite = branchBlur[i];
        }
    }

    /// <summary>
    /// Swaps the city and branch images back to their normal sprites; cityNormal and branchNormal
    /// must be at least as long as city and branch.
    /// </summary>
    public void disableBlur()
    {
        for (int i = 0; i < city.Length; i++)
        {
            city[i].sprite = cityNormal[i];
        }

        for (int i = 0; i < branch.Length; i++)
        {
            branch[i].sprite = branchNormal[i];
        }
    }
}
