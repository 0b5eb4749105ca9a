/*
 * Intro screen that loads the game scene on a tap. If the animation is still running, the first
 * tap snaps the elements into place and a later tap loads; the loaded flag stops a second load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroMenuController : MonoBehaviour {

    public MovingElementMenu[] elements;

    int counter;

    bool loaded;
    public GameObject ambient;

    void Awake()
    {
        // When the music-muted pref is 1, the intro's ambient object is switched off.
        if (PlayerPrefs.GetInt("AmbientMuted", 0) == 1)
        {
            ambient.SetActive(false);
        }
    }

	
	// Update is called once per frame
	void Update () {
	}

    public void onFullClick()
    {

        if (loaded)
        {
            return;
        }

        // The last element's position is taken to mean the whole sequence has finished.
        if (elements[elements.Length -1].isElemOnPlace())
        {
            loaded = true;
            SceneManager.LoadScene("FallingDown", LoadSceneMode.Single);
        }
        else
        {
            if (counter == 0)
            {
                foreach (MovingElementMenu m in elements)
                {
                    m.instantPosition();
                }
                counter += 1;
            }
            else if (counter == 1)
            {
                loaded = true;
                SceneManager.LoadScene("FallingDown", LoadSceneMode.Single);
            }

        }
        
    }

    public void onNeverShowAgain()
    {
        // Stores 2 under 'showIntro' before leaving, even if loading has already started.
        PlayerPrefs.SetInt("showIntro", 2);
        if (!loaded)
        {
            loaded = true;
            SceneManager.LoadScene("FallingDown", LoadSceneMode.Single);
        }
    }

}
