using UnityEngine;

public class RoadDistance : MonoBehaviour {
	public float length;
	private Transform player;

	// Use this for initialization
	void Start () {
		if (GameController.Instance().player != null) {
			player = GameController.Instance().player.transform;
		}
		else {
			// Without a player nothing would ever cull this piece.
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (player == null) {
			return;
		}

		// Removed once the player is 10 units past its far end.
		if (player.position.z > transform.position.z + length + 10) {
			Destroy(gameObject);
		}
	}
}
