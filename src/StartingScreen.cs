/*
 * Leaves the start scene. A plain screen waits waitTime seconds and then loads LoadingScene. The
 * loading screen waits until PlayerPrefsFile reports its prefs loaded, then loads IntroTest
 * asynchronously, or FallingDown when showIntro is 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartingScreen : MonoBehaviour {
    public bool loadingScreen;
	public float waitTime = 1.0f;
	private float timer;
    private int showIntro;
    private bool isLoading = false;

	// Use this for initialization
	void Start () {
        PlayerPrefs.SetInt("SocialLoginTry", 0);
    }

    public void load()
    {
        isLoading = true;
        showIntro = PlayerPrefs.GetInt("showIntro", 0);
        if (showIntro != 2)
        {
            SceneManager.LoadSceneAsync("IntroTest");
        }
        else
        {
            SceneManager.LoadSceneAsync("FallingDown");
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (!isLoading)
        {
            if (!loadingScreen)
            {
                timer += Time.deltaTime;
                if (timer >= waitTime)
                {
                    // Setting the timer far below zero keeps this branch from firing again while
                    // the scene loads.
                    timer = -1000.0f;
                    SceneManager.LoadScene("LoadingScene");
                }
            }
            else if (PlayerPrefsFile.instance.prefsLoaded)
            {
                load();
            }
        }
	}
}
