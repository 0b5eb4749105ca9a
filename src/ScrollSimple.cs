/*
 * Moves two objects upward at speed units per second and puts each back at resetPos once its local
 * y passes endPos.y, which gives an endless scroll.
 */
using UnityEngine;

public class ScrollSimple : MonoBehaviour {
	public GameObject one;
	public GameObject two;
	public float speed;
	public Vector3 resetPos;
	public Vector3 endPos;
	// Update is called once per frame
	void Update () {
		one.transform.Translate(new Vector2 (0, Time.deltaTime * speed));
		two.transform.Translate(new Vector2 (0, Time.deltaTime * speed));

		if (one.transform.localPosition.y > endPos.y) {
			one.transform.localPosition = resetPos;
		}

		if (two.transform.localPosition.y > endPos.y) {
			two.transform.localPosition = resetPos;
		}
	}
}
