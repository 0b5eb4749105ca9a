/*
 * Runs a three-panel carousel. A finished swipe reaches dragEnd, which chooses one of three
 * outcomes: move to the next panel, move to the previous panel, or spring back to centre. Update
 * then slides all three panels together each frame until the target panel crosses x = 0. When it
 * arrives, the prev/current/next references rotate and the panels snap to -d, 0 and +d, where d is
 * the next panel's starting x. Extra moves queued by a fast swipe then play one at a time through
 * updateOnMoveEnd. OnStart must run before any drag so that d is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveablePanels : MonoBehaviour
{

    public GameObject currentPanel;
    public GameObject prevPanel;
    public GameObject nextPanel;

    public float moveSpeed = 1.0f;
    public float minSwipeOffset = 100.0f;

    private GameObject targetElement;

    private bool isMoving = false;

    private int moveDir = 1;

    /// <summary>
    /// Horizontal gap between neighbouring panels, read from the next panel's x in OnStart; the
    /// three slot positions are -this, 0 and +this.
    /// </summary>
    private float initElementsDistance;

    /// <summary>
    /// Queue of extra moves after the first one, +1 for next and -1 for previous, consumed from the
    /// front each time a move ends.
    /// </summary>
    public List<int> stackMoveList;

    public void OnStart()
    {
        initElementsDistance = nextPanel.transform.localPosition.x;
    }

    public bool isStillMoving()
    {
        return isMoving;
    }

    public void dragEnd(Vector2 posStart, float time)
    {
        // A new swipe discards any moves still queued from the previous one.
        if (stackMoveList.Count > 0)
        {
            stackMoveList.Clear();
        }

        Vector2 posEnd = Input.touches[0].position;
        float dist = Mathf.Abs(posStart.x - posEnd.x);
        // Swipe speed in screen pixels per second, measured from the time recorded at drag start.
        // Example: 1200 px over 0.5 s gives 2400, so movesAmount is 4 extra moves after the first.
        float currentSpeed = dist / (Time.time - time);
        int movesAmount = 0;

        if (currentSpeed > 500)
        {
            movesAmount = (int)(currentSpeed / 500);
        }

        // The panels have already been dragged by hand. If next sits left of its slot by more than
        // minSwipeOffset, go forward; otherwise, if prev sits right of its slot by that much, go
        // back; otherwise spring back. Only the chosen direction gets the queued extra moves.
        if (nextPanel.transform.localPosition.x < initElementsDistance - minSwipeOffset)
        {
            moveToNext();
            for(int i = 0; i < movesAmount; i++)
            {
                stackMoveList.Add(1);
            }
        }
        else if (prevPanel.transform.localPosition.x > -initElementsDistance + minSwipeOffset)
        {
            moveToPrev();
            for(int i = 0; i < movesAmount; i++)
            {
                stackMoveList.Add(-1);
            }
        }
        else
        {
            restoreCurrent();
        }
    }

    public void restoreCurrent()
    {
        isMoving = true;
        targetElement = currentPanel;
        // The direction is set against the current offset so the panel heads toward zero; at
        // exactly zero there is nothing to do and isMoving is cleared at once.
        if (currentPanel.transform.localPosition.x > 0)
        {
            moveDir = -1;
        }
        else if (currentPanel.transform.localPosition.x < 0)
        {
            moveDir = 1;
        }
        else
        {
            isMoving = false;
        }
    }

    public virtual void moveToNext()
    {
        targetElement = nextPanel;
        moveDir = -1;
        isMoving = true;
    }

    public virtual void moveToPrev()
    {
        targetElement = prevPanel;
        moveDir = 1;
        isMoving = true;
    }

    public virtual void updateOnMoveEnd()
    {
        if (stackMoveList.Count > 0)
        {
            int move = stackMoveList[0];
            if (move > 0)
            {
                moveToNext();
            }
            else
            {
                moveToPrev();
            }

            stackMoveList.RemoveAt(0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isMoving)
        {
            // Per-frame step in local units; all three panels shift by the same amount, so their
            // spacing is kept.
            float speedMove = (Time.deltaTime * moveDir * moveSpeed);
            prevPanel.transform.localPosition += new Vector3(speedMove, 0, 0);
            currentPanel.transform.localPosition += new Vector3(speedMove, 0, 0);
            nextPanel.transform.localPosition += new Vector3(speedMove, 0, 0);

            // Stops once the target has passed zero in the direction of travel, so it can
            // overshoot by up to one step before being snapped back to 0.
            if ((targetElement.transform.localPosition.x < 0 && moveDir == -1) || (targetElement.transform.localPosition.x > 0 && moveDir == 1))
            {
                isMoving = false;
                targetElement.transform.localPosition = new Vector2(0, targetElement.transform.localPosition.y);
                // Moving to prev: the old next wraps to the far-left slot and becomes the new
                // prev, the old current becomes next, and the target becomes current.
                if (targetElement == prevPanel)
                {
                    nextPanel.transform.localPosition = new Vector2(-initElementsDistance, nextPanel.transform.localPosition.y);
                    prevPanel = nextPanel;
                    nextPanel = currentPanel;
                    currentPanel = targetElement;
                }
                else if (targetElement == nextPanel)
                {
                    // Moving to next: the old prev wraps to the far-right slot and becomes the new
                    // next, and the old current becomes prev.
                    nextPanel = prevPanel;
                    nextPanel.transform.localPosition = new Vector2(initElementsDistance, nextPanel.transform.localPosition.y);
                    prevPanel = currentPanel;
                    currentPanel = targetElement;
                }

                //set new pos
                currentPanel.transform.localPosition = new Vector2(0, currentPanel.transform.localPosition.y);
                // All three panels snap to their slots using current's y, which removes any drift
                // from the per-frame steps; after restoreCurrent this is the only repositioning
                // done.
                nextPanel.transform.localPosition = new Vector2(initElementsDistance, currentPanel.transform.localPosition.y);
                prevPanel.transform.localPosition = new Vector2(-initElementsDistance, currentPanel.transform.localPosition.y);
                AudioController.instance.playSound(AudioController.SoundType.ST_CHOOSE_PLAYER, false, true);

                // Starts the next queued move, if any; it runs after the rotation so moveToNext
                // and moveToPrev pick up the new neighbours.
                updateOnMoveEnd();
            }
        }
    }
}
