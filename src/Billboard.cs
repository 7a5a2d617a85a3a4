using UnityEngine;

public class Billboard : MonoBehaviour
{
    private Camera cam;

    // Use this for initialization
    void Start ()
    {
        cam = Camera.main;
    }

    // Update is called once per frame
    void Update ()
    {
        if (cam == null) return;

        transform.LookAt(cam.transform.position);
	}
}
