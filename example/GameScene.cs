// The game's scene, built in code as the Inspector would have it: every object, component and
// public field the scripts read, linked as in the game. Sprites and clips are blank placeholders
// with names; the numbers are plain values that let a round go from the city through the sky into
// space.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each GameScene builds a complete, fresh set of objects in its constructor and keeps handles to
/// the scripts and buttons that the host drives. Reloading the scene builds another GameScene
/// rather than reusing this one.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Assigned only by the builder lambda in Register, so it refers to the most recently loaded
    /// scene. It is null until SceneManager.LoadScene("Game") first runs that builder.
    /// </summary>
    public static GameScene current;

    /// <summary>
    /// Every GameObject created through Make, in creation order; Host.Look walks this list to find
    /// what is shown. Copies made later by Instantiate are not added here.
    /// </summary>
    public readonly List<GameObject> objects = new List<GameObject>();

    /// <summary>
    /// Set once by the constructor; the host calls handlers and checks buttons through these.
    /// </summary>
    public SliderController slider;
    public GumController gum;
    public MainMenuController menu;
    public ChallengePanelScript quests;
    public DailyReward daily;
    public PlayerScript player;
    public MusicScript music;
    /// <summary>
    /// These three are kept as GameObjects because the host only checks that they are shown and
    /// reads their Button component.
    /// </summary>
    public GameObject startButton;
    public GameObject resetButton;
    public GameObject clearButton;

    /// <summary>Registers the scene, so that SceneManager.LoadScene("Game") builds it (again).</summary>
    public static void Register()
    {
        // Assigning by key replaces any earlier builder, so calling Register again does not add a
        // second entry. Each load both builds a scene and stores it in current.
        Engine.scenes["Game"] = () => current = new GameScene();
    }

    /// <summary>
    /// Attach calls Awake as soon as a script is added to an active object, so each script's Awake
    /// runs before the fields assigned after its AddComponent. Only Start, run in the first
    /// Engine.Step, sees every field set.
    /// </summary>
    GameScene()
    {
        // The camera comes first: its Awake writes the first-launch defaults that the others read.
        Make("Main Camera").AddComponent<CameraController>();

        var musicObject = Make("Music");
        musicObject.AddComponent<AudioSource>();

        // The game screen: city, sky, space, the player and the gum.
        var game = Make("GameCanvas").transform;
        // Six layers named City0 to City5, all stacked at y = -1100 with no sprite. The Image
        // array goes to menu.city and the GameObjects to gum.cityLayers; both match the six-sprite
        // arrays cityBlur and cityNormal.
        var cityImages = new Image[6];
        var cityLayers = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            cityImages[i] = Picture("City" + i, game, null, 0, -1100);
            cityLayers[i] = cityImages[i].gameObject;
        }
        // Two branches mirrored at x = -450 and 450, matching the two sprites in branchBlur and
        // branchNormal.
        var branches = new[] { Picture("Branch0", game, null, -450, 300), Picture("Branch1", game, null, 450, 300) };

        var cloud1 = new GameObject[3];
        var cloud2 = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Clouds alternate sides. cloud1 holds Cloud1, Cloud3 and Cloud5 on the left at y =
            // 700, 1500 and 2300; cloud2 holds Cloud2, Cloud4 and Cloud6 on the right at y = 1100,
            // 1900 and 2700, so each is 400 above the previous one.
            cloud1[i] = Picture("Cloud" + (2 * i + 1), game, null, -300, 700 + 800 * i).gameObject;
            cloud2[i] = Picture("Cloud" + (2 * i + 2), game, null, 300, 1100 + 800 * i).gameObject;
        }
        var farBall = Picture("FarBalloon", game, "far balloon", 0, 2000).gameObject;
        var balloon = Picture("Balloon", game, "balloon", -200, 1200).gameObject;
        var airplane = Picture("Airplane", game, "airplane", 200, 1800).gameObject;
        var ceppelin = Picture("Zeppelin", game, "zeppelin", -100, 2600).gameObject;
        // The rocket starts at (-1170, -2034), outside the 1080 by 1920 area around the origin
        // that Host.OnScreen accepts.
        var rocket = Picture("Rocket", game, "rocket", -1170, -2034).gameObject;

        var spaceBackground = Picture("SpaceBackground", game, "space", 0, 0);
        // Space and stars start with alpha 0, and Host.Look lists only images whose alpha is above
        // 0.05. They stay unlisted until a script raises their alpha.
        spaceBackground.color = new Color(1, 1, 1, 0);
        var starsParallax = Picture("Stars", game, "stars", 0, 0);
        starsParallax.color = new Color(1, 1, 1, 0);
        var planetNames = new[] { "Moon", "Mars", "Jupiter", "Saturn", "Uranus", "Neptune", "Pluto" };
        var planets = new GameObject[planetNames.Length];
        for (int i = 0; i < planets.Length; i++)
            planets[i] = Picture(planetNames[i], game, planetNames[i].ToLower(), i % 2 == 0 ? -250 : 250, 200 + 1000 * i).gameObject;
        var spaceObjects = new[]
        {
            Picture("Satellite", game, "satellite", -500, 2000).gameObject,
            Picture("Comet", game, "comet", 500, 2400).gameObject,
            Picture("Ufo", game, "ufo", -450, 2800).gameObject,
        };

        var playerImage = Picture("Player", game, null, 0, -600);
        // The mouth has an Animator but no Image or Text, so Host.Look never prints it. It sits 20
        // below the player's centre.
        var mouth = Make("Mouth", playerImage.transform, 0, -20);
        mouth.AddComponent<Animator>();
        mouth.transform.localScale = new Vector3(1, 0.18f, 1);
        var cheek = Picture("Cheek", playerImage.transform, "cheek", 30, 0).gameObject;

        var gumObject = Picture("Gum", game, "gum", 0, -450).gameObject;
        // The gum's rect is 100 by 100 and its scale starts at 0.2. targetScaleUp and
        // targetScaleDown below are given in the same scale units.
        gumObject.GetComponent<RectTransform>().rect = new Rect(0, 0, 100, 100);
        gumObject.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        gumObject.AddComponent<AudioSource>();
        var gumImage = Picture("GumPiece", game, "gum piece", 0, -520).gameObject;
        var donut = Picture("Donut", game, "donut", 0, -400).gameObject;
        // A zero scale makes Host.Shown treat the donut, and anything under it, as hidden until a
        // script scales it above 0.05.
        donut.transform.localScale = new Vector3(0, 0, 0);
        var blowingGum = Picture("Explosion", game, "gum explosion", 0, -450).gameObject;
        var blow1 = Make("Blow1", game).AddComponent<ParticleSystem>();
        var blow2 = Make("Blow2", game).AddComponent<ParticleSystem>();
        // ScoreAnchor is an empty object at the same spot as the Score label (0, -200);
        // GumController receives it as gumZnak.
        var gumZnak = Make("ScoreAnchor", game, 0, -200);
        // Labels created with empty text are skipped by Host.Look until a script writes to them.
        var scoreText = Label("Score", game, "", 0, -200);
        var medalImage = Picture("Medal", game, null, 0, 400);
        var medalCaption = Label("MedalCaption", medalImage.transform, "", 0, -120);

        // The slider: the marker runs from downSliderY to topSliderY beside the zones.
        var sliderBackground = Picture("Slider", game, "slider", -400, 0).gameObject;
        // Both zones sit at local y = 150 on the slider. With downSliderY = -300 and topSliderY =
        // 300, Host.Marker turns a marker y of 150 into (150 + 300) * 100 / 600 = 75.
        var defaultZone = Picture("DefaultZone", sliderBackground.transform, "default zone", 0, 150).gameObject;
        var perfectZone = Picture("PerfectZone", sliderBackground.transform, "perfect zone", 0, 150).gameObject;
        // The marker is parented to the game canvas, not to the slider, so its localPosition.y is
        // the value Host.Marker compares with downSliderY and topSliderY.
        var sliderButton = Picture("Marker", game, "marker", -400, 0).gameObject;
        // The shadow sits 18 units to the right of the marker.
        var sliderShadow = Picture("MarkerShadow", game, "marker shadow", -382, 0).gameObject;
        var tapText = Label("TapToStart", game, "", 0, 200);
        // The Button makes this label clickable, and Host.Tap calls tapToStartClick only while
        // this object is shown.
        tapText.gameObject.AddComponent<Button>();
        startButton = tapText.gameObject;
        var energyScores = Picture("EnergyScores", game, "energy", 350, 800).gameObject;
        energyScores.AddComponent<Animator>();
        // These start with the non-empty texts "0" and "1", so the first Host.Look already lists
        // them.
        var energyScoreText = Label("Energy", energyScores.transform, "0", 0, 0);
        var energyLevelText = Label("EnergyLevel", energyScores.transform, "1", 0, -60);
        var energyBar = Picture("EnergyBar", energyScores.transform, "energy bar", 0, -100);

        // The tutorial hints.
        var educationObject = Make("EducationCanvas");
        // Five hint labels share the position (0, 100). Their index order is the one assigned to
        // the EducationScript fields further down.
        var hints = new Text[5];
        var hintNames = new[] { "TapHint", "QuestHint", "EnergyHint", "GumHint", "EnergyBarHint" };
        for (int i = 0; i < hints.Length; i++)
            hints[i] = Label(hintNames[i], educationObject.transform, "", 0, 100);

        // The menu: money, upgrades, skins, settings and the quest panel.
        var menuObject = Make("MenuCanvas");
        var m = menuObject.transform;
        menuObject.AddComponent<AudioSource>();
        var moneySign = Picture("MoneySign", m, "coin", -450, 900).gameObject;
        var moneyText = Label("Money", m, "", -300, 900);
        var moneyLine = Picture("MoneyLine", m, "money line", -350, 900).gameObject;
        var earnedMoney = Label("EarnedMoney", m, "", 0, 0);
        var questMoney = Label("QuestMoney", m, "", 0, 0);

        // Upgrade panel at y = -800 with two buttons at x = -200 and 200. In panel space, each
        // button has a level number at y = 80 and a level-up text at y = 120; its price label
        // (from UpgradeButton) and its star sit about 70 below it.
        var upgradePanel = Make("UpgradePanel", m, 0, -800);
        var energyButton = UpgradeButton("EnergyButton", upgradePanel.transform, -200);
        var energyStar = Picture("EnergyStar", energyButton.transform, "star", 0, -71.2f).gameObject;
        var energyLevelNumber = Label("EnergyButtonLevel", upgradePanel.transform, "", -200, 80);
        var energyLevelUp = Label("EnergyLevelUp", upgradePanel.transform, "", -200, 120);
        var gumButton = UpgradeButton("GumButton", upgradePanel.transform, 200);
        var gumStar = Picture("GumStar", gumButton.transform, "star", 0, -71.2f).gameObject;
        var gumLevelNumber = Label("GumButtonLevel", upgradePanel.transform, "", 200, 80);
        var gumLevelUp = Label("GumLevelUp", upgradePanel.transform, "", 200, 120);

        // EnergyStorage and SliderPanel carry no Image or Text. Only the slider level label under
        // SliderPanel can show text, 380 below the panel.
        var energyGumPanel = Make("EnergyStorage", m, 350, 700);
        var sliderPanel = Make("SliderPanel", m, -400, 0);
        var slideLevelText = Label("SliderLevel", sliderPanel.transform, "", 0, -380).gameObject;

        var skinPanel = Make("SkinPanel", m, 0, -450);
        var skinBackground = Picture("SkinLock", skinPanel.transform, "lock", 0, 0).gameObject;
        var skinPrice = Label("SkinPrice", skinPanel.transform, "", 0, -100).gameObject;
        skinPrice.AddComponent<Button>();
        // The price icon has no sprite here, so it stays unlisted until a script assigns one.
        var skinPriceStar = Picture("SkinPriceIcon", skinPanel.transform, null, 80, -100).gameObject;
        var leftSkin = Picture("LeftArrow", skinPanel.transform, "left arrow", -250, 0).gameObject;
        leftSkin.AddComponent<Button>();
        leftSkin.AddComponent<Animator>();
        var rightSkin = Picture("RightArrow", skinPanel.transform, "right arrow", 250, 0).gameObject;
        rightSkin.AddComponent<Button>();
        rightSkin.AddComponent<Animator>();

        var musicButton = Picture("MusicButton", m, null, 300, 900).gameObject;
        musicButton.AddComponent<Button>();
        var vibrateButton = Picture("VibrateButton", m, null, 420, 900).gameObject;
        vibrateButton.AddComponent<Button>();
        // The clear button sits at (420, 780) on the menu canvas, inside the area Host.OnScreen
        // accepts, so the wipe command can reach it.
        clearButton = Picture("ClearButton", m, "clear", 420, 780).gameObject;
        clearButton.AddComponent<Button>();

        var challengePanel = Picture("QuestPanel", m, "quest panel", -350, 500).gameObject;
        challengePanel.AddComponent<Button>();
        challengePanel.AddComponent<AudioSource>();
        var questDone = Picture("QuestDone", challengePanel.transform, "quest done", 0, 60).gameObject;
        questDone.AddComponent<Animator>();
        var questProgress = Label("QuestsDone", challengePanel.transform, "", 0, 40);
        var questText = Label("Quest", challengePanel.transform, "", 0, 0);
        var questScore = Label("QuestScore", challengePanel.transform, "", 0, -40);
        var questFill = Picture("QuestFill", challengePanel.transform, "quest fill", 0, -60);
        // Its world position is the panel's (-350, 500) plus (0, -100), which gives (-350, 400).
        // That is inside the on-screen area, so the reset command can reach it while the panel is
        // shown.
        resetButton = Picture("ResetButton", challengePanel.transform, "reset", 0, -100).gameObject;
        resetButton.AddComponent<Button>();

        // At x = 1348 the car lies beyond the 540 limit Host.OnScreen uses, though Host.Look still
        // lists it once it has a sprite.
        var car = Picture("Car", m, null, 1348, 609);

        // Prefabs are kept out of the scene, under an object that stays switched off.
        var prefabs = Make("Prefabs");
        // The parent is switched off before its children are added, so activeInHierarchy is false
        // for both pieces and Host.Look never lists them. Instantiate copies activeSelf, which is
        // still true for each piece, so copies placed under an active parent are shown.
        prefabs.SetActive(false);
        var energyGumPiece = Picture("EnergyPiece", prefabs.transform, "energy piece", 0, 0).gameObject;
        var sliderGumPiece = Picture("SliderPiece", prefabs.transform, "slider piece", 0, 0).gameObject;

        // The daily reward popup: hidden below the screen until it is offered.
        var dailyCanvas = Make("DailyCanvas");
        dailyCanvas.AddComponent<Canvas>();
        var background = Picture("DailyShade", dailyCanvas.transform, "shade", 0, 0);
        // A fully transparent shade falls under Host.Look's alpha cut-off of 0.05 until its alpha
        // is raised.
        background.color = new Color(0, 0, 0, 0);
        // Scale 0 and y = -2000 hide the panel twice over: Host.Shown fails on the scale, and the
        // claim button's world y of -2200 fails Host.OnScreen. Clicking claim reports it hidden
        // until both change.
        var allObject = Make("DailyPanel", dailyCanvas.transform, 0, -2000);
        allObject.transform.localScale = new Vector3(0, 0, 0);
        // Seven day signs from x = -300 to 300 in steps of 100. Day 1 shows "500" and day 7 shows
        // "5000"; those texts are fixed here.
        var amounts = new[] { 500, 1000, 1500, 2000, 3000, 4000, 5000 };
        var rewardSigns = new GameObject[amounts.Length];
        for (int i = 0; i < amounts.Length; i++)
        {
            rewardSigns[i] = Picture("Day" + (i + 1), allObject.transform, "day sign", -300 + 100 * i, 100).gameObject;
            // Each sign gets an empty DayNCoins object 20 above its centre.
            Make("Day" + (i + 1) + "Coins", rewardSigns[i].transform, 0, 20);
            Label("Day" + (i + 1) + "Amount", rewardSigns[i].transform, amounts[i].ToString(), 0, -30);
        }
        var claimButton = Picture("ClaimButton", allObject.transform, "claim button", 0, -200).gameObject;
        // DailyReward is given the Button component itself; the host reaches its GameObject
        // through timerButton.gameObject.
        var timerButton = claimButton.AddComponent<Button>();
        var claimText = Label("Claim", claimButton.transform, "", 0, 0).gameObject;
        var everydayText = Label("Everyday", allObject.transform, "", 0, 250).gameObject;
        var dailyObject = Make("DailyReward");
        dailyObject.AddComponent<AudioSource>();
        var timeManagerObject = Make("TimeManager");

        // The scripts, added in the order their Starts must run: music before the slider, the
        // player before the menu, the tutorial and the quest panel before the menu that shows them.
        music = musicObject.AddComponent<MusicScript>();
        music.menuMusic = Clip("menu music");
        music.cityMusic = Clip("city music");
        music.spaceMusic = Clip("space music");

        player = playerImage.gameObject.AddComponent<PlayerScript>();
        // Arts makes nine names per set: "skin0" to "skin8" for the open skins, and "skin0 closed"
        // to "skin8 closed" for the closed ones.
        player.skinsOpened = Arts("skin", "", 9);
        player.skinsClosed = Arts("skin", " closed", 9);
        player.mouth = mouth;
        player.me = playerImage;

        var education = educationObject.AddComponent<EducationScript>();
        // Index 0 is the tap hint, 1 the quest hint, 2 the energy hint, 3 the gum hint and 4 the
        // energy bar hint, as ordered in hintNames.
        education.tap = hints[0].gameObject;
        education.quest = hints[1].gameObject;
        education.energy = hints[2].gameObject;
        education.gum = hints[3].gameObject;
        education.gumEnergy = hints[4].gameObject;
        education.tapText = hints[0];
        education.questText = hints[1];
        education.energyText = hints[2];
        education.gumText = hints[3];
        education.gumEnergyText = hints[4];

        quests = challengePanel.AddComponent<ChallengePanelScript>();
        quests.buttonAnimation = questDone;
        quests.reward = Clip("quest reward");
        quests.challengeCounter = questProgress;
        quests.description = questText;
        quests.questCounter = questScore;
        quests.filler = questFill;

        var carScript = car.gameObject.AddComponent<CarScript>();
        // Three car sprites, named car0 to car2.
        carScript.car = Arts("car", "", 3);
        carScript.me = car;

        foreach (var cloud in new[] { cloud1, cloud2 })
            foreach (var o in cloud)
            {
                // Each of the six clouds gets its own CloudScript, its own array of the sprites
                // cloud0 to cloud2, and its own Image as me.
                var c = o.AddComponent<CloudScript>();
                c.clouds = Arts("cloud", "", 3);
                c.me = o.GetComponent<Image>();
            }
        foreach (var o in new[] { farBall, balloon, airplane, ceppelin, rocket })
            o.AddComponent<FlyingObject>();
        foreach (var o in spaceObjects)
            o.AddComponent<FlyingObject>();

        var medal = medalImage.gameObject.AddComponent<MedalScript>();
        // Thirteen medal sprites, named medal0 to medal12.
        medal.skins = Arts("medal", "", 13);
        medal.txt = medalCaption.gameObject;

        gum = gumObject.AddComponent<GumController>();
        gum.gum = gumObject;
        gum.spaceBackground = spaceBackground.gameObject;
        gum.starsParallax = starsParallax.gameObject;
        gum.player = playerImage.gameObject;
        gum.medalObject = medalImage.gameObject;
        gum.challengePanel = challengePanel;
        gum.musicObject = musicObject;
        gum.blowingGum = blowingGum;
        gum.cityLayers = cityLayers;
        gum.planets = planets;
        gum.spaceObjects = spaceObjects;
        gum.blow1 = blow1;
        gum.blow2 = blow2;
        // The gum is made at scale 0.2, so these targets are 50 and 40 times that starting size.
        gum.targetScaleUp = new Vector3(10, 10, 10);
        gum.targetScaleDown = new Vector3(8, 8, 8);
        gum.cloud1 = cloud1;
        gum.cloud2 = cloud2;
        gum.balloon = balloon;
        gum.farBall = farBall;
        gum.airplane = airplane;
        gum.rocket = rocket;
        gum.ceppelin = ceppelin;
        gum.gumZnak = gumZnak;
        gum.scoreTextObject = scoreText.gameObject;
        gum.scoreText = scoreText;
        // Two blow clips in an array.
        gum.blowSound = new[] { Clip("blow 1"), Clip("blow 2") };
        gum.blowOff = Clip("blow off");
        gum.medal1 = Clip("medal city");
        gum.medal2 = Clip("medal clouds");
        gum.medal3 = Clip("medal balloon");
        gum.medal4 = Clip("medal planet");

        slider = sliderBackground.AddComponent<SliderController>();
        sliderBackground.AddComponent<AudioSource>();
        slider.sliderBackground = sliderBackground;
        slider.sliderDefaultZone = defaultZone;
        slider.sliderPerfectZone = perfectZone;
        slider.sliderButton = sliderButton;
        slider.sliderShadow = sliderShadow;
        slider.tapText = tapText.gameObject;
        slider.gum = gumObject;
        slider.gumImage = gumImage;
        slider.energyScores = energyScores;
        slider.energyBarScoreText = energyScoreText.gameObject;
        slider.energyBarLevelText = energyLevelText.gameObject;
        slider.energyBarSprite = energyBar.gameObject;
        slider.player = playerImage.gameObject;
        slider.educationCanvas = educationObject;
        slider.musicObject = musicObject;
        slider.donutObject = donut;
        slider.gumObject = gumObject;
        slider.daily = dailyObject;
        // The marker's range is topSliderY - downSliderY = 600 units, which Host.Marker maps onto
        // 0 to 100.
        slider.perfectScore = 75;
        slider.perfectWidth = 5;
        slider.defaultWidth = 15;
        slider.topSliderY = 300;
        slider.downSliderY = -300;
        slider.claps = new[] { Clip("claps 1"), Clip("claps 2") };
        slider.perfectSound = Clip("perfect");
        // The slider is created after the gum, so this reference can only be set here.
        gum.sliderScript = slider;

        // TimeManager's Awake sets sharedInstance as soon as it is added here, one line before
        // DailyReward is added and woken.
        timeManagerObject.AddComponent<TimeManager>();
        daily = dailyObject.AddComponent<DailyReward>();
        daily.timerButton = timerButton;
        daily.minutes = 2;
        daily.rewardSigns = rewardSigns;
        daily.dailyCanvas = dailyCanvas;
        daily.allObject = allObject;
        daily.background = background.gameObject;
        daily.claimText = claimText;
        daily.everydayText = everydayText;
        daily.timeManager = timeManagerObject;
        daily.sliderC = slider;
        daily.rewardSound = Clip("reward");

        // The menu comes last: its Start reads what the others' Starts have set.
        menu = slider.menuControl = menuObject.AddComponent<MainMenuController>();
        // The quest panel script was added before the menu existed, so it receives the menu only
        // now.
        quests.menu = menu;
        menu.moneySign = moneySign;
        menu.moneyText = moneyText.gameObject;
        menu.animationGetMoney = earnedMoney.gameObject;
        menu.questAnimationMoney = questMoney.gameObject;
        menu.energyGumPiece = energyGumPiece;
        menu.sliderGumPiece = sliderGumPiece;
        menu.energyGumPanel = energyGumPanel;
        menu.energyStar = energyStar;
        menu.gumStar = gumStar;
        menu.energyLevelNumberText = energyLevelNumber.gameObject;
        menu.gumLevelNumberText = gumLevelNumber.gameObject;
        menu.skinPrice = skinPrice;
        menu.skinPriceStar = skinPriceStar;
        menu.slideLevelText = slideLevelText;
        menu.upgradePanel = upgradePanel;
        menu.sliderPanel = sliderPanel;
        menu.skinPanel = skinPanel;
        menu.moneyLine = moneyLine;
        menu.skinBackground = skinBackground;
        menu.car = car.gameObject;
        menu.challengePanel = challengePanel;
        menu.mouth = mouth;
        menu.cheek = cheek;
        menu.educationCanvas = educationObject;
        menu.upgradeEnergyButton = energyButton;
        menu.upgradeGumButton = gumButton;
        menu.upgradeEnergyText = energyLevelUp.gameObject;
        menu.upgradeGumText = gumLevelUp.gameObject;
        menu.musicButton = musicButton;
        menu.vibrateButton = vibrateButton;
        // Unlike slider.menuControl, this field holds the slider's GameObject, not the
        // SliderController script.
        menu.sliderController = sliderBackground;
        menu.musicOn = Art("music on");
        menu.musicOff = Art("music off");
        menu.vibrateOn = Art("vibrate on");
        menu.vibrateOff = Art("vibrate off");
        menu.ps = player;
        menu.rightSkinButton = rightSkin;
        menu.leftSkinButton = leftSkin;
        menu.musicObject = musicObject;
        menu.gettingMoneySound = Clip("money");
        menu.buySound = Clip("buy");
        menu.clickSound = Clip("click");
        menu.tapSound = Clip("tap");
        // The six city images pair with the six-sprite blur and normal arrays, and the two
        // branches with the two-sprite arrays.
        menu.city = cityImages;
        menu.branch = branches;
        menu.cityBlur = Arts("city", " blur", 6);
        menu.cityNormal = Arts("city", "", 6);
        menu.branchBlur = Arts("branch", " blur", 2);
        menu.branchNormal = Arts("branch", "", 2);
        menu.star = Art("star");
        menu.trophey = Art("trophy");
    }

    /// <summary>
    /// Every object gets a RectTransform. Passing false to SetParent keeps the local coordinates,
    /// so x and y are measured from the parent, or from the origin when parent is null. Registering
    /// the object in objects is what lets Host.Look see it.
    /// </summary>
    GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var o = new GameObject(name, typeof(RectTransform));
        o.transform.SetParent(parent, false);
        o.transform.localPosition = new Vector3(x, y, 0);
        objects.Add(o);
        return o;
    }

    Text Label(string name, Transform parent, string text, float x, float y)
    {
        // The Text sits on a new object named after the label; an empty text makes Host.Look skip
        // it.
        var label = Make(name, parent, x, y).AddComponent<Text>();
        label.text = text;
        return label;
    }

    Image Picture(string name, Transform parent, string sprite, float x, float y)
    {
        var image = Make(name, parent, x, y).AddComponent<Image>();
        // A null sprite name leaves the Image without a sprite, and Host.Look skips it until a
        // script assigns one.
        image.sprite = sprite == null ? null : Art(sprite);
        return image;
    }

    // An upgrade button: its price is the first Text below it.
    GameObject UpgradeButton(string name, Transform parent, float x)
    {
        var button = Picture(name, parent, "upgrade button", x, 0).gameObject;
        button.AddComponent<Button>();
        button.AddComponent<Animator>();
        // The price label is added right after the button's own components, at y = -70 below the
        // button. It is the only Text under the button, so it is the first one found.
        Label(name + "Price", button.transform, "", 0, -70);
        return button;
    }

    /// <summary>
    /// Every call makes a new Sprite, so two calls with the same name give two distinct objects
    /// that share only their name.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// For example, Arts("city", " blur", 3) gives sprites named "city0 blur", "city1 blur" and
    /// "city2 blur". A count of 0 gives an empty array.
    /// </summary>
    static Sprite[] Arts(string prefix, string suffix, int count)
    {
        var sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
            sprites[i] = Art(prefix + i + suffix);
        return sprites;
    }

    /// <summary>
    /// Every call makes a new AudioClip that carries only its name.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };
}
