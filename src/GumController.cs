/*
 * Runs one round of a gum-blowing game. Each slider result passed to gumScaleUp raises the height,
 * and Update then plays a stretch step and a shrink step that scroll the scene before handing
 * control back to the slider. The scene moves through city, sky and space phases, held in
 * cityStyle, skyStyle and spaceStyle, and each phase scrolls its own objects and awards medals.
 * Steps chain through flags that Update polls and Invoke calls that set them once an animation's
 * time is up. gameOver leads, through everythingGoToDefault, to every object animating back to
 * positions cached in Start, and startGameSettings must run before the next round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start reads every public scene object without null checks, so each one must be assigned before
/// the scene runs.
/// </summary>
public class GumController : MonoBehaviour {

    public GameObject gameCanvas;

    public GameObject gum;
    public GameObject slider;
    public GameObject cloudExample;
    public GameObject recordLine;

    public GameObject spaceBackground;
    public GameObject starsParallax;
    public GameObject player;

    public GameObject medalObject;

    public GameObject prefabSkyObject;
    public GameObject challengePanel;
    public GameObject musicObject;

    public GameObject blowingGum;

    // Пачка объектов в отдельных массивах, с которыми можно будет работать с помощью цикла
    private float cityBottomY = -1300;
    /// <summary>
    /// These city layers are scaled and sunk as a group, and the last entry's local y is tested
    /// against cityBottomY (-1300) to decide when the city phase ends.
    /// </summary>
    public GameObject[] cityLayers;

    public GameObject[] planets;
    public GameObject[] spaceObjects;

    public ParticleSystem blow1;
    public ParticleSystem blow2;

    //представление слоёв города, их начально положение, размеры и прочее
    private Vector3[] cityStartPositions;
    private Vector3[] cityStartScales;

    //размеры жевательной резинки
    public Vector3 currentScale;
    public Vector3 targetScaleUp;
    public Vector3 targetScaleDown;
    /// <summary>
    /// Holds one slot per city layer. It is filled on each city scale-up and applied on the
    /// following scale-down, so at most 14 layers fit. Slot 0 also sets the player's shrink.
    /// </summary>
    private Vector3[] targetScales = new Vector3[14];
    private Vector3 firstScaleUp;
    private Vector3 secondScaleUp;
    private Vector3 thirdScaleUp;

    //начальные позиции планет в космосе
    private Vector3[] planetsPos;

    //начальные позиции всех объектов в небе
    private Vector3[] clouds1Pos;
    private Vector3[] clouds2Pos;
    private Vector3[] skyObjectsPos;
    private Vector3[] spaceObjectsPos;
    /// <summary>
    /// Becomes true once a space object has been started on its horizontal flight, so startMove
    /// runs only once per object until the flag is cleared when the object is lerped back.
    /// </summary>
    private bool[] spaceObjectsShowing;
    private Vector3 starsParallaxPos;

    /// <summary>
    /// Indexed by medal: 0 and 1 come from height, 2 from entering the sky, 3 from the balloon and
    /// 4 from the stars. Medals 5 to 11 come from planets[0] to planets[6] passing y 0, and 12 from
    /// planets[6] passing -1000. startGameSettings clears the flags, so each medal shows once per
    /// round.
    /// </summary>
    private bool[] medalsShown;

    public SliderController sliderScript;

    private bool cityStyle = true;

    /// <summary>
    /// Accumulated height of the round, the sum of the truncated powers. It drives the gum's target
    /// y, the score, the font size, the height medals and the sky-to-space window.
    /// </summary>
    private int high;
    /// <summary>
    /// Last slider value with up to ±1 of random jitter. It scales the city shrink and the scroll
    /// distance in every phase.
    /// </summary>
    private float power;
    /// <summary>
    /// Score for the current height, 130.82 × e^(0.0225 × high). It is set back to 0 by
    /// startGameSettings.
    /// </summary>
    private float highscore;
    private float changeScale;

    //переменные для челленжа
    private int s_money;
    private int s_prig;
    private int s_gameScore;
    /// <summary>
    /// Counts consecutive blows whose p is exactly 20. s_perf_max keeps the longest run, and both
    /// reach the challenge panel through sendScoreToChallenge.
    /// </summary>
    private int s_perf;
    private int s_perf_max;
    private int s_ball;
    private int s_moon;
    private int s_jup;
    private int s_uran;

    //сигналы о том, что нужно менять масштаб жевательной резинки
    private bool timeToScaleUp;
    private bool timeToScaleDown;
    private bool scaleBuildings;
    /// <summary>
    /// Set by setGoToDefault. The next Update consumes it and starts the return animation for
    /// whichever phase was active.
    /// </summary>
    private bool everythingGoToDefault;
    /// <summary>
    /// Stops the rocket's flight from being started more than once per round. Both reset paths
    /// clear it.
    /// </summary>
    private bool movingRocket;

    //различные параметры смещения для разных объектов
    float planetSpeedUp = 2;
    float planetSpeedDown = 10;
    float starsBackParallaxSpeed = 40;
    /// <summary>
    /// Local y the gum rises to in the city and sky stretch steps, set in gumScaleUp from high.
    /// </summary>
    float targetY;
    /// <summary>
    /// The gum's resting local y, read in Start and again in startGameSettings. removeCityObjects
    /// brings the gum back to it.
    /// </summary>
    float defaultGumY;

    //то, что будет отображаться в счётчике
    float newHighscore;
    float currentHighscore;

    private bool timeToMoveCityDown = false;
    private bool cityDownFinished = false;

    /// <summary>
    /// Scroll distance of the current step, recomputed from power in each sky and space branch.
    /// Planets and space objects use it as their distance too.
    /// </summary>
    private int cloudSpeed;

    /// <summary>
    /// Base durations in seconds of the stretch and shrink steps. Most branches shorten them by a
    /// PowerLevel factor: in the city, PowerLevel 10 gives 0.7 × (1 − 10/50) = 0.56 s up and 0.96 s
    /// down.
    /// </summary>
    private float upTime = 0.7f;
    private float downTime = 1.2f;

    private bool skyStyle = false;
    private bool spaceStyle = false;

    //объекты неба
    public GameObject[] cloud1;
    public GameObject[] cloud2;

    public GameObject balloon;
    public GameObject farBall;
    public GameObject airplane;
    public GameObject rocket;
    public GameObject ceppelin;

    /// <summary>
    /// Taken from cloud1 only. cloud2, clouds1Pos and clouds2Pos are indexed with it as well, so
    /// cloud2 needs at least as many entries.
    /// </summary>
    int cloudsCount;

    //параметры создания этих объектов
    public Vector2 heightCloudSpawn;

    public GameObject gumZnak;

    public GameObject scoreTextObject;
    public Text scoreText;

    int cityLayersCount;

    //При какой высоте можно будет начать отображать фон перехода в космос(звёзд)
    bool timeToShowSpaceBackground;
    /// <summary>
    /// A height window of 180 units, fixed at the first sky shrink. The space background and stars
    /// fade in over it, and crossing its end switches to space.
    /// </summary>
    float startHighToShowSpaceBack;
    float endHighToShowSpaceBack;

    /// <summary>
    /// The player's local position at Start, which removeCityObjects restores.
    /// </summary>
    Vector3 startPlayerPosition;

    private void Start()
    {
        // Cached once. Every sound in this class plays through this source with PlayOneShot.
        audio = GetComponent<AudioSource>();
        blow1.Stop();
        blow2.Stop();
        blowingGum.SetActive(false);
        // Rest y of the gum, later used as the base for targetY.
        defaultGumY = gum.transform.localPosition.y;

        scoreText.text = "";

        cityLayersCount = cityLayers.Length;
        startPlayerPosition = player.transform.localPosition;

        //Вот такими строчками создаётся массив с заданным типом элементов и количеством ячеек
        cityStartPositions = new Vector3[cityLayers.Length];
        cityStartScales = new Vector3[cityLayers.Length];

        // These snapshots let startGameSettings (instantly) and removeCityObjects (animated) undo
        // the shrinking and sinking of the layers.
        for (int i = 0; i < cityLayersCount; i++)
        {
            cityStartPositions[i] = cityLayers[i].transform.localPosition;
            cityStartScales[i] = cityLayers[i].transform.localScale;
        }

        //Медали

        medalObject.SetActive(false);
        // Zero scale, so that showMedal can grow the medal to 1.
        medalObject.transform.localScale = new Vector3(0, 0, 0);

        //Всего 13 медалей на данный момент существуют, выводим их в массив
        medalsShown = new bool[13];
        for (int i = 0; i < medalsShown.Length; i++)
        {
            medalsShown[i] = false;
        }


        //Небо

        skyObjectsPos = new Vector3[5];

        cloudsCount = cloud1.Length;

        clouds1Pos = new Vector3[cloudsCount];
        clouds2Pos = new Vector3[cloudsCount];


        //Зададим ускорения объектам неба

        farBall.GetComponent<FlyingObject>().startMoveRandomly(-400, 400, 0.08f);
        balloon.GetComponent<FlyingObject>().startMoveRandomly(-400, 400, 0.3f);
        ceppelin.GetComponent<FlyingObject>().startMoveRandomly(-400, 400, 0.45f);
        airplane.GetComponent<FlyingObject>().startMoveRandomly(-400, 400, 0.2f);


        // Fixed slot order used by every reset lerp: 0 farBall, 1 balloon, 2 airplane, 3 ceppelin,
        // 4 rocket.
        skyObjectsPos[0] = farBall.transform.localPosition;
        skyObjectsPos[1] = balloon.transform.localPosition;
        skyObjectsPos[2] = airplane.transform.localPosition;
        skyObjectsPos[3] = ceppelin.transform.localPosition;
        skyObjectsPos[4] = rocket.transform.localPosition;

        // Positions are read before the objects are hidden, so they are the targets the reset
        // lerps return to.
        for (int i = 0; i < cloudsCount; i++)
        {
            clouds1Pos[i] = cloud1[i].transform.localPosition;
            clouds2Pos[i] = cloud2[i].transform.localPosition;
            cloud1[i].SetActive(false);
            cloud2[i].SetActive(false);
        }

        farBall.SetActive(false);
        balloon.SetActive(false);
        airplane.SetActive(false);
        rocket.SetActive(false);
        ceppelin.SetActive(false);

        //Космос

        planetsPos = new Vector3[planets.Length];

        // Planets start hidden, and enableSpace shows them when the sky phase ends.
        for (int i = 0; i < planets.Length; i++)
        {
            planetsPos[i] = planets[i].transform.localPosition;
            planets[i].SetActive(false);
        }


        spaceObjectsPos = new Vector3[spaceObjects.Length];
        spaceObjectsShowing = new bool[spaceObjects.Length];
        // Space objects start hidden and unflagged. enableSpace shows them, and the space branches
        // start their flights.
        for (int i = 0; i < spaceObjects.Length; i++)
        {
            spaceObjectsPos[i] = spaceObjects[i].transform.localPosition;
            spaceObjectsShowing[i] = false;
            spaceObjects[i].SetActive(false);
        }

        //От этой картинки происходит анимация далёких звёзд
        starsParallaxPos = starsParallax.transform.localPosition;
        starsParallax.SetActive(false);

        //Это фон, на который затем будет устанавливаться и анимироваться из прозрачного в непрозрачный
        spaceBackground.SetActive(false);
    }

    private void Update()
    {
        // Keeps the score label on the gum marker every frame, including during the reset.
        scoreTextObject.transform.position = gumZnak.transform.position;

        if (everythingGoToDefault)
        {
            Debug.Log("Everything go to default");

            scoreText.text = "";
            everythingGoToDefault = false;

            // Sky and city objects are switched on first, so the return animations below are
            // visible even for objects a phase change had hidden.
            enableSky();
            enableCityObjects();

            // Space music is stopped whichever phase the round ended in.
            if (PlayerPrefs.GetInt("Music") == 1)
            {
                musicObject.GetComponent<MusicScript>().stopPlayingSpace();
            }

            //В зависимости от текущего типа состояние,  
            //ставим состояния, возвращающие всё по местам
            if (spaceStyle)
            {

                // Clearing all three flags keeps the sky and city branches below from also running
                // this frame, so only one reset path fires.
                spaceStyle = false;
                skyStyle = false;
                cityStyle = false;

                movingRocket = false;

                // The rocket is first placed at a fixed point, and the later lerp to
                // skyObjectsPos[4] starts from there.
                rocket.transform.localPosition = new Vector3(-1170f, -2034f, 0);

                StartCoroutine(LerpFunctions.lerpByTime(starsParallax.transform, starsParallaxPos, downTime * 2, 5));
                StartCoroutine(LerpFunctions.alphaToZero(starsParallax.GetComponent<Image>(), downTime * 2));
                StartCoroutine(LerpFunctions.alphaToZero(spaceBackground.GetComponent<Image>(), downTime * 2));

                for (int i = 0; i < planets.Length; i++)
                {
                    StartCoroutine(LerpFunctions.lerpByTime(planets[i].transform, planetsPos[i], downTime, 5));
                }

                for (int i = 0; i < spaceObjects.Length; i++)
                {
                    StartCoroutine(LerpFunctions.lerpByTime(spaceObjects[i].transform, spaceObjectsPos[i], downTime, 5));
                    spaceObjectsShowing[i] = false;
                }

                // The return is staged. With downTime 1.2, sky objects return at 1.2 s, city and
                // gum at 2.5 s, and setSkipToStart runs at 4.2 s, after the city's 1.2 s lerp has
                // ended.
                Invoke("removeSkyObjects", downTime);

                Invoke("removeCityObjects", downTime * 2 + 0.1f);

                Invoke("setSkipToStart", downTime * 3.5f);
            }

            if (skyStyle)
            {
                // Clearing cityStyle stops the city branch below from also running this frame.
                skyStyle = false;
                cityStyle = false;

                movingRocket = false;

                rocket.transform.localPosition = new Vector3(-1170f, -2034f, 0);

                StartCoroutine(LerpFunctions.lerpByTime(starsParallax.transform, starsParallaxPos, downTime, 0.1f));
                StartCoroutine(LerpFunctions.alphaToZero(starsParallax.GetComponent<Image>(), downTime));
                StartCoroutine(LerpFunctions.alphaToZero(spaceBackground.GetComponent<Image>(), downTime));

                for (int i = 0; i < cloudsCount; i++)
                {
                    StartCoroutine(LerpFunctions.lerpByTime(cloud1[i].transform, clouds1Pos[i], downTime, 5));
                    StartCoroutine(LerpFunctions.lerpByTime(cloud2[i].transform, clouds2Pos[i], downTime, 5));
                }

                StartCoroutine(LerpFunctions.lerpByTime(farBall.transform, skyObjectsPos[0], downTime, 5));
                StartCoroutine(LerpFunctions.lerpByTime(balloon.transform, skyObjectsPos[1], downTime, 5));
                StartCoroutine(LerpFunctions.lerpByTime(ceppelin.transform, skyObjectsPos[3], downTime, 5));
                StartCoroutine(LerpFunctions.lerpByTime(rocket.transform, skyObjectsPos[4], downTime, 5));
                StartCoroutine(LerpFunctions.lerpByTime(airplane.transform, skyObjectsPos[2], downTime, 5));




                // In the sky path the city returns at 1.3 s and setSkipToStart runs at 3.0 s.
                Invoke("removeCityObjects", downTime + 0.1f);
                Invoke("setSkipToStart", downTime * 2.5f);
            }

            if (cityStyle)
            {
                // In the city path the city returns after 0.1 s and setSkipToStart runs at 1.8 s.
                Invoke("removeCityObjects", 0 + 0.1f);
                Invoke("setSkipToStart", downTime * 1.5f);
            }

        }
        else
        {
            //В зависимости от типа состояния — ставим правильные коэффициенты и значения:
            // позиции радиального слайдера, слоёв облаков, их слоёв и прочего, и метод реагирования на это

            if (currentHighscore > 0)
            {
                // Each frame the shown score closes 20% of the gap, and it snaps once it is within
                // a thousandth of the target, so a target of 1241 snaps inside 1.24. gumScaleUp
                // copies the old highscore here, so the first blow of a round starts from 0 and
                // the counter stays blank until the second blow.
                currentHighscore = Mathf.Lerp(currentHighscore, newHighscore, 0.2f);
                if (Mathf.Abs(newHighscore - currentHighscore) < newHighscore / 1000)
                {
                    currentHighscore = newHighscore;
                }
                scoreText.text = changeScoreText(currentHighscore);
            }

            //Если это самое первое выплёвывание жевачки, то надо все предметы космоса переместить опять за экран :
            switch (sliderScript.blowCount)
            {
                // While the slider reports its first blow, space objects still in view are lerped
                // back. Update then returns before the phase branches, so any pending scale flag
                // waits.
                case 1:
                    for (int i = 0; i < spaceObjects.Length; i++)
                    {
                        if (spaceObjectsShowing[i])
                        {
                            StartCoroutine(LerpFunctions.lerpByTime(spaceObjects[i].transform, spaceObjectsPos[i], downTime, 5));
                            spaceObjectsShowing[i] = false;
                        }
                    }
                    return;
            }

            #region cityStyle
            // City step: the up branch stretches the gum toward targetY and computes each layer's
            // shrink. The down branch shrinks the gum, player and layers, then hands back to the
            // slider.
            if (cityStyle)
            {
                if (timeToScaleUp)
                {

                    timeToScaleUp = false;

                    // Duration example: PowerLevel 10 gives 0.7 × 0.8 = 0.56 s. The integer
                    // PowerLevel is divided by 50f, so the division is done in floats.
                    StartCoroutine(LerpFunctions.scaleByTime(gum.transform, targetScaleUp, upTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 50f), 0.1f));
                    StartCoroutine(LerpFunctions.lerpByTime(gum.transform, new Vector3(gum.transform.localPosition.x, targetY, gum.transform.localPosition.z), upTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 50f), 0.1f));

                    for (int i = 0; i < cityLayersCount; i++)
                    {
                        // Deeper layers shrink less. With power 20, layer 0 goes to 1 − 20/60 ≈
                        // 0.667 of its scale and layer 4 to 1 − 20/64 = 0.6875.
                        targetScales[i] = new Vector3(cityLayers[i].transform.localScale.x * (1 - power / (60 + i)), cityLayers[i].transform.localScale.y * (1 - power / (60 + i)), cityLayers[i].transform.localScale.z * (1 - power / (60 + i)));
                    }

                    // The shrink is flagged 0.1 s after the stretch ends, so the two steps don't
                    // overlap.
                    Invoke("setTimeToScaleDown", upTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 50f) + 0.1f);

                }
                if (timeToScaleDown)
                {

                    timeToScaleDown = false;

                    StartCoroutine(LerpFunctions.scaleByTime(gum.transform, targetScaleDown, downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 50f), 0.1f));

                    // The player shrinks along with the front layer while its scale x is above
                    // 0.75. After that it sinks 14 units per step instead.
                    if (player.transform.localScale.x > 0.75f)
                    {
                        StartCoroutine(LerpFunctions.scaleByTime(player.transform, targetScales[0], downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 50f), 0.01f));
                    }
                    else
                    {
                        StartCoroutine(LerpFunctions.lerpByTime(player.transform, new Vector3(player.transform.localPosition.x, player.transform.localPosition.y - 14, player.transform.localPosition.z), downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 50f), 0.1f));
                    }


                    // Once the front layer is below 0.09 scale, the layers are no longer scaled by
                    // targetScales, and the sinking branch just below runs in this same frame.
                    if (cityLayers[0].transform.localScale.x < 0.09f)
                    {
                        timeToMoveCityDown = true;
                    }
                    else
                    {
                        for (int i = 0; i < cityLayersCount; i++)
                        {
                            StartCoroutine(LerpFunctions.scaleByTime(cityLayers[i].transform, targetScales[i], downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 50f), 0.01f));
                        }
                    }


                    // Hands the turn back to the slider 0.1 s after the shrink.
                    Invoke("setStartToSlide", downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 50f) + 0.1f);
                }
                if (timeToMoveCityDown)
                {

                    timeToMoveCityDown = false;
                    Debug.Log("Сейчас город должен уходить вниз");
                    for (int i = 0; i < cityLayersCount; i++)
                    {
                        // Each sinking step scales x and y by 0.6 and z by 0.7, and lowers the
                        // layer 250 units.
                        StartCoroutine(LerpFunctions.scaleByTime(cityLayers[i].transform, new Vector3(cityLayers[i].transform.localScale.x * 0.6f, cityLayers[i].transform.localScale.y * 0.6f, cityLayers[i].transform.localScale.z * 0.7f),
                            downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 50f), 0.01f));
                        StartCoroutine(LerpFunctions.lerpByTime(cityLayers[i].transform, new Vector3(cityLayers[i].transform.localPosition.x, cityLayers[i].transform.localPosition.y - 250, cityLayers[i].transform.localPosition.z),
                            downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 50f), 0.1f));
                    }

                    // Switches to the sky once the last layer is below cityBottomY. At 250 units a
                    // step, a layer starting at y 0 needs six steps to pass -1300.
                    if (cityLayers[cityLayersCount - 1].transform.localPosition.y < cityBottomY)
                    {
                        skyStyle = true;

                        if (!medalsShown[2])
                        {
                            medalsShown[2] = true;
                            showMedal();
                            medalObject.GetComponent<MedalScript>().setSprite("clouds");
                            if (PlayerPrefs.GetInt("Music") == 1)
                            {
                                audio.PlayOneShot(medal2, 0.8f);
                            }
                        }

                        cityStyle = false;

                        // Sky objects are switched on and the city is hidden, then the clouds drop
                        // 400 units.
                        enableSky();
                        disableCityObjects();

                        for (int i = 0; i < cloudsCount; i++)
                        {
                            StartCoroutine(LerpFunctions.lerpByTime(cloud1[i].transform, new Vector3(cloud1[i].transform.localPosition.x, cloud1[i].transform.localPosition.y - 400f, cloud1[i].transform.localPosition.z), downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 50f), 0.1f));
                            StartCoroutine(LerpFunctions.lerpByTime(cloud2[i].transform, new Vector3(cloud2[i].transform.localPosition.x, cloud2[i].transform.localPosition.y - 400f, cloud2[i].transform.localPosition.z), downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 50f), 0.1f));
                        }
                    }
                }
            }
            #endregion
            #region skyStyle
            // The city branch may set skyStyle in the same frame, but its flags have already been
            // cleared, so the sky branch first acts on the next blow.
            if (skyStyle)
            {
                if (timeToScaleUp)
                {

                    timeToScaleUp = false;
                    //Тут можно поиграться с коэффициентом изменения
                    StartCoroutine(LerpFunctions.scaleByTime(gum.transform, targetScaleUp, upTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 150f), 0.01f));
                    StartCoroutine(LerpFunctions.lerpByTime(gum.transform, new Vector3(gum.transform.localPosition.x, targetY, gum.transform.localPosition.z), upTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 75f), 0.1f));

                    //Ускорения моментального смещения облаков

                    cloudSpeed = (int)(220 * (power / 20));

                    // Power 20 gives a cloudSpeed of 220 here and 600 on the shrink step.
                    for (int i = 0; i < cloudsCount; i++)
                    {
                        StartCoroutine(LerpFunctions.Move_Routine(cloud1[i].transform, new Vector3(cloud1[i].transform.localPosition.x, cloud1[i].transform.localPosition.y - cloudSpeed, cloud1[i].transform.localPosition.z), upTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 75f)));
                        StartCoroutine(LerpFunctions.Move_Routine(cloud2[i].transform, new Vector3(cloud2[i].transform.localPosition.x, cloud2[i].transform.localPosition.y - cloudSpeed, cloud2[i].transform.localPosition.z), upTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 75f)));

                        // These four moves sit inside the cloud loop, so balloon, ceppelin,
                        // farBall and airplane each get one move started per cloud index.
                        StartCoroutine(LerpFunctions.Move_Routine(balloon.transform, new Vector3(balloon.transform.localPosition.x, balloon.transform.localPosition.y - cloudSpeed, balloon.transform.localPosition.z), upTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 75f)));
                        StartCoroutine(LerpFunctions.Move_Routine(ceppelin.transform, new Vector3(ceppelin.transform.localPosition.x, ceppelin.transform.localPosition.y - cloudSpeed, ceppelin.transform.localPosition.z), upTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 75f)));
                        StartCoroutine(LerpFunctions.Move_Routine(farBall.transform, new Vector3(farBall.transform.localPosition.x, farBall.transform.localPosition.y - cloudSpeed, farBall.transform.localPosition.z), upTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 75f)));
                        StartCoroutine(LerpFunctions.Move_Routine(airplane.transform, new Vector3(airplane.transform.localPosition.x, airplane.transform.localPosition.y - cloudSpeed, airplane.transform.localPosition.z), upTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 75f)));
                    }

                    Invoke("setTimeToScaleDown", upTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 150f) + 0.1f);
                }
                if (timeToScaleDown)
                {

                    timeToScaleDown = false;

                    // The first sky shrink fixes the space window. If high is 300 here, space
                    // begins once high passes 480.
                    if (!timeToShowSpaceBackground)
                    {
                        startHighToShowSpaceBack = high;
                        endHighToShowSpaceBack = high + 180;
                        timeToShowSpaceBackground = true;
                    }

                    StartCoroutine(LerpFunctions.scaleByTime(gum.transform, targetScaleDown, downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 75f), 0.01f));
                    StartCoroutine(LerpFunctions.lerpByTime(player.transform, new Vector3(player.transform.localPosition.x, player.transform.localPosition.y - 18, player.transform.localPosition.z), downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 75f), 0.1f));

                    cloudSpeed = (int)(600 * (power / 20));

                    for (int i = 0; i < cloudsCount; i++)
                    {
                        StartCoroutine(LerpFunctions.Move_Routine(cloud1[i].transform, new Vector3(cloud1[i].transform.localPosition.x, cloud1[i].transform.localPosition.y - cloudSpeed, cloud1[i].transform.localPosition.z), downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 75f)));
                        StartCoroutine(LerpFunctions.Move_Routine(cloud2[i].transform, new Vector3(cloud2[i].transform.localPosition.x, cloud2[i].transform.localPosition.y - cloudSpeed, cloud2[i].transform.localPosition.z), downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 75f)));
                        StartCoroutine(LerpFunctions.Move_Routine(balloon.transform, new Vector3(balloon.transform.localPosition.x, balloon.transform.localPosition.y - cloudSpeed, balloon.transform.localPosition.z), downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 75f)));
                        StartCoroutine(LerpFunctions.Move_Routine(ceppelin.transform, new Vector3(ceppelin.transform.localPosition.x, ceppelin.transform.localPosition.y - cloudSpeed, ceppelin.transform.localPosition.z), downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 75f)));
                        StartCoroutine(LerpFunctions.Move_Routine(farBall.transform, new Vector3(farBall.transform.localPosition.x, farBall.transform.localPosition.y - cloudSpeed, farBall.transform.localPosition.z), downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 75f)));
                        StartCoroutine(LerpFunctions.Move_Routine(airplane.transform, new Vector3(airplane.transform.localPosition.x, airplane.transform.localPosition.y - cloudSpeed, airplane.transform.localPosition.z), downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 75f)));
                    }

                    // The balloon medal fires once the balloon has scrolled down to local y 0.
                    if (!medalsShown[3] && balloon.transform.localPosition.y <= 0)
                    {
                        medalsShown[3] = true;
                        showMedal();
                        s_ball = 1;
                        medalObject.GetComponent<MedalScript>().setSprite("balloon");
                        if (PlayerPrefs.GetInt("Music") == 1)
                        {
                            audio.PlayOneShot(medal3, 0.8f);
                        }
                    }

                    if (timeToShowSpaceBackground)
                    {
                        Debug.Log("До космоса осталось " + (endHighToShowSpaceBack - high));
                        if (high > endHighToShowSpaceBack)
                        {
                            //переходим в космос
                            skyStyle = false;
                            // From here on only the space branch runs. Sky objects are hidden, and
                            // planets and space objects are shown.
                            spaceStyle = true;

                            enableSpace();
                            disableSkyObjects();

                            if (PlayerPrefs.GetInt("Music") == 1)
                            {
                                // City music stops now, and space music starts 1.2 s later through
                                // startPlayingSpaceMusic.
                                musicObject.GetComponent<MusicScript>().stopPlayingCity();
                                Invoke("startPlayingSpaceMusic", 1.2f);
                            }

                        }
                        else
                        {
                            // Within 50 units of the window's end, the rocket flight is started
                            // once.
                            if (endHighToShowSpaceBack - high < 50 & !movingRocket)
                            {
                                rocket.GetComponent<FlyingObject>().movingRocket();
                                movingRocket = true;
                            }

                            Debug.Log("Стартую корутину от " + spaceBackground.GetComponent<Image>().color.a + " до " + ((high -
                                startHighToShowSpaceBack) / (endHighToShowSpaceBack - startHighToShowSpaceBack)));
                            // Both backgrounds fade toward the fraction of the window covered so
                            // far, so high 90 above the start gives alpha 0.5.
                            StartCoroutine(LerpFunctions.fromAlphaToAlpha(spaceBackground.GetComponent<Image>(), spaceBackground.GetComponent<Image>().color.a, ((high -
                                startHighToShowSpaceBack) / (endHighToShowSpaceBack - startHighToShowSpaceBack)), downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 75f)));
                            StartCoroutine(LerpFunctions.fromAlphaToAlpha(starsParallax.GetComponent<Image>(), starsParallax.GetComponent<Image>().color.a, ((high -
                                startHighToShowSpaceBack) / (endHighToShowSpaceBack - startHighToShowSpaceBack)), downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 75f)));
                            StartCoroutine(LerpFunctions.lerpByTime(starsParallax.transform, new Vector3(starsParallax.transform.localPosition.x, starsParallax.transform.localPosition.y - 10, starsParallax.transform.localPosition.z), downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 75f), 0.1f));

                            // Reads the alpha as it stands now rather than the target just set, so
                            // the medal can trail the fade by a step. This medal plays no sound.
                            if (!medalsShown[4] && starsParallax.GetComponent<Image>().color.a >= 0.5f)
                            {
                                medalsShown[4] = true;
                                showMedal();
                                medalObject.GetComponent<MedalScript>().setSprite("stars");
                            }
                        }

                    }

                    // The hand-back uses the /150 factor while the shrink used /75. With
                    // PowerLevel 30 it fires at 1.2 × 0.8 + 0.1 = 1.06 s, after the 0.72 s shrink.
                    Invoke("setStartToSlide", downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 150f) + 0.1f);
                }
            }
            #endregion
            #region spaceStyle
            // Space step: planets, space objects and the star layer scroll down by power-scaled
            // distances, and planet medals are checked after each shrink.
            if (spaceStyle)
            {
                if (timeToScaleUp)
                {

                    timeToScaleUp = false;

                    cloudSpeed = (int)(200 * (power / 20));
                    // The gum's stretch here uses upTime unscaled, and setTimeToScaleDown fires at
                    // 0.8 s whatever the PowerLevel.
                    StartCoroutine(LerpFunctions.scaleByTime(gum.transform, targetScaleUp, upTime, 0.01f));

                    for (int i = 0; i < planets.Length; i++)
                    {
                        // Each up step shrinks every planet to 95% of its current scale, so after
                        // ten steps a planet is about 60% of its size (0.95^10 ≈ 0.599).
                        StartCoroutine(LerpFunctions.scaleByTime(planets[i].transform, planets[i].transform.localScale * 0.95f, upTime, 0.1f));
                        StartCoroutine(LerpFunctions.Move_Routine(planets[i].transform, new Vector3(planets[i].transform.localPosition.x, planets[i].transform.localPosition.y - cloudSpeed,
                            planets[i].transform.localPosition.z), upTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 100f)));
                    }
                    Debug.Log("first space obj y = " + spaceObjects[0].transform.localPosition.y);
                    for (int i = 0; i < spaceObjects.Length; i++)
                    {
                        StartCoroutine(LerpFunctions.Move_Routine(spaceObjects[i].transform, new Vector3(spaceObjects[i].transform.localPosition.x, spaceObjects[i].transform.localPosition.y - cloudSpeed,
                            spaceObjects[i].transform.localPosition.z), upTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 100f)));
                        // A space object starts its single horizontal flight once its y drops
                        // below 1700. startMove gets its negated x and a random magnitude of
                        // 1.4–2.4 carrying the sign of that negated x.
                        if (spaceObjects[i].transform.localPosition.y < 1700 && spaceObjectsShowing[i] == false)
                        {
                            spaceObjectsShowing[i] = true;
                            spaceObjects[i].GetComponent<FlyingObject>().startMove(-spaceObjects[i].transform.localPosition.x, Mathf.Sign(-spaceObjects[i].transform.localPosition.x) * Random.Range(1.4f, 2.4f));
                        }
                    }

                    // The star layer moves half of starsBackParallaxSpeed (20) on up steps and the
                    // full 40 on down steps.
                    StartCoroutine(LerpFunctions.lerpByTime(starsParallax.transform, new Vector3(starsParallax.transform.localPosition.x, starsParallax.transform.localPosition.y -
                        starsBackParallaxSpeed / 2, starsParallax.transform.localPosition.z), upTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 100f), 0.1f));

                    Invoke("setTimeToScaleDown", upTime + 0.1f);
                }
                if (timeToScaleDown)
                {

                    timeToScaleDown = false;

                    cloudSpeed = (int)(600 * (power / 20));
                    StartCoroutine(LerpFunctions.scaleByTime(gum.transform, targetScaleDown, downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 200f), 0.01f));

                    for (int i = 0; i < planets.Length; i++)
                    {
                        StartCoroutine(LerpFunctions.Move_Routine(planets[i].transform, new Vector3(planets[i].transform.localPosition.x, planets[i].transform.localPosition.y - cloudSpeed,
                            planets[i].transform.localPosition.z), downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 100f)));
                    }
                    for (int i = 0; i < spaceObjects.Length; i++)
                    {
                        StartCoroutine(LerpFunctions.Move_Routine(spaceObjects[i].transform, new Vector3(spaceObjects[i].transform.localPosition.x, spaceObjects[i].transform.localPosition.y - cloudSpeed,
                            spaceObjects[i].transform.localPosition.z), downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 100f)));
                        if (spaceObjects[i].transform.localPosition.y < 1700 && spaceObjectsShowing[i] == false)
                        {
                            spaceObjectsShowing[i] = true;
                            // Down steps give new flights a smaller random magnitude, 1.0–2.0.
                            spaceObjects[i].GetComponent<FlyingObject>().startMove(-spaceObjects[i].transform.localPosition.x, Mathf.Sign(-spaceObjects[i].transform.localPosition.x) * Random.Range(1.0f, 2.0f));
                        }
                    }

                    StartCoroutine(LerpFunctions.Move_Routine(starsParallax.transform, new Vector3(starsParallax.transform.localPosition.x, starsParallax.transform.localPosition.y -
                        starsBackParallaxSpeed, starsParallax.transform.localPosition.z), downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 100f)));

                    Invoke("setStartToSlide", downTime * (1 - PlayerPrefs.GetInt("PowerLevel") / 200f) + 0.1f);

                    // Medal checks run after each space shrink, using planet positions as they
                    // stand at that moment.
                    checkSpaceMedals();
                }
            }
            #endregion

        }
    }

    //Вызывается, когда выплёвывание жвачки на данный момент остановилось и необходимо растянуть жвачку и изменить её масштаб перед опусканием
    public void gumScaleUp(int p)
    {
        // A p of exactly 20 extends the streak. Any other value ends it and keeps the longest run
        // in s_perf_max.
        if (p == 20)
        {
            s_perf++;
        }
        else
        {
            if (s_perf > s_perf_max)
            {
                s_perf_max = s_perf;
            }
            s_perf = 0;
        }
        // Jitter is ±1, and high adds the value truncated toward zero, so 19.6 adds 19 and 20.4
        // adds 20.
        power = p + Random.Range(-1.0f, 1.0f);

        if (PlayerPrefs.GetInt("Music") == 1)
        {
            audio.PlayOneShot(blowSound[UnityEngine.Random.Range(0, blowSound.Length)], 0.8f);
        }

        // Update's phase branch reads this flag on its next frame.
        timeToScaleUp = true;
        timeToScaleDown = false;
        high = high + (int)power;
        Debug.Log("High = " + high);

        if (high > 200)
        {
            // Above height 200 the gum's target is clamped to 500 units below its rest position;
            // below that the log curve in gumDrop() sets the drop.
            targetY = defaultGumY - 500;
        }
        else
        {
            // gumDrop(high) is a natural log curve, so the target drop grows quickly at first and then
            // flattens. For high = 100 it gives about 282, so targetY is about defaultGumY - 302.
            // For high = 1, gumDrop returns -340.48, which places targetY above the rest position.
            targetY = defaultGumY - gumDrop(high) - 20;
        }

        // The counter animates from the previous score to the new one. High 100 gives 130.82 ×
        // e^2.25 ≈ 1241.
        currentHighscore = highscore;
        highscore = 130.82f * Mathf.Exp(0.0225f * high);
        newHighscore = highscore;

        // Font size follows the new height.
        changeScoreFontSize(high);

        switch (sliderScript.blowCount)
        {
            // On the slider's first blow the gum only drops 30 units and grows to 8, and the
            // slider restarts 0.2 s later, while Update's phase branches skip this blow.
            case 1:
                Debug.Log("switch in gum scale up");
                StartCoroutine(LerpFunctions.lerpByTime(gum.transform, new Vector3(gum.transform.localPosition.x, gum.transform.localPosition.y - 30, gum.transform.localPosition.z), upTime, 5));
                StartCoroutine(LerpFunctions.scaleByTime(gum.transform, new Vector3(8, 8, 8), upTime, 0.01f));

                Invoke("setStartToSlide", upTime + 0.2f);
                break;
        }

        // The two height medals fire once each, above 40 and above 100. The second also sets
        // s_prig for the challenge.
        if (high > 40 && !medalsShown[0])
        {
            medalsShown[0] = true;
            showMedal();
            medalObject.GetComponent<MedalScript>().setSprite("city1");
            if (PlayerPrefs.GetInt("Music") == 1)
            {
                audio.PlayOneShot(medal1, 0.8f);
            }
        }

        if (high > 100 && !medalsShown[1])
        {
            medalsShown[1] = true;
            showMedal();
            s_prig = 1;
            if (PlayerPrefs.GetInt("Music") == 1)
            {
                audio.PlayOneShot(medal1, 0.8f);
            }
            medalObject.GetComponent<MedalScript>().setSprite("city2");
        }
    }

    private AudioSource audio;
    public AudioClip[] blowSound;
    public AudioClip blowOff;
    public AudioClip medal1;
    public AudioClip medal2;
    public AudioClip medal3;
    public AudioClip medal4;

    //Вызывается, когда прыжки закончились
    public void gameOver()
    {
        Debug.Log("Game Over: Отправляем " + newHighscore.ToString() + " из gum, вызываем go to default");
        blow1.Play();
        blow2.Play();
        //Даём прозрачность жевательной резинке, чтоб была спрайтом взрыва, а не её самой
        gum.GetComponent<Image>().color = new Color(gum.GetComponent<Image>().color.r, gum.GetComponent<Image>().color.g,
            gum.GetComponent<Image>().color.b, 0);
        // The burst sprite shrinks from 3 to 0.3 over 1.5 s.
        blowingGum.SetActive(true);
        blowingGum.GetComponent<RectTransform>().localScale = new Vector3(3, 3, 3);
        StartCoroutine(LerpFunctions.scaleByTime(blowingGum.transform, new Vector3(0.3f, 0.3f, 0.3f), 1.5f, 0.01f));

        // Stores the saved money plus this round's score for the challenge panel. No PlayerPrefs
        // value is written here.
        s_money = PlayerPrefs.GetInt("Money") + (int)newHighscore;

        // Reports round completion to GameAnalytics with the truncated score.
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "Game", (int)newHighscore);

        sliderScript.setEarnedScore(newHighscore);
        s_gameScore = (int)newHighscore;

        if (PlayerPrefs.GetInt("Vibrate") == 1)
        {
            StartCoroutine(Vibrate());
        }

        // The reset is deferred by one second. StopAllCoroutines in setGoToDefault then also ends
        // the 1.5 s burst shrink at that point.
        Invoke("setGoToDefault", 1);
        scoreText.text = "";

    }

    public void setGoToDefault()
    {
        Debug.Log("Возвращение к состоянию по умолчанию");

        timeToScaleUp = false;
        timeToScaleDown = false;
        // Halts every coroutine on this component, so in-progress lerps and fades stop where they
        // are, and the return animation starts from those positions.
        StopAllCoroutines();
        currentHighscore = 0;
        scoreText.text = "";
        // Update picks this up on its next frame.
        everythingGoToDefault = true;
    }

    private float gumDrop(int x)
    {
        // Natural-log curve that is zero at x ≈ 12.41 (e^(340.48/135.18)) and negative below it.
        return 135.18f * Mathf.Log(x) - 340.48f;
    }

    public void startGameSettings()
    {
        Debug.Log("Начало игры в жевачке - сбрасываем параметры");
        // Stops leftover coroutines before the layers snap back, so that no running lerp pulls
        // them away again.
        StopAllCoroutines();
        currentHighscore = 0;
        scoreTextObject.transform.position = gumZnak.transform.position;

        // Re-reads the gum's rest y, since the reset lerp has placed it there.
        defaultGumY = gum.transform.localPosition.y;

        for (int i = 0; i < cityLayersCount; i++)
        {
            cityLayers[i].transform.localPosition = cityStartPositions[i];
            cityLayers[i].transform.localScale = cityStartScales[i];
        }

        timeToScaleUp = false;
        timeToScaleDown = false;
        everythingGoToDefault = false;
        high = 0;
        highscore = 0f;
        timeToShowSpaceBackground = false;

        skyStyle = false;
        spaceStyle = false;
        cityStyle = true;

        // changeScoreFontSize(0) below also gives 60.
        scoreText.fontSize = 60;
        scoreText.text = "";

        changeScoreFontSize(high);

        // Challenge stats are not reset here; sendScoreToChallenge zeroes them.
        for (int i = 0; i < medalsShown.Length; i++)
        {
            medalsShown[i] = false;
        }

    }

    private Color changeFilterColorToTheSky(float start, float end, float current)
    {
        float cr = 0.23930001f;
        // t is the fraction of the way from start to end, capped at 1. Red falls from 1 to 1 − cr,
        // so halfway gives 1 − 0.1197 ≈ 0.880, while green, blue and alpha 0.15 stay fixed.
        float t = Mathf.Abs(current - start) / Mathf.Abs(end - start);
        if (t > 1)
        {
            t = 1;
        }
        return new Color(1 - (t * cr), 0.7607f, 1, (150f / 1000));
    }

    private Color changeFilterColorToTheSpace(float start, float end, float current)
    {
        // Same as the sky version with a smaller red drop: at t = 1 red is 0.7734.
        float cr = 0.22659999f;
        float t = Mathf.Abs(current - start) / Mathf.Abs(end - start);
        if (t > 1)
        {
            t = 1;
        }
        return new Color(1 - (t * cr), 0.7607f, 1, (150f / 1000));
    }

    private void changeScoreFontSize(int high)
    {
        // Font size follows high between 60 and 140: high 100 gives 100, 30 gives 60 and 200 gives
        // 140.
        if (high > 60)
        {
            if (high < 140)
            {
                scoreText.fontSize = high;
            }
            else
            {
                scoreText.fontSize = 140;
            }
        }
        else
        {
            scoreText.fontSize = 60;
        }
    }

    private void enableCityObjects()
    {
        for (int i = 0; i < cityLayersCount; i++)
        {
            cityLayers[i].SetActive(true);
        }
    }

    private void disableCityObjects()
    {
        for (int i = 0; i < cityLayersCount; i++)
        {
            cityLayers[i].SetActive(false);
        }
    }

    private void enableSky()
    {
        for (int i = 0; i < cloudsCount; i++)
        {
            cloud2[i].SetActive(true);
            cloud1[i].SetActive(true);
        }
        // The rocket, stars and space background are switched on too, so the sky phase can fade
        // the last two in.
        farBall.SetActive(true);
        balloon.SetActive(true);
        ceppelin.SetActive(true);
        airplane.SetActive(true);

        rocket.SetActive(true);

        starsParallax.SetActive(true);
        spaceBackground.SetActive(true);
    }

    private void enableSpace()
    {
        for (int i = 0; i < spaceObjects.Length; i++)
        {
            spaceObjects[i].SetActive(true);
        }
        for (int i = 0; i < planets.Length; i++)
        {
            planets[i].SetActive(true);
        }
    }

    private void disableSkyObjects()
    {
        // Unity's bool check on farBall skips the whole block if that object is missing or
        // destroyed.
        if (farBall)
        {
            for (int i = 0; i < cloudsCount; i++)
            {
                cloud1[i].SetActive(false);
                cloud2[i].SetActive(false);
            }
            farBall.SetActive(false);
            balloon.SetActive(false);
            rocket.SetActive(false);
            ceppelin.SetActive(false);
            airplane.SetActive(false);
        }
    }

    private void disableSpaceObjects()
    {
        // Same guard as in disableSkyObjects, keyed on starsParallax.
        if (starsParallax)
        {
            for (int i = 0; i < spaceObjects.Length; i++)
            {
                spaceObjects[i].SetActive(false);
            }
            starsParallax.SetActive(false);
            spaceBackground.SetActive(false);
            for (int i = 0; i < planets.Length; i++)
            {
                planets[i].SetActive(false);
            }
        }
    }

    private string changeScoreText(float highscore)
    {
        string s;
        // Values from 100000 to 999999 show whole thousands, so 123456 becomes "123K". Above
        // 999999, millions are shown with two decimals, so 1234567 becomes "1.23M". Below 100000
        // the truncated integer is shown.
        if (highscore > 99999 && highscore < 1000000)
        {
            s = (((int)highscore) / 1000).ToString() + "K";
        }
        else if (highscore > 999999)
        {
            s = ((highscore) / 1000000).ToString("F2") + "M";
        }
        else
        {
            s = ((int)highscore).ToString();
        }
        return s;
    }

    IEnumerator Vibrate()
    {
        float interval = 0.05f;
        WaitForSeconds wait = new WaitForSeconds(interval);
        
        // Each loop runs its body once, since t reaches interval after one pass, so this gives two
        // vibrations 0.15 s apart.
        for(float t=0; t<interval; t+=interval) {
            Handheld.Vibrate();
            yield return wait;
        }
        yield return new WaitForSeconds(0.1f);
        for(float t=0; t<interval; t+=interval) {
            Handheld.Vibrate();
            yield return wait;
        }
    }

    private void showMedal()
    {
        // The medal grows to full size in 0.3 s, starts shrinking at 1.3 s, and is switched off
        // 0.4 s after that. A second medal in that time reuses the same object and queues another
        // hide.
        medalObject.SetActive(true);
        StartCoroutine(LerpFunctions.scaleByTime(medalObject.transform, new Vector3(1, 1, 1), 0.3f, 0.01f));
        Invoke("hideMedal", 1.3f);
    }

    private void hideMedal()
    {
        StartCoroutine(LerpFunctions.scaleByTime(medalObject.transform, new Vector3(0, 0, 0), 0.3f, 0.01f));
        Invoke("deactivateMedal", 0.4f);
    }

    private void deactivateMedal()
    {
        medalObject.SetActive(false);
    }

    /// <summary>
    /// Invoked at the end of a stretch, so that Update runs the phase's shrink branch on the next
    /// frame.
    /// </summary>
    private void setTimeToScaleDown()
    {
        Debug.Log("Вызываем уменьшение жевачки");
        timeToScaleDown = true;
    }

    private void setStartToSlide()
    {

        Debug.Log("Вызываем начало движения ползунка");
        // Gives control back to the slider for the next blow.
        sliderScript.startToSlide();

    }

    private void setSkipToStart()
    {
        // Last step of the reset: hides the burst, sky and space objects, sends the round's stats
        // and returns the slider to its start.
        blowingGum.SetActive(false);
        disableSkyObjects();
        disableSpaceObjects();
        sendScoreToChallenge();
        sliderScript.skipToStart();
    }

    private void sendScoreToChallenge()
    {
        // A streak still running at game end is counted before reporting. All stats are then
        // zeroed for the next round.
        if (s_perf > s_perf_max)
        {
            s_perf_max = s_perf;
        }
        challengePanel.GetComponent<ChallengePanelScript>().setScore(s_money, s_prig, s_gameScore, s_perf_max, s_ball, s_moon, s_jup, s_uran);
        s_money = 0;
        s_prig = 0;
        s_gameScore = 0;
        s_perf_max = 0;
        s_perf = 0;
        s_ball = 0;
        s_moon = 0;
        s_jup = 0;
        s_uran = 0;
    }

    private void checkSpaceMedals()
    {
        // Each planet medal fires once, when that planet's local y reaches 0, so planets needs at
        // least 7 entries. Only the moon, jupiter and uran medals set challenge stats.
        if (!medalsShown[5] && planets[0].transform.localPosition.y <= 0)
        {
            medalsShown[5] = true;
            showMedal();
            medalObject.GetComponent<MedalScript>().setSprite("moon");
            if (PlayerPrefs.GetInt("Music") == 1)
            {
                audio.PlayOneShot(medal4, 0.8f);
            }
            s_moon = 1;
        }
        if (!medalsShown[6] && planets[1].transform.localPosition.y <= 0)
        {
            medalsShown[6] = true;
            showMedal();
            medalObject.GetComponent<MedalScript>().setSprite("mars");
            if (PlayerPrefs.GetInt("Music") == 1)
            {
                audio.PlayOneShot(medal4, 0.8f);
            }
        }
        if (!medalsShown[7] && planets[2].transform.localPosition.y <= 0)
        {
            medalsShown[7] = true;
            showMedal();
            medalObject.GetComponent<MedalScript>().setSprite("jupiter");
            s_jup = 1;
            if (PlayerPrefs.GetInt("Music") == 1)
            {
                audio.PlayOneShot(medal4, 0.8f);
            }
        }
        if (!medalsShown[8] && planets[3].transform.localPosition.y <= 0)
        {
            medalsShown[8] = true;
            showMedal();
            medalObject.GetComponent<MedalScript>().setSprite("saturn");
            if (PlayerPrefs.GetInt("Music") == 1)
            {
                audio.PlayOneShot(medal4, 0.8f);
            }
        }
        if (!medalsShown[9] && planets[4].transform.localPosition.y <= 0)
        {
            medalsShown[9] = true;
            showMedal();
            medalObject.GetComponent<MedalScript>().setSprite("uran");
            s_uran = 1;
            if (PlayerPrefs.GetInt("Music") == 1)
            {
                audio.PlayOneShot(medal4, 0.8f);
            }
        }
        if (!medalsShown[10] && planets[5].transform.localPosition.y <= 0)
        {
            medalsShown[10] = true;
            showMedal();
            medalObject.GetComponent<MedalScript>().setSprite("neptun");
            if (PlayerPrefs.GetInt("Music") == 1)
            {
                audio.PlayOneShot(medal4, 0.8f);
            }
        }
        if (!medalsShown[11] && planets[6].transform.localPosition.y <= 0)
        {
            medalsShown[11] = true;
            showMedal();
            medalObject.GetComponent<MedalScript>().setSprite("pluton");
            if (PlayerPrefs.GetInt("Music") == 1)
            {
                audio.PlayOneShot(medal4, 0.8f);
            }
        }
        // The last medal needs planets[6] to go a further 1000 units down.
        if (!medalsShown[12] && planets[6].transform.localPosition.y <= -1000)
        {
            medalsShown[12] = true;
            showMedal();
            medalObject.GetComponent<MedalScript>().setSprite("god");
            if (PlayerPrefs.GetInt("Music") == 1)
            {
                audio.PlayOneShot(medal4, 0.8f);
            }
        }
    }

    private void removeSkyObjects()
    {
        // Clearing skyStyle ends the sky branch. Every sky object, the rocket included, is pulled
        // back to its cached start over downTime.
        skyStyle = false;
        for (int i = 0; i < cloudsCount; i++)
        {
            StartCoroutine(LerpFunctions.lerpByTime(cloud1[i].transform, clouds1Pos[i], downTime, 5));
            StartCoroutine(LerpFunctions.lerpByTime(cloud2[i].transform, clouds2Pos[i], downTime, 5));
        }

        StartCoroutine(LerpFunctions.lerpByTime(farBall.transform, skyObjectsPos[0], downTime, 5));
        StartCoroutine(LerpFunctions.lerpByTime(balloon.transform, skyObjectsPos[1], downTime, 5));
        StartCoroutine(LerpFunctions.lerpByTime(ceppelin.transform, skyObjectsPos[3], downTime, 5));
        StartCoroutine(LerpFunctions.lerpByTime(rocket.transform, skyObjectsPos[4], downTime, 5));
        StartCoroutine(LerpFunctions.lerpByTime(airplane.transform, skyObjectsPos[2], downTime, 5));
    }

    /// <summary>
    /// The buildings, player and gum are restored to their start sizes and positions over
    /// downTime, with the gum shrinking back to 0.2. The gum is made visible again only after the
    /// move, at 1.1 × downTime.
    /// </summary>
    private void removeCityObjects()
    {
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            audio.PlayOneShot(blowOff, 0.8f);
        }
        for (int i = 0; i < cityLayersCount; i++)
        {
            Debug.Log("Увеличиваем здания");
            StartCoroutine(LerpFunctions.scaleByTime(cityLayers[i].transform, cityStartScales[i], downTime, 0.01f));
            StartCoroutine(LerpFunctions.lerpByTime(cityLayers[i].transform, cityStartPositions[i], downTime, 0.1f));
        }
        StartCoroutine(LerpFunctions.scaleByTime(player.transform, new Vector3(1, 1, 1), downTime, 0.01f));
        StartCoroutine(LerpFunctions.lerpByTime(player.transform, startPlayerPosition, downTime, 0.1f));
        StartCoroutine(LerpFunctions.scaleByTime(gum.transform, new Vector3(0.2f, 0.2f, 0.2f), downTime, 0.01f));
        // Only y is restored; x and z keep their current values.
        StartCoroutine(LerpFunctions.lerpByTime(gum.transform, new Vector3(gum.transform.localPosition.x, defaultGumY, gum.transform.localPosition.z), downTime, 0.1f));

        Invoke("enableGumSprite", downTime * 1.1f);

    }

    private void enableGumSprite()
    {
        // Restores full alpha after gameOver set it to 0.
        gum.GetComponent<Image>().color = new Color(gum.GetComponent<Image>().color.r, gum.GetComponent<Image>().color.g,
            gum.GetComponent<Image>().color.b, 1);
    }

    private void startPlayingSpaceMusic()
    {
        // The setting is read when this fires, 1.2 s after the switch to space.
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            musicObject.GetComponent<MusicScript>().startPlayingSpace();
        }
    }

}
