/*
 * Checks the character carousel and its unlocks: buying with coins, carrying the selection into
 * play as sprite, animator controller and sound, wrapping at both ends, requirement texts, dimming
 * what coins cannot buy, swipes, and unlocks earned by distance during play. The tests rely on
 * these indices: Birdie 0, Jetpack 1, the distance-150 character 2, the rank character 3 and Angel
 * 4.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterTests
{
    [Fact]
    public void CoinsUnlockACharacterAndSelectingItUsesItInPlay()
    {
        using (Run run = new Run())
        {
            run.ToMenu();
            // 30 coins against a cost of 20 leaves 10 after the unlock.
            PlayerPrefsFile.instance.setCoins(30);
            run.Do("click Controller showMenuChar", "wait 0.1");
            string screen = run.Do("screen");
            Assert.Contains("CharName: Birdie", screen);
            Assert.Contains("Requirement: UNLOCKED", screen);
            Assert.Contains("PanelPrevChar=angel_locked", screen);
            Assert.Contains("PanelNextChar=jetpack_locked", screen);

            run.Do("click CharMenu moveToNext", "wait 0.5");
            screen = run.Do("screen");
            Assert.Contains("CharName: Jetpack", screen);
            Assert.Contains("Cost: 20", screen);
            Assert.Contains("SelectButton=unlock", screen);
            Assert.Equal(1f, run.Obj("Cost").GetComponent<UnityEngine.UI.Text>().color.a);

            // On a locked character the first selectChar buys it; the second one, below, selects
            // it and returns to the MainMenu.
            run.Do("click CharMenu selectChar");
            Assert.Equal(10, PlayerPrefsFile.instance.getCoins());
            Assert.False(PlayerPrefsFile.instance.isCharLocked(1));
            Assert.Contains("CarouselCoins: 10", run.Do("screen"));
            Assert.Equal("unlock", run.Obj("SelectButton").GetComponent<Animator>().lastTrigger);

            run.Do("click CharMenu selectChar", "wait 0.05");
            screen = run.Do("screen");
            Assert.Contains("menus: MainMenu\n", screen);
            Assert.Contains("PlayerSprite=jetpack", screen);
            Assert.Equal(1, PlayerPrefsFile.instance.getSelectedChar());
            PlayerFalling player = run.Get<PlayerFalling>();
            Assert.Equal("jetpack_anim", player.playerAnim.runtimeAnimatorController.name);
            Assert.Equal("jetpack", player.sr.sprite.name);
            // After about 4 s of intro the touch is held, and with the jetpack it plays
            // ST_PLAYER_MECH where the default character plays ST_PLAYER_WINGS.
            run.Do("click Controller Play", "wait 4.1", "touch 540 960", "wait 0.2");
            Assert.True(run.Playing(AudioController.SoundType.ST_PLAYER_MECH));
            // Play counts on from the coins left after the unlock.
            Assert.Equal("10", run.Text("HudCoins"));
            // Missiles are turned off so that nothing ends the run while a coin is moved onto the
            // player.
            run.Get<MisslesCreator>().isActive = false;
            run.Do("release", "wait 3");
            run.All<Coin>().First().transform.position = player.transform.position;
            run.Do("wait 0.02");
            Assert.Equal("11", run.Text("HudCoins"));
            Assert.Equal(11, PlayerPrefsFile.instance.getCoins());
        }
    }

    [Fact]
    public void TheCarouselWrapsAtBothEndsShowsRequirementsAndDimsWhatCoinsCannotBuy()
    {
        using (Run run = new Run())
        {
            run.ToMenu();
            run.Do("click Controller showMenuChar", "wait 0.1", "click CharMenu moveToPrev", "wait 0.5");
            Assert.Contains("CharName: Angel", run.Do("screen"));
            // Angel costs more than the coins held, so its cost text and select button are at half
            // alpha, and selectChar leaves it locked.
            Assert.Equal(0.5f, run.Obj("Cost").GetComponent<UnityEngine.UI.Text>().color.a);
            Assert.Equal(0.5f, run.Obj("SelectButton").GetComponent<UnityEngine.UI.Image>().color.a);
            run.Do("click CharMenu selectChar");
            Assert.True(PlayerPrefsFile.instance.isCharLocked(4));

            // Moving next from Angel wraps to Birdie, and two and three more steps reach the
            // distance and rank requirements.
            run.Do("click CharMenu moveToNext", "wait 0.5");
            Assert.Contains("CharName: Birdie", run.Do("screen"));
            run.Do("click CharMenu moveToNext", "wait 0.5", "click CharMenu moveToNext", "wait 0.5");
            Assert.Contains("Requirement: DISTANCE TO UNLOCK: 150", run.Do("screen"));
            run.Do("click CharMenu moveToNext", "wait 0.5");
            Assert.Contains("Requirement: RANK TO UNLOCK: PILOT", run.Do("screen"));
        }
    }

    [Fact]
    public void ASwipeMovesTheCarouselAndAFastSwipeMovesItFurther()
    {
        using (Run run = new Run())
        {
            run.ToMenu();
            run.Do("click Controller showMenuChar", "wait 0.1");
            // A 500-pixel drag to the left over 1.5 s moves one character on, from Birdie to
            // Jetpack.
            run.Do("touch 800 900", "click CharMenu onDragStart", "wait 1.5", "move 300 900", "click CharMenu onDrag",
                "release", "click CharMenu onDragEnd", "wait 0.5");
            Assert.Contains("CharName: Jetpack", run.Do("screen"));
            // The same drag in 0.4 s counts as fast and carries the carousel further, from Jetpack
            // on to Angel.
            run.Do("touch 800 900", "click CharMenu onDragStart", "wait 0.4", "move 300 900", "click CharMenu onDrag",
                "release", "click CharMenu onDragEnd", "wait 1");
            Assert.Contains("CharName: Angel", run.Do("screen"));
        }
    }

    [Fact]
    public void PassingADistanceOrTheDistanceOfARankUnlocksACharacterDuringPlay()
    {
        using (Run run = new Run())
        {
            run.ToPlay();
            FallingDownController c = run.Get<FallingDownController>();
            // Past 150 the character at index 2 unlocks within a frame, with its sound and the
            // banner animation.
            c.currentDistance = 151;
            run.Do("wait 0.02");
            Assert.False(c.chars.characters[2].isLocked);
            Assert.False(PlayerPrefsFile.instance.isCharLocked(2));
            Assert.True(run.Playing(AudioController.SoundType.ST_NEW_PLAYER_UNLOCKED));
            Assert.Equal("playAnim", run.Obj("UnlockBanner").GetComponent<Animator>().lastTrigger);
            // The rank unlock at 251 is still pending after 0.5 s and done by 1.1 s.
            c.currentDistance = 251;
            run.Do("wait 0.5");
            Assert.True(c.chars.characters[3].isLocked);
            run.Do("wait 0.6");
            Assert.False(c.chars.characters[3].isLocked);
            Assert.False(PlayerPrefsFile.instance.isCharLocked(3));
        }
    }
}
