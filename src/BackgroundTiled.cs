/*
 * Scrolls a background either by shifting its material's texture offset or by moving its transform
 * upward, with movementType choosing the mode. driveToCenter, escapeFromCenter and
 * preEscapeFromCenter switch the mode, and Update advances whichever mode is set each frame.
 */
using UnityEngine;

public class BackgroundTiled : MonoBehaviour
{
	public Material starMat;
	/// <summary>
	/// Scroll position used as the texture's vertical offset. It grows or shrinks with dir and is
	/// not cleared by reset.
	/// </summary>
	float time;
	public int movementType;
	public float speed = 1;
	public float startSpeed = 1;
	public float escapeSpeed = 1;
	public int dir = 1;
	public float escapePosOffset;
	float uvTarget;
	BackgroundController bcontroller;
	public bool waitForEscape;
	public float escapeUV;

	// Use this for initialization
	Vector3 initPos;
	public bool overrideInitPos = false;
	public Vector3 overridedPos;
	void Start () {
		starMat.SetTextureOffset ("_MainTex", new Vector2 (0, 0));


		if (!overrideInitPos) {
			initPos = transform.position;
		} else {
			initPos = overridedPos;
		}
	}

	

	public void driveToCenter(){
		movementType = 1;
	}
     public void escapeFromCenter(BackgroundController bc){
		if (waitForEscape) {
			this.bcontroller = bc;
			movementType = 3;
			// Rounds the offset down and adds one, so the scroll stops at the next whole offset.
			// Example: time 2.4 gives a uvTarget of 3.
			int uv = (int)Mathf.Abs(time);
			uvTarget = uv + 1;
		} else {
			movementType = 2;
		}
	}
	public void preEscapeFromCenter(){
		movementType = 3;
		int uv = (int)Mathf.Abs(time);
		// Adds escapeUV to the truncated offset. Example: time 2.4 with escapeUV 0.5 gives 2.5.
		uvTarget = uv + escapeUV;
	}
	void reset(){
		starMat.SetTextureOffset ("_MainTex", new Vector2 (0, 0));
		transform.position = initPos;
	}
	// Update is called once per frame
	void Update () {
		// Mode 0 scrolls the texture in place. Mode 1 rises until y reaches 0, then switches to 0.
		// Mode 2 rises off-screen, then resets and sets -1, which no branch handles. Mode 3
		// scrolls up to uvTarget, then switches to 2.
		if (movementType == 0) {
			time += Time.deltaTime * speed * dir;
			starMat.SetTextureOffset ("_MainTex", new Vector2 (0, time));
		} else if (movementType == 1) {
			transform.Translate (new Vector3(0,Time.deltaTime * startSpeed * 10,0));
			if (transform.position.y >= 0) {
				movementType = 0;
			}
		} else if (movementType == 2) {
			transform.Translate (new Vector3(0,Time.deltaTime * escapeSpeed * 10,0));
			if (transform.position.y >= 15 + escapePosOffset) {
				movementType = -1;
				reset ();
			}
		} else if (movementType == 3) {
			if (Mathf.Abs (time) <= uvTarget) {
				time += Time.deltaTime * speed * dir;
				starMat.SetTextureOffset ("_MainTex", new Vector2 (0, time));
			} else {
				movementType = 2;
				// Only the waitForEscape path sets bcontroller; preEscapeFromCenter alone leaves it
				// unset, and then there is no controller to tell.
				if (bcontroller != null) {
					bcontroller.escaped ();
				}
			}
		}
	}
}
