/*
 * Checks game rules by changing component fields directly and then letting time pass with "wait"
 * commands. The rules covered are which obstacles appear at a given scroll distance, how a
 * reversed background layer stops, how a rank comes from a distance and when it is saved, and how
 * sounds share their audio sources and react to muting. Each test starts its own Run and reaches
 * the menu or play before changing anything.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void AnObstacleBandStartsOnlyPastItsThreshold()
    {
        using (Run run = new Run())
        {
            run.ToPlay(true);
            ScrollBackgrounds scroll = run.Get<ScrollBackgrounds>();
            // The scroll is switched off so that the distances set by hand below are the only
            // thing that decides which obstacles can spawn.
            scroll.isActive = false;
            scroll.distance = 30;
            // At exactly 30 bats spawn but no bird group does, so the bird band only opens
            // strictly above its threshold.
            run.Do("wait 0.05");
            string[] kinds = run.All<Meteorite>().Select(m => m.name).ToArray();
            Assert.Contains("bat", kinds);
            Assert.DoesNotContain("bird_group", kinds);
            // A distance just past 30 is enough for a bird group to appear after the next short
            // wait.
            scroll.distance = 30.01f;
            run.Do("wait 0.05");
            Assert.Contains("bird_group", run.All<Meteorite>().Select(m => m.name));
        }
    }

    [Fact]
    public void ALayerScrollingDownEndsWhenItsNextTileLeavesTheBottomAndResetsAsItStarted()
    {
        using (Run run = new Run())
        {
            run.ToMenu();
            BackScroll clouds = run.Obj("CloudLayer").GetComponent<BackScroll>();
            Vector3 start = clouds.currentOnScreen.transform.position;
            // A multiplier of -1 makes the cloud layer scroll down, and endScrolling asks it to
            // stop at the end of its current pass.
            clouds.globalMoveMul = -1;
            clouds.endScrolling();
            run.Do("wait 21");
            Assert.False(clouds.isMoving);
            // After stopping, the visible tile is back at its starting height and the next tile
            // sits 20 units above it.
            Assert.Equal(start.y, clouds.currentOnScreen.transform.position.y);
            Assert.Equal(start.y + 20, clouds.nextOnScreen.transform.position.y);
        }
    }

    [Fact]
    public void RankIsTheHighestRangePassedAndOnlyARiseIsSaved()
    {
        using (Run run = new Run())
        {
            run.ToMenu();
            ScorePin pin = run.Get<ScorePin>();
            // setRank returns the rank index for a distance; rank 0 shows the rookie pin, and the
            // saved best stays at -1.
            Assert.Equal(0, pin.setRank(0, -1));
            Assert.Equal("pin_rookie", pin.pinImage.sprite.name);
            Assert.Equal(-1, PlayerPrefsFile.instance.getBestRank());
            Assert.Equal(0, pin.setRank(100, -1));
            // Distance 100 still gives rank 0 and 101 gives rank 1, so a range is passed only when
            // the distance is above its bound.
            Assert.Equal(1, pin.setRank(101, -1));
            Assert.Equal(1, PlayerPrefsFile.instance.getBestRank());
            Assert.Equal(4, pin.setRank(5000, 1));
            // A lower result of rank 1 against a previous 4 leaves the saved best at 4, while the
            // text shows the rank just set.
            Assert.Equal(1, pin.setRank(200, 4));
            Assert.Equal(4, PlayerPrefsFile.instance.getBestRank());
            Assert.Equal("FLYER", pin.rankText.text);
        }
    }

    [Fact]
    public void ASoundOverlapsOnlyAsOftenAsItHasSourcesAndMutingStopsLoopedOnes()
    {
        using (Run run = new Run())
        {
            run.ToMenu();
            AudioController audio = AudioController.instance;
            // Only two plays are needed to make every coin source busy.
            AudioSource[] coin = audio.sounds[(int)AudioController.SoundType.ST_COIN].audio;
            audio.playSound(AudioController.SoundType.ST_COIN);
            audio.playSound(AudioController.SoundType.ST_COIN);
            Assert.All(coin, s => Assert.True(s.isPlaying));
            coin[0].volume = 0;
            // With every source busy, a plain play leaves source 0 as it was, so its volume stays
            // 0.
            audio.playSound(AudioController.SoundType.ST_COIN);
            Assert.Equal(0f, coin[0].volume);
            // The call with false and true does reset source 0, which raises its volume back to 1.
            audio.playSound(AudioController.SoundType.ST_COIN, false, true);
            Assert.Equal(1f, coin[0].volume);

            audio.playSound(AudioController.SoundType.ST_ROCKET, true);
            audio.isSoundMuted = true;
            // Muting stops the rocket, which was started with true as its second argument, but
            // leaves the coin sound playing.
            Assert.False(run.Playing(AudioController.SoundType.ST_ROCKET));
            Assert.True(run.Playing(AudioController.SoundType.ST_COIN));
            audio.playSound(AudioController.SoundType.ST_ROCKET, true);
            // While muted, another rocket play does not start it again.
            Assert.False(run.Playing(AudioController.SoundType.ST_ROCKET));
        }
    }
}
