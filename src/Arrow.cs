/*
 * Moves a UI marker horizontally to the screen x of a world position, clamped to the screen's
 * width; GameController calls SetPos or Off on every sorting pass.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    private float pos;
    private RectTransform rt;
    private int width, height;
    private Camera cam;

    // Use this for initialization
    void Start ()
    {
        rt = GetComponent<RectTransform>();
        if (rt == null)
            Destroy(this);

        cam = Camera.main;
        if (cam == null)
            Destroy(this);

        width = Screen.width;

        // Square with sides of 5% of the screen width, for example 54 pixels on a screen 1080
        // pixels wide.
        rt.sizeDelta = new Vector2(0.05f * width, 0.05f * width);
    }

    // Update is called once per frame
    void Update ()
    {
        rt.anchoredPosition = new Vector2(pos, 0);
    }

    public void SetPos(Vector3 t)
    {
        // The target's z is replaced with the camera's z plus 3 before projecting, so the
        // projection uses a fixed depth instead of the target's real distance.
        t.z = cam.transform.position.z + 3;
        Vector3 v = cam.WorldToScreenPoint(t);

        pos = v.x;
        if (pos > width) pos = width;
        if (pos < 0) pos = 0;

        On();
    }

     public void Off()
    {
        gameObject.SetActive(false);  
    }

    public void On()
    {
        gameObject.SetActive(true);
    }
}
