/*
 * Scrolls one vertical background layer made of two tiles that leapfrog each other. Each frame
 * both tiles move by movingSpeed times globalMoveMul. While scrolling, a tile that leaves the
 * screen is moved to the far side of the other tile and given the next sprite, cycling through
 * sprites. After endScrolling the tiles are no longer recycled, and once the trailing tile leaves
 * the screen the layer stops and resets. A globalMoveMul of exactly 1 puts the next tile below and
 * tests the top edge; any other value flips both.
 */
using UnityEngine;

public class BackScroll : MonoBehaviour {

    public Sprite [] sprites;

    public float movingSpeed = 1f;
    public bool isMoving = true;

    float moveOffset;
    int currentIndex;

    public GameObject currentOnScreen;
    public GameObject nextOnScreen;

    SpriteRenderer currentSprite;
    SpriteRenderer nextSprite;

    bool endScroll;

    public float globalMoveMul = 1f;

    public bool overrideInitPos = false;

    Vector3 initPosCur;

    public Vector3 overridePos;

    void Start () {
        currentIndex = 0;
        currentSprite = currentOnScreen.GetComponent<SpriteRenderer>();
        nextSprite = nextOnScreen.GetComponent<SpriteRenderer>();
        currentSprite.sprite = sprites[currentIndex];
        // Needs at least two sprites. The index then points past the two in use, and it wraps to 0
        // when the array has exactly two.
        nextSprite.sprite = sprites[currentIndex + 1];
        currentIndex += 2;
        if (currentIndex >= sprites.Length)
        {
            currentIndex = 0;
        }
        

        // One tile height, used as the distance between the two tile centres so their edges meet.
        moveOffset = currentSprite.bounds.size.y;
        if (globalMoveMul == 1f)
        {
            nextOnScreen.transform.position = new Vector2(currentOnScreen.transform.position.x, currentOnScreen.transform.position.y - moveOffset);
        }
        else
        {
            nextOnScreen.transform.position = new Vector2(currentOnScreen.transform.position.x, currentOnScreen.transform.position.y + moveOffset);
        }

        // Used as the reset position after scrolling ends, unless overrideInitPos is set.
        initPosCur = currentOnScreen.transform.position;
    }
    public void swap()
    {
        // Exchanges only the two GameObject references; the cached SpriteRenderers are left
        // unchanged.
        GameObject temp = currentOnScreen;
        currentOnScreen = nextOnScreen;
        nextOnScreen = temp;

    }

    bool isCurrentOut()
    {
        Bounds bounds = currentSprite.bounds;
        Vector3 size = bounds.size;
        float height = Camera.main.orthographicSize;
        if (globalMoveMul == 1f)
        {

            // A tile is out once its bottom edge passes the top of the view. With orthographicSize
            // 5 and a tile 4 high, that happens when its centre y exceeds 7. The screen edges are
            // taken as plus and minus orthographicSize, which matches a camera centred at y 0.
            if (currentOnScreen.transform.position.y - size.y * 0.5f > height)
            {
                return true;
            }
            return false;
        }
        if (currentOnScreen.transform.position.y + size.y * 0.5f < -height)
        {
            return true;
        }
        return false;
        
    }
    bool isCurrentOutUp()
    {
        Bounds bounds = currentSprite.bounds;
        Vector3 size = bounds.size;
        float height = Camera.main.orthographicSize;


        if (currentOnScreen.transform.position.y - size.y * 0.5f > height)
        {
            return true;
        }
        return false;
        
    }
    bool isCurrentOutDown()
    {
        Bounds bounds = currentSprite.bounds;
        Vector3 size = bounds.size;
        float height = Camera.main.orthographicSize;
        if (currentOnScreen.transform.position.y + size.y * 0.5f < -height)
        {
            return true;
        }
        return false;
        
    }
    bool isNextOut()
    {
        Bounds bounds = nextSprite.bounds;
        Vector3 size = bounds.size;
        float height = Camera.main.orthographicSize;
        if (nextOnScreen.transform.position.y - size.y * 0.5f > height)
        {
            return true;
        }
        return false;
        
    }

