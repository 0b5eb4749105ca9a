using UnityEngine;

/// <summary>
/// Reads the first touch every frame. tapStatus holds the finger's id from the touch's Began to its
/// Ended, and -1 with no touch. Input is read in LateUpdate, because a subclass's own Update hides
/// that message.
/// </summary>
public abstract class InputControl : MonoBehaviour
{
    public int tapStatus = -1;

    private Vector2 startPos;
    private float startTime;

    public abstract void onMove(Vector2 p);
    public abstract void tapped(Vector2 pos);
    public abstract void swipeHorizontal(float dist, float dir);
    public abstract void swipeVertical(float dist, float dir);
    public abstract void swipe(Vector2 dist, float time);

    void LateUpdate()
    {
        if (Input.touchCount == 0)
        {
            tapStatus = -1;
            return;
        }
        Touch t = Input.touches[0];
        if (t.phase == TouchPhase.Began)
        {
            tapStatus = t.fingerId;
            startPos = t.position;
            startTime = Time.time;
            tapped(t.position);
        }
        else if (t.phase == TouchPhase.Moved)
        {
            onMove(t.position);
        }
        else if (t.phase == TouchPhase.Ended)
        {
            tapStatus = -1;
            Vector2 dist = t.position - startPos;
            if (dist.magnitude > 0)
            {
                swipe(dist, Time.time - startTime);
                if (Mathf.Abs(dist.x) > Mathf.Abs(dist.y))
                {
                    swipeHorizontal(Mathf.Abs(dist.x), Mathf.Sign(dist.x));
                }
                else
                {
                    swipeVertical(Mathf.Abs(dist.y), Mathf.Sign(dist.y));
                }
            }
        }
    }
}
