/*
 * While active, spawns a coin at a random interval just outside the left or right screen edge, at
 * a random height. It sends the coin horizontally across the screen at a random speed and destroys
 * it after five seconds.
 */
using UnityEngine;

public class CoinsCreator : MonoBehaviour {
	public GameObject coinPrefab;
	public bool isActive;
	public float minSpawnTime;
	public float maxSpawnTime;
	public float minCoinSpeed;
	public float maxCoinSpeed;
	// Use this for initialization
	float horSize;
	float verSize;
	Camera mainCam;
	void Start () {
		// Half the visible width in world units. Example: orthographic size 5 at 1920×1080 gives
		// 8.89.
		horSize = Camera.main.orthographicSize * ((float)Screen.width / (float)Screen.height);
		verSize = Camera.main.orthographicSize;
		mainCam = Camera.main;
		spawnTime = Random.Range (minSpawnTime, maxSpawnTime);
	}
	float spawnTime;
	float timer;
	// Update is called once per frame
	void Update () {
		if (!isActive) {
			return;
		}
		timer += Time.deltaTime;
		if (timer > spawnTime) {
			float y = Random.Range (mainCam.transform.position.y - verSize, mainCam.transform.position.y + verSize);
			float x = 0;
			float dirX = 0;
			// The integer Range excludes 10, so each side has a five-in-ten chance.
			int left_right = Random.Range (0, 10);
			if (left_right < 5) {
				// The 1.3 factor spawns the coin 30% of the half-width beyond the edge,
				// off-screen.
				x = mainCam.transform.position.x - horSize * 1.3f;
				dirX = 1;
			} else {
				x = mainCam.transform.position.x + horSize * 1.3f;
				dirX = -1;
			}
			GameObject obj = Instantiate (coinPrefab, new Vector3(x,y,0),Quaternion.identity) as GameObject;
			Coin coin = obj.GetComponent<Coin> ();
			coin.setDirection (new Vector2 (dirX, 0));
			coin.setSpeed (Random.Range (minCoinSpeed, maxCoinSpeed));
			Destroy (obj, 5);
			timer = 0;
			spawnTime = Random.Range (minSpawnTime, maxSpawnTime);
		}
	}
}
