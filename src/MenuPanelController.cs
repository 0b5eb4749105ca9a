/*
 * Runs a carousel for choosing and buying characters. It uses three MenuPanelElement panels
 * (previous, current and next), taken from the panel objects the base class holds. Start reads the
 * saved selected index and coin total from PlayerPrefsFile, fills the three panels and passes the
 * character to the FallingDownController. The move overrides shift currentWorld with wrap-around,
 * and updateOnMoveEnd refills every panel around the new index once a move ends. selectChar spends
 * coins to unlock the character shown, or saves an unlocked one as the selection and returns to
 * the menu.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class MenuPanelController : MoveablePanels {

    public PanelsMenu panel;

    public Characters chars;
    /// <summary>
    /// Index into chars.characters of the character in the centre panel. The move overrides keep it
    /// within 0..Length-1.
    /// </summary>
    public int currentWorld;

    public Text nameText;
    public Image selectImage;
    public Sprite selectSprite;
    public Sprite unlockSprite;

    public FallingDownController controller;

    public Text coinsAmount;
    public Image imageCoin;
    public Text coinsRequire;
    /// <summary>
    /// Local copy of the saved coin total. It is re-read from PlayerPrefsFile before price
    /// comparisons and written back after a purchase.
    /// </summary>
    public int coinsCount;

    public Text requireToUnlock;

    public ScorePin scoreRank;

    public Animator unlockAnim;

    /// <summary>
    /// Components of the base class's prevPanel, nextPanel and currentPanel. Later refills fetch
    /// them again, so they follow whatever objects the base class holds at that moment.
    /// </summary>
    private MenuPanelElement prev;
    private MenuPanelElement next;
    private MenuPanelElement current;

    void Start() {

        // OnStart is the base class setup, run before the panel components below are fetched.
        OnStart();

        currentWorld = PlayerPrefsFile.instance.getSelectedChar();
        coinsCount = PlayerPrefsFile.instance.getCoins();
        coinsAmount.text = coinsCount.ToString();

        prev = prevPanel.GetComponent<MenuPanelElement>();
        next = nextPanel.GetComponent<MenuPanelElement>();
        current = currentPanel.GetComponent<MenuPanelElement>();
        // Fills the centre panel and the price, requirement and button state for currentWorld; the
        // side panels are filled next.
        setCurrentWorld();

        //Left Panel
        if (currentWorld == 0) {
            // At index 0 the left neighbour wraps to the last character, and the two before it
            // feed the helper images. With Length 5 that is indices 4, 3 and 2, so at least three
            // characters are needed here.
            prev.setElement(
                chars.characters[chars.characters.Length - 1],
                chars.characters[chars.characters.Length - 2],
                chars.characters[chars.characters.Length - 3],
                chars.characters[0],
                chars.characters[0],
                -1);
        }
        else {
            // left2 and left3 step back two and three places, but each wraps to the last index
            // rather than counting on from the end. With Length 5 and currentWorld 1, left2 = 4 and
            // left3 = 3.
            int left2 = currentWorld - 2 >= 0 ? currentWorld - 2 : chars.characters.Length - 1;
            int left3 = left2 - 1 >= 0 ? left2 - 1 : chars.characters.Length - 1;
            prev.setElement(
                chars.characters[currentWorld - 1],
                chars.characters[left2],
                chars.characters[left3],
                chars.characters[left2],
                chars.characters[left2],
                -1);
        }
        //Right Panel
        if (currentWorld == chars.characters.Length - 1) {
            // At the last index the right neighbour wraps to 0, and indices 1 and 2 feed the
            // helper images. This also needs at least three characters.
            next.setElement(
                chars.characters[0],
                chars.characters[0],
                chars.characters[0],
                chars.characters[1],
                chars.characters[2],
                1);
        }
        else {
            // right2 and right3 wrap to 0 past the end. With Length 5 and currentWorld 3,
            // right2 = 0 and right3 = 1.
            int right2 = currentWorld + 2 < chars.characters.Length ? currentWorld + 2 : 0;
            int right3 = right2 + 1 < chars.characters.Length ? right2 + 1 : 0;
            next.setElement(
                chars.characters[currentWorld + 1],
                chars.characters[currentWorld],
                chars.characters[currentWorld],
                chars.characters[right2],
                chars.characters[right3],
                1);
        }

        // Gives the centre character to the FallingDownController so it matches the restored
        // selection.
        Character c = chars.characters[currentWorld];
        controller.setChar(c);
	}

    /// <summary>
    /// Public refresh that re-reads coins and re-applies the labels and select button for
    /// currentWorld, without refilling any panel.
    /// </summary>
    public void onUpdate() {
        coinsCount = PlayerPrefsFile.instance.getCoins();

        setCurrentWorldSettings();
    }

    /// <summary>
    /// Same label and button logic as setCurrentWorld, but it leaves the centre panel and the name
    /// text untouched.
    /// </summary>
    private void setCurrentWorldSettings() {
        coinsCount = PlayerPrefsFile.instance.getCoins();

        Character c = chars.characters[currentWorld];

        coinsRequire.text = c.coinsCost.ToString();
        // -1 marks a missing requirement. A distance cost takes precedence over a rank cost, and
        // when neither is set the label is cleared.
        if (c.distanceCost != -1) {
            requireToUnlock.text = "DISTANCE TO UNLOCK: " + c.distanceCost.ToString();
        }
        else if (c.rankCost != -1) {
            requireToUnlock.text = "RANK TO UNLOCK: " + scoreRank.getRankName(c.rankCost);
        }
        else {
            requireToUnlock.text = string.Empty;
        }

        if (c.isLocked) {
            // The parsed label was just written from c.coinsCost, so this compares the price with
            // the coin total. An unaffordable price dims the labels and coin icon to half alpha.
            if (Int32.Parse(coinsRequire.text) > coinsCount) {
                requireToUnlock.color = new Color(1f, 1f, 1f, 0.5f);
                coinsRequire.color = new Color(1f, 1f, 1f, 0.5f);
                imageCoin.color = new Color(1f, 1f, 1f, 0.5f);
            }
            else {
                requireToUnlock.color = new Color(1f, 1f, 1f, 1f);
                coinsRequire.color = new Color(1f, 1f, 1f, 1f);
                imageCoin.color = new Color(1f, 1f, 1f, 1f);
            }
        }
        else if (!c.isLocked) {
            // An unlocked character shows UNLOCKED at half alpha. The price and coin icon are
            // hidden with zero alpha rather than disabled.
            requireToUnlock.color = new Color(1f, 1f, 1f, 0.5f);
            requireToUnlock.text = "UNLOCKED";
            coinsRequire.color = new Color(1f, 1f, 1f, 0f);
            imageCoin.color = new Color(1f, 1f, 1f, 0f);
        }

        // While locked, the button shows the unlock sprite, at half alpha when unaffordable. Once
        // unlocked it shows the select sprite at full alpha.
        if (chars.characters[currentWorld].isLocked) {
            selectImage.sprite = unlockSprite;
            if (chars.characters[currentWorld].coinsCost > coinsCount) {
                selectImage.color = new Color(1f, 1f, 1f, 0.5f);
            }
            else {
                selectImage.color = new Color(1f, 1f, 1f, 1);
            }
        }
        else {
            selectImage.sprite = selectSprite;
            selectImage.color = new Color(1f, 1f, 1f, 1);
        }
    }

    /// <summary>
    /// Puts the current character in every slot of the centre panel with type 0, which hides all
    /// helper images. It then sets the name, price, requirement text and button state.
    /// </summary>
    private void setCurrentWorld() {
        coinsCount = PlayerPrefsFile.instance.getCoins();

        current.setElement(
            chars.characters[currentWorld],
            chars.characters[currentWorld],
            chars.characters[currentWorld],
            chars.characters[currentWorld],
            chars.characters[currentWorld],
            0);
        // Reads the name from the element just assigned to the centre panel.
        nameText.text = current.currentElement.charName;

        Character c = chars.characters[currentWorld];

        coinsRequire.text = c.coinsCost.ToString();
        if (c.distanceCost != -1) {
            requireToUnlock.text = "DISTANCE TO UNLOCK: " + c.distanceCost.ToString();
        }
        else if (c.rankCost != -1) {
            requireToUnlock.text = "RANK TO UNLOCK: " + scoreRank.getRankName(c.rankCost);
        }
        else {
            requireToUnlock.text = string.Empty;
        }

        if (c.isLocked) {
            if (Int32.Parse(coinsRequire.text) > coinsCount) {
                requireToUnlock.color = new Color(1f, 1f, 1f, 0.5f);
                coinsRequire.color = new Color(1f, 1f, 1f, 0.5f);
                imageCoin.color = new Color(1f, 1f, 1f, 0.5f);
            }
            else {
                requireToUnlock.color = new Color(1f, 1f, 1f, 1f);
                coinsRequire.color = new Color(1f, 1f, 1f, 1f);
                imageCoin.color = new Color(1f, 1f, 1f, 1f);
            }
        }
        else if (!c.isLocked) {
            requireToUnlock.color = new Color(1f, 1f, 1f, 0.5f);
            requireToUnlock.text = "UNLOCKED";
            coinsRequire.color = new Color(1f, 1f, 1f, 0f);
            imageCoin.color = new Color(1f, 1f, 1f, 0f);
        }

        if (chars.characters[currentWorld].isLocked) {
            selectImage.sprite = unlockSprite;
            if (chars.characters[currentWorld].coinsCost > coinsCount) {
                selectImage.color = new Color(1f, 1f, 1f, 0.5f);
            }
            else {
                selectImage.color = new Color(1f, 1f, 1f, 1f);
            }
        }
        else {
            selectImage.sprite = selectSprite;
            selectImage.color = new Color(1f, 1f, 1f, 1);
        }
    }

    /// <summary>
    /// Handler for the select button. A locked character is unlocked only when coinsCount covers
    /// its price; for example, 120 coins and a cost of 100 leave 20. A locked character the player
    /// cannot afford is left as it is. An unlocked character becomes the selection, is saved, and
    /// the panel returns to the menu.
    /// </summary>
    public void selectChar() {
        Character c = chars.characters[currentWorld];
        if (c.isLocked) {
            if (c.coinsCost <= coinsCount) {
                c.isLocked = false;
                selectImage.sprite = selectSprite;
                coinsCount -= c.coinsCost;
                coinsAmount.text = coinsCount.ToString();

                // Saves the reduced coin total and the unlock flag for this index, then redraws
                // the centre panel as unlocked.
                PlayerPrefsFile.instance.setCoins(coinsCount);
                PlayerPrefsFile.instance.unlockChar(currentWorld, true);

                setCurrentWorld();

                // The trigger name must match the parameter on the unlock Animator.
                unlockAnim.SetTrigger("unlock");

                AudioController.instance.playSound(AudioController.SoundType.ST_MENU_PLAYER_UNLOCKED);
            }
        }
        else {
            controller.setChar(c);
            PlayerPrefsFile.instance.setSelectedChar(currentWorld);
            panel.toMenu();
        }
    }

    /// <summary>
    /// Refills all three panels around currentWorld. The steps are the same as in updateOnMoveEnd,
    /// without the name update and move-end handling.
    /// </summary>
    private void updateWorlds() {
        prev = prevPanel.GetComponent<MenuPanelElement>();
        next = nextPanel.GetComponent<MenuPanelElement>();
        current = currentPanel.GetComponent<MenuPanelElement>();
        setCurrentWorld();

        //Left Panel
        int id = currentWorld;
        // The left neighbour is currentWorld - 1, wrapping from 0 to the last index.
        id--;
        if (id < 0) {
            id = chars.characters.Length - 1;
        }
        else if (id > chars.characters.Length - 1) {
            id = 0;
        }
        // left2 and left3 are the two further characters to the left, each wrapping to the last
        // index.
        int left2 = id - 1 >= 0 ? id - 1 : chars.characters.Length - 1;
        int left3 = left2 - 1 >= 0 ? left2 - 1 : chars.characters.Length - 1;
        // Type -1 shows the two left helper images. setElement does not read the fourth and fifth
        // arguments for this type.
        prev.setElement(
            chars.characters[id],
            chars.characters[left2],
            chars.characters[left3],
            chars.characters[id],
            chars.characters[id],
            -1);
        //Right Panel
        id = currentWorld;
        // The right neighbour is currentWorld + 1, wrapping from the last index to 0.
        id++;
        if (id < 0) {
            id = chars.characters.Length - 1;
        }
        else if (id > chars.characters.Length - 1) {
            id = 0;
        }
        // right2 and right3 are the two characters past the right neighbour, wrapping to 0. With
        // Length 4 and currentWorld 2: id = 3, right2 = 0, right3 = 1.
        int right2 = id + 1 < chars.characters.Length ? id + 1 : 0;
        int right3 = right2 + 1 < chars.characters.Length ? right2 + 1 : 0;
        // Type 1 shows the two right helper images. setElement does not read the second and third
        // arguments for this type.
        next.setElement(
            chars.characters[id],
            chars.characters[id],
            chars.characters[id],
            chars.characters[right2],
            chars.characters[right3],
            1);
    }

    /// <summary>
    /// Advances the index after the base move, wrapping Length to 0; with Length 5, index 4 goes to
    /// 0. The panel contents are refilled in updateOnMoveEnd.
    /// </summary>
    public override void moveToNext() {
        base.moveToNext();
        currentWorld++;
        if (currentWorld == chars.characters.Length) {
            currentWorld = 0;
        }
    }

    /// <summary>
    /// Steps the index back after the base move, wrapping -1 to Length - 1; with Length 5, index 0
    /// goes to 4.
    /// </summary>
    public override void moveToPrev() {
        base.moveToPrev();
        currentWorld--;
        if (currentWorld < 0) {
            currentWorld = chars.characters.Length - 1;
        }
    }

    /// <summary>
    /// Records at each move end whether the base class's stackMoveList was empty.
    /// </summary>
    private bool onNext;
    /// <summary>
    /// Runs when a move finishes. It fetches the panel components again from the objects the base
    /// class now holds, then fills previous, current and next around the updated currentWorld.
    /// </summary>
    public override void updateOnMoveEnd() {
        prev = prevPanel.GetComponent<MenuPanelElement>();
        next = nextPanel.GetComponent<MenuPanelElement>();
        current = currentPanel.GetComponent<MenuPanelElement>();
        nameText.text = current.currentElement.charName;
        setCurrentWorld();

        //Left Panel
        int id = currentWorld;
        id--;
        if (id < 0) {
            id = chars.characters.Length - 1;
        }
        else if (id > chars.characters.Length - 1) {
            id = 0;
        }
        int left2 = id - 1 >= 0 ? id - 1 : chars.characters.Length - 1;
        int left3 = left2 - 1 >= 0 ? left2 - 1 : chars.characters.Length - 1;
        prev.setElement(
            chars.characters[id],
            chars.characters[left2],
            chars.characters[left3],
            chars.characters[id],
            chars.characters[id],
            -1);
        //Right Panel
        id = currentWorld;
        id++;
        if (id < 0) {
            id = chars.characters.Length - 1;
        }
        else if (id > chars.characters.Length - 1) {
            id = 0;
        }
        int right2 = id + 1 < chars.characters.Length ? id + 1 : 0;
        int right3 = right2 + 1 < chars.characters.Length ? right2 + 1 : 0;
        next.setElement(
            chars.characters[id],
            chars.characters[id],
            chars.characters[id],
            chars.characters[right2],
            chars.characters[right3],
            1);

        if (stackMoveList.Count == 0) {
            onNext = true;
        }
        else {
            onNext = false;
        }

        // The base handling runs last, after all three panels hold their new characters.
        base.updateOnMoveEnd();
    }


}
