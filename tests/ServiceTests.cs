/*
 * Tests the game's links to outside services, with results read from the screen, the prefs, the
 * captured console output and the stubbed platform calls. Sound toggles must stop the music and
 * sounds and come back on the next launch. Store purchases fail unless
 * UnityPurchasing.ApproveNextPurchase was called first. The leaderboard gets the run's distance
 * and passes back a higher best. Share links and the on-screen log console are checked by their
 * text.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void SoundTogglesSwitchIconsStopTheMusicAndAreKeptForTheNextLaunch()
    {
        string dir;
        using (Run run = new Run())
        {
            run.ToMenu();
            AudioController audio = AudioController.instance;
            Assert.True(audio.ambient.isPlaying);
            run.Do("click Controller Play", "wait 4.1");
            Assert.True(run.Playing(AudioController.SoundType.ST_PLAYER_FALLING));
            // The two toggles are clicked after Escape during play, while the falling sound is
            // running.
            run.Do("key Escape", "wait 0.05", "click Controller changeMusic", "click Controller changeSounds");
            string screen = run.Do("screen");
            Assert.Contains("MusicIcon=music_off SoundsIcon=sounds_off", screen);
            // With both toggles off, the screen lists no active sounds.
            Assert.Contains("sounds: \n", screen);
            Assert.False(audio.ambient.isPlaying);
            Assert.True(audio.isSoundMuted);
            Assert.False(run.Playing(AudioController.SoundType.ST_PLAYER_FALLING));
            // Clicking pauseGame after muting still leaves the falling sound stopped.
            run.Do("click Controller pauseGame", "wait 0.5");
            Assert.False(run.Playing(AudioController.SoundType.ST_PLAYER_FALLING));
            dir = run.dir;
        }
        using (Run run = new Run(dir))
        {
            run.Do("wait 1.1");
            // On the next launch the saved music setting keeps the intro music object inactive.
            Assert.False(run.Obj("IntroMusic").activeSelf);
            run.Do("click IntroMenu onFullClick", "click IntroMenu onFullClick", "wait 0.1", "click Controller showSettings");
            Assert.Contains("SettingsMusicIcon=music_off SettingsSoundsIcon=sounds_off", run.Do("screen"));
            Assert.False(AudioController.instance.ambient.isPlaying);
            run.Do("click Controller changeMusic");
            Assert.Contains("sounds: music\n", run.Do("screen"));
            // The default of 1 in the lookup makes sure the 0 was really written when music was
            // turned back on.
            Assert.Equal(0, PlayerPrefs.GetInt("AmbientMuted", 1));
        }
    }

    [Fact]
    public void TheStoreAnswersUnpaidAndAnApprovedPurchaseAddsCoinsOrTurnsAdsOff()
    {
        using (Run run = new Run())
        {
            run.ToMenu();
            // Nothing approves this purchase, so the store declines it, shows the failure result
            // and adds no coins.
            run.Do("click Controller showMenuChar", "click Controller showCoinsMenu", "click Controller buy_250", "wait 0.05");
            Assert.Contains("ResultMenu=purchase_failure", run.Do("screen"));
            Assert.Contains("PaymentDeclined", run.output.ToString());
            Assert.Equal(0, PlayerPrefsFile.instance.getCoins());
            run.Do("click ResultMenu Close");
            Assert.False(run.Shown("ResultMenu"));

            // An approval covers only the next purchase, as the failed buy_2500 further down
            // shows.
            UnityPurchasing.ApproveNextPurchase();
            run.Do("click Controller buy_250", "wait 0.05");
            Assert.Contains("ResultMenu=purchase_success", run.Do("screen"));
            Assert.Contains("ShopBalance: 250", run.Do("screen"));
            // The coins reach the prefs file right away, with no quit or background step.
            Assert.Contains("\"coinsCount\":250", File.ReadAllText(Path.Combine(run.dir, "iwfprefs.pref")));

            UnityPurchasing.ApproveNextPurchase();
            run.Do("click Controller buyNonConsumable", "wait 0.05");
            Assert.False(PlayerPrefsFile.instance.getAds());
            // Buying the non-consumable turns ads off, and that too is written to the file at
            // once.
            Assert.Contains("\"adsStatus\":false", File.ReadAllText(Path.Combine(run.dir, "iwfprefs.pref")));

            run.Do("click Controller onExit", "wait 0.1", "click Controller showMenuChar", "click Controller showCoinsMenu");
            run.Do("click Controller buy_2500", "wait 0.05");
            Assert.Contains("ResultMenu=purchase_failure", run.Do("screen"));

            // A click that passes a string where a PurchaseEventArgs is needed is refused with
            // this message and calls nothing.
            Assert.Equal("ProcessPurchase takes a PurchaseEventArgs\n", run.Do("click Purchaser ProcessPurchase x"));
            run.Do("click Purchaser RestorePurchases");
            // Restoring purchases is reported as unsupported, with Android as the current
            // platform.
            Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", run.output.ToString());
        }
    }

    [Fact]
    public void TheRunIsSentToTheLeaderboardAndAHigherBestThereIsTakenIntoTheSave()
    {
        using (Run run = new Run())
        {
            run.ToMenu();
            // The game is signed in by the time the menu is shown.
            Assert.True(GooglePlay.isLogged);
            // Signed in with no score on the board yet: the reloaded game keeps its own best.
            run.Do("click MenuLoader loadCube", "wait 0.1");
            Assert.Equal(0, PlayerPrefsFile.instance.getBestDistance());
            run.Do("click Controller Play", "wait 4.1");
            run.Get<MisslesCreator>().isActive = false;
            // The obstacles are stopped and a distance of 40 is set; after the wait,
            // noAnotherChance ends the run.
            run.Get<FallingDownController>().currentDistance = 40;
            run.Do("wait 5", "click Controller noAnotherChance", "wait 0.7");
            // The final distance is read back because it can grow past 40 during the wait.
            int distance = (int)run.Get<FallingDownController>().currentDistance;
            run.Do("click Controller showHighScore");
            Assert.Contains("Leaderboard leaderboard_best_distance: " + distance, run.output.ToString());

            // A higher score placed on the board is read in when leaving to the menu, which
            // replaces the saved best.
            Social.ReportScore(1234, "leaderboard_best_distance", ok => { });
            run.Do("click Controller onExit", "wait 0.1");
            Assert.Equal(1234, PlayerPrefsFile.instance.getBestDistance());
            // A best of 1234 gives rank 4, which the menu shows as LEGEND.
            Assert.Equal(4, PlayerPrefsFile.instance.getBestRank());
            Assert.Contains("BestRank: LEGEND", run.Do("screen"));
        }
    }

    [Fact]
    public void ShareLinksCarryTheRunsTextUrlEscaped()
    {
        using (Run run = new Run())
        {
            run.ToPlay();
            run.Get<FallingDownController>().currentDistance = 42;
            run.Do("wait 5", "click Controller noAnotherChance", "wait 0.7");
            run.Do("click Controller postScoreOnTwitter", "click Controller postOnFB");
            // OpenURL lines come in click order, so the first is the Twitter link and the second
            // the Facebook one.
            string[] urls = run.output.ToString().Split('\n').Where(l => l.StartsWith("OpenURL ")).ToArray();
            // In the escaped text a space becomes %20, "!" becomes %21 and ":" becomes %3A.
            Assert.StartsWith("OpenURL http://twitter.com/intent/tweet?text=I%20Wanna%20Fly%21%20A%20new%20Record%21%20I%20flew%3A%20", urls[0]);
            Assert.EndsWith("m&lang=en", urls[0]);
            Assert.Contains("&description=A%20new%20record%21%20I%20flew%3A%20", urls[1]);
        }
    }

    [Fact]
    public void EveryLogLineReachesTheOnScreenConsoleWithTheGameTime()
    {
        using (Run run = new Run())
        {
            run.ToMenu();
            Console.Log("hello from the game");
            // Each console line starts with "--" and the game time, followed by a colon.
            Assert.Matches(@"--\d+(\.\d+)?: hello from the game$", run.Text("LogConsole"));
            Assert.Contains("Login Sucess", run.Text("LogConsole"));
            // Hidden and shown again, the console still takes each line once.
            run.Obj("LogConsole").SetActive(false);
            run.Obj("LogConsole").SetActive(true);
            Console.Log("once");
            // The line holds Time.time exactly, and "once" follows the earlier line directly, with
            // no copy in between.
            Assert.EndsWith(": hello from the game\n--" + Time.time + ": once", run.Text("LogConsole"));
            // A button that throws: logged, and play goes on.
            run.Do("click PlayerPrefsFile isCharLocked 99");
            Assert.EndsWith("IndexOutOfRangeException: Index was outside the bounds of the array.", run.Text("LogConsole"));
            // Clearing the recorded errors stops Dispose from failing on the exception this test
            // caused on purpose.
            Engine.errors.Clear();
        }
    }
}
