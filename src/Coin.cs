/*
 * Moves a coin along a stored direction at a set speed, using Rigidbody2D.MovePosition every
 * frame. setDirection or setTarget supply the direction, and onHit stops the movement and starts
 * the destroy animation.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
	public Animator anim;
	bool isMoving = true;
	Vector3 rotOffset;
	Vector2 direction;
	Rigidbody2D rigid;
	public float speed = 2;
	public bool curveMovement = false;
	public bool setDirByEuler = true;
	// Use this for initialization
	void Start () {
		rigid = gameObject.GetComponent<Rigidbody2D> ();
	}

	public void onHit(){
		isMoving = false;
		anim.SetTrigger ("destroy");
	}

	public void setTarget(Transform t){
		Vector2 dir = t.position - transform.position;
		dir.Normalize ();
		this.direction = dir;
		//set rotation to increase visibility
		float rot_z = Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.Euler(0f, 0f, 90 -  rot_z); 
	}

	public void setDirection(Vector2 dir_){
		//flip the sprite for more variability
		Vector3 rot = transform.eulerAngles;
		// Compared before normalizing, so only an x of exactly 1 counts as rightward. CoinsCreator
		// passes (±1, 0).
		if (dir_.x == 1) {
			if (setDirByEuler) {
				rot.z = 180;
				this.transform.eulerAngles = rot;
			} else {
				this.transform.localScale = new Vector3 (1, 1, 1);
			}
		} else {
			if (!setDirByEuler) {
				this.transform.localScale = new Vector3 (-1, 1, 1);
			}
		}
		dir_.Normalize ();
		this.direction = dir_;
	}
	public void setForce(Vector2 force_){
		if (rigid == null) {
			// Fetched here in case setForce is called on a new instance before Start has run.
			rigid = this.GetComponent<Rigidbody2D> ();
		}
		rigid.AddForce(force_,ForceMode2D.Force);
	}
	public void setSpeed(float speed_){
		this.speed = speed_;
	}
	
	// Update is called once per frame
	void Update () {
		if (!isMoving) {
			return;
		}
		// With curveMovement set, Update never moves the coin, so it moves only through forces
		// from setForce.
		if (!curveMovement) {
			Vector2 move = direction * Time.deltaTime * speed;
			rigid.MovePosition (transform.position + new Vector3(move.x,move.y,0));
		}
	}
}
