/*
 * Character holds one playable character's sprites, animator, costs and fly sound. Characters
 * keeps the array of them, loads each lock state and the selected index from PlayerPrefsFile at
 * Start, and setPlayer copies the chosen character's visuals onto the player.
 */
using UnityEngine;

[System.Serializable]
public class Character{
    public enum FlySound {
        FL_WINGS, FL_ENGINE, FL_HANDS
    }
	public string charName;
	public bool isLocked;

	public Sprite staticSprite;
	public Sprite lockedSprite;
	public RuntimeAnimatorController animController;
	public int distanceCost;
	public int rankCost;
	public int coinsCost;
	public FlySound flySound;
	/// <summary>
	/// A cost of -1 counts as none, because the unlock checks require a cost greater than zero.
	/// </summary>
	public Character(){
		//defaults
		charName = "Character";
		isLocked = true;
		staticSprite = null;
		lockedSprite = null;
		animController = null;
		distanceCost = -1;
		rankCost = -1;
		coinsCost = -1;
	}

}

public class Characters : MonoBehaviour {


	/// <summary>
	/// Index into characters. It is read from saved prefs without a bounds check.
	/// </summary>
	public int currentActive = 0;
	//flyer character
	public SpriteRenderer playerRenderer;
	public Animator playerAnimator;
	public PlayerFalling player;

	public Character[] characters;

    // Use this for initialization
    void Start () {
		currentActive = PlayerPrefsFile.instance.getSelectedChar ();
		for (int i = 0; i < characters.Length; i++) {
			// Lock states are loaded by array index, matching the index that unlockChar saves.
			// Reordering the array would attach saved unlocks to different characters.
			characters [i].isLocked = PlayerPrefsFile.instance.isCharLocked (i);
		}
		//the first character is never locked
		characters[0].isLocked = false;
    }

    public Character getCurrentCharacter()
    {
        return characters[currentActive];
    }

	/// <summary>
	/// Must be called again after currentActive changes, because nothing else updates the renderer.
	/// </summary>
	public void setPlayer(){
		playerRenderer.sprite = characters [currentActive].staticSprite;
		playerAnimator.runtimeAnimatorController = characters [currentActive].animController;
		player.flySound = characters [currentActive].flySound;
	}

    // Update is called once per frame
    void Update () {
	
	}
}
