using UnityEngine;


/// <summary>
/// Has no behaviour. ObstacleSensor reports only colliders carrying it on their own object.
/// </summary>
public class Obstacle : MonoBehaviour {


	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
