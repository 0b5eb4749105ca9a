using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen flash on death. typeColors holds one colour per death type: 0 crash, 1 explosion,
/// 2 left the screen.
/// </summary>
public class ScreenFlashControl : MonoBehaviour
{
    public Image flash;
    public Color[] typeColors;

    public void setFlashScreen(int type)
    {
        flash.color = typeColors[type];
        flash.gameObject.SetActive(true);
    }

    public void deactivate()
    {
        flash.gameObject.SetActive(false);
    }
}
