/*
 * A trigger that passes Obstacle components entering or leaving it to its MotoAI, which keeps
 * track of the nearest one.
 */
using UnityEngine;

public class ObstacleSensor : MonoBehaviour {
	public MotoAI ai;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other) {
		if (ai == null) {
			return;
		}
		// Colliders belonging to its own bike are ignored.
		if (other.GetComponentInParent<MotoAI>() == ai) {
			return;
		}
		Obstacle obstacle = other.GetComponent<Obstacle>();
		if (obstacle == null) {
			return;
		}
		ai.AddObstacle(obstacle);
	}

	void OnTriggerExit(Collider other) {
		if (ai == null) {
			return;
		}
		// Leaving needs no own-bike check, because RemoveObstacle ignores obstacles it never
		// added.
		Obstacle obstacle = other.GetComponent<Obstacle>();
		if (obstacle == null) {
			return;
		}
		ai.RemoveObstacle(obstacle);
	}
}
