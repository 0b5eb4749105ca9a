/*
 * Moves a hazard in a fixed direction at a fixed speed, with an optional start delay, sound,
 * random spin and physics force. Callers set the direction with setDirection or setTarget, and may
 * adjust it with setSpeed, setForce or addRandomRot. Update waits out initPause, starts the sound,
 * spins and moves the Rigidbody2D unless curveMovement is set. Staying past the horizontal bound
 * stops the sound after 0.6 seconds and destroys the object after outOfScreenDestroy seconds.
 */
using UnityEngine;

public class Meteorite : MonoBehaviour {

    public bool hasSound;
    public bool isSoundLooped;
    public bool dontMirror;
    public AudioController.SoundType soundType;

    public bool initPause = false;
    public float initPauseTime = 0.5f;

    /// <summary>
    /// Value returned by getEnemyType.
    /// </summary>
    public int hitType;

    public bool curveMovement;

    public bool setDirByEuler = true;
    public bool swapEuler = false;

    /// <summary>
    /// Seconds the object must stay past the horizontal bound before it is destroyed.
    /// </summary>
    public float outOfScreenDestroy = 2f;
    private bool addRandomRotation = false;
    private float rotSpeed;
    private Vector3 rotOffset;

    public float speed = 2f;
    private Vector2 direction;
    private float initPauseTimer;
    private Rigidbody2D rigid;
    private float outOfScreenCounter;

    void Start() {
        rigid = GetComponent<Rigidbody2D>();

        // When initPause is set, the sound starts in Update once the delay ends instead of here.
        if (!initPause) {
            if (hasSound) {
                AudioController.instance.playSound(soundType, isSoundLooped);
            }
        }
    }

    public int getEnemyType() {
        return hitType;
    }

    public void addRandomRot() {
        addRandomRotation = true;
        // Spin rate in degrees per second, from -60 to 60. The zero offset makes the object turn
        // about its own position.
        rotSpeed = Random.Range(-60f, 60f);
        rotOffset = new Vector3(0, 0f, 0f);
    }

    public void setTarget(Transform t) {
        Vector2 dir = t.position - transform.position;
        dir.Normalize();

        direction = dir;

        // Atan2(x, y) measures the angle from +y, and 90 - angle turns it into a rotation from +x.
        // For a direction of (1, 0), angle is 90 and z becomes 0.
        float angle = Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, 90 - angle);
    }

    public void setDirection(Vector2 dir_) {
        Vector3 eulerAngles = transform.eulerAngles;
        // Only an x of exactly 1 counts as rightward; any other x is handled as leftward. Facing
        // is set by z rotation, or by scale when setDirByEuler is false. With dontMirror set, the
        // leftward scale flip is skipped.
        if (dir_.x == 1) {
            if (setDirByEuler) {
                eulerAngles.z = !swapEuler ? 180 : 0;
                transform.eulerAngles = eulerAngles;
            }
            else {
                transform.localScale = new Vector3(1, 1, 1);
            }
        }
        else {
            if (!setDirByEuler && !dontMirror) {
                transform.localScale = new Vector3(-1, 1, 1);
            }
            else {
                if (setDirByEuler) {
                    eulerAngles.z = !swapEuler ? 0 : 180;
                    transform.eulerAngles = eulerAngles;
                }
            }
        }

        dir_.Normalize();
        direction = dir_;
    }

    public void setForce(Vector2 force_) {
        // Can run before Start, so the Rigidbody2D is fetched here when not yet set.
        if (rigid == null) {
            rigid = GetComponent<Rigidbody2D>();
        }
        rigid.AddForce(force_, ForceMode2D.Force);
    }

    public void setSpeed(float speed_) {
        speed = speed_;
    }

    private bool isOutOfScreen() {
        // The camera's orthographic size, which is half the view height, serves as the horizontal
        // bound.
        float up = Camera.main.orthographicSize;
        if (Mathf.Abs(transform.position.x) > (up)) {
            return true;
        }
        else {
            return false;
        }
    }

    void Update() {

        // The counter grows only while the object is past the bound and not paused, and resets
        // once it is back in range. With the default of 2, the object is destroyed just over 2
        // seconds after leaving.
        if (isOutOfScreen() && !initPause) {
            outOfScreenCounter += Time.deltaTime;

            if (outOfScreenCounter >= 0.6f) {
                if (hasSound) {
                    AudioController.instance.stopSound(soundType);
                }
            }
            if (outOfScreenCounter > outOfScreenDestroy) {
                Destroy(gameObject);
            }
        }
        else {
            outOfScreenCounter = 0f;
        }

        if (initPause) {
            initPauseTimer += Time.deltaTime;
            if (initPauseTimer >= initPauseTime) {
                initPause = false;
                if (hasSound) {
                    AudioController.instance.playSound(soundType, isSoundLooped);
                }
            }
            else {
                // During the delay nothing below runs, so the object neither spins nor moves.
                return;
            }
        }

        if (addRandomRotation) {
            transform.RotateAround(transform.position + rotOffset, new Vector3(0f, 0f, 1f), Time.deltaTime * rotSpeed);
        }
        if (!curveMovement) {
            // Each frame moves by direction times speed times delta time. With speed 2 and a 0.02
            // second frame, that is 0.04 units. When curveMovement is set, this method does not
            // move the object.
            Vector2 vec = direction * Time.deltaTime * speed;
            rigid.MovePosition(transform.position + new Vector3(vec.x, vec.y, 0));
        }

    }
}
