/*
 * Shrinks this UI element to unit scale with LeanTween, then resets it to scale and hides its
 * parent so the next open replays.
 */
using UnityEngine;

public class ScaleTween : MonoBehaviour
{
    public Vector3 scale = new Vector3(10, 10, 1);
    public void open()
    {
        LeanTween.scale(this.gameObject, new Vector3(1,1,1), 0.5f).setDelay(0.1f).setOnComplete(close);
    }

    void close()
    {
        this.gameObject.GetComponent<RectTransform>().localScale = scale;
        this.gameObject.transform.parent.gameObject.SetActive(false);
    }

}
