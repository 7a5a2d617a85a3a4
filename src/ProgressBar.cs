/*
 * Shows a value as a fill by setting a mask's anchorMax between min and max, horizontally or
 * vertically, and repositioning the mask inside its parent; Awake starts it at 50.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    public RectTransform mask;
    public RectTransform bg;
    public bool horizontal;

    private RectTransform parentRT;

    private float val;
    private float min;
    private float max = 100;
    
    void Awake()
    {
        parentRT = mask.parent.GetComponent<RectTransform>();

        SetVal(50);
    }

    /// <summary>
    /// Values are clamped to [min, max] and normalized; with min 0, max 5 and value 2 the result is
    /// 0.4, so a horizontal mask spans 40% of its parent's width. SetMax and SetMin don't redraw,
    /// so a new range shows from the next SetVal.
    /// </summary>
    public void SetVal(float newVal)
    {
        if (newVal < min)
            newVal = min;
        if (newVal > max)
            newVal = max;
        val = newVal;

        float normalized = (val - min) / (max - min);

        if (horizontal)
            mask.anchorMax = new Vector2(normalized, 1f);
        else
            mask.anchorMax = new Vector2(1f, normalized);

        mask.sizeDelta = new Vector2(0, 0);
        // Puts the mask's center half its own size in from the parent's lower-left corner, so the
        // fill grows from that corner.
        mask.localPosition = new Vector3(mask.rect.width / 2 - parentRT.rect.width / 2, mask.rect.height / 2 - parentRT.rect.height / 2, 0);
    }

    public void SetMax(float newMax)
    {
        max = newMax;
    }

    public void SetMin(float newMin)
    {
        min = newMin;
    }
    
    // Use this for initialization
    void Start ()
    {
        // For horizontal bars, the background is anchored to the left edge with this object's full
        // width and shifted so its left edge lines up with the mask's.
        if (horizontal)
        {
            mask.sizeDelta = new Vector2(0, 0);
            mask.localPosition = new Vector3(0, 0, 0);
            bg.anchorMin = new Vector2(0, 0);
            bg.anchorMax = new Vector2(0, 1f);
            bg.sizeDelta = new Vector2(GetComponent<RectTransform>().rect.width, 0);
            bg.localPosition = new Vector3(bg.rect.width / 2 - mask.rect.width / 2, 0, 0);
        }
    }
    
    // Update is called once per frame
    void Update ()
    {
    
    }
}