    bool isNextBelow()
    {
        Bounds bounds = nextSprite.bounds;
        Vector3 size = bounds.size;
        float height = Camera.main.orthographicSize;
        if (nextOnScreen.transform.position.y + size.y * 0.5f < -height)
        {
            return true;
        }
        return false;
        
    }

    public void endScrolling()
    {
        endScroll = true;
    }

    public void startMoving()
    {
        isMoving = true;
    }

    public void maybeStartMoving()
    {
        // The layer stays stopped only when both tiles are already past a screen edge; otherwise
        // it moves. Either way it then runs out without recycling.
        if (((isNextOut() || isNextBelow()) && (isCurrentOutDown() || isCurrentOutUp())))
        {
            isMoving = false;

        }
        else
        {
            isMoving = true;
        }
        endScrolling();
    }

    public void stopMoving()
    {
        isMoving = false;
    }
	void Update () {
	

        if (isMoving)
        {
            // Both tiles move by the same amount, so their spacing stays one tile height.
            currentOnScreen.transform.Translate(new Vector3(0, movingSpeed * Time.deltaTime * globalMoveMul, 0));
            nextOnScreen.transform.Translate(new Vector3(0, movingSpeed * Time.deltaTime * globalMoveMul, 0));

            if (!endScroll)
            {
                if (isCurrentOut())
                {
                    GameObject temp = currentOnScreen;
                    currentOnScreen = nextOnScreen;
                    nextOnScreen = temp;
                    if (globalMoveMul == 1f)
                    {
                        nextOnScreen.transform.position = new Vector2(currentOnScreen.transform.position.x, currentOnScreen.transform.position.y - moveOffset);
                    }
                    else
                    {
                        nextOnScreen.transform.position = new Vector2(currentOnScreen.transform.position.x, currentOnScreen.transform.position.y + moveOffset);
                    }
                    // The renderers are read again after the swap so the bounds checks follow the
                    // tiles in their new roles.
                    currentSprite = currentOnScreen.GetComponent<SpriteRenderer>();
                    nextSprite = nextOnScreen.GetComponent<SpriteRenderer>();
                    // With three sprites, Start shows 0 and 1. The first recycle loads 2 and wraps
                    // the index to 0, and the next loads 0.
                    nextSprite.sprite = sprites[currentIndex];
                    currentIndex++;
                    if (currentIndex >= sprites.Length)
                    {
                        currentIndex = 0;
                    }
                }
            }
            else
            {
                // After endScrolling no tile is reused. Once the next tile leaves the screen (the
                // top, or the bottom when scrolling down), the layer stops and resets to its first
                // two sprites at its start position.
                if (globalMoveMul == 1f ? isNextOut() : isNextBelow())
                {
                    isMoving = false;
                    endScroll = false;
                    currentIndex = 0;
                    currentSprite = currentOnScreen.GetComponent<SpriteRenderer>();
                    nextSprite = nextOnScreen.GetComponent<SpriteRenderer>();
                    currentSprite.sprite = sprites[currentIndex];
                    nextSprite.sprite = sprites[currentIndex + 1];
                    currentIndex += 2;
                    if (currentIndex >= sprites.Length)
                    {
                        currentIndex = 0;
                    }
                    // overridePos lets the reset place the layer somewhere other than where it
                    // began.
                    if (!overrideInitPos)
                    {
                        currentOnScreen.transform.position = initPosCur;
                    }
                    else
                    {
                        currentOnScreen.transform.position = overridePos;
                    }
                    nextOnScreen.transform.position = new Vector2(currentOnScreen.transform.position.x, currentOnScreen.transform.position.y + (globalMoveMul == 1f ? -moveOffset : moveOffset));
                }
            }
        }


	}
}
