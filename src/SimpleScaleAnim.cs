/*
 * Hides the sprite for startDelayTime seconds, then shows it with a sound. It then grows the
 * sprite's uniform scale from its starting x scale toward targetScale and stops after one second.
 * scaleAnim is activated once animDelayTime has passed in the growth phase. forceScale jumps
 * straight to the target size and shows the sprite.
 */
using UnityEngine;

public class SimpleScaleAnim : MonoBehaviour {
	public float targetScale = 3.2f;
	public bool scaling = true;
	public float speedMul = 1.0f;
	private float initScale;
	private float timer;

	public float startDelayTime = 0.5f;
	public float animDelayTime = 0.5f;
	public GameObject scaleAnim;
	private bool startDelay = true;

	private SpriteRenderer img;

	void Awake() {
		initScale = transform.localScale.x;
		// Both the sprite and scaleAnim stay hidden until the delays end.
		scaleAnim.SetActive (false);

		if (img == null) {
			img = GetComponent<SpriteRenderer> ();
			img.enabled = false;
		}
	}

	public void forceScale() {
		transform.localScale = new Vector2 (targetScale, targetScale);
		scaling = false;
		startDelay = false;
		if (img == null) {
			img = GetComponent<SpriteRenderer> ();
		}
		img.enabled = true;
	}
	// Update is called once per frame
	void Update () {
		if (scaling == true) {
			if (startDelay) {
				timer += Time.deltaTime;
				if (timer > startDelayTime) {
					startDelay = false;
					img.enabled = true;
					timer = 0;
					AudioController.instance.playSound (AudioController.SoundType.ST_NEWRANK, false, false);
				}
			} else {
				timer += Time.deltaTime;
				// Lerp clamps its factor, so with speedMul 2 the target is reached at 0.5 s and
				// held until the 1 s stop.
				float newScale = Mathf.Lerp (initScale, targetScale, timer * speedMul);
				transform.localScale = new Vector2 (newScale, newScale);

				if (timer >= animDelayTime) {
					scaleAnim.SetActive (true);
				}

				if (timer >= 1.0f) {
					scaling = false;
				}
			}
		}
	}
}
