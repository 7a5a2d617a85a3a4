using UnityEngine;

public class Lifes : MonoBehaviour {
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
		// AI riders and non-bikers leave the pickup in place.
		if (player == null || player.AI) {
			return;
		}

		biker.lifes++;
		Destroy(go);
	}

}
