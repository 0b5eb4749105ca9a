/*
 * Checks the second chance after a death: a watched rewarded video revives the player, an
 * early-closed video or an offer left to run out ends the run, the offer is skipped once used, and
 * a failed ping withdraws it. Each test drives a Run with command strings and then checks the
 * shown menus, the run.output log and stored counters. Die brings each run to the moment the offer
 * appears.
 */
using UnityEngine;
using Xunit;

public class ChanceTests
{
    /// <summary>Plays and lets the player fall off the screen; returns after the 1 s flash.</summary>
    static FallingDownController Die(Run run, bool ads = true)
    {
        run.ToPlay();
        // With ads off, a click on the offer revives the player at once without a rewarded video,
        // as the second run of the early-close test checks.
        PlayerPrefsFile.instance.setAds(ads);
        run.Do("wait 4", "wait 1");
        return run.Get<FallingDownController>();
    }

    [Fact]
    public void AWatchedVideoRevivesThePlayerAtTheTopWithImmortality()
    {
        using (Run run = new Run())
        {
            FallingDownController c = Die(run);
            Assert.True(run.Shown("RestartMenu"));
            run.Do("wait 1");
            // One second into the offer, the countdown bar's _AlphaTex offset has moved past zero.
            Assert.True(c.barMat.GetTextureOffset("_AlphaTex").x > 0);
            run.Do("click Controller onBackRestart", "wait 0.1");
            Assert.Contains("On rewarded video shown", run.output.ToString());
            Assert.False(run.Shown("Player"));
            run.Do("wait 3.1");
            Assert.Contains("onRewardedVideoFinished", run.output.ToString());
            // Steps at most 60 frames until the player is active again, so the check does not hang
            // on the exact frame of the revival.
            for (int i = 0; i < 60 && !c.playerF.isActive; i++) Engine.Step();
            Assert.True(run.Shown("Player"));
            Assert.True(c.player.position.y > 5.5f);
            Assert.Equal(0.5f, c.playerF.sr.color.a);
            Assert.Contains("menus: HUD\n", run.Do("screen"));
            run.Do("wait 3.1");
            Assert.Equal(1f, c.playerF.sr.color.a);
            // With no touch, the revived player falls out again, and this time the run ends at the
            // EndMenu.
            run.Do("wait 2");
            Assert.True(run.Shown("EndMenu"));
        }
    }

    [Fact]
    public void AVideoClosedEarlyEndsTheRunAndWithoutAdsTheReviveIsDirect()
    {
        using (Run run = new Run())
        {
            Die(run);
            run.Do("click Controller onBackRestart", "wait 1");
            // skipad answers with no text, and a video closed before it finishes leads to the
            // EndMenu within 0.7 s with no revive.
            Assert.Equal("", run.Do("skipad"));
            run.Do("wait 0.7");
            Assert.True(run.Shown("EndMenu"));
            Assert.False(run.Shown("Player"));
        }
        using (Run run = new Run())
        {
            FallingDownController c = Die(run, false);
            run.Do("click Controller onBackRestart", "wait 0.8");
            Assert.True(c.playerF.isActive);
            Assert.DoesNotContain("On rewarded video shown", run.output.ToString());
        }
    }

    [Fact]
    public void AnOfferThatRunsOutEndsTheRunWithAnInterstitialEveryFifthTime()
    {
        using (Run run = new Run())
        {
            Die(run);
            run.Do("wait 6.1");
            Assert.False(run.Shown("RestartMenu"));
            run.Do("wait 0.7");
            Assert.True(run.Shown("EndMenu"));
            Assert.Equal(1, PlayerPrefs.GetInt("AdsInterCounter", 0));
        }
        using (Run run = new Run())
        {
            Die(run);
            // Preset to 4, this ending is the fifth: the interstitial opens first, the EndMenu
            // waits until it closes, and the counter goes back to 0.
            AdSystem.interCounter = 4;
            run.Do("wait 6.1");
            Assert.Contains("Interstitial opened", run.output.ToString());
            Assert.False(run.Shown("EndMenu"));
            run.Do("wait 3.7");
            Assert.True(run.Shown("EndMenu"));
            Assert.Equal(0, AdSystem.interCounter);
        }
    }

    [Fact]
    public void TheOfferIsSkippedOnceUsedAndShownWithAdsOff()
    {
        using (Run run = new Run())
        {
            run.ToPlay();
            FallingDownController.resetUsed = 1;
            run.Do("wait 5");
            Assert.True(run.Shown("EndMenu"));
        }
        using (Run run = new Run())
        {
            run.ToPlay();
            PlayerPrefsFile.instance.setAds(false);
            run.Do("wait 5");
            Assert.True(run.Shown("RestartMenu"));
        }
    }

    [Fact]
    public void APingWithoutReplyMeansNoAccessAndNoSecondChance()
    {
        using (Run run = new Run())
        {
            run.ToPlay();
            Assert.True(TestInternet.internetAccess);
            // Names under .invalid never resolve, so the ping fails, logs a time of -1 and clears
            // internet access, and the death that follows gets no offer.
            run.Get<TestInternet>().pingAddress = "no-such-host.invalid";
            run.Do("wait 4.1");
            Assert.False(TestInternet.internetAccess);
            Assert.Contains("Ping time: -1", run.output.ToString());
            run.Do("wait 1");
            Assert.True(run.Shown("EndMenu"));
            Assert.False(run.Shown("RestartMenu"));
        }
    }
}
