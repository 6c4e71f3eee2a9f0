/*
 * Runs one round of a timing mini-game: a button eases between downSliderY and topSliderY, and
 * each mouse click scores its position against a perfect zone and a wider default zone. The
 * quality of the hit decides how much energy is spent and how much GumController grows the gum,
 * and both zones shrink after every hit. Energy comes from the PlayerPrefs keys "Energy" and
 * "PowerLevel". After the slider has reached the top and the bottom once each, energy also drains
 * one point at every turn. Public entry points (tapToStartClick, startToSlide, stopToSlide,
 * skipToStart) and delayed Invoke callbacks only set flags. Update reads those flags each frame
 * and drives the slider, tap text, energy bar and shadow animations. The "GameOver" key blocks
 * clicks and the start tap until enableStartButton clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleLocalization;

public class SliderController : MonoBehaviour
{
    public GameObject sliderBackground;
    public GameObject sliderDefaultZone;
    public GameObject sliderPerfectZone;
    public GameObject sliderButton;
    public GameObject sliderShadow;
    public GameObject tapText;
    public GameObject gum;
    public GameObject gumImage;

    public GameObject energyScores;
    public GameObject energyBarScoreText;
    public GameObject energyBarLevelText;
    public GameObject energyBarSprite;

    public GameObject player;

    public GameObject educationCanvas;

    public GameObject musicObject;

    public GameObject donutObject;
    public GameObject gumObject;

    public GameObject daily;


    /// <summary>
    /// True while the game waits for the start tap. tapToStartClick clears it and enableStartButton
    /// sets it again; Update pulses the tap text only while it is true.
    /// </summary>
    public bool needTapToStart = true;
    /// <summary>
    /// The start scale is the full bar, read from the sprite in Start. The finish scale is the
    /// empty bar. While changeEnergyBar is true, Update lerps the sprite toward the target scale.
    /// </summary>
    private Vector3 energyBarStartScale;
    private Vector3 energyBarFinishScale;
    private Vector3 energyBarTargetScale;
    private bool changeEnergyBar = false;

    /// <summary>
    /// A click clears all three flags. decreaseUp is set when the slider reaches the top and
    /// decreaseDown when it reaches the bottom. Only when both are set does timeToDecreaseBar turn
    /// on the one-point drain at each turn.
    /// </summary>
    private bool timeToDecreaseBar = false;
    private bool decreaseUp = false;
    private bool decreaseDown = false;


    private bool tapTextAppear = true;

    private float tapTextSpeed = 0.5f;

    /// <summary>
    /// shadowAway sets this flag 0.7 s after a click, and Update then slides the shadow away.
    /// </summary>
    private bool sliderShadowTimeToRemove = false;
    private Vector3 sliderShadowPosition;



    public MainMenuController menuControl;


    private bool sliderMoveDown = false; //идет ли движение ползунка вниз
    private bool sliderMoveUp = false; //идет ли движение ползунка вверх
    private bool showSlider = false; //показываем слайдер и движемся вверх
    private bool hideSlider = false; //прячем слайдер
    public bool sliderMovement = false; //движется ли вообще что-то

    /// <summary>
    /// The on-screen positions, saved in Start before both objects are moved 1000 units left. The
    /// show animation lerps back to them.
    /// </summary>
    private Vector3 sliderBackPos;
    private Vector3 sliderButPos;

    private bool tapTextDissapear = false;

    private bool showTapText = false;
    private bool hideTapText = false;
    private Vector3 tapTextScale;


    public float sliderSpeed;
    /// <summary>
    /// perfectScore is the target on the 0–100 slideScore scale. perfectWidth and defaultWidth are
    /// the largest distance from it that still counts. Example: perfectScore 50 and perfectWidth 5
    /// means a perfect hit is any score strictly between 45 and 55.
    /// </summary>
    public float perfectScore;
    public float perfectWidth;
    public float defaultWidth;

    /// <summary>
    /// The inspector widths, saved in Start. tapToStartClick and skipToStart copy them back so each
    /// round begins with unshrunk zones.
    /// </summary>
    private float memoryDefaultWidth;
    private float memoryPerfectWidth;

    /// <summary>
    /// Counts scored clicks in a round, and skipToStart resets it. The donut effect plays only when
    /// the count is above zero, so never on the round's first hit.
    /// </summary>
    public int blowCount = 0;

    /// <summary>
    /// A click is scored only while this is true. It is cleared at the moment of the click, so one
    /// press scores once. slideUp, slideDown and startToSlide set it again.
    /// </summary>
    private bool readyToCatchSliderPosition;
    private float slideScore;

    /// <summary>
    /// Local y limits of the button. slideScore maps downSliderY to 0 and topSliderY to 100.
    /// Example: with down -300 and top 300, y 0 gives 50.
    /// </summary>
    public int topSliderY, downSliderY;

    private float widthDecreaser;
    /// <summary>
    /// energyCounter equals (Energy + PowerLevel) * 20. startEnergyCounter stores that value at the
    /// start of a round and is the divisor for the bar ratio. Only tapToStartClick sets it.
    /// </summary>
    private int energy;

    private int energyCounter;
    private float startEnergyCounter;

    /// <summary>
    /// These two flags swap back and forth so the tap text pulses between scales 0.85 and 0.65.
    /// </summary>
    private bool tapScaleUp = false;
    private bool tapScaleDown = false;

    private AudioSource audio;

    /// <summary>
    /// On a miss one of these clips is picked at random. On a perfect hit perfectSound plays. Both
    /// play only when Music is 1.
    /// </summary>
    public AudioClip[] claps;
    public AudioClip perfectSound;

    private void Awake()
    {
        // The table must be read before the language is chosen. Russian and Ukrainian systems get
        // Russian, and every other system language, Japanese included, gets English.
        LocalizationManager.Read("Localization");

        switch(Application.systemLanguage)
        {
            case SystemLanguage.English:
                LocalizationManager.Language = "English";
                break;
            case SystemLanguage.Japanese:
                LocalizationManager.Language = "English";
                break;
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
    /// <summary>
    /// Sets up the round-independent visuals: the slider is parked off-screen, the zones get their
    /// first sizes, the energy text is filled in and the tap text starts growing in from zero.
    /// </summary>
    private void Start()
    {
        tapText.GetComponentInChildren<Text>().text = LocalizationManager.Localize("TapToStart");

        audio = GetComponent<AudioSource>();

        // This overwrites any inspector value of sliderSpeed.
        sliderSpeed = 2.5f;

        sliderButPos = sliderButton.transform.localPosition;
        sliderBackPos = sliderBackground.transform.localPosition;
        // The button and the background move 1000 units left of their saved positions. They stay
        // hidden there until showSlider lerps them back.
        sliderButton.transform.localPosition = new Vector3(sliderButton.transform.localPosition.x - 1000, sliderButton.transform.localPosition.y, sliderButton.transform.localPosition.z);
        sliderBackground.transform.localPosition = new Vector3(sliderBackground.transform.localPosition.x - 1000, sliderBackground.transform.localPosition.y, sliderBackground.transform.localPosition.z);

        memoryDefaultWidth = defaultWidth;
        memoryPerfectWidth = perfectWidth;

        // These are the resting zone heights; tapToStartClick sets the same values. Example:
        // perfectWidth 5 gives y 0.213, and defaultWidth 15 gives y 0.3964. Later tweens aim at a
        // different formula.
        sliderPerfectZone.transform.localScale = new Vector3(sliderPerfectZone.transform.localScale.x, 0.033f * perfectWidth + 0.048f, sliderPerfectZone.transform.localScale.z);
        sliderDefaultZone.transform.localScale = new Vector3(sliderDefaultZone.transform.localScale.x, 0.0267f * defaultWidth - 0.0041f, sliderDefaultZone.transform.localScale.z);

        // Example: Energy 3 and PowerLevel 2 give energy 5 and counter 100. The level text shows
        // PowerLevel + 1, so 3.
        energy = PlayerPrefs.GetInt("Energy") + PlayerPrefs.GetInt("PowerLevel");
        energyCounter = energy * 20;
        energyBarScoreText.GetComponent<Text>().text = (energyCounter).ToString();
        energyBarLevelText.GetComponent<Text>().text = (PlayerPrefs.GetInt("PowerLevel") + 1).ToString();
        energyBarStartScale = energyBarSprite.transform.localScale;
        energyBarFinishScale = new Vector3(0.015f, 0.8f, 1);

        tapTextScale = tapText.transform.localScale;
        // The tap text starts at zero scale. showTapText makes Update grow it back to the saved
        // scale.
        tapText.transform.localScale = new Vector3(0, 0, 0);
        showTapText = true;
        hideTapText = false;

        sliderShadow.SetActive(false);
        gumImage.SetActive(false);

        // The animator stays off until a hit turns it on. stopAnimatorEnergy turns it off again
        // 0.95 s later.
        energyScores.GetComponent<Animator>().enabled = false;

        if (PlayerPrefs.GetInt("Music") == 1)
        {
            musicObject.GetComponent<MusicScript>().startPlayingMenu();
        }
    }
    /// <summary>
    /// Runs every frame. It scores a click first, then applies the one-shot show and hide requests,
    /// moves the slider and applies the per-turn drain, and last runs the tap text, energy bar and
    /// shadow animations.
    /// </summary>
    private void Update()
    {
        // Clicks do nothing once a game over has set GameOver to 1.
        if (Input.GetMouseButtonDown(0) && PlayerPrefs.GetInt("GameOver")==0)
        {
            if (readyToCatchSliderPosition)
            {
                // Tutorial progress is kept in PlayerPrefs. The first scored click ever swaps the
                // tap hint for the energy-bar hint, and the next scored click hides that hint.
                if (PlayerPrefs.GetInt("Ed_Tap") == 0)
                {
                    PlayerPrefs.SetInt("Ed_Tap", 1);
                    educationCanvas.GetComponent<EducationScript>().hideHowToTap();

                    educationCanvas.GetComponent<EducationScript>().showHowToEnergyBar();
                }
                else
                {
                    if (PlayerPrefs.GetInt("Ed_Bar") == 0)
                    {
                        PlayerPrefs.SetInt("Ed_Bar", 1);
                        educationCanvas.GetComponent<EducationScript>().hideHowToEnergyBar();
                    }
                }

                // Cleared at once, so further clicks are ignored until the slider restarts.
                readyToCatchSliderPosition = false;

                sliderShadow.SetActive(true);
                // The shadow marks where the button stopped, 18 units to its right. Its position
                // is saved so Update can slide it 200 units left of that spot.
                sliderShadow.transform.localPosition = sliderButton.transform.localPosition + new Vector3(18, 0, 0);
                sliderShadowPosition = sliderShadow.transform.localPosition;
                Invoke("shadowAway", 0.7f);
                // pauseSlide stops the motion and hides the button (alpha 0). From here the shadow
                // is what shows the hit point.
                pauseSlide();

                int gumScaleUpConst = 15;


                // Uses local y. Example: down -300, top 300 and y 150 give (450 * 100) / 600 = 75.
                slideScore = (sliderButton.transform.localPosition.y - downSliderY) * 100 / (topSliderY - downSliderY);
                // A perfect hit. It costs the least energy (15) and gives the strongest gum growth
                // (20).
                if (Mathf.Abs(perfectScore - slideScore) < perfectWidth)
                {
                    energyScores.GetComponent<Animator>().enabled = true;
                    if (PlayerPrefs.GetInt("Music") == 1)
                    {
                        audio.PlayOneShot(perfectSound);
                    }

                    // Both zones shrink by the stored WidthDecreaser, the perfect zone by half as
                    // much. Example: a decreaser of 1 takes defaultWidth from 15 to 14 and
                    // perfectWidth from 5 to 4.5.
                    defaultWidth = defaultWidth - PlayerPrefs.GetFloat("WidthDecreaser");
                    perfectWidth = perfectWidth - PlayerPrefs.GetFloat("WidthDecreaser")*0.5f;

                    //проверка на защемления
                    if (defaultWidth < 0.5f)
                    {
                        defaultWidth = 0.5f;
                    }

                    // The floors are 0.5 for the default zone and 0.1 for the perfect zone.
                    if (perfectWidth < 0.1f)
                    {
                        perfectWidth = 0.1f;
                    }

                    // The default zone must stay wider than the perfect zone. Example: perfect 2
                    // and default 1.8 set default to 2.5.
                    if (defaultWidth <= perfectWidth)
                    {
                        defaultWidth = perfectWidth + 0.5f;
                    }
                    
                    //быстрое увеличение
                    gumScaleUpConst = 20;

                    //уменьшение энергии
                    energyCounter -= 15;

                    // Only from the second hit of a round on does the donut start at scale 0.1. It
                    // sits half the gum's scaled rect height above the gum, then grows to 45 over
                    // one second.
                    if (blowCount > 0)
                    {
                        donutObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                        donutObject.transform.localPosition = gumObject.transform.localPosition + new Vector3(0, gumObject.GetComponent<RectTransform>().rect.height * gumObject.transform.localScale.y / 2, 0);
                                
                        StartCoroutine(LerpFunctions.scaleByTime(donutObject.transform, new Vector3(45f, 45f, 1f), 1, 0.01f));

                    }

                }
                else if (Mathf.Abs(perfectScore - slideScore) < defaultWidth)
                {
                    // This branch is a hit inside the default zone but outside the perfect one.
                    // The widths shrink and are clamped the same way as in the perfect branch.
                    defaultWidth = defaultWidth - PlayerPrefs.GetFloat("WidthDecreaser");
                    perfectWidth = perfectWidth - PlayerPrefs.GetFloat("WidthDecreaser") * 0.5f;

                    energyScores.GetComponent<Animator>().enabled = true;
                    energyScores.GetComponent<Animator>().StartPlayback();

                    //проверка на защемления
                    if (defaultWidth < 0.5f)
                    {
                        defaultWidth = 0.5f;
                    }

                    if (perfectWidth < 0.1f)
                    {
                        perfectWidth = 0.1f;
                    }

                    if (defaultWidth <= perfectWidth)
                    {
                        defaultWidth = perfectWidth + 0.5f;
                    }

                    //попали ли в дефолтную зону но мимо перфект
                    if (slideScore >= perfectScore - (perfectWidth / 2 + ((defaultWidth / 2 - perfectWidth / 2) / 2)) && slideScore <= perfectScore + (perfectWidth / 2 + ((defaultWidth / 2 - perfectWidth / 2) / 2)))
                    {
                        // The inner band's half-width works out to (perfectWidth + defaultWidth) /
                        // 4, using the widths already shrunk. Example: with 4 and 12 the band is
                        // 4. A hit within it costs 17 energy and gives growth 15; a hit farther
                        // out costs 20 and gives growth 12.
                        gumScaleUpConst = 15;
                        energyCounter -= 17;
                    }
                    else
                    {
                        gumScaleUpConst = 12;
                        energyCounter -= 20;
                    }
                }
                else
                {
                    // A miss empties the energy, so the game-over branch below always runs.
                    energyCounter = 0;
                    if (PlayerPrefs.GetInt("Music") == 1)
                    {
                        // The integer Random.Range excludes the upper bound, so any clip index can
                        // be picked.
                        audio.PlayOneShot(claps[Random.Range(0, claps.Length)]);
                    }

                }

                Invoke("stopAnimatorEnergy", 0.95f);

                // Clamps the deductions above so the counter never goes below zero.
                if (energyCounter < 0) energyCounter=0;

                // The bar width is finish.x + (counter / startEnergyCounter) * (start.x −
                // finish.x). Example: start.x 1 and half the energy left give 0.015 + 0.5 * 0.985
                // = 0.5075.
                energyBarTargetScale = new Vector3(energyBarFinishScale.x + energyCounter / startEnergyCounter * (energyBarStartScale.x - energyBarFinishScale.x), energyBarFinishScale.y, energyBarFinishScale.z);
                // The animation counts from the number now shown, so the score text must hold an
                // integer when this runs.
                StartCoroutine(LerpFunctions.smoothNumberChange(energyBarScoreText, int.Parse(energyBarScoreText.GetComponent<Text>().text), energyCounter, 10));
                StartCoroutine(LerpFunctions.scaleByTime(energyBarScoreText.transform, new Vector3(1.2f, 1.2f, 1.2f), 0.3f, 0.01f));
                // The score text pops to 1.2 over 0.3 s, and scaleDownEnergyText brings it back to
                // 1 at 0.34 s.
                Invoke("scaleDownEnergyText", 0.34f);
                changeEnergyBar = true;

                // After each hit the slider needs a fresh top-and-bottom sweep before the per-turn
                // drain starts again.
                decreaseUp = false;
                decreaseDown = false;
                timeToDecreaseBar = false;

                // Both zones animate to heights computed from the widths just shrunk, over one
                // second.
                StartCoroutine(LerpFunctions.scaleByTime(sliderPerfectZone.transform, new Vector3(sliderPerfectZone.transform.localScale.x, 0.068f * perfectWidth + 0.034f, sliderPerfectZone.transform.localScale.z), 1f, 0.01f));
                StartCoroutine(LerpFunctions.scaleByTime(sliderDefaultZone.transform, new Vector3(sliderDefaultZone.transform.localScale.x, 0.0256f * defaultWidth + 0.034f, sliderDefaultZone.transform.localScale.z), 1f, 0.01f));

                // Setting GameOver to 1 blocks clicks and the start tap until enableStartButton
                // clears it. hideSlider moves the slider off-screen.
                if (energyCounter <= 0)
                {
                    //гейм овер
                    Debug.Log("Конец игры");

                    blowCount++;
                    //энергия кончилась - все плохо, ничего не вишиываем
                    gum.GetComponent<GumController>().gameOver();
                    PlayerPrefs.SetInt("GameOver", 1);

                    readyToCatchSliderPosition = false;
                    hideSlider = true;
                    stopToSlide();
                }
                else
                {
                    // The growth for this hit (12, 15 or 20) goes to the gum controller.
                    blowCount++;
                    gum.GetComponent<GumController>().gumScaleUp(gumScaleUpConst);
                }


            }
        }

        // A one-shot request from tapToStartClick. Both parts lerp back to their saved positions,
        // and slideUp runs at 1.2 s, after the one-second lerp has ended.
        if (showSlider)
        {
            Debug.Log("Показываем слайдер и через 1.2 сек говорим ему подниматься вверх и ловить клики");

            StartCoroutine(LerpFunctions.lerpByTime(sliderButton.transform, sliderButPos, 1, 0.1f));
            StartCoroutine(LerpFunctions.lerpByTime(sliderBackground.transform, sliderBackPos, 1, 0.1f));
            showSlider = false;
            Invoke("slideUp", 1.2f);
        }

        // Moves both parts 1000 units left of where they are now. The flag is cleared in the same
        // frame, so the tweens are started only once.
        if (hideSlider)
        {
            Debug.Log("Прячем слайдер");
            sliderMoveUp = false;
            sliderMoveDown = false;

            StartCoroutine(LerpFunctions.lerpByTime(sliderButton.transform, new Vector3(sliderButton.transform.localPosition.x - 1000, sliderButton.transform.localPosition.y, sliderButton.transform.localPosition.z), 1, 0.1f));
            StartCoroutine(LerpFunctions.lerpByTime(sliderBackground.transform, new Vector3(sliderBackground.transform.localPosition.x - 1000, sliderBackground.transform.localPosition.y, sliderBackground.transform.localPosition.z), 1, 0.1f));

            hideSlider = false;
        }
        slideScore = (sliderButton.transform.position.y - downSliderY) * 100 / (topSliderY - downSliderY);

        if (sliderMoveUp && !hideSlider && sliderMovement)
        {
            // A lerp with factor deltaTime * 2 eases toward the top, so it slows near the end. At
            // 60 fps each frame covers about 3% of the gap. The turn happens when the button is
            // within 45 units, so it never waits on the slow tail.
            sliderButton.transform.localPosition = Vector3.Lerp(sliderButton.transform.localPosition, new Vector3(sliderButton.transform.localPosition.x, topSliderY, sliderButton.transform.localPosition.z), Time.deltaTime * 2f);

            if (Vector3.Distance(sliderButton.transform.localPosition, new Vector3(sliderButton.transform.localPosition.x, topSliderY, sliderButton.transform.localPosition.z)) < 45)
            {
                sliderMoveUp = false;
                sliderMoveDown = true;

                // Drain stays off until the slider has reached the top and the bottom once each
                // since the last hit. After that, every turn costs one point.
                if (!timeToDecreaseBar)
                {
                    if (!decreaseUp)
                    {
                        decreaseUp = true;
                    }

                    if (decreaseUp && decreaseDown)
                    {
                        timeToDecreaseBar = true;
                    }

                }
                else
                {
                    energyCounter--;
                    if (energyCounter <= 0)
                    {
                        energyCounter = 0;
                        // Energy used up by draining ends the round through the gum controller and
                        // hides the slider.
                        gum.GetComponent<GumController>().gameOver();

                        readyToCatchSliderPosition = false;

                        sliderMoveDown = false;
                        sliderMoveUp = false;
                        sliderMovement = false;
                        stopToSlide();
                    }
                    else
                    {
                        // The bar and the number are brought up to date after each point of drain.
                        energyBarTargetScale = new Vector3(energyBarFinishScale.x + energyCounter / startEnergyCounter * (energyBarStartScale.x - energyBarFinishScale.x), energyBarFinishScale.y, energyBarFinishScale.z);

                        StartCoroutine(LerpFunctions.smoothNumberChange(energyBarScoreText, int.Parse(energyBarScoreText.GetComponent<Text>().text), energyCounter, 10));
                        changeEnergyBar = true;
                    }
                }
            }
        }

        // Works like the upward branch, but toward downSliderY. Reaching the bottom sets
        // decreaseDown and turns the slider upward.
        if (sliderMoveDown && !hideSlider && sliderMovement)
        {
            sliderButton.transform.localPosition = Vector3.Lerp(sliderButton.transform.localPosition, new Vector3(sliderButton.transform.localPosition.x, downSliderY, sliderButton.transform.localPosition.z), Time.deltaTime * 2f);

            if (Vector3.Distance(sliderButton.transform.localPosition, new Vector3(sliderButton.transform.localPosition.x, downSliderY, sliderButton.transform.localPosition.z)) < 45)
            {
                sliderMoveDown = false;
                sliderMoveUp = true;
                if (!timeToDecreaseBar)
                {
                    if (!decreaseDown)
                    {
                        decreaseDown = true;
                    }

                    if (decreaseUp && decreaseDown)
                    {
                        timeToDecreaseBar = true;
                    }

                }
                else
                {
                    energyCounter--;

                    if (energyCounter <= 0)
                    {
                        energyCounter = 0;
                        gum.GetComponent<GumController>().gameOver();


                        readyToCatchSliderPosition = false;

                        sliderMoveDown = false;
                        sliderMoveUp = false;
                        sliderMovement = false;
                        stopToSlide();
                    }
                    else
                    {
                        energyBarTargetScale = new Vector3(energyBarFinishScale.x + energyCounter / startEnergyCounter * (energyBarStartScale.x - energyBarFinishScale.x), energyBarFinishScale.y, energyBarFinishScale.z);

                        StartCoroutine(LerpFunctions.smoothNumberChange(energyBarScoreText, int.Parse(energyBarScoreText.GetComponent<Text>().text), energyCounter, 10));
                        changeEnergyBar = true;
                        
                    }

                }

            }
        }



        // While waiting for the start tap, the tap text grows back to its saved scale and then
        // pulses. Once the tap has happened, hideTapText shrinks it to zero and deactivates it.
        if (needTapToStart)
        {
            if (showTapText)
            {
                // A fixed factor per frame, so the speed depends on frame rate. The grow step ends
                // within 0.1 of the saved scale and then hands over to the pulse.
                tapText.transform.localScale = Vector3.Lerp(tapText.transform.localScale,tapTextScale,0.08f);
                if(Vector3.Distance(tapText.transform.localScale, tapTextScale) < 0.1f)
                {
                    tapScaleUp = true;
                    tapScaleDown = false;
                    showTapText = false;

                }
            }

            if(tapScaleUp)
            {
                tapText.transform.localScale = Vector3.Lerp(tapText.transform.localScale, new Vector3(0.85f,0.85f,0.85f), 0.05f);
                if (Vector3.Distance(tapText.transform.localScale, new Vector3(0.85f, 0.85f, 0.85f)) < 0.05f)
                {
                    tapScaleUp = false;
                    tapScaleDown = true;

                }
            }

            if (tapScaleDown)
            {
                tapText.transform.localScale = Vector3.Lerp(tapText.transform.localScale, new Vector3(0.65f, 0.65f, 0.65f), 0.05f);
                if (Vector3.Distance(tapText.transform.localScale, new Vector3(0.65f, 0.65f, 0.65f)) < 0.05f)
                {
                    tapScaleDown = false;
                    tapScaleUp = true;

                }
            }

        }else if(hideTapText)
        {
            // When the scale is near zero, all tap flags are cleared and the object is
            // deactivated. enableStartButton activates it again.
            tapText.transform.localScale = Vector3.Lerp(tapText.transform.localScale, new Vector3(0, 0, 0), 0.15f);
            if (Vector3.Distance(tapText.transform.localScale, new Vector3(0, 0, 0)) < 0.01f)
            {
                hideTapText = false;
                tapScaleUp = false;
                tapScaleDown = false;
                showTapText = false;
                tapText.SetActive(false);
            }

        }

        // The bar and the panel are tinted red while the bar moves, and a deeper red is used when
        // the target width is below 0.3. Both turn white again once the bar is within 0.004 of the
        // target.
        if (changeEnergyBar)
        {
            energyBarSprite.GetComponent<Image>().color = new Color(0.9056f, 0.277f, 0.277f);
            energyScores.GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 0.8f, 0.8f);

            if (energyBarTargetScale.x<0.3f)
            {
                energyBarSprite.GetComponent<Image>().color = new Color(0.9245f,0.0479f,0.0479f);
            }

            energyBarSprite.transform.localScale = Vector3.Lerp(energyBarSprite.transform.localScale, energyBarTargetScale, 0.05f);

            if (Vector3.Distance(energyBarSprite.transform.localScale, energyBarTargetScale) < 0.004f)
            {
                energyBarSprite.GetComponent<Image>().color = new Color(1, 1, 1);
                energyScores.GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f);
                changeEnergyBar = false;
            }
        }


        if (sliderShadowTimeToRemove)
        {
            // The shadow slides 200 units left of where it was placed. It is deactivated once it
            // is within 5 units of that spot.
            sliderShadow.transform.localPosition = Vector3.Lerp(sliderShadow.transform.localPosition, sliderShadowPosition + new Vector3(-200, 0, 0), 0.1f);
            if (Vector3.Distance(sliderShadow.transform.localPosition, sliderShadowPosition + new Vector3(-200, 0, 0)) < 5)
            {
                sliderShadowTimeToRemove = false;
                sliderShadow.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Called by Invoke 0.34 s after a hit, just after the 0.3 s pop-up has finished.
    /// </summary>
    private void scaleDownEnergyText()
    {
        StartCoroutine(LerpFunctions.scaleByTime(energyBarScoreText.transform, new Vector3(1f, 1f, 1f), 0.3f, 0.01f));
    }

    /// <summary>
    /// Called by Invoke 0.95 s after a hit to stop the score animation that the hit turned on.
    /// </summary>
    private void stopAnimatorEnergy()
    {
        energyScores.GetComponent<Animator>().enabled = false;
    }

    /// <summary>
    /// Restores the alpha that pauseSlide set to 0. Then it snaps the button to the bottom and
    /// starts it upward with clicks enabled.
    /// </summary>
    private void slideUp()
    {
        Debug.Log("slideUp");
        sliderButton.GetComponent<Image>().color = new Color(sliderButton.GetComponent<Image>().color.r, sliderButton.GetComponent<Image>().color.g, sliderButton.GetComponent<Image>().color.b, 1f);
        sliderButton.transform.localPosition = new Vector3(sliderButton.transform.localPosition.x, downSliderY, sliderButton.transform.localPosition.z);

        sliderMoveUp = true;
        sliderMoveDown = false;
        sliderMovement = true;
        readyToCatchSliderPosition = true;

    }

    /// <summary>
    /// Works like slideUp but starts from the top and moves down. In the code shown only
    /// startToSlide calls it.
    /// </summary>
    private void slideDown()
    {
        Debug.Log("slideDown");
        sliderButton.GetComponent<Image>().color = new Color(sliderButton.GetComponent<Image>().color.r, sliderButton.GetComponent<Image>().color.g, sliderButton.GetComponent<Image>().color.b, 1f);
        sliderButton.transform.localPosition = new Vector3(sliderButton.transform.localPosition.x, topSliderY, sliderButton.transform.localPosition.z);

        sliderMoveUp = false;
        sliderMoveDown = true;
        sliderMovement = true;
        readyToCatchSliderPosition = true;
    }

    /// <summary>
    /// Freezes the slider where it is and makes the button invisible. It does not clear
    /// readyToCatchSliderPosition; the click code does that itself.
    /// </summary>
    public void pauseSlide()
    {
        Debug.Log("pauseSlide");
        sliderMovement=false;
        sliderMoveUp = false;
        sliderMoveDown = false;
        sliderButton.GetComponent<Image>().color = new Color(sliderButton.GetComponent<Image>().color.r, sliderButton.GetComponent<Image>().color.g, sliderButton.GetComponent<Image>().color.b, 0f);
    }
    
    /// <summary>
    /// Stops all motion and asks Update to move the slider off-screen on its next frame.
    /// </summary>
    public void stopToSlide()
    {
        
        Debug.Log("stopToSlide");
        sliderMoveUp = false;
        sliderMoveDown = false;
        sliderMovement = false;
        hideSlider = true;
    }

    /// <summary>
    /// The integer Random.Range(0, 2) returns 0 or 1, so each direction is chosen with equal
    /// chance.
    /// </summary>
    public void startToSlide()
    {
        Debug.Log("start to slide");
        sliderMovement = true;

        readyToCatchSliderPosition = true;


        if (Random.Range(0, 2) < 1)
        {
            sliderButton.transform.localPosition = new Vector3(sliderButton.transform.localPosition.x, downSliderY, sliderButton.transform.localPosition.z);
            slideUp();
        }
        else
        {
            sliderButton.transform.localPosition = new Vector3(sliderButton.transform.localPosition.x, topSliderY, sliderButton.transform.localPosition.z);
            slideDown();
        }
    }

    /// <summary>
    /// Called by Invoke 1.2 s after the menu music stops. Music is checked again when it runs.
    /// </summary>
    private void startPlayingCityMusic()
    {
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            musicObject.GetComponent<MusicScript>().startPlayingCity();
        }
    }

    /// <summary>
    /// Starts a round. It does nothing unless the game is waiting for the tap and no game over is
    /// pending.
    /// </summary>
    public void tapToStartClick()
    {
        if (needTapToStart && PlayerPrefs.GetInt("GameOver")==0)
        {
            // daily is optional; Unity's object-to-bool conversion skips it when it is unset.
            if (daily)  daily.GetComponent<DailyReward>().disableRewardObjects();


            if (PlayerPrefs.GetInt("Music") == 1)
            {
                musicObject.GetComponent<MusicScript>().stopPlayingMenu();
                Invoke("startPlayingCityMusic", 1.2f);
            }
            needTapToStart = false;

            hideTapText = true;
            
            menuControl.disableBlur();
            menuControl.clearAllAnimations();

            if (PlayerPrefs.GetInt("Ed_Tap") == 0)
            {
                educationCanvas.GetComponent<EducationScript>().showHowToTap();
            }
            else
            {
                educationCanvas.GetComponent<EducationScript>().hideHowToQuest();
                educationCanvas.GetComponent<EducationScript>().hideHowToEnergy();
                educationCanvas.GetComponent<EducationScript>().hideHowToGum();

            }

            showSlider = true;
            hideSlider = false;

            // Energy is read again from PlayerPrefs, and this becomes the full-bar baseline for
            // the whole round.
            energy = PlayerPrefs.GetInt("Energy") + PlayerPrefs.GetInt("PowerLevel");
            energyCounter = energy * 20;
            startEnergyCounter = energyCounter;
            
            StartCoroutine(LerpFunctions.smoothNumberChange(energyBarScoreText, int.Parse(energyBarScoreText.GetComponent<Text>().text), energyCounter, 10));
            energyBarTargetScale = energyBarStartScale;
            changeEnergyBar = true;

            menuControl.setPanelDown(true);
            menuControl.verifyPlayerSkin();
            menuControl.showCurrentSkin();

            menuControl.clearMoneyAnimations();

            widthDecreaser = PlayerPrefs.GetFloat("WidthDecreaser");

            Debug.Log("Вызываем начало игры в жевачке");
            gum.GetComponent<GumController>().startGameSettings();

            // Restores the inspector widths and resting zone heights. Then the zones animate to
            // the in-round heights.
            perfectWidth = memoryPerfectWidth;
            defaultWidth = memoryDefaultWidth;
            sliderPerfectZone.transform.localScale = new Vector3(sliderPerfectZone.transform.localScale.x, 0.033f * perfectWidth + 0.048f, sliderPerfectZone.transform.localScale.z);
            sliderDefaultZone.transform.localScale = new Vector3(sliderDefaultZone.transform.localScale.x, 0.0267f * defaultWidth - 0.0041f, sliderDefaultZone.transform.localScale.z);

            gumImage.SetActive(true);
            gumImage.transform.localScale = new Vector3(0f, 0f, 0f);
            // The gum image is raised 20 units at zero scale, then lerps back down while growing
            // to full size.
            gumImage.transform.localPosition = new Vector3(gumImage.transform.localPosition.x, gumImage.transform.localPosition.y + 20f, gumImage.transform.localPosition.z);
                    
            StartCoroutine(LerpFunctions.lerpByTime(gumImage.transform, new Vector3(gumImage.transform.localPosition.x, gumImage.transform.localPosition.y - 20f, gumImage.transform.localPosition.z), 1f, 5f));
            StartCoroutine(LerpFunctions.scaleByTime(gumImage.transform, new Vector3(1f, 1f, 1f), 1f, 0.01f));

            StartCoroutine(LerpFunctions.scaleByTime(sliderPerfectZone.transform, new Vector3(sliderPerfectZone.transform.localScale.x, 0.068f * perfectWidth + 0.034f, sliderPerfectZone.transform.localScale.z), 1f, 0.01f));
            StartCoroutine(LerpFunctions.scaleByTime(sliderDefaultZone.transform, new Vector3(sliderDefaultZone.transform.localScale.x, 0.0256f * defaultWidth + 0.034f, sliderDefaultZone.transform.localScale.z), 1f, 0.01f));


            player.GetComponent<PlayerScript>().stopChewing();
        }
    }


    /// <summary>
    /// Ends a round and resets it. Energy, the bar, widths and blowCount are restored, and the
    /// start tap comes back after 1.5 s. stopToSlide sets hideSlider, but it is cleared again two
    /// lines later, so this method starts no hide tween.
    /// </summary>
    public void skipToStart()
    {
        widthDecreaser = PlayerPrefs.GetFloat("WidthDecreaser");

        energy = PlayerPrefs.GetInt("Energy") + PlayerPrefs.GetInt("PowerLevel");
        energyCounter = energy*20;

        StartCoroutine(LerpFunctions.smoothNumberChange(energyBarScoreText, int.Parse(energyBarScoreText.GetComponent<Text>().text), energyCounter, 2));
        energyBarTargetScale = energyBarStartScale;
        changeEnergyBar = true;

        menuControl.setPanelUp(true);
        readyToCatchSliderPosition = false;
        stopToSlide();
        hideSlider = false;
        sliderMovement = false;
        blowCount = 0;
        perfectWidth = memoryPerfectWidth;
        defaultWidth = memoryDefaultWidth;

        gumImage.SetActive(false);
       
        player.GetComponent<PlayerScript>().startChewing();

        Invoke("enableStartButton", 1.5f);
    }

    /// <summary>
    /// Called by Invoke from skipToStart. Clearing GameOver lets clicks and the start tap through
    /// again.
    /// </summary>
    private void enableStartButton()
    {
        Debug.Log("enable start button");
        PlayerPrefs.SetInt("GameOver", 0); //можно показать кнопку НАЧАТЬ

        showTapText = true;
        tapText.SetActive(true);
        needTapToStart = true;
    }

    /// <summary>
    /// The value s is only logged and passed to refreshMoney.
    /// </summary>
    public void setEarnedScore(float s)
    {
        Debug.Log("В слайдер пришло " + s.ToString() + " из gum");
        menuControl.enableMovingCar();
        menuControl.refreshMoney(s); //рефрешим деньги на игровом экране
        menuControl.enableBlur();


    }

    /// <summary>
    /// Reads energy from PlayerPrefs again and updates the number and the level text. It does not
    /// change startEnergyCounter or the bar scale.
    /// </summary>
    public void refreshEnergySettings()
    {
        energy = PlayerPrefs.GetInt("Energy") + PlayerPrefs.GetInt("PowerLevel");
        energyCounter = energy*20;

        StartCoroutine(LerpFunctions.smoothNumberChange(energyBarScoreText, int.Parse(energyBarScoreText.GetComponent<Text>().text), energyCounter, 2));
        energyBarLevelText.GetComponent<Text>().text = (PlayerPrefs.GetInt("PowerLevel") + 1).ToString();
    }

    /// <summary>
    /// Called by Invoke 0.7 s after a click, so the shadow stays in place briefly before it slides
    /// away.
    /// </summary>
    private void shadowAway()
    {
        sliderShadowTimeToRemove = true;
    }
        
}
