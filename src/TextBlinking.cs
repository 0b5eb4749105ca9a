using UnityEngine;
 
[RequireComponent(typeof(SpriteRenderer))]
public class TextBlinking : MonoBehaviour {
	private SpriteRenderer sr;
	void Start() {
		sr = GetComponent<SpriteRenderer> ();
	}
 
	// Update is called once per frame
	void Update () {
		// Alpha goes from 0 to 1 and back every 2 s, and the colour is forced to white.
		float curAlpha = Mathf.PingPong (Time.time, 1.0f);
		sr.color = new Color (1, 1, 1, curAlpha);
	}
}
