/*
 * Runs the game scene from the main menu to the end of a run. Play and Update slide the menu and
 * rocket away and then switch on the player, background, coins and missiles, while Update also
 * adds up downward fall distance and runs the continue countdown. On death, playerDied offers one
 * continue per run, which may sit behind a rewarded ad, or builds the end screen with rank, record
 * and leaderboard report. Restart and exit reload the scene, and the 'restartType' pref tells
 * Start whether to skip the menu. The music and sound toggles are saved to prefs and pushed to
 * AudioController and to both sets of icons.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using UnityEngine.SceneManagement;

public class FallingDownController : MonoBehaviour
{
    /// <summary>
    /// Base addresses for the share dialogs; postOnTwitter and ShareToFacebook append escaped query
    /// parameters to them.
    /// </summary>
    const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
    const string TWEET_LANGUAGE = "en";
    const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
    const string FACEBOOK_URL = "http://www.facebook.com/dialog/feed";

    public Text distanceText;
    public Transform player;
    public GameObject hudMenu;

    public GameObject charMenu;
    public Characters chars;
    public CoinsCreator coinsCreator;
    public ScorePin rankController;
    public ScreenFlashControl lightScreen;
    public Text coinsCharacterSelect;
    public Text coinsBuyProducts;
    public ResultMenu resultMenu;

    public PlayerFalling playerF;
    public BackgroundController controlerB;
    public ScrollBackgrounds scrollBack;
    /// <summary>
    /// When a run starts, each of these gets swap() and globalMoveMul 1, both in the rocket phase
    /// of Update and in the quick-restart path of Start.
    /// </summary>
    public BackScroll[] startingScrolls;
    public MisslesCreator misslesC;

    AudioController controllerAudio;
    [Header("Character select")]
        public MenuPanelController controllerMenu;

    [Header("Dead Menu")]
    public Text bestText;
    public Text bestTextValue;
    public Animator newRankDeadAnim;
    public SimpleScaleAnim pinScaling;
    public SpriteRenderer bestDistanceAnim;

    [Header("Coins Count")]
        public Text coinsCountMM;
        public Text coinsCoinsM;

    [Header("Help Menu")]
        public GameObject helpMenu;

    [Header("Coins Menu")]
    public GameObject coinsMenu;

    [Header("Credits Menu")]
    public GameObject creditsMenu;
    
    [Header("Main Menu")]
    public GameObject mainMenu;
    public Animator rocketAnim;
    public Transform upElement;
    public Transform downElement;
    public Transform rocket;
    public GameObject playerSprite;
    public GameObject playerSpriteSettings;
    public GameObject playerSpriteCredits;
    
    public GameObject coinObject;
    public GameObject bestScoreObj;
    public Text bestScoreText;

    bool isMenuMoving;
    bool isRocketMoving;
    /// <summary>
    /// One timer shared by both intro phases: it counts menu-slide time, then rocket time, and is
    /// parked at -400 once the run has started.
    /// </summary>
    float mainMenuCounter;


    [Header("Pause Menu")]
    public bool isPaused;
    public GameObject pauseGameMenu;
    public Image srMusic;
    public Image srSounds;
    public Sprite spMusicOn;
    public Sprite spMusicOff;
    public Sprite spSoundsOn;
    public Sprite spSoundsOff;

    [Header("Settings Menu")]
    public GameObject settingsMenu;
    public Image srMusic_s;
    public Image srSounds_s;

    [Header("End Game Menu")]
    public GameObject endGameMenu;
        public Text finalDistance;
        public Text recordDistance;


    [Header("Restart Game Menu")]
    public GameObject restartGameMenu;
    public int offsetValue;
    /// <summary>
    /// The x offset of its _AlphaTex drives the continue countdown bar, moving from 0 toward 1 over
    /// 6 seconds in Update. Start, the timeout and the after-ad resume put it back to 0.
    /// </summary>
    public Material barMat;
    bool isActiveRestart = false;
    float activeRestartTimer;
    /// <summary>
    /// Total downward travel of the player this run in world units; only drops count, so climbing
    /// never lowers it.
    /// </summary>
    public float currentDistance;
    float lastPos;
    public AdSystem adController;


    [Header("Other")]
    public int deadType = -1;
    public void setDeadType(int type) { deadType = type; }

    public float menuEscapeSpeed = 250;
    public float rocketEscapeSpeed = 450;

    public float menuEscapeTime = 2;
    public float rocketEscapeTime = 2;


    /// <summary>
    /// Final deaths needed between interstitial attempts: with 5, AdSystem.interCounter reaches 5
    /// on the fifth final death and an ad is tried then.
    /// </summary>
    public int interAdsFreq = 5;

    public bool musicActive = true;
    public bool soundsActive = true;
    /// <summary>
    /// Number of continues taken this run. It is static, so Start zeroes it on every scene load,
    /// and playerDied offers a continue only while it is 0.
    /// </summary>
    public static int resetUsed = 0;

    /// <summary>
    /// Music and sound flags saved before a rewarded ad mutes everything;
    /// onGameRestartAfterAdInvoke restores them.
    /// </summary>
    bool musicTemp_rew;
    bool soundsTemp_rew;

    /// <summary>
    /// Flags saved before an interstitial mutes everything; noAnotherChanceOnRestart_invoke
    /// restores them.
    /// </summary>
    bool musicTemp_inter;
    bool soundsTemp_inter;

    public void playClickSound()
    {
        AudioController.instance.playSound(AudioController.SoundType.ST_BUTTON,false,false);
    }

    /// <summary>
    /// Starts only the menu-exit animation, not the run itself. Update switches to gameplay once
    /// menuEscapeTime and then rocketEscapeTime have passed, which is 4 seconds with the defaults.
    /// </summary>
    public void Play()
    {
        isMenuMoving = true;

        coinsCountMM.enabled = false;
        coinObject.SetActive(false);

        bestScoreText.enabled = false;
        bestScoreObj.SetActive(false);

        AudioController.instance.playSound(AudioController.SoundType.ST_GAME_START,false,false);
        AudioController.instance.setAmbientVolumeGame();
    }

    public void changeMusic()
    {
        musicActive = !musicActive;
        onMusicChange();

    }
    public void changeSounds()
    {
        soundsActive = !soundsActive;
        onSoundsChange();
    }

    /// <summary>
    /// Applies musicActive everywhere it appears: the pause and settings icons, the 'AmbientMuted'
    /// pref (1 means muted), AudioController's mute flag, and stopping or starting ambient
    /// playback. It needs controllerAudio, so Start assigns that first.
    /// </summary>
    public void onMusicChange()
    {
        if (!musicActive)
        {
            srMusic.sprite = spMusicOff;
            srMusic_s.sprite = spMusicOff;
        }
        else
        {
            srMusic.sprite = spMusicOn;
            srMusic_s.sprite = spMusicOn;
        }

        PlayerPrefs.SetInt("AmbientMuted", (musicActive) ? 0 : 1);
        controllerAudio.isAmbientMuted = !musicActive;

        if (!musicActive)
        {
            controllerAudio.stopAmbient();
        }
        else
        {
            controllerAudio.playAmbient();
        }
    }

    /// <summary>
    /// Does the same steps as onMusicChange and adds a log line. The ad flows use this version,
    /// either directly or through a 0.5 s Invoke.
    /// </summary>
    public void onMusicChangeAds()
    {
        if (!musicActive)
        {
            srMusic.sprite = spMusicOff;
            srMusic_s.sprite = spMusicOff;
        }
        else
        {
            srMusic.sprite = spMusicOn;
            srMusic_s.sprite = spMusicOn;
        }

        PlayerPrefs.SetInt("AmbientMuted", (musicActive) ? 0 : 1);
        controllerAudio.isAmbientMuted = !musicActive;

        if (!musicActive)
        {
            controllerAudio.stopAmbient();
        }
        else
        {
            controllerAudio.playAmbient();
        }

        Console.Log("onMusicChange Ads!");
    }

    /// <summary>
    /// Sound effects have nothing to stop, so only the icons, the 'SoundsMuted' pref and
    /// AudioController's mute flag change.
    /// </summary>
    public void onSoundsChange()
    {
        if (!soundsActive)
        {
            srSounds.sprite = spSoundsOff;
            srSounds_s.sprite = spSoundsOff;
        }
        else
        {
            srSounds.sprite = spSoundsOn;
            srSounds_s.sprite = spSoundsOn;
        }

        PlayerPrefs.SetInt("SoundsMuted", (soundsActive) ? 0 : 1);
        controllerAudio.isSoundMuted = !soundsActive;

        Console.Log("onSoundsChange!");
    }

    /// <summary>
    /// Gives the chosen character's animation, sprite and fly sound to the player, puts its sprite
    /// on the three menu portraits, then refreshes the coin labels.
    /// </summary>
    public void setChar(Character ch)
    {
        playerF.setCharSettings(ch.animController, ch.staticSprite,ch.flySound);
        playerSprite.GetComponent<Image>().sprite = ch.staticSprite;
        playerSpriteSettings.GetComponent<Image>().sprite = ch.staticSprite;
        playerSpriteCredits.GetComponent<Image>().sprite = ch.staticSprite;
        updateCoins();

    }

    void Start()
    {
        GooglePlay.instance.initialize();
        // Purchaser receives the result menu and this controller before its initialize call.
        Purchaser.instance.result = resultMenu;
        Purchaser.instance.controllerFall = this;
        Purchaser.instance.initialize();

        // An AdSystem must exist in the scene; it gets a back-reference to this controller.
        adController = FindObjectOfType<AdSystem>();
        adController.controller = this;
        // Must be assigned before onMusicChange and onSoundsChange run at the end of Start.
        controllerAudio = AudioController.instance;
        Debug.developerConsoleVisible = true;
        currentDistance = 0;
        lastPos = 0;
        barMat.SetTextureOffset("_AlphaTex", new Vector2(0, 0));

        // Each scene load is a new run, so the continue count starts over here.
        resetUsed = 0;

        int bestDist = PlayerPrefsFile.instance.getBestDistance();
        bestScoreText.text = bestDist.ToString();

        // The value 1 means onRestart reloaded the scene. The block below then starts play at once
        // with the same steps as the end of the rocket phase, but without the menu animation or
        // the 3-second immortality.
        int loadingType = PlayerPrefs.GetInt("restartType", 0);
        setChar(chars.characters[PlayerPrefsFile.instance.getSelectedChar()]);
        coinsCountMM.text = PlayerPrefsFile.instance.getCoins().ToString();
        coinsCoinsM.text = coinsCountMM.text;

        if (loadingType == 1)
        {
            // Cleared at once, so the next load shows the main menu unless onRestart sets it
            // again.
            PlayerPrefs.SetInt("restartType", 0);
            isMenuMoving = false;
            mainMenu.SetActive(false);
            hudMenu.SetActive(true);
            playerF.isActive = true;
            controlerB.reset();
            scrollBack.isActive = true;
            coinsCreator.isActive = true;
            playerSprite.SetActive(false);
            misslesC.isActive = true;
            AudioController.instance.setAmbientVolumeGame();

            foreach (BackScroll s in startingScrolls)
            {
                s.swap();
                s.globalMoveMul = 1;
            }
            mainMenuCounter = -400;
        }

        // A missing pref reads as 0, so both flags default to on. The two calls below apply the
        // flags and also write them back to prefs.
        musicActive = PlayerPrefs.GetInt("AmbientMuted", 0) != 1;
        soundsActive = PlayerPrefs.GetInt("SoundsMuted", 0) != 1;

        onMusicChange();
        onSoundsChange();
    }

    /// <summary>
    /// Invoked 3 s after a run starts. Clearing isRocketMoving here also stops the rocket and menu
    /// pieces, which keep moving until then.
    /// </summary>
    void resetImmortal()
    {
        playerF.setImmortal(false);
        isRocketMoving = false;
    }

    void Update()
    {
        if (mainMenu.activeSelf)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
        }
        else
        {
            bool escapePressed = false;
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                escapePressed = true;
            }

            // The exit test comes before the pause test. pauseGame sets isPaused, so with the two
            // tests swapped a single press would pause and then exit.
            if (isPaused && escapePressed)
            {
                onExit();
            }
            if (!isPaused && escapePressed)
            {
                pauseGame();
            }
        }

        // Phase one slides the menu halves apart for menuEscapeTime, then resets the counter and
        // hands over to the rocket phase.
        if (isMenuMoving)
        {
            mainMenuCounter += Time.deltaTime;
            if (mainMenuCounter >= menuEscapeTime)
            {
                isMenuMoving = false;
                isRocketMoving = true;
                mainMenuCounter = 0;
            }

            downElement.Translate(new Vector3(0, -menuEscapeSpeed * Time.deltaTime, 0));
            upElement.Translate(new Vector3(0, menuEscapeSpeed * Time.deltaTime, 0));
        }

        // Phase two flies the rocket up and, once rocketEscapeTime has passed, switches every game
        // system on.
        if (isRocketMoving)
        {
            mainMenuCounter += Time.deltaTime;
            if (mainMenuCounter >= rocketEscapeTime)
            {
                mainMenu.SetActive(false);
                hudMenu.SetActive(true);
                playerF.isActive = true;
                controlerB.reset();
                scrollBack.isActive = true;
                coinsCreator.isActive = true;
                playerSprite.SetActive(false);
                misslesC.isActive = true;

                foreach (BackScroll s in startingScrolls)
                {
                    s.swap();
                    s.globalMoveMul = 1;
                }
                // A value of -400 keeps the counter far below rocketEscapeTime during the 3
                // seconds that isRocketMoving stays true, so this start block cannot run twice
                // while the rocket and menu keep flying off.
                mainMenuCounter = -400;
                playerF.setImmortal(true);
                Invoke("resetImmortal", 3);
            }

            rocket.Translate(new Vector3(0, rocketEscapeSpeed * Time.deltaTime, 0));
            downElement.Translate(new Vector3(0, -menuEscapeSpeed * Time.deltaTime, 0));
            upElement.Translate(new Vector3(0, menuEscapeSpeed * Time.deltaTime, 0));
        }

        // Continue countdown lasting 6 seconds; at 3 s the bar offset is 0.5. When time runs out,
        // the run ends through noAnotherChance.
        if (isActiveRestart)
        {
            activeRestartTimer += Time.deltaTime;
            if (activeRestartTimer >= 6)
            {
                activeRestartTimer = 0;
                isActiveRestart = false;
                barMat.SetTextureOffset("_AlphaTex", new Vector2(0, 0));
                noAnotherChance();
            }
            else
            {
                barMat.SetTextureOffset("_AlphaTex", new Vector2(activeRestartTimer / 6, 1));
            }
        }

        // Only downward motion adds distance: with lastPos 5 and posY 3.5, 1.5 is added. An upward
        // move only updates lastPos.
        float posY = player.position.y;
        if (posY < lastPos)
        {
            currentDistance += Mathf.Abs(posY - lastPos);
            int dist = (int)currentDistance;

            // Truncated distances of 100, 200 up to 1000 report an achievement, so 300 reports the
            // third ID. Every downward frame that lands on such a value reports again.
            if (dist % 100 == 0 && dist <= 1000 && dist > 0)
            {
                GooglePlay.instance.reportAchievement(dist);
            }

            // Pads to three digits, so 7 shows as 007 and 42 as 042; values of 100 and above are
            // shown unchanged.
            if (dist < 10)
            {
                distanceText.text = "00" + dist.ToString();
            }
            else if (dist < 100)
            {
                distanceText.text = "0" + dist.ToString();
            }
            else
            {
                distanceText.text = dist.ToString();
            }
        }
        lastPos = posY;
    }

    public void onRestart()
    {
        // Tells the reloaded scene's Start to skip the menu and begin a new run at once.
        PlayerPrefs.SetInt("restartType", 1);
            updateCoins();
        SceneManager.LoadScene("FallingDown");
    }

    string textToDisplayTwitter;
    string textToDisplayFB;

    public void onExit()
    {
        // timeScale keeps its value across scene loads, so the pause value is undone before
        // returning to the main menu.
        Time.timeScale = 1;
        PlayerPrefs.SetInt("restartType", 0);
        SceneManager.LoadScene("FallingDown");
    }

    /// <summary>
    /// Accepts a continue: stops the countdown and saves the audio flags. With ads enabled and a
    /// rewarded ad ready, it mutes sounds at once and music 0.5 s later, then requests the ad;
    /// otherwise it resumes straight away.
    /// </summary>
    public void onBackRestart()
    {
        isActiveRestart = false;
        restartGameMenu.SetActive(false);
        musicTemp_rew = musicActive;
        soundsTemp_rew = soundsActive;
        AudioController.instance.stopSound(AudioController.SoundType.ST_AFTERDEAD_PLAYER);
        bool ads = PlayerPrefsFile.instance.getAds();
        // adsi is 1 when getAds returns true and -1 otherwise, so the ad path needs getAds to be
        // true.
        int adsi = (ads) ? 1 : -1;

        Console.Log("onBackRestart: is internet access in request video ad: " + TestInternet.internetAccess);
        if (adsi >= 0 && adController.isRewardedAvailable())
        {
            musicActive = false;
            soundsActive = false;
            onSoundsChange();
            Invoke("onMusicChangeAds", 0.5f);
            Console.Log("REQUEST ADD");
            adController.requestAdd();
        }
        else
        {
            onGameRestartAfterAd();
        }
    }

    public void setGameAudioVolume()
    {
        controllerAudio.setAmbientVolumeGame();
    }

    /// <summary>
    /// Resumes the same run. It restores the saved audio flags, clears the countdown bar, resets
    /// and reactivates the player and spawners, and keeps the player immortal for 3 s.
    /// currentDistance is left as it was, so the distance keeps adding up.
    /// </summary>
    public void onGameRestartAfterAdInvoke()
    {
        musicActive = musicTemp_rew;
        soundsActive = soundsTemp_rew;
        onSoundsChange();
        Invoke("onMusicChangeAds", 0.5f);
        updateCoins();

        activeRestartTimer = 0;
        isActiveRestart = false;
        barMat.SetTextureOffset("_AlphaTex", new Vector2(0, 0));
        player.gameObject.SetActive(true);
        player.GetComponent<PlayerFalling>().resetPlayer();
        restartGameMenu.SetActive(false);
        hudMenu.SetActive(true);
        player.GetComponent<PlayerFalling>().setImmortal(true);
        player.GetComponent<PlayerFalling>().isActive = true;

        Invoke("setGameAudioVolume", 0.5f);
        controlerB.setMove(true);
        misslesC.isActive = true;
        scrollBack.isActive = true;
        coinsCreator.isActive = true;

        controllerAudio.stopSound(AudioController.SoundType.ST_AFTERDEAD_PLAYER);
        Console.Log("On Game restart after ad");

        Invoke("resetPlayerCanDie", 3);
    }

    public void onGameRestartAfterAd()
    {
        endGameMenu.SetActive(false);
        // The 0.7 s delay uses scaled time, like every Invoke here.
        Invoke("onGameRestartAfterAdInvoke", 0.7f);
    }

    /// <summary>
    /// Toggles pause. Pausing also saves prefs and sets the menu ambient volume; unpausing restores
    /// the game volume.
    /// </summary>
    public void pauseGame()
    {
        if (!isPaused)
        {
            isPaused = true;
            pauseGameMenu.SetActive(true);
            pauseMove();
            playerF.isActive = false;
            AudioController.instance.setAmbientVolumeNormal();

            PlayerPrefsFile.instance.writePrefs();
        }
        else
        {
            isPaused = false;
            pauseGameMenu.SetActive(false);
            unpauseMove();
            playerF.isActive = true;

            AudioController.instance.setAmbientVolumeGame();
        }
    }

    void pauseMove()
    {
        // Uses a near-zero value instead of zero; time-scaled movement and Invoke timers almost
        // stop.
        Time.timeScale = 0.0001f;
    }
    void unpauseMove()
    {
        Time.timeScale = 1;
    }

    public void resetPlayerCanDie()
    {
        player.GetComponent<PlayerFalling>().setImmortal(false);
    }


    void setBestDistance(int dist)
    {
        // Saves the new best distance and updates the main-menu best label.
        PlayerPrefsFile.instance.setBestDistance(dist, true);
        bestScoreText.text = dist.ToString();
    }


    int counter;
    /// <summary>
    /// Ends the run without a continue. It hides the player and HUD and counts toward the
    /// interstitial, then either shows an interstitial with all audio muted or goes to the end
    /// screen after 0.6 s.
    /// </summary>
    public void noAnotherChance()
    {
        isActiveRestart = false;
        restartGameMenu.SetActive(false);
        player.gameObject.SetActive(false);

        hudMenu.SetActive(false);

        musicTemp_inter = musicActive;
        soundsTemp_inter = soundsActive;

        controllerAudio.stopSound(AudioController.SoundType.ST_AFTERDEAD_PLAYER);
        bool ads = PlayerPrefsFile.instance.getAds();
        int adsi = (ads) ? 1 : -1;
        AdSystem.interCounter++;

        Console.Log("noAnotherChance: internet status: " + TestInternet.internetAccess);
        // Example with interAdsFreq 5: the counter goes from 4 to 5 on this death, so an ad is
        // tried and the counter returns to 0. If no ad is ready, the counter keeps growing and
        // each later death tries again.
        if (adsi >= 0  && AdSystem.interCounter >= interAdsFreq && adController.isInterAvailable())
        {
            AdSystem.interCounter = 0;
            PlayerPrefs.SetInt("AdsInterCounter",AdSystem.interCounter);
            musicActive = false;
            soundsActive = false;
            onSoundsChange();
            onMusicChangeAds();
            counter += 1;
            Console.Log("REQUEST ADD IN");
            adController.requestAddIn();
        }
        else
        {
            PlayerPrefs.SetInt("AdsInterCounter", AdSystem.interCounter);
            noAnotherChanceOnRestart();
        }
    }

    /// <summary>
    /// Builds the end screen: restores the audio flags saved by noAnotherChance, shows the padded
    /// final distance, rank and best distance, reports to the leaderboard and prepares the share
    /// texts. The end branch of playerDied repeats these steps, so keep the two in step.
    /// </summary>
    public void noAnotherChanceOnRestart_invoke()
    {
        Console.Log("No another chanche on restart!");

        musicActive = musicTemp_inter;
        soundsActive = soundsTemp_inter;
        onSoundsChange();
        Invoke("onMusicChangeAds", 0.5f);


        restartGameMenu.SetActive(false);
        player.gameObject.SetActive(false);
        endGameMenu.SetActive(true);
        hudMenu.SetActive(false);

        int fDist = (int)currentDistance;
        if (fDist < 10)
        {
            finalDistance.text = "00" + fDist.ToString();
        }
        else if (fDist < 100)
        {
            finalDistance.text = "0" + fDist.ToString();
        }
        else
        {
            finalDistance.text = fDist.ToString();
        }

        int currentBestRank_ = PlayerPrefsFile.instance.getBestRank();
        int r = rankController.setRank((int)currentDistance, currentBestRank_);
        // If setRank returns no more than the stored best rank, the new-rank animation is hidden
        // and the pin is scaled at once.
        if (r <= currentBestRank_)
        {
            newRankDeadAnim.gameObject.SetActive(false);
            pinScaling.forceScale();
        }

        isActiveRestart = false;
        bestDistanceAnim.enabled = false;
        int bestDistance = PlayerPrefsFile.instance.getBestDistance();
        // Only a strictly greater truncated distance counts as a record. A record is saved, shown
        // with the record animation in place of the best labels, and reported; otherwise the run's
        // own distance is reported.
        if ((int)currentDistance > bestDistance)
        {
            setBestDistance((int)currentDistance);
            bestDistance = (int)currentDistance;
            bestDistanceAnim.enabled = true;
            bestText.enabled = false;
            bestTextValue.enabled = false;
            GooglePlay.instance.OnAddScoreToLeaderBoard(bestDistance);

            textToDisplayTwitter = "I Wanna Fly! A new Record! I flew: "+ (int)currentDistance + "m";
            textToDisplayFB =  "A new record! I flew: " + (int)currentDistance + "m";
        }
        else
        {
            textToDisplayTwitter = "I Wanna Fly! I flew: " + (int)currentDistance + "m";
            textToDisplayFB = "I flew: " + (int)currentDistance + "m";
            GooglePlay.instance.OnAddScoreToLeaderBoard((int)currentDistance);
        }

        Console.Log("On Game END logger: no another chance on restart");

        recordDistance.text = bestDistance.ToString();
        controllerAudio.stopSound(AudioController.SoundType.ST_AFTERDEAD_PLAYER);
    }

    public void noAnotherChanceOnRestart()
    {
        Invoke("noAnotherChanceOnRestart_invoke", 0.6f);
    }

    /// <summary>
    /// Re-applies both toggles so the settings icons match the current flags.
    /// </summary>
    public void showSettings()
    {
        settingsMenu.SetActive(true);
        mainMenu.SetActive(false);

        onMusicChange();
        onSoundsChange();
    }

    public void showCoinsMenu()
    {
        updateCoins();
        coinsMenu.SetActive(true);
        charMenu.SetActive(false);
    }

    public void showMainMenuS()
    {
        settingsMenu.SetActive(false);
        mainMenu.SetActive(true);
        updateCoins();
    }

    public void showMainMenuC()
    {
        creditsMenu.SetActive(false);
        settingsMenu.SetActive(false);
        mainMenu.SetActive(true);
        updateCoins();
    }

    public void showMenuCh()
    {
        coinsMenu.SetActive(false);
        updateCoins();
        charMenu.SetActive(true);
        controllerMenu.onUpdate();
    }

    public void showSettingsMenuC()
    {
        creditsMenu.SetActive(false);
        showSettings();
    }

    public void showCreditsMenu()
    {
        creditsMenu.SetActive(true);
        settingsMenu.SetActive(false);
        mainMenu.SetActive(false);
    }

    public void showHelpMenu()
    {
        helpMenu.SetActive(true);
        mainMenu.SetActive(false);
    }
    
    public void showMainMenuHelp()
    {
        helpMenu.SetActive(false);
        mainMenu.SetActive(true);
    }

    /// <summary>
    /// Refreshes coins and lets controllerMenu update its display whenever the character menu
    /// opens.
    /// </summary>
    public void showMenuChar()
    {
        charMenu.SetActive(true);
        mainMenu.SetActive(false);
        updateCoins();

        controllerMenu.onUpdate();
    }

    public void showMenuCharFromSettings()
    {
        charMenu.SetActive(true);
        settingsMenu.SetActive(false);
    }

    public void postOnTwitter(string textToDisplay)
    {
        // Opens the tweet dialog with the text and language escaped as query values.
        Application.OpenURL(TWITTER_ADDRESS +
                    "?text=" + WWW.EscapeURL(textToDisplay) +
                    "&lang=" + WWW.EscapeURL(TWEET_LANGUAGE));

    }

    /// <summary>
    /// Every value except the app ID is escaped before being appended as a feed-dialog parameter.
    /// </summary>
    public void ShareToFacebook(string linkParameter, string nameParameter, string captionParameter, string descriptionParameter,
    string pictureParameter, string redirectParameter)
    {

        Application.OpenURL(FACEBOOK_URL +
                "?app_id=" + FACEBOOK_APP_ID +
                "&link=" + WWW.EscapeURL(linkParameter) +
                "&name=" + WWW.EscapeURL(nameParameter) +
                "&caption=" + WWW.EscapeURL(captionParameter) +
                "&description=" + WWW.EscapeURL(descriptionParameter) +
                "&picture=" + WWW.EscapeURL(pictureParameter) +
                "&redirect_uri=" + WWW.EscapeURL(redirectParameter));
    }

    /// <summary>
    /// The text is set only by the end-screen code, so it always describes the last finished run.
    /// </summary>
    public void postScoreOnTwitter()
    {
        postOnTwitter(textToDisplayTwitter);
    }

    public void postOnFB()
    {
        ShareToFacebook("www.studio.example", "I’m fallin-er… flying. I’m playing I Wanna Fly!", "Great Score!", textToDisplayFB,
            "https://cdn.studio.example/icon%20200x200.png", "http://www.facebook.com/");
    }

    public Text coinsCountMenu;

    /// <summary>
    /// Coroutine run on death: it freezes the player, background and spawners, flashes by deadType
    /// and saves prefs. After one second of scaled time it hides the player and chooses between the
    /// end screen and a continue offer.
    /// </summary>
    public IEnumerator playerDied()
    {
        player.GetComponent<PlayerFalling>().isActive = false;
        controlerB.setMove(false);
        misslesC.isActive = false;
        scrollBack.isActive = false;
        coinsCreator.isActive = false;

        lightScreen.setFlashScreen(deadType);
        
        AudioController.instance.setAmbientVolumeNormal();
        PlayerPrefsFile.instance.writePrefs();

        yield return new WaitForSeconds(1);
        lightScreen.deactivate();
        player.gameObject.SetActive(false);

        bool ads = PlayerPrefsFile.instance.getAds();
        
        // && binds tighter than ||, so the end screen appears when a continue was already used, or
        // when ads are on and there is no internet or no rewarded ad. With ads off the first death
        // always offers a continue.
        if (resetUsed >= 1 || (!TestInternet.internetAccess || !adController.isRewardedAvailable()) &&  ads)
        {
            endGameMenu.SetActive(true);
            hudMenu.SetActive(false);

            int fDist = (int)currentDistance;
            if (fDist < 10)
            {
                finalDistance.text = "00" + fDist.ToString();
            }
            else if (fDist < 100)
            {
                finalDistance.text = "0" + fDist.ToString();
            }
            else
            {
                finalDistance.text = fDist.ToString();
            }

            int currentBestRank_ = PlayerPrefsFile.instance.getBestRank();
            int r = rankController.setRank((int)currentDistance, currentBestRank_);
            if (r <= currentBestRank_)
            {
                newRankDeadAnim.gameObject.SetActive(false);
                pinScaling.forceScale();
            }

            isActiveRestart = false;
            bestDistanceAnim.enabled = false;
            int bestDistance = PlayerPrefsFile.instance.getBestDistance();
            if ((int)currentDistance > bestDistance)
            {
                setBestDistance((int)currentDistance);
                bestDistance = (int)currentDistance;
                bestDistanceAnim.enabled = true;
                bestText.enabled = false;
                bestTextValue.enabled = false;
                GooglePlay.instance.OnAddScoreToLeaderBoard(bestDistance);

                textToDisplayTwitter = "I Wanna Fly! A new Record! I flew: " + (int)currentDistance + "m";
                textToDisplayFB = "A new record! I flew: " + (int)currentDistance + "m";
            }
            else
            {
                textToDisplayTwitter = "I Wanna Fly! I flew: " + (int)currentDistance + "m";
                textToDisplayFB = "I flew: " + (int)currentDistance + "m";
                GooglePlay.instance.OnAddScoreToLeaderBoard((int)currentDistance);
            }
            

            recordDistance.text = bestDistance.ToString();
        }
        else
        {
            // Offers a continue: Update starts the 6 s countdown, and the incremented resetUsed
            // makes the next death final.
            restartGameMenu.SetActive(true);
            isActiveRestart = true;

            AudioController.instance.playSound(AudioController.SoundType.ST_AFTERDEAD_PLAYER,false,false);
            resetUsed++;
        }
    }

    /// <summary>
    /// Reads the saved coin total once and copies it to every coin label, including the player's
    /// HUD counter.
    /// </summary>
    public void updateCoins()
    {
        coinsCountMM.text = PlayerPrefsFile.instance.getCoins().ToString();
        coinsCharacterSelect.text = coinsCountMM.text;
        coinsCoinsM.text = coinsCountMM.text;
        playerF.coinsAmount.text = coinsCountMM.text;
    }

        //COINS MENU
    public void buyNonConsumable()
    {
            // Purchases go through Purchaser, which Start linked to this controller and the result
            // menu.
            Purchaser.instance.BuyNonConsumable();
    }

    public void buy_250()
    {
        Purchaser.instance.BuyConsumable_250();
    }

    public void buy_1500()
    {
        Purchaser.instance.BuyConsumable_1500();
    }

    public void buy_2500()
    {
        Purchaser.instance.BuyConsumable_2500();
    }
        //COINS MENU

    public void showHighScore()
    {
        // Opens the leaderboard; GooglePlay tries to sign in first when signed out.
        GooglePlay.instance.OnShowLeaderBoard();
    }

}
