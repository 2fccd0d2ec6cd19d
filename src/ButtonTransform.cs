/*
 * At start, sets this element's anchored position to x 0 and y of minus a third of the canvas
 * width minus 50.
 */
using UnityEngine;

public class ButtonTransform : MonoBehaviour
{
    RectTransform rt;
    public RectTransform rtCanvas;
    
    void Start()
    {
        rt = gameObject.GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(0, (-rtCanvas.sizeDelta.x / 3) - 50);
    }



}
