/*
 * Scrolls a vertical strip of background sprites upward using two GameObjects that take turns: one
 * is on screen and the other sits directly below it. Each active frame, both move by movingSpeed
 * and the amount travelled is added to distance. When the upper object's bottom edge passes the
 * top of the view, the two swap roles. The lower object then gets the next sprite, and the
 * matching backSpeeds entry becomes the speed. After the sprite list wraps, lap is counted, and
 * two swaps later distance is zeroed and bcontroller is reset. Start needs at least two sprites.
 */
using UnityEngine;

public class ScrollBackgrounds : MonoBehaviour
{
    #region Public Variables
    public bool isActive = false;

    public PlayerFalling playerFalling;
    public Transform player;

    public bool updateMoveSpeed = false;
    public FallingDownController controller;

    public bool checkDistance;
    public int distanceModulo;

    public Sprite[] sprites;
    public float[] backSpeeds;

    public float movingSpeed = 1f;

    public MultiDimensionalSprite[] spritesLevels;

    public float moveOffset;
    #endregion

    #region Private Variables
    private int currentIndex;
    public GameObject currentOnScreen, nextOnScreen;
    public bool moveOnlyWhenFalling;

    private SpriteRenderer currentSprite, nextSprite;
    private float startMovingSpeed;

    public int lap = 0;

    private float lastModulo = 0;
    #endregion

    public BackgroundController bcontroller;
    public float distance;

    /// <summary>
    /// Only the sprite array is replaced; currentIndex is kept, so the new set appears from the
    /// next swap onward.
    /// </summary>
    public void setBackLevel(int i)
    {
        sprites = spritesLevels[i].spriteArray;
    }

    void Start()
    {
        //Initialize Variables
        currentIndex = 0;
        currentSprite = currentOnScreen.GetComponent<SpriteRenderer>();
        nextSprite = nextOnScreen.GetComponent<SpriteRenderer>();
        currentSprite.sprite = sprites[currentIndex];
        nextSprite.sprite = sprites[currentIndex + 1];
        movingSpeed = backSpeeds[currentIndex];
        // Sprites 0 and 1 are already shown, so the next to load is 2; with exactly two sprites
        // this wraps to 0.
        currentIndex += 2;
        if (currentIndex >= sprites.Length)
            currentIndex = 0;
        //Get move offset
        moveOffset = currentSprite.bounds.size.y;
        //Set up the position of right beside the currentOnScreen (Accoriding to its sprite)
        nextOnScreen.transform.position = new Vector2(0, currentOnScreen.transform.position.y - moveOffset);
        // Starting the timestamp now means isDistance cannot return true during the first 3
        // seconds.
        lastModulo = Time.time;
        // The initial speed is kept as the base value that updateSpeed scales.
        startMovingSpeed = movingSpeed;
    }

    bool isCurrentOut()
    {
        //The current (top) sprite is out of the screen if it's bottom border is greater
        //than the camera's orthographic size
        Bounds b = currentSprite.bounds;
        Vector3 sprSize = b.size;
        float cameraSize = Camera.main.orthographicSize;
        // The comparison treats orthographicSize as the top edge of the view, which holds when the
        // camera is centred at y = 0.
        if (currentOnScreen.transform.position.y - sprSize.y * 0.5f > cameraSize)
            return true;
        return false;
    }

    private bool isDistance() {
        // True only when the whole-number distance is a positive multiple of distanceModulo and
        // more than 3 seconds have passed since the last true result, so a distance resting on a
        // multiple reports once.
        if ((int)controller.currentDistance % distanceModulo == 0 && controller.currentDistance > 0 && Time.time - lastModulo > 3.0f) {
            lastModulo = Time.time;
            return true;
        }
        return false;
    }

    private void updateSpeed() {
        // y is the current sprite's bottom edge, and a is how far that edge still has to travel to
        // reach the top of the view.
        float y = currentOnScreen.transform.position.y - moveOffset * 0.5f;
        float a = Mathf.Abs(y - Camera.main.orthographicSize);
        int seg = (int)distance / distanceModulo;
        // p is how far distance is from the next multiple of distanceModulo, which must not be 0.
        // For example, distance 130 and modulo 50 give seg 2 and p 20; with a = 10, speed becomes
        // half of startMovingSpeed.
        float p = (seg + 1) * distanceModulo - distance;
        movingSpeed = startMovingSpeed * (a / p);
    }

    public void resetUpdateSpeed() {
        updateMoveSpeed = true;
    }

    int resetIndex = 0;
    bool resetOnNext = false;

    void Update()
    {
        if (!isActive)
            return;
        //Move the sprites down.
        if (!moveOnlyWhenFalling || playerFalling.movingDir == -1)
        {
            if (updateMoveSpeed)
                updateSpeed();
            // Both objects move by the same amount, so they stay moveOffset apart.
            currentOnScreen.transform.Translate(new Vector3(0, movingSpeed * Time.deltaTime, 0));
            nextOnScreen.transform.Translate(new Vector3(0, movingSpeed * Time.deltaTime, 0));
            distance += movingSpeed * Time.deltaTime;
        }
        //Check if the first sprite has disappeared from the screen.
        if (isCurrentOut())
        {
            // Speed fitting pauses at each swap and is switched back on one second later by
            // resetUpdateSpeed; until then the backSpeeds value set below applies.
            if (updateMoveSpeed) {
                updateMoveSpeed = false;
                Invoke("resetUpdateSpeed", 1f);
            }
            //Swap the "timeline"
            GameObject old = currentOnScreen;
            currentOnScreen = nextOnScreen;
            nextOnScreen = old;
            //Set up the new nextOnScreen
            nextOnScreen.transform.position = new Vector2(0, currentOnScreen.transform.position.y - moveOffset);
            //Get the subsequent sprites
            currentSprite = currentOnScreen.GetComponent<SpriteRenderer>();
            nextSprite = nextOnScreen.GetComponent<SpriteRenderer>();
            // currentIndex indexes both sprites and backSpeeds, so backSpeeds needs at least as
            // many entries as sprites.
            nextSprite.sprite = sprites[currentIndex];
            movingSpeed = backSpeeds[currentIndex];
            currentIndex++;

            // This runs before the wrap check below, so the wrapping swap itself is not counted,
            // and the reset happens on the second swap after it.
            if (resetOnNext) {
                resetIndex++;
                if (resetIndex == 2) {
                    distance = 0;
                    bcontroller.reset();
                    resetOnNext = false;
                }
            }

            //Set to first sprite if come to an end
            if (currentIndex >= sprites.Length) {
                currentIndex = 0;
                lap++;
                resetOnNext = true;
                resetIndex = 0;
            }
        }
    }
}
