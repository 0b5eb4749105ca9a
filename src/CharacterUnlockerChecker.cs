/*
 * Unlocks characters while the player is active, by comparing the current distance with each
 * locked character's distance or rank threshold. After an unlock it plays the animation and sound,
 * then pauses checking for unlockTime seconds.
 */
using UnityEngine;

public class CharacterUnlockerChecker : MonoBehaviour
{
	public FallingDownController control;
	public ScorePin rankScore;
	public Characters chars;
	bool unlocking = false;
	float timer = 0;
	public float unlockTime = 1;
	public Animator animUnlock;
	public bool resetPrefs = false;
	// Use this for initialization
	void Start ()
	{
		if (resetPrefs) {
			// Erases every saved PlayerPrefs key, not only the unlock data.
			PlayerPrefs.DeleteAll ();
		}
	}
	
	void showUnlock(){
		timer = 0;
		unlocking = true;
		animUnlock.SetTrigger ("playAnim");
		AudioController.instance.playSound (AudioController.SoundType.ST_NEW_PLAYER_UNLOCKED,false,false);
	}

	// Update is called once per frame
	void FixedUpdate ()
	{
		if (unlocking) {
			// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the pause is measured
			// in physics time.
			timer += Time.deltaTime;
			if (timer > unlockTime) {
				unlocking = false;
			}
			return;
		}
		if (control.playerF.isActive) {
			for (int i = 0; i < chars.characters.Length; i++) {
                Character chr = chars.characters[i];
				// A cost of zero or less means the character has no distance requirement.
				if (chr.isLocked && chr.distanceCost > 0) {
					if (chr.distanceCost < control.currentDistance) {
						chr.isLocked = false;
						PlayerPrefsFile.instance.unlockChar (i, true);
						showUnlock ();
						// Stops after one unlock per step, so unlocks never overlap.
						return;
					}
				} else if (chr.isLocked && chr.rankCost > 0 && rankScore.getRankDist (chr.rankCost) < control.currentDistance) {
					chr.isLocked = false;
					PlayerPrefsFile.instance.unlockChar (i, true);
					showUnlock ();
					return;
				}
			}
		}
	}
}
