/*
 * Public handlers replace the open scene with FallingDown or quit the running application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuLoader : MonoBehaviour
{
    // Scene Loads

    public void loadCube()
    {
        SceneManager.LoadScene("FallingDown");
        
    }

    public void loadKite()
    {
        // Loads the same scene as loadCube.
        SceneManager.LoadScene("FallingDown");

    }

    // Other 

    public void Exit()
    {
        // Does nothing inside the Unity editor.
        Application.Quit();
    }

}
