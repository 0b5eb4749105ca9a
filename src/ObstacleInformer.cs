/*
 * Warning marker that moves to the left or right screen edge, on the side where it spawned, and
 * detaches from its parent. It plays an alarm, blinks every 0.2 seconds and destroys itself after
 * one second.
 */
using UnityEngine;

public class ObstacleInformer : MonoBehaviour
{

    public float timer;

    private SpriteRenderer sr;

    // Use this for initialization
    void Start()
    {
        Destroy(gameObject, 1.0f);
        // Half the visible width in world units: the orthographic size is half the height, scaled
        // by the aspect ratio; 0.92 keeps the marker just inside the edge.
        float cameraWidth = Camera.main.orthographicSize * ((float)Screen.width / (float)Screen.height);
        transform.position = new Vector2(transform.position.x > 0 ? cameraWidth * 0.92f : -cameraWidth * 0.92f, transform.position.y);
        transform.localScale = new Vector3(-1, 1, 1);
        transform.parent = null;

        AudioController.instance.playSound(AudioController.SoundType.ST_ROCKET_ALARM, false, false);
        sr = GetComponent<SpriteRenderer>();
    }

    public void Update()
    {
        timer += Time.deltaTime;
        if (timer >= 0.2f)
        {
            sr.enabled = !sr.enabled;
            timer = 0;
        }
    }
}
