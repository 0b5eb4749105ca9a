/*
 * Checks how a run ends and what follows. A bird hit, an explosion and falling off the screen each
 * stop play with their own flash colour before the offer and the EndMenu. Back pauses and resumes,
 * or leaves for the menu, and restart from the EndMenu skips the intro. Hit and ToEndScreen are
 * the shared steps.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class DeathTests
{
    static void Hit(FallingDownController c, GameObject[] prefabs)
    {
        // The first prefab of a spawn list is placed on the player, so the player is hit within
        // the next 0.05 s.
        Object.Instantiate(prefabs[0], c.player.position, Quaternion.identity);
    }

    static void ToEndScreen(Run run)
    {
        // One second of flash, a refused offer, then 0.7 s for the EndMenu to appear.
        run.Do("wait 1", "click Controller noAnotherChance", "wait 0.7");
    }

    [Fact]
    public void CrashExplosionAndLeavingTheScreenFlashStopPlayAndShowTheEndScreen()
    {
        using (Run run = new Run())
        {
            run.ToPlay();
            run.Do("wait 3");
            FallingDownController c = run.Get<FallingDownController>();
            ScreenFlashControl flash = run.Get<ScreenFlashControl>();
            // A first run at 120 sets the record to 120, earning the FLYER rank and the new-record
            // mark.
            c.currentDistance = 120;
            Hit(c, c.misslesC.spawnBirds);
            run.Do("wait 0.05");
            Assert.True(c.playerF.hitEffect.activeSelf);
            Assert.True(run.Shown("Flash"));
            Assert.Equal(flash.typeColors[0], flash.flash.color);
            Assert.False(c.playerF.isActive || c.misslesC.isActive || c.coinsCreator.isActive || c.scrollBack.isActive);
            run.Do("wait 1");
            Assert.False(run.Shown("Flash"));
            Assert.True(run.Shown("RestartMenu"));
            run.Do("click Controller noAnotherChance", "wait 0.7");
            string screen = run.Do("wait 0.6", "screen");
            Assert.Contains("menus: EndMenu\n", screen);
            Assert.Contains("FinalDistance: 120 | RecordDistance: 120 | RankName: FLYER", screen);
            Assert.Contains("RankPin=pin_flyer NewRecord=new_record", screen);
            run.Do("wait 0.5");
            Assert.True(run.Shown("RankGlow"));
            Assert.Contains("Update Score Success", run.output.ToString());

            run.Do("click Controller onRestart", "wait 0.1");
            c = run.Get<FallingDownController>();
            flash = run.Get<ScreenFlashControl>();
            Hit(c, c.misslesC.spawnElement);
            run.Do("wait 0.05");
            Assert.True(c.playerF.exploEffect.activeSelf);
            Assert.Equal(flash.typeColors[1], flash.flash.color);
            ToEndScreen(run);

            run.Do("click Controller onRestart", "wait 0.1");
            c = run.Get<FallingDownController>();
            flash = run.Get<ScreenFlashControl>();
            // With missiles off nothing hits, so after 4 s the player has fallen out: death type
            // 2, with the third flash colour.
            c.misslesC.isActive = false;
            run.Do("wait 4");
            Assert.Equal(2, c.deadType);
            Assert.Equal(flash.typeColors[2], flash.flash.color);
            ToEndScreen(run);
            Assert.Contains("menus: EndMenu\n", run.Do("screen"));
        }
    }

    [Fact]
    public void BackPausesAndResumesAndBackWhilePausedGoesToTheMenu()
    {
        using (Run run = new Run())
        {
            run.ToPlay();
            PlayerPrefsFile.instance.setCoins(4);
            run.Do("key Escape", "wait 0.05");
            Assert.Contains("menus: HUD PauseMenu\n", run.Do("screen"));
            // Pause sets the time scale to 0.0001 rather than 0, and by then the prefs file holds
            // the 4 coins set above.
            Assert.Equal(0.0001f, Time.timeScale);
            Assert.Contains("\"coinsCount\":4", File.ReadAllText(Path.Combine(run.dir, "iwfprefs.pref")));
            Vector3 player = run.Get<FallingDownController>().player.position;
            run.Do("wait 1");
            // The player does not move at all during a second of waiting while paused.
            Assert.Equal(player, run.Get<FallingDownController>().player.position);
            run.Do("click Controller pauseGame", "wait 0.1");
            Assert.Equal(1f, Time.timeScale);
            Assert.Contains("menus: HUD\n", run.Do("screen"));
            // Escape while paused leaves for the MainMenu and puts the time scale back to 1.
            run.Do("key Escape", "wait 0.05", "key Escape", "wait 0.1");
            Assert.Equal(1f, Time.timeScale);
            Assert.Contains("menus: MainMenu\n", run.Do("screen"));
        }
    }

    [Fact]
    public void RestartFromTheEndScreenGoesStraightIntoPlay()
    {
        using (Run run = new Run())
        {
            run.ToPlay();
            run.Do("wait 4");
            ToEndScreen(run);
            run.Do("click Controller onRestart", "wait 0.05");
            // Play from the MainMenu takes about 4 s of rocket intro, but restart has the HUD up
            // within 0.05 s.
            Assert.Contains("menus: HUD\n", run.Do("screen"));
            Assert.True(run.Get<PlayerFalling>().isActive);
            run.Do("wait 1");
            Assert.True(run.Get<ScrollBackgrounds>().distance > 0);
        }
    }
}
