/*
 * Runs a daily reward panel whose state lives in PlayerPrefs: "_timer" is empty before any claim,
 * "Standby" right after a claim, or else a time string, "_date" holds the claim day, and each
 * "DailyReward" key plus an index holds -1 for claimed, 0 for waiting or another value for a
 * future reward. Start either offers the reward at once or runs CheckTime, which waits for
 * TimeManager to fetch the time and then lets updateTime compare dates and times. While a cooldown
 * runs, Update counts _value down and checks again at zero. A claim pays the waiting sign's
 * amount, advances the chain and animates the panel away.
 */
using System.Collections;
using System;
using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.UI;

public class DailyReward : MonoBehaviour
{
    public Text timeLabel;

    public Button timerButton;

    /// <summary>
    /// Together these give the cooldown length that _configTimerSettings builds into _endTime.
    /// </summary>
    public int hours;
    public int minutes;
    public int seconds;

    /// <summary>
    /// _timerComplete stops the Update countdown once the cooldown is over. _timerIsReady is set
    /// only when _configTimerSettings finds time left, so Update does not count down before the
    /// first time check.
    /// </summary>
    private bool _timerComplete = false;
    private bool _timerIsReady = false;

    private TimeSpan _startTime;
    private TimeSpan _endTime;
    private TimeSpan _remainingTime;
    public int RewardToEarn;

    public GameObject[] rewardSigns;
    public GameObject claimButton;
    public GameObject dailyCanvas;
    public GameObject allObject;
    public GameObject background;

    public GameObject claimText;
    public GameObject everydayText;

    public GameObject timeManager;

