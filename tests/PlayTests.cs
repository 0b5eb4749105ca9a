/*
 * Checks play itself: the start after the rocket intro with three seconds of immortality, flying
 * while a touch is held and falling with distance once released, the three-digit distance and the
 * 100 achievement. It also covers background scrolling with laps, groups and the starfield's
 * escape, an off-screen rocket obstacle with its blinking alarm, and coin pickup. The tests read
 * state straight from scene components as well as from shown texts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    [Fact]
    public void PlayStartsAfterTheMenuAndRocketLeaveWithThreeSecondsOfImmortality()
    {
        using (Run run = new Run())
        {
            run.ToMenu();
            FallingDownController c = run.Get<FallingDownController>();
            float rocket = c.rocket.position.y;
            // Until about 4 s the rocket climbs and play has not started; by 4.1 s the HUD,
            // player, missiles, coins and scrolling are all on.
            run.Do("click Controller Play", "wait 3.9");
            Assert.False(c.playerF.isActive);
            Assert.False(run.Shown("HUD"));
            Assert.True(c.rocket.position.y > rocket);
            run.Do("wait 0.2");
            Assert.True(run.Shown("HUD"));
            Assert.False(run.Shown("MainMenu"));
            Assert.True(c.playerF.isActive && c.misslesC.isActive && c.coinsCreator.isActive && c.scrollBack.isActive);
            // Half alpha marks the immortality, which is over 3 s later.
            Assert.Equal(0.5f, c.playerF.sr.color.a);
            run.Do("wait 3");
            Assert.Equal(1f, c.playerF.sr.color.a);
        }
    }

    [Fact]
    public void HeldTouchFliesUpAndFallingAddsDistanceShownInThreeDigits()
    {
        using (Run run = new Run())
        {
            run.ToPlay();
            FallingDownController c = run.Get<FallingDownController>();
            Transform player = c.player;
            float y = player.position.y;
            run.Do("touch 540 960", "move 540 900", "wait 0.5");
            Assert.True(player.position.y > y);
            Assert.True(c.playerF.playerAnim.GetBool("isFlying"));
            Assert.True(run.Playing(AudioController.SoundType.ST_PLAYER_WINGS));
            float distance = c.currentDistance;
            y = player.position.y;
            run.Do("release", "move 540 900", "wait 0.5");
            Assert.True(player.position.y < y);
            Assert.False(run.Playing(AudioController.SoundType.ST_PLAYER_WINGS));
            Assert.True(run.Playing(AudioController.SoundType.ST_PLAYER_FALLING));
            // Falling adds at least as much distance as the player drops in height.
            Assert.True(c.currentDistance - distance >= y - player.position.y);
            // Format 000 pads to three digits, so a distance of 7 shows as 007.
            Assert.Equal(((int)c.currentDistance).ToString("000"), run.Text("Distance"));

            // Set just under 100, a tenth of a second later the text starts with 100, and
            // achievement_100 has been reported at 100.
            c.currentDistance = 99.9f;
            run.Do("wait 0.1");
            Assert.Equal("100", run.Text("Distance").Substring(0, 3));
            Assert.Equal(100d, GooglePlayGames.PlayGamesPlatform.achievements["achievement_100"]);
        }
    }

    [Fact]
    public void BackgroundsScrollWhileFallingCountLapsAndBringInTheirGroups()
    {
        using (Run run = new Run())
        {
            run.ToPlay();
            ScrollBackgrounds scroll = run.Get<ScrollBackgrounds>();
            BackgroundController groups = run.Get<BackgroundController>();
            BackScroll mountains = run.Obj("MountainLayer").GetComponent<BackScroll>();
            Material stars = run.Get<BackgroundTiled>().starMat;
            run.Do("touch 540 960", "wait 0.5");
            float flying = scroll.distance;
            // While the player flies up, the scroll distance holds still and the mountain layer
            // does not move.
            run.Do("wait 0.5");
            Assert.Equal(flying, scroll.distance);
            Assert.False(mountains.isMoving);
            // After Hover(90) at least one lap has passed: the mountains move or a later group is
            // current, the stars have scrolled, and the sky tiles have changed from sky_0 and
            // sky_1.
            run.Hover(90);
            Assert.True(scroll.lap >= 1);
            Assert.True(mountains.isMoving || groups.currentIndex > 1);
            Assert.NotEqual(0f, stars.GetTextureOffset("_MainTex").y);
            string[] sky = { run.Obj("SkyTile1").GetComponent<SpriteRenderer>().sprite.name, run.Obj("SkyTile2").GetComponent<SpriteRenderer>().sprite.name };
            Assert.NotEqual(new[] { "sky_0", "sky_1" }, sky);
            // Sent away on its own, the starfield scrolls to its UV target, slides off and returns.
            run.Do("click Starfield preEscapeFromCenter", "wait 3");
            Assert.Empty(Engine.errors);
            Assert.Equal(0f, run.Obj("Starfield").transform.position.y);
            Assert.Equal(0f, stars.GetTextureOffset("_MainTex").y);
        }
    }

    [Fact]
    public void ObstaclesOfTheBandComeFromOffScreenMoveAndLeave()
    {
        using (Run run = new Run())
        {
            run.ToPlay(true);
            ScrollBackgrounds scroll = run.Get<ScrollBackgrounds>();
            // Scrolling is stopped and set to distance 50 in lap 2, which brings in the rocket
            // group within 0.05 s.
            scroll.isActive = false;
            scroll.distance = 50;
            scroll.lap = 2;
            run.Do("wait 0.05");
            Meteorite rocket = run.All<Meteorite>().First(m => m.name == "rocket_group");
            Assert.True(Mathf.Abs(rocket.transform.position.x) > 6.5f);
            Assert.True(rocket.speed >= 5 * 1.4f);
            Assert.True(run.Playing(AudioController.SoundType.ST_ROCKET));
            Transform alarm = run.Obj("RocketAlarm").transform;
            Assert.Null(alarm.parent);
            // The alarm is not parented and stands 5.175 to one side, to two decimals; its
            // renderer toggles within 0.25 s as the rocket closes in.
            Assert.Equal(5.175f, Mathf.Abs(alarm.position.x), 2);
            bool blink = alarm.GetComponent<SpriteRenderer>().enabled;
            float x = rocket.transform.position.x;
            run.Do("wait 0.25");
            Assert.NotEqual(blink, alarm.GetComponent<SpriteRenderer>().enabled);
            Assert.True(Mathf.Abs(rocket.transform.position.x) < Mathf.Abs(x));
            run.Do("wait 6");
            Assert.DoesNotContain(rocket.gameObject, Engine.Objects);
            Assert.DoesNotContain(alarm.gameObject, Engine.Objects);
        }
    }

    [Fact]
    public void TouchingACoinCountsItPlaysItsSoundAndRemovesIt()
    {
        using (Run run = new Run())
        {
            run.ToPlay();
            run.Do("wait 3");
            Coin coin = run.All<Coin>().First();
            float x = coin.transform.position.x;
            run.Do("wait 0.1");
            Assert.True(Mathf.Abs(coin.transform.position.x) < Mathf.Abs(x));
            // Once set onto the player, the coin is taken within 0.02 s: it is counted in the HUD
            // and prefs, its sound plays and a destroy trigger is sent, and the object is gone 0.4
            // s later.
            coin.transform.position = run.Get<FallingDownController>().player.position;
            run.Do("wait 0.02");
            Assert.Equal("1", run.Text("HudCoins"));
            Assert.Equal(1, PlayerPrefsFile.instance.getCoins());
            Assert.True(run.Playing(AudioController.SoundType.ST_COIN));
            Assert.Equal("destroy", coin.anim.lastTrigger);
            run.Do("wait 0.4");
            Assert.DoesNotContain(coin.gameObject, Engine.Objects);
        }
    }
}
