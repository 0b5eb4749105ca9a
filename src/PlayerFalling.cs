/*
 * Controls the player in the falling mode. While active, each frame moves the body down, or up
 * when the inherited tapStatus is 0 or more, and swaps the matching animation and looped sounds.
 * Both speeds grow over time up to a cap. Coin contacts add to the saved coin total. Meteorite
 * contacts end the run through the FallingDownController, with a crash or an explosion chosen by
 * the enemy type. resetPlayer and setImmortal prepare the player between runs, and contacts are
 * ignored while the player is inactive or immortal.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerFalling : InputControl
{

    public bool isActive = false;
    public FallingDownController controller;

    public Text coinsAmount;
    private Rigidbody2D rigid;
    private int coinsCount;

    public float moveSpeedUp = 2.0f;
    public float moveSpeedDown = 2.0f;

    public float speedGrowingMultiplier = 1.0f;
    public float maxSpeed = 10.0f;

    public SpriteRenderer animMoving;
    public Animator playerAnim;

    public Animator animStop;
    public Animator animMovingC;
    public Character.FlySound flySound;

    /// <summary>
    /// Direction of the last frame's motion, 1 up and -1 down; comparing it with the previous value
    /// fires the transition animations.
    /// </summary>
    public int movingDir;

    bool isImmortal;

    public GameObject exploEffect;
    public GameObject hitEffect;

    public SpriteRenderer sr;

    /// <summary>
    /// Time of the last coin counted; a coin touched within 0.5 seconds of it is not counted.
    /// </summary>
    private float lastTimeCoin;

    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 60;
        rigid = GetComponent<Rigidbody2D>();
        // The label starts from the saved total so it matches the stored coins.
        coinsCount = PlayerPrefsFile.instance.getCoins();
        coinsAmount.text = coinsCount.ToString();
    }

    public void setCharSettings(RuntimeAnimatorController c, Sprite s, Character.FlySound flySound_)
    {
        playerAnim.runtimeAnimatorController = c;
        sr.sprite = s;
        flySound = flySound_;
    }

    /// <summary>
    /// The gesture callbacks are left empty; in this class, input is read only through tapStatus in
    /// Update.
    /// </summary>
    public override void onMove(Vector2 p)
    {
    }

    public override void tapped(Vector2 pos)
    {
    }

    public override void swipeHorizontal(float dist, float dir)
    {
    }

    public override void swipeVertical(float dist, float dir)
    {
    }

    public override void swipe(Vector2 dist, float time)
    {
    }

    public void resetPlayer()
    {
        hitEffect.SetActive(false);
        exploEffect.SetActive(false);

        sr.enabled = true;
        animMoving.gameObject.SetActive(true);
        animStop.gameObject.SetActive(true);
        animStop.SetTrigger("start");
        // Puts the player back at x 0, y 6.
        transform.position = new Vector2(0, 6.0f);
    }

    public void setImmortal(bool isim)
    {
        if (isim)
        {
            isImmortal = true;
            sr.color = new Color(1, 1, 1, 0.5f);
            // Sets tapStatus below zero, so the next Update moves the player down unless tapStatus
            // changes again first.
            tapStatus = -1;
            animMoving.enabled = false;
            animStop.enabled = false;
        }
        else
        {
            isImmortal = false;
            sr.color = Color.white;
            animMoving.enabled = true;
            animStop.enabled = true;
            playerAnim.SetBool("isFlying", false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // When inactive, all four looped player sounds are stopped every frame and no motion is
        // applied.
        if (!isActive)
        {
            AudioController.instance.stopSound(AudioController.SoundType.ST_PLAYER_WINGS);
            AudioController.instance.stopSound(AudioController.SoundType.ST_PLAYER_MECH);
            AudioController.instance.stopSound(AudioController.SoundType.ST_PLAYER_HANDS);
            AudioController.instance.stopSound(AudioController.SoundType.ST_PLAYER_FALLING);
            return;
        }

        // Both speeds grow by speedGrowingMultiplier per second and are then clamped; for example,
        // from 2 with multiplier 1 a speed reaches 5 after 3 seconds and never passes maxSpeed.
        moveSpeedUp += Time.deltaTime * speedGrowingMultiplier;
        moveSpeedDown += Time.deltaTime * speedGrowingMultiplier;
        moveSpeedUp = Mathf.Clamp(moveSpeedUp, 0, maxSpeed);
        moveSpeedDown = Mathf.Clamp(moveSpeedDown, 0, maxSpeed);

        bool isMovingUpNow = false;

        if (tapStatus >= 0)
        {
            isMovingUpNow = true;
        }

        // The previous direction is kept so a change of direction can be detected at the end of
        // the frame.
        int currentDir = movingDir;
        // Falling moves the body down by this frame's down speed and stops the fly loop for this
        // character's type; any type other than wings or engine is treated as hands. It also loops
        // the falling sound. Rising does the reverse.
        if (!isMovingUpNow)
        {
            //move down
            rigid.MovePosition(new Vector2(transform.position.x, transform.position.y - moveSpeedDown * Time.deltaTime));
            movingDir = - 1;
            animMoving.enabled = true;
            playerAnim.SetBool("isFlying", false);

            if (flySound == Character.FlySound.FL_WINGS)
            {
                AudioController.instance.stopSound(AudioController.SoundType.ST_PLAYER_WINGS);
            }
            else if (flySound == Character.FlySound.FL_ENGINE)
            {
                AudioController.instance.stopSound(AudioController.SoundType.ST_PLAYER_MECH);
            }
            else
            {
                AudioController.instance.stopSound(AudioController.SoundType.ST_PLAYER_HANDS);
            }

            AudioController.instance.playSound(AudioController.SoundType.ST_PLAYER_FALLING, true, false);
        }
        else
        {
            //move up
            rigid.MovePosition(new Vector2(transform.position.x, transform.position.y + moveSpeedUp * Time.deltaTime));
            movingDir = 1;
            animMoving.enabled = false;
            playerAnim.SetBool("isFlying", true);

            if (flySound == Character.FlySound.FL_WINGS)
            {
                AudioController.instance.playSound(AudioController.SoundType.ST_PLAYER_WINGS, true, false);
            }
            else if (flySound == Character.FlySound.FL_ENGINE)
            {
                AudioController.instance.playSound(AudioController.SoundType.ST_PLAYER_MECH, true, false);
            }
            else
            {
                AudioController.instance.playSound(AudioController.SoundType.ST_PLAYER_HANDS, true, false);
            }

            AudioController.instance.stopSound(AudioController.SoundType.ST_PLAYER_FALLING);
        }

        // A change from down to up fires start on animStop, a change from up to down fires toPass
        // on animMovingC, and an unchanged direction fires nothing.
        if (currentDir == -1 && movingDir == 1)
        {
            animStop.SetTrigger("start");
        }
        if (currentDir == 1 && movingDir == -1)
        {
            animMovingC.SetTrigger("toPass");
        }
    }

    public void onDead()
    {
        animMoving.gameObject.SetActive(false);
        animStop.gameObject.SetActive(false);
        sr.enabled = false;
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        if (!isActive || isImmortal)
            return;


        // Only colliders that are not themselves triggers are handled.
        if (!col.isTrigger)
        {
            // A coin touched within the 0.5 s window falls through to the obstacle branch, which
            // returns early when the object has no Meteorite.
            if (col.tag == "Coin" && Time.time - lastTimeCoin > 0.5f)
            {
                lastTimeCoin = Time.time;

                // The count is taken from the stored total plus one and set without writing the
                // file; it is saved on a later write, pause or quit.
                coinsCount = PlayerPrefsFile.instance.getCoins() + 1;
                PlayerPrefsFile.instance.setCoins(coinsCount);
                coinsAmount.text = coinsCount.ToString();

                AudioController.instance.playSound(AudioController.SoundType.ST_COIN, false, false);
                Coin c = col.gameObject.GetComponent<Coin>();
                c.onHit();

                // The coin is destroyed after 0.3 s, once onHit has been called.
                Destroy(col.gameObject, 0.3f);
            }

            else
            {
                Meteorite met = col.gameObject.GetComponent<Meteorite>();
                if (met == null)
                    return;
                int type = met.getEnemyType();
                // Type 0 shows the hit effect with the crash sound and sets dead type 0; any other
                // type shows the explosion and sets dead type 1.
                if (type == 0)
                {
                    hitEffect.SetActive(true);
                    AudioController.instance.playSound(AudioController.SoundType.ST_CRASH, false, false);
                    controller.setDeadType(0);
                }
                else
                {
                    exploEffect.SetActive(true);
                    AudioController.instance.playSound(AudioController.SoundType.ST_EXPLOSION, false, false);
                    controller.setDeadType(1);
                }

                animMoving.gameObject.SetActive(false);
                animStop.gameObject.SetActive(false);

                Destroy(col.gameObject);
                sr.enabled = false;

                // playerDied runs as a coroutine on this object after the player is hidden and the
                // obstacle removed.
                StartCoroutine(controller.playerDied());
            }
        }
    }
}