    public SliderController sliderC;
    /// <summary>
    /// Pulse state for the waiting sign: Update swings its scale between scaleUpV and scaleDownV
    /// while scaleUp or scaleDown is set.
    /// </summary>
    Vector3 baseScale;
    bool scaleUp;
    bool scaleDown;
    Vector3 scaleUpV;
    Vector3 scaleDownV;
    int pulsingSign;
    public AudioClip rewardSound;
    AudioSource audio;
    void Awake ()
    {
        // Awake runs before Start, so the Localize calls in Start already use the language picked
        // here. Russian and Ukrainian systems both get "Russian", and any other language gets
        // "English".
        LocalizationManager.Read();
        switch(Application.systemLanguage)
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
        // The first sign's scale is the base for every sign, and it must be read before
        // updateRewardBoard uses it. With a base of 1, the pulse runs between 1.21 and 0.99,
        // around the waiting size of 1.1.
        baseScale = rewardSigns[0].transform.localScale;
        scaleUpV = baseScale * 1.1f * 1.1f;
        scaleDownV = baseScale * 1.1f * 0.9f;
        updateRewardBoard();
        scaleUp = false;
        scaleDown = false;
        claimText.GetComponent<Text>().text = LocalizationManager.Localize("Claim");
        everydayText.GetComponent<Text>().text = LocalizationManager.Localize("Everyday");
        // PlayerPrefs.GetString returns "" for a missing key, so a first run offers the reward at
        // once with no time check.
        if (PlayerPrefs.GetString("_timer") == "")
        {
            Debug.Log("==> Enableing button");
            enableButton();
            showCanvasAnimation();
        }
        else
        {
            disableButton();
            StartCoroutine("CheckTime");
        }
    }
    void updateRewardBoard()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a sign that was never written counts
        // as waiting.
        for (int i = rewardSigns.Length - 1; i >= 0; i--)
        {
            if (PlayerPrefs.GetInt("DailyReward" + i.ToString()) == -1) // taken earlier
            {
                rewardSigns[i].transform.localScale = baseScale * 0.8f;
                rewardSigns[i].GetComponent<Image>().color = new Color (rewardSigns[i].GetComponent<Image>().color.r, rewardSigns[i].GetComponent<Image>().color.g, rewardSigns[i].GetComponent<Image>().color.b, 0.75f);
            }
            else if (PlayerPrefs.GetInt("DailyReward" + i.ToString()) == 0) // reward WAITING REWARD
            {
                rewardSigns[i].transform.localScale = baseScale * 1.1f;
                rewardSigns[i].GetComponent<Image>().color = new Color (rewardSigns[i].GetComponent<Image>().color.r, rewardSigns[i].GetComponent<Image>().color.g, rewardSigns[i].GetComponent<Image>().color.b, 1f);
                // pulsingSign ends as the first waiting index, which is the sign the pulse animates.
                pulsingSign = i;
            }
            else //FUTURE REWARD
            {
                rewardSigns[i].transform.localScale = baseScale;
                rewardSigns[i].GetComponent<Image>().color = new Color (rewardSigns[i].GetComponent<Image>().color.r, rewardSigns[i].GetComponent<Image>().color.g, rewardSigns[i].GetComponent<Image>().color.b, 0.3f);
            }
        }
    }
    void updateTime()
    {
        
        // Right after a claim, this stores the fetched time and date as the start of the cooldown.
        // The button stays disabled because CheckTime already turned it off.
        if (PlayerPrefs.GetString("_timer") == "Standby") {
            PlayerPrefs.SetString("_timer", TimeManager.sharedInstance.getCurrentTimeNow());
            PlayerPrefs.SetInt("_date", TimeManager.sharedInstance.getCurrentDateNow());
        } else if (PlayerPrefs.GetString("_timer") != "" && PlayerPrefs.GetString("_timer") != "Standby") {
            int oldDate = PlayerPrefs.GetInt("_date");
            int currentDate = TimeManager.sharedInstance.getCurrentDateNow();
            // A later date offers the reward without checking hours. An earlier date only logs
            // and leaves the button disabled.
            if (currentDate > oldDate) {
                Debug.Log("Day has passed");
                enableButton();
                showCanvasAnimation();
                return;
            } else if (currentDate == oldDate) {
                Debug.Log("Same Day - configuring now");
                _configTimerSettings();
            } else {
                Debug.Log("error with date");
            }
            return;
        }
        Debug.Log("Day had passed - configuring now");
        _configTimerSettings();
    }
    private void _configTimerSettings() {
        // _timer must hold a string that TimeSpan.Parse accepts, as written from
        // getCurrentTimeNow.
        _startTime = TimeSpan.Parse(PlayerPrefs.GetString("_timer"));

        // For example, 3, 30 and 0 give a 3.5 hour cooldown.
        _endTime = new TimeSpan(hours, minutes, seconds);

        TimeSpan currentTime = TimeSpan.Parse(TimeManager.sharedInstance.getCurrentTimeNow());
        // For example, a start at 10:00, a current time of 12:00 and a 3:30 cooldown give 2 hours
        // passed and 1:30 remaining.
        TimeSpan timePassed = currentTime.Subtract(_startTime);

        _remainingTime = _endTime.Subtract(timePassed);

        setProgressWhereWeLeftOff();

        if (timePassed >= _endTime) {
            _timerComplete = true;
            enableButton();

            showCanvasAnimation();
        } else {
            _timerComplete = false;
            disableButton();
            _timerIsReady = true;
        }
    }
    void setProgressWhereWeLeftOff() {
        // The two reciprocals cancel, so _value becomes remaining divided by total. For example,
        // 5400 of 12600 seconds left gives about 0.43.
        float shouldBeTimeRemaining = 1f / (float)_endTime.TotalSeconds;
        float accurateTimeRemaining = 1f / (float)_remainingTime.TotalSeconds;
        _value = shouldBeTimeRemaining / accurateTimeRemaining;
    }
    void enableButton() {
        timerButton.interactable = true;
    }
    void disableButton() {
        timerButton.interactable = false;
    }
    IEnumerator CheckTime() {
        disableButton();
        // updateTime runs only after the TimeManager coroutine finishes, so it compares against
        // the time fetched here.
        yield return StartCoroutine(TimeManager.sharedInstance.getTime());

        updateTime();
    }
    private float _value = 1f;

    public void rewardClicked()
    {
        // "Standby" has to be written before CheckTime so that updateTime takes its first branch
        // and records the claim time.
        PlayerPrefs.SetString("_timer", "Standby");
        StartCoroutine("CheckTime");

        int i;
        int n = 0;
        // Picks the first waiting index. If none is waiting, index 0 is paid.
        for (i = rewardSigns.Length - 1; i >= 0; i--)
            {
                if (PlayerPrefs.GetInt("DailyReward" + i.ToString()) == 0)
                {
                    n = i;
                }
            }
        // The amount is read from the text of the sign's second child. int.Parse throws
        // FormatException if that text is not an integer.
        int c = int.Parse(rewardSigns[n].transform.GetChild(1).GetComponent<Text>().text);
        Debug.Log("Money = " + c);
        GameObject.Find("MenuCanvas").GetComponent<MainMenuController>().updateMoney(c);
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            audio.PlayOneShot(rewardSound, 0.8f);
        }
        // The chain advances: the paid sign becomes claimed (-1) and the next one becomes waiting
        // (0).
        if (n == 0)
        {
            PlayerPrefs.SetInt("DailyReward0", -1);
            PlayerPrefs.SetInt("DailyReward1", 0);
        }
        else if (n == rewardSigns.Length - 1)
        {
            // After the last reward, every sign is reset to future and the first one set waiting,
            // which starts the chain over.
            for (i = 0; i < rewardSigns.Length; i++)
            {
                PlayerPrefs.SetInt("DailyReward" + i.ToString(), 1);
            }
            PlayerPrefs.SetInt("DailyReward0", 0);
        }
        else
        {
            PlayerPrefs.SetInt("DailyReward" + n.ToString(), -1);
            PlayerPrefs.SetInt("DailyReward" + (n + 1).ToString(), 0);
        }
        // The 0.3 second delay gives the sound and the click a moment before the panel starts to
        // hide.
        Invoke("delayBeforeHideAnimation", 0.3f);
    }
    void delayBeforeHideAnimation()
    {
        scaleUp = false;
        scaleDown = false;
        // This undoes the sortingOrder of 100 that showCanvasAnimation set to draw the panel on
        // top.
        dailyCanvas.GetComponent<Canvas>().sortingOrder = 0;
        StartCoroutine(LerpFunctions.alphaToZero(background.GetComponent<Image>(), 0.5f));

        StartCoroutine(LerpFunctions.scaleByTime(allObject.transform, new Vector3(0.1f,0.1f,0.1f), 0.5f, 0.01f));
        StartCoroutine(LerpFunctions.lerpByTime(allObject.transform, new Vector3(0f,-2000f,0f), 0.8f, 5f));

        // The panel and its objects are deactivated 2 seconds later, after the hide animations
        // have had time to run.
        Invoke("disableRewardObjects", 2f);
    }
    public void disableRewardObjects()
    {
        // Unity's object test is false for destroyed objects as well as null, so this skips any
        // object that is already gone.
        if (gameObject)
            {
                gameObject.SetActive(false);
            }
        if (dailyCanvas)
            {
                dailyCanvas.SetActive(false);
            }
        if (timeManager)
            {
                timeManager.SetActive(false);
            }
    }
    private void showCanvasAnimation()
    {
        updateRewardBoard();
        // The panel only appears once sliderC.needTapToStart is true. Until then this retries
        // every 5 seconds.
        if (sliderC.needTapToStart == true)
        {
            scaleUp = true;
            dailyCanvas.GetComponent<Canvas>().sortingOrder = 100;
            StartCoroutine(LerpFunctions.fromAlphaToAlpha(background.GetComponent<Image>(), 0f, 0.6f, 0.5f));

            StartCoroutine(LerpFunctions.scaleByTime(allObject.transform, new Vector3(1f,1f,1f), 1f, 0.01f));
            StartCoroutine(LerpFunctions.lerpByTime(allObject.transform, new Vector3(0f,0f,0f), 0.8f, 5f));
        }
        else
        {
            this.Invoke("showCanvasAnimation",5f);
        }
    }

    private void Update()
    {

        if (_timerIsReady && _timerComplete == false && PlayerPrefs.GetString("_timer") != "") {
            // _value drops by deltaTime over the total cooldown seconds, so it goes from its
            // resumed fraction to 0 in real time. For example, with a 12600 second cooldown, 0.5
            // takes 6300 seconds.
            _value -= Time.deltaTime * 1 / (float)_endTime.TotalSeconds;
            if (_value <= 0) {
                if (_timerComplete == false) {
                    // At zero, the time is fetched again instead of trusting frame time. If time
                    // is still left, _configTimerSettings clears _timerComplete and resets _value.
                    validateTime();
                    _timerComplete = true;
                }
            }
        }
        if (scaleUp)
        {
            // Each frame moves 6% of the gap toward the target and reverses within 0.05 of it,
            // which keeps the sign pulsing until the flags are cleared.
            rewardSigns[pulsingSign].transform.localScale = Vector3.Lerp(rewardSigns[pulsingSign].transform.localScale, scaleUpV, 0.06f);
            if (Vector3.Distance(rewardSigns[pulsingSign].transform.localScale, scaleUpV) < 0.05f)
            {
                scaleUp = false;
                scaleDown = true;
            }
        }
        if (scaleDown)
        {
            rewardSigns[pulsingSign].transform.localScale = Vector3.Lerp(rewardSigns[pulsingSign].transform.localScale, scaleDownV, 0.06f);
            if (Vector3.Distance(rewardSigns[pulsingSign].transform.localScale, scaleDownV) < 0.05f)
            {
                scaleDown = false;
                scaleUp = true;
            }
        }
    }
   
  
  
    void validateTime()
    {
        Debug.Log("==> Validating time to make sure no speed hack!");
        StartCoroutine("CheckTime");
    }
}
