using UnityEngine;

public class Nitro : MonoBehaviour {
	public GameObject go;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other) {
		Biker biker = other.GetComponentInParent<Biker>();
		if (biker == null) {
			return;
		}

		MotoAI player = biker.GetComponentInParent<MotoAI>();
		if (player == null || player.AI) {
			return;
		}
		
		// Adds 5 s of nitro, and only the player's bike can collect it.
		player.nitroStock += 5;
		Destroy(go);
	}


}
