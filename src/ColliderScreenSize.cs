/*
 * Sizes the BoxCollider2D to the main camera's visible area, scaled by mul.
 */
using UnityEngine;

public class ColliderScreenSize : MonoBehaviour
{
	public float mul = 1;
	// Use this for initialization
	void Start ()
	{
		BoxCollider2D col = GetComponent<BoxCollider2D> ();
		
		float camHeight = Camera.main.orthographicSize;
		// orthographicSize is half the visible height, so it is doubled.
		float camH = camHeight * 2;
		
		float screenRatio = (float)Screen.width / (float)Screen.height;
		float camW = camH * screenRatio;

		col.size = new Vector2 (camW*mul,camH*mul);
	}
}
