/*
 * Popup whose background shows the success sprite for type 0 and the failure sprite for any other
 * type; Close hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultMenu : MonoBehaviour {

    public Image back;
    public Sprite success;
    public Sprite failure;

    public void setType(int type)
    {
        if(type == 0)
        {
            back.sprite = success;
        } else
        {
            back.sprite = failure;
        }
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}
