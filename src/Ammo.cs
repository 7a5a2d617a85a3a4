using UnityEngine;

public class Ammo : MonoBehaviour
{
    public GameObject go;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnTriggerEnter(Collider other)
    {
        Biker biker = other.GetComponentInParent<Biker>();
        if (biker == null) return;

        MotoAI ai = biker.GetComponentInParent<MotoAI>();
        if (ai == null || ai.AI) return;

        biker.ammo += 3;

        Destroy (go);
    }
}
