/*
 * Builds each scene in code when the engine loads it. Register ties four scene names to builder
 * methods. Each builder makes GameObjects with the small helpers Obj, S, Label, Img and Spr, adds
 * the game's components and fills in their public fields. BuildFallingDown wires the main game.
 * Shared pieces such as the player, ScorePin, Characters, the background scroll and the coin and
 * obstacle templates are made first and handed to the components that read them. The
 * FallingDownController is made last and receives every menu, label and helper, and it is also set
 * on every component that needs it. The menus other than MainMenu, and the HUD, start inactive.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's four scenes, as the engine would load them from scene files: the objects, their
/// components and every public field that the game's code reads. Art is blank named placeholders.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // These names are the ones the game loads by name, and "Start" is the first scene
        // Program.Main loads. A builder runs each time its scene is loaded, so every load starts
        // with fresh objects.
        Engine.RegisterScene("Start", BuildStart);
        Engine.RegisterScene("LoadingScene", BuildLoading);
        Engine.RegisterScene("IntroTest", BuildIntro);
        Engine.RegisterScene("FallingDown", BuildFallingDown);
    }

    /// <summary>
    /// The parent is set before the position, so x and y are local to the parent, and z is always
    /// 0. The active flag is applied last, after the position.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Sprites are square, size by size; the game's code only reads their names and sizes.
    /// </summary>
    static Sprite S(string name, float size = 1) { return new Sprite(name, size, size); }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// A null sprite name gives an Image with no sprite, which Host.Screen leaves out of its
    /// "images" line until the game sets one.
    /// </summary>
    static Image Img(string name, Transform parent, string sprite = null, bool active = true)
    {
        Image i = Obj(name, parent, 0, 0, active).AddComponent<Image>();
        i.sprite = sprite == null ? null : S(sprite);
        return i;
    }

    /// <summary>
    /// A null sprite is allowed; the background tiles below are created empty this way.
    /// </summary>
    static SpriteRenderer Spr(string name, Transform parent, Sprite sprite, float x = 0, float y = 0)
    {
        SpriteRenderer r = Obj(name, parent, x, y).AddComponent<SpriteRenderer>();
        r.sprite = sprite;
        return r;
    }

    static void BuildStart()
    {
        // waitTime is set to 1 here.
        Obj("StartingScreen").AddComponent<StartingScreen>().waitTime = 1;
    }

    static void BuildLoading()
    {
        // The same StartingScreen component is used here, but with loadingScreen set.
        Obj("LoadingScreen").AddComponent<StartingScreen>().loadingScreen = true;
        Obj("PlayerPrefsFile").AddComponent<PlayerPrefsFile>();
        // The ping goes to the local loopback address, so the check never leaves the machine.
        Obj("TestInternet").AddComponent<TestInternet>().pingAddress = "127.0.0.1";
        Obj("AdSystem").AddComponent<AdSystem>();
        // The log console keeps its ConsoleUI, the Text it writes to, and the LoggerHelper that
        // feeds it all on one object.
        GameObject console = Obj("LogConsole");
        ConsoleUI ui = console.AddComponent<ConsoleUI>();
        ui.output = console.AddComponent<Text>();
        console.AddComponent<LoggerHelper>().console = ui;
        console.AddComponent<DontDestroy>();
    }

    static void BuildIntro()
    {
        IntroMenuController intro = Obj("IntroMenu").AddComponent<IntroMenuController>();
        intro.ambient = Obj("IntroMusic");
        AudioSource music = intro.ambient.AddComponent<AudioSource>();
        music.loop = true;
        // The intro music is started here at build time, with looping on, so it is already playing
        // when the scene's components first run.
        music.Play();
        intro.elements = new MovingElementMenu[3];
        for (int i = 0; i < 3; i++)
        {
            // The titles start above the screen at y 14, 17 and 20, and their targets sit at y 6,
            // 3 and 0. Each start is delayed 0.4 s more than the one before (0, 0.4, 0.8), so
            // title i moves from 14 + 3i down to 6 − 3i.
            MovingElementMenu m = Spr("Title" + i, null, S("title_" + i), 0, 14 + 3 * i).gameObject.AddComponent<MovingElementMenu>();
            m.target = Obj("TitleTarget" + i, null, 0, 6 - 3 * i).transform;
            m.startDelay = 0.4f * i;
            intro.elements[i] = m;
        }
        Spr("TapToStart", null, S("tap_to_start"), 0, -6).gameObject.AddComponent<TextBlinking>();
        ScrollSimple clouds = Obj("Clouds").AddComponent<ScrollSimple>();
        // The two clouds are children of the scroller at (-2, -4) and (2, 4), each made with a
        // size-3 sprite.
        clouds.one = Spr("Cloud1", clouds.transform, S("cloud", 3), -2, -4).gameObject;
        clouds.two = Spr("Cloud2", clouds.transform, S("cloud", 3), 2, 4).gameObject;
        clouds.speed = 1;
        // resetPos and endPos are 24 units apart vertically, from y -12 to y 12.
        clouds.resetPos = new Vector3(0, -12, 0);
        clouds.endPos = new Vector3(0, 12, 0);
    }

    static Sound Sound(GameObject host, AudioController.SoundType type)
    {
        // Each sound gets two AudioSources of its own on the shared host object. Its name is the
        // enum value's name, which is what Host.Screen prints under "sounds".
        Sound s = new Sound { name = type.ToString(), volume = 1, audio = new[] { host.AddComponent<AudioSource>(), host.AddComponent<AudioSource>() } };
        // Only the three player-movement sounds vary in pitch, within 0.8 to 1.2; all other sounds
        // keep a fixed frequency.
        if (type == AudioController.SoundType.ST_PLAYER_WINGS || type == AudioController.SoundType.ST_PLAYER_MECH || type == AudioController.SoundType.ST_PLAYER_HANDS)
        {
            s.varyFreq = true;
            s.minFreq = 0.8f;
            s.maxFreq = 1.2f;
        }
        return s;
    }

    /// <summary>
    /// hitType is passed through unchanged. A thrown obstacle gets curveMovement and a
    /// non-kinematic body. A rocket gets a looping sound and an alarm child with an
    /// ObstacleInformer. soundType is set to ST_ROCKET on every obstacle but matters only where
    /// hasSound is true.
    /// </summary>
    static GameObject Obstacle(string name, int hitType, bool rocket = false, bool thrown = false)
    {
        GameObject go = Obj(name);
        go.AddComponent<SpriteRenderer>().sprite = S(name);
        Meteorite m = go.AddComponent<Meteorite>();
        m.hitType = hitType;
        m.curveMovement = thrown;
        m.hasSound = rocket;
        m.isSoundLooped = rocket;
        m.soundType = AudioController.SoundType.ST_ROCKET;
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.isKinematic = !thrown;
        body.mass = 0.01f;
        go.AddComponent<BoxCollider2D>();
        if (rocket)
        {
            Spr("RocketAlarm", go.transform, S("alarm")).gameObject.AddComponent<ObstacleInformer>();
        }
        // The object returned by MakePrefab is what MisslesCreator stores and spawns from; go
        // itself is not kept here.
        return Engine.MakePrefab(go);
    }

    static BackScroll Layer(string name, float y, float speed, bool moving, float moveMul)
    {
        BackScroll b = Obj(name, null, 0, y).AddComponent<BackScroll>();
        // Each layer has two 20-unit sprites, named "_a" and "_b", for its tiles to use.
        b.sprites = new[] { S(name + "_a", 20), S(name + "_b", 20) };
        // Both tiles start without a sprite; BackScroll's own code has to give them one.
        b.currentOnScreen = Spr(name + "Tile1", b.transform, null).gameObject;
        b.nextOnScreen = Spr(name + "Tile2", b.transform, null).gameObject;
        b.movingSpeed = speed;
        b.isMoving = moving;
        b.globalMoveMul = moveMul;
        return b;
    }

    /// <summary>
    /// Each panel has a back image on itself and five child images. All three carousel panels are
    /// built the same way and differ only in their x position.
    /// </summary>
    static MenuPanelElement Panel(string name, Transform parent, float x)
    {
        GameObject p = Obj(name, parent, x, 0);
        MenuPanelElement e = p.AddComponent<MenuPanelElement>();
        e.backImage = p.AddComponent<Image>();
        e.charImage = Img(name + "Char", p.transform);
        e.prevHelper = Img(name + "Prev", p.transform);
        e.prevHelper2 = Img(name + "Prev2", p.transform);
        e.postHelper = Img(name + "Post", p.transform);
        e.postHelper2 = Img(name + "Post2", p.transform);
        e.lockedSprite = S("locked");
        return e;
    }

    static void BuildFallingDown()
    {
        GameObject cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        // An orthographic size of 10 means the camera's view is 20 units tall.
        cam.AddComponent<Camera>().orthographicSize = 10;

        GameObject audioObj = Obj("AudioController");
        AudioController audio = audioObj.AddComponent<AudioController>();
        audio.sounds = new Sound[17];
        // Index i is cast straight to SoundType, so sounds[i] holds the entry for the enum value
        // with number i, covering 0 to 16.
        for (int i = 0; i < 17; i++) audio.sounds[i] = Sound(audioObj, (AudioController.SoundType)i);
        audio.ambient = audioObj.AddComponent<AudioSource>();
        audio.ambient.loop = true;

        GameObject gp = Obj("GooglePlay");
        gp.tag = "GooglePlay";
        GooglePlay google = gp.AddComponent<GooglePlay>();
        google.leaderboard = "leaderboard_best_distance";
        google.achievementsID = new string[10];
        // The IDs run from achievement_100 to achievement_1000 in steps of 100.
        for (int i = 0; i < 10; i++) google.achievementsID[i] = "achievement_" + (i + 1) * 100;

        Obj("Purchaser").AddComponent<Purchaser>();

        GameObject pinObj = Obj("ScorePin");
        pinObj.tag = "ScorePin";
        ScorePin pin = pinObj.AddComponent<ScorePin>();
        string[] ranks = { "ROOKIE", "FLYER", "PILOT", "ACE", "LEGEND" };
        int[] ranges = { 0, 100, 250, 500, 1000 };
        pin.elements = new PinElement[5];
        // ranges[i] and ranks[i] pair up by index: 0 goes with ROOKIE, 100 with FLYER, up to 1000
        // with LEGEND. Each sprite is named from the lower-cased rank, such as pin_rookie.
        for (int i = 0; i < 5; i++) pin.elements[i] = new PinElement { distanceRange = ranges[i], rankName = ranks[i], distancePin = S("pin_" + ranks[i].ToLower()) };

        // The player: the body's animator and sprite, a flame and a body child that onDead hides,
        // and the two death effects.
        GameObject playerObj = Obj("Player", null, 0, 4);
        // The player starts at y 4, above the camera's centre.
        playerObj.tag = "Player";
        SpriteRenderer playerSr = playerObj.AddComponent<SpriteRenderer>();
        Animator playerAnim = playerObj.AddComponent<Animator>();
        PlayerFalling player = playerObj.AddComponent<PlayerFalling>();
        playerObj.AddComponent<Rigidbody2D>().isKinematic = true;
        playerObj.AddComponent<BoxCollider2D>().isTrigger = true;
        player.sr = playerSr;
        player.playerAnim = playerAnim;
        // The flame sits 0.6 below the player's centre and has its own Animator, separate from the
        // body's.
        player.animMoving = Spr("Flame", playerObj.transform, S("flame"), 0, -0.6f);
        player.animMovingC = player.animMoving.gameObject.AddComponent<Animator>();
        player.animStop = Obj("Body", playerObj.transform).AddComponent<Animator>();
        player.hitEffect = Spr("HitEffect", playerObj.transform, S("hit")).gameObject;
        // Both death effects are built inactive and stay hidden until the game turns them on.
        player.hitEffect.SetActive(false);
        player.exploEffect = Spr("Explosion", playerObj.transform, S("explosion")).gameObject;
        player.exploEffect.SetActive(false);

        Characters chars = Obj("Characters").AddComponent<Characters>();
        chars.playerRenderer = playerSr;
        chars.playerAnimator = playerAnim;
        // Characters gets the same SpriteRenderer and Animator that PlayerFalling uses, so the two
        // share the player's look.
        chars.player = player;
        string[] names = { "Birdie", "Jetpack", "Climber", "Pilot", "Angel" };
        Character.FlySound[] flies = { Character.FlySound.FL_WINGS, Character.FlySound.FL_ENGINE, Character.FlySound.FL_HANDS, Character.FlySound.FL_ENGINE, Character.FlySound.FL_WINGS };
        chars.characters = new Character[5];
        for (int i = 0; i < 5; i++)
        {
            // Only the first character, Birdie, starts unlocked. Coin costs by index are 0, 20,
            // 400, 600 and 50, and each character's sprite and animator names come from its
            // lower-cased name.
            chars.characters[i] = new Character
            {
                charName = names[i], isLocked = i > 0, staticSprite = S(names[i].ToLower()), lockedSprite = S(names[i].ToLower() + "_locked"),
                animController = new RuntimeAnimatorController(names[i].ToLower() + "_anim"), flySound = flies[i], coinsCost = new[] { 0, 20, 400, 600, 50 }[i]
            };
        }
        // Climber (index 2) also has a distance cost of 150, and Pilot (index 3) a rank cost of 2.
        // The other characters keep the default values for these two fields.
        chars.characters[2].distanceCost = 150;
        chars.characters[3].rankCost = 2;

        GameObject bounds = Obj("ScreenBounds");
        KillOnLeave kill = bounds.AddComponent<KillOnLeave>();
        kill.player = player;
        // The bounds collider is a trigger, and ColliderScreenSize sits on the same object as
        // KillOnLeave.
        bounds.AddComponent<BoxCollider2D>().isTrigger = true;
        bounds.AddComponent<ColliderScreenSize>();

        CoinsCreator coins = Obj("CoinsCreator").AddComponent<CoinsCreator>();
        GameObject coin = Obj("Coin");
        coin.tag = "Coin";
        coin.AddComponent<SpriteRenderer>().sprite = S("coin");
        coin.AddComponent<Coin>().anim = coin.AddComponent<Animator>();
        coin.AddComponent<Rigidbody2D>().isKinematic = true;
        coin.AddComponent<BoxCollider2D>();
        // Coins spawn every 1 to 2 seconds and move at 3 to 5, using the values set below.
        coins.coinPrefab = Engine.MakePrefab(coin);
        coins.minSpawnTime = 1;
        coins.maxSpawnTime = 2;
        coins.minCoinSpeed = 3;
        coins.maxCoinSpeed = 5;

        MisslesCreator missiles = Obj("MisslesCreator").AddComponent<MisslesCreator>();
        // There are seventeen spawn arrays, each holding one template. Rockets are the only ones
        // built with rocket set, and the two dynamites the only ones built as thrown.
        missiles.spawnMeteorites = new[] { Obstacle("meteorite", 0) };
        missiles.spawnElement = new[] { Obstacle("rocket", 1, true) };
        missiles.spawnBirds = new[] { Obstacle("bird", 0) };
        missiles.spawnDynamits = new[] { Obstacle("dynamite", 1, false, true) };
        missiles.spawnLava = new[] { Obstacle("lava", 1) };
        missiles.spawnDrills = new[] { Obstacle("drill", 1) };
        missiles.spawnBirdsD = new[] { Obstacle("bird_diagonal", 0) };
        missiles.spawnBirdsG = new[] { Obstacle("bird_group", 0) };
        missiles.spawnElementG = new[] { Obstacle("rocket_group", 1, true) };
        missiles.spawnBats = new[] { Obstacle("bat", 0) };
        missiles.spawnLavaD = new[] { Obstacle("lava_diagonal", 1) };
        missiles.spawnBirdsS = new[] { Obstacle("bird_slow", 0) };
        missiles.spawnMeteoritesF = new[] { Obstacle("meteorite_fast", 0) };
        missiles.spawnLavaR = new[] { Obstacle("lava_rocket", 1, true) };
        missiles.spawnDrillsG = new[] { Obstacle("drill_group", 1) };
        missiles.spawnDrillsGF = new[] { Obstacle("drill_group_fast", 1) };
        missiles.spawnDynamits2 = new[] { Obstacle("dynamite_2", 1, false, true) };
        // There are seven distances (0 to 90 in steps of 15) and seven bands, so both arrays have
        // the same length. The first band has two entries, each of the others three, and every
        // band starts with lapIndex 0.
        missiles.distances = new float[] { 0, 15, 30, 45, 60, 75, 90 };
        int[][] bands = { new[] { 2, 11 }, new[] { 2, 9, 0 }, new[] { 6, 7, 12 }, new[] { 1, 8, 0 }, new[] { 3, 16, 4 }, new[] { 10, 13, 5 }, new[] { 14, 15, 1 } };
        missiles.obstaclesOnDistances = new containHelper[bands.Length];
        for (int i = 0; i < bands.Length; i++) missiles.obstaclesOnDistances[i] = new containHelper { lapIndex = 0, elems = bands[i] };

        ScrollBackgrounds scroll = Obj("ScrollBackgrounds").AddComponent<ScrollBackgrounds>();
        scroll.playerFalling = player;
        scroll.player = playerObj.transform;
        // Six sky sprites of 20 units each, all with back speed 4, are grouped as the only entry
        // of spritesLevels.
        scroll.distanceModulo = 100;
        scroll.sprites = new Sprite[6];
        scroll.backSpeeds = new float[6];
        for (int i = 0; i < 6; i++)
        {
            scroll.sprites[i] = S("sky_" + i, 20);
            scroll.backSpeeds[i] = 4;
        }
        scroll.spritesLevels = new[] { new MultiDimensionalSprite { spriteArray = scroll.sprites } };
        scroll.currentOnScreen = Spr("SkyTile1", scroll.transform, null).gameObject;
        scroll.nextOnScreen = Spr("SkyTile2", scroll.transform, null).gameObject;
        // moveOnlyWhenFalling is set, and MisslesCreator gets this scroll as its backControl.
        scroll.moveOnlyWhenFalling = true;
        missiles.backControl = scroll;

        BackgroundController backs = Obj("BackgroundController").AddComponent<BackgroundController>();
        backs.mainBackground = scroll;
        // The scroll and the background controller each hold a reference to the other.
        scroll.bcontroller = backs;
        backs.distances = new float[] { 0, 40, 80 };
        backs.escapeDistances = new float[] { 0, 60, 100, 110 };
        // The two starting layers are shared: they are background set 0 here, and they are also
        // handed to the controller as startingScrolls further down.
        BackScroll[] starting = { Layer("CloudLayer", 0, 2, true, 0), Layer("BirdLayer", 0, 3, true, 0) };
        backs.backgrounds = new[]
        {
            new BackgroundTiledContainer { backgrounds = starting },
            new BackgroundTiledContainer { backgrounds = new[] { Layer("MountainLayer", -20, 3, false, 1) } },
            new BackgroundTiledContainer { backgrounds = new[] { Layer("CaveLayer", -20, 3, false, 1) } }
        };
        BackgroundTiled stars = Spr("Starfield", null, S("stars", 20)).gameObject.AddComponent<BackgroundTiled>();
        stars.starMat = new Material("stars");
        stars.speed = 0.1f;

        ScreenFlashControl flash = Obj("ScreenFlash").AddComponent<ScreenFlashControl>();
        flash.flash = Img("Flash", flash.transform, "flash", false);
        // The colours are chosen by death type through ScreenFlashControl's index: white for a
        // crash, orange for an explosion, black for leaving the screen.
        flash.typeColors = new[] { new Color(1, 1, 1, 1), new Color(1, 0.5f, 0, 1), new Color(0, 0, 0, 1) };

        CharacterUnlockerChecker unlocker = Obj("CharacterUnlocker").AddComponent<CharacterUnlockerChecker>();
        unlocker.rankScore = pin;
        unlocker.chars = chars;
        unlocker.animUnlock = Obj("UnlockBanner", unlocker.transform).AddComponent<Animator>();

        // The result menu starts inactive. Its Image is the back that the success and failure
        // sprites go on.
        ResultMenu result = Obj("ResultMenu", null, 0, 0, false).AddComponent<ResultMenu>();
        result.back = result.gameObject.AddComponent<Image>();
        result.success = S("purchase_success");
        result.failure = S("purchase_failure");

        // The menus. Buttons call the controller ("click Controller METHOD") or their own menu.
        GameObject main = Obj("MainMenu");
        Obj("MenuLoader", main.transform).AddComponent<MenuLoader>();
        Img("Logo", main.transform, "logo");
        Transform up = Img("MenuTop", main.transform, "menu_top").transform;
        Transform down = Img("MenuButtons", main.transform, "menu_buttons").transform;
        Transform rocket = Img("Rocket", main.transform, "rocket").transform;
        GameObject playerSprite = Img("PlayerSprite", main.transform).gameObject;
        GameObject coinIcon = Img("CoinIcon", main.transform, "coin").gameObject;
        Text menuCoins = Label("MenuCoins", main.transform);
        GameObject bestIcon = Img("BestIcon", main.transform, "best").gameObject;
        Text bestScore = Label("BestScore", main.transform);
        pin.currentBestRank = Label("BestRank", main.transform);
        pin.currentBestRankImg = Img("BestRankIcon", main.transform, "rank");

        // The HUD starts inactive, with the distance label showing "000".
        GameObject hud = Obj("HUD", null, 0, 0, false);
        Text distance = Label("Distance", hud.transform, "000");
        player.coinsAmount = Label("HudCoins", hud.transform);

        GameObject pause = Obj("PauseMenu", null, 0, 0, false);
        Image music = Img("MusicIcon", pause.transform);
        Image sounds = Img("SoundsIcon", pause.transform);

        GameObject settings = Obj("SettingsMenu", null, 0, 0, false);
        Image music2 = Img("SettingsMusicIcon", settings.transform);
        Image sounds2 = Img("SettingsSoundsIcon", settings.transform);
        GameObject playerSettings = Img("SettingsPlayer", settings.transform).gameObject;

        GameObject credits = Obj("CreditsMenu", null, 0, 0, false);
        Label("CreditsText", credits.transform, "MADE BY THE STUDIO");
        GameObject playerCredits = Img("CreditsPlayer", credits.transform).gameObject;

        GameObject help = Obj("HelpMenu", null, 0, 0, false);
        Label("HelpText", help.transform, "TAP AND HOLD TO FLY UP, LET GO TO FALL");

        GameObject shop = Obj("CoinsMenu", null, 0, 0, false);
        Text shopCoins = Label("ShopCoins", shop.transform);
        Text shopBalance = Label("ShopBalance", shop.transform);

        GameObject charMenu = Obj("CharMenu", null, 0, 0, false);
        // Both components sit on CharMenu and link to each other. PanelsMenu also holds MainMenu,
        // so it can switch between the two.
        PanelsMenu panels = charMenu.AddComponent<PanelsMenu>();
        MenuPanelController carousel = charMenu.AddComponent<MenuPanelController>();
        panels.main = main;
        panels.charMenu = charMenu;
        panels.panelControl = carousel;
        carousel.panel = panels;
        carousel.chars = chars;
        // The three panels sit 110 units apart, at x -110, 0 and 110.
        carousel.prevPanel = Panel("PanelPrev", charMenu.transform, -110).gameObject;
        carousel.currentPanel = Panel("PanelCurrent", charMenu.transform, 0).gameObject;
        carousel.nextPanel = Panel("PanelNext", charMenu.transform, 110).gameObject;
        carousel.moveSpeed = 600;
        carousel.minSwipeOffset = 20;
        // stackMoveList starts empty.
        carousel.stackMoveList = new System.Collections.Generic.List<int>();
        carousel.nameText = Label("CharName", charMenu.transform);
        carousel.selectImage = Img("SelectButton", charMenu.transform);
        carousel.selectSprite = S("select");
        carousel.unlockSprite = S("unlock");
        carousel.coinsAmount = Label("CarouselCoins", charMenu.transform);
        carousel.imageCoin = Img("CostIcon", charMenu.transform, "coin");
        carousel.coinsRequire = Label("Cost", charMenu.transform);
        carousel.requireToUnlock = Label("Requirement", charMenu.transform);
        carousel.scoreRank = pin;
        // The unlock Animator is placed on the select button's object.
        carousel.unlockAnim = carousel.selectImage.gameObject.AddComponent<Animator>();

        GameObject restart = Obj("RestartMenu", null, 0, 0, false);
        Label("RestartText", restart.transform, "WATCH A VIDEO FOR ANOTHER CHANCE?");
        Img("CountdownBar", restart.transform, "countdown_bar");

        GameObject end = Obj("EndMenu", null, 0, 0, false);
        Text final = Label("FinalDistance", end.transform);
        Text record = Label("RecordDistance", end.transform);
        Text bestLabel = Label("BestLabel", end.transform, "BEST");
        Text bestValue = Label("BestValue", end.transform, "m");
        Animator newRank = Img("NewRank", end.transform, "new_rank").gameObject.AddComponent<Animator>();
        // The rank pin's SpriteRenderer goes to ScorePin, and its SimpleScaleAnim scales the
        // RankGlow child.
        GameObject rankPin = Obj("RankPin", end.transform);
        pin.pinImage = rankPin.AddComponent<SpriteRenderer>();
        SimpleScaleAnim scaling = rankPin.AddComponent<SimpleScaleAnim>();
        scaling.scaleAnim = Img("RankGlow", rankPin.transform, "rank_glow").gameObject;
        pin.rankText = Label("RankName", end.transform);
        SpriteRenderer newRecord = Spr("NewRecord", end.transform, S("new_record"));

        GameObject controllerObj = Obj("Controller");
        // The Controller tag is set on this object, and the buttons in the menus call methods on
        // it by name.
        controllerObj.tag = "Controller";
        FallingDownController c = controllerObj.AddComponent<FallingDownController>();
        // These six components were built before the controller existed, so the controller is
        // handed to them here instead of at their creation.
        kill.controller = c;
        player.controller = c;
        unlocker.control = c;
        scroll.controller = c;
        backs.fallingController = c;
        carousel.controller = c;
        c.distanceText = distance;
        c.player = playerObj.transform;
        c.hudMenu = hud;
        c.charMenu = charMenu;
        c.chars = chars;
        c.coinsCreator = coins;
        c.rankController = pin;
        c.lightScreen = flash;
        c.coinsCharacterSelect = carousel.coinsAmount;
        c.coinsBuyProducts = shopBalance;
        c.resultMenu = result;
        c.playerF = player;
        c.controlerB = backs;
        c.scrollBack = scroll;
        c.startingScrolls = starting;
        c.misslesC = missiles;
        c.controllerMenu = carousel;
        c.bestText = bestLabel;
        c.bestTextValue = bestValue;
        c.newRankDeadAnim = newRank;
        c.pinScaling = scaling;
        c.bestDistanceAnim = newRecord;
        c.coinsCountMM = menuCoins;
        c.coinsCoinsM = shopCoins;
        c.helpMenu = help;
        c.coinsMenu = shop;
        c.creditsMenu = credits;
        c.mainMenu = main;
        c.upElement = up;
        c.downElement = down;
        c.rocket = rocket;
        c.playerSprite = playerSprite;
        c.playerSpriteSettings = playerSettings;
        c.playerSpriteCredits = playerCredits;
        c.coinObject = coinIcon;
        c.bestScoreObj = bestIcon;
        c.bestScoreText = bestScore;
        c.pauseGameMenu = pause;
        c.srMusic = music;
        c.srSounds = sounds;
        // Two sprite pairs are used for music and sounds on and off. The pause menu and the
        // settings menu each have their own pair of icons.
        c.spMusicOn = S("music_on");
        c.spMusicOff = S("music_off");
        c.spSoundsOn = S("sounds_on");
        c.spSoundsOff = S("sounds_off");
        c.settingsMenu = settings;
        c.srMusic_s = music2;
        c.srSounds_s = sounds2;
        c.endGameMenu = end;
        c.finalDistance = final;
        c.recordDistance = record;
        c.restartGameMenu = restart;
        // barMat is given a Material named countdown_bar.
        c.barMat = new Material("countdown_bar");
    }
}
