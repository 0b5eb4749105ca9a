/*
 * Eases this object toward the target's x and y with SmoothDamp once startDelay seconds have
 * passed, and sets a flag when it is within 0.1 units on both axes. instantPosition jumps straight
 * there instead and stops the motion.
 */
using UnityEngine;

public class MovingElementMenu : MonoBehaviour
{

    public Transform target;

    public float startDelay;
    public float smoothTime = 0.3f;

    private float curVelocityX;
    private float curVelocityY;
    private float delayCounter;
    private bool isMoving = true;
    private bool isOnPlace = false;

    // Use this for initialization
    void Start()
    {

    }

    public void instantPosition()
    {
        transform.position = new Vector2(target.position.x, target.position.y);
        isMoving = false;
        isOnPlace = true;
    }

    public bool isElemOnPlace()
    {
        return isOnPlace;
    }

    // Update is called once per frame
    void Update()
    {
        if (isMoving)
        {
            // Only instantPosition clears isMoving, so the counter keeps growing and SmoothDamp
            // keeps running even after isOnPlace is set.
            delayCounter += Time.deltaTime;
            if (delayCounter > startDelay)
            {
                float resX = Mathf.SmoothDamp(transform.position.x, target.position.x, ref curVelocityX, smoothTime);
                float resY = Mathf.SmoothDamp(transform.position.y, target.position.y, ref curVelocityY, smoothTime);
                transform.position = new Vector2(resX, resY);

                if (Mathf.Abs(transform.position.x - target.position.x) < 0.1f && Mathf.Abs(transform.position.y - target.position.y) < 0.1f)
                {
                    isOnPlace = true;
                }
            }
        }
    }
}
