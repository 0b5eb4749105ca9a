/*
 * Draws one carousel slot: a main character image plus up to two helper images on one side.
 * setElement picks each sprite from the Character's lock state. Every frame, Update resizes the
 * main image from the slot's horizontal distance to the centre.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPanelElement : MonoBehaviour {

    public Character currentElement;
    public Image charImage;
    public Image backImage;
    public Sprite lockedSprite;

    public Image prevHelper;
    public Image prevHelper2;
    public Image postHelper;
    public Image postHelper2;

    public float startPos;
    /// <summary>
    /// Horizontal distance at which the main image reaches its smallest size.
    /// </summary>
    public float offset = 110;

    /// <summary>
    /// Type 0 hides all helpers, type 1 shows the post pair, and any other value shows the prev
    /// pair. Locked characters use lockedSprite and unlocked ones use staticSprite. Arguments for a
    /// hidden side are not read.
    /// </summary>
    public void setElement(Character elem, Character prev, Character prev2, Character post, Character post2, int type) {
        currentElement = elem;


        if (type == 0) {
            prevHelper.enabled = false;
            postHelper.enabled = false;
            postHelper2.enabled = false;
            prevHelper2.enabled = false;
        }
        else if (type == 1) {
            prevHelper.enabled = false;
            prevHelper2.enabled = false;
            postHelper.enabled = true;
            postHelper2.enabled = true;
            if (post.isLocked) {
                postHelper.sprite = post.lockedSprite;
            }
            else {
                postHelper.sprite = post.staticSprite;
            }
            if (post2.isLocked) {
                postHelper2.sprite = post2.lockedSprite;
            }
            else {
                postHelper2.sprite = post2.staticSprite;
            }
        }
        else {
            prevHelper.enabled = true;
            prevHelper2.enabled = true;
            postHelper.enabled = false;
            postHelper2.enabled = false;
            if (prev.isLocked) {
                prevHelper.sprite = prev.lockedSprite;
            }
            else {
                prevHelper.sprite = prev.staticSprite;
            }
            if (prev2.isLocked) {
                prevHelper2.sprite = prev2.lockedSprite;
            }
            else {
                prevHelper2.sprite = prev2.staticSprite;
            }
        }

        if (elem.isLocked) {
            charImage.sprite = elem.lockedSprite;
        }
        else {
            charImage.sprite = elem.staticSprite;
        }

    }

    /// <summary>
    /// At x = 0 the image is 130 square, and it shrinks linearly to 40 as |x| reaches offset. With
    /// offset 110 and x = 55, k is 0.5 and the size is 85; at or beyond 110 the size stays 40.
    /// </summary>
    public void Update() {
        if (transform.localPosition.x == 0) {
            charImage.rectTransform.sizeDelta = new Vector2(130f, 130f);
        }
        else {
            float n = Mathf.Abs(transform.localPosition.x);
            float k = 1f - Mathf.Clamp01(n / offset);
            int r = (int)(k * 90) + 40;
            charImage.rectTransform.sizeDelta = new Vector2(r, r);
        }
    }

    public void onPlay() {
    }

}
