using UnityEngine;

/// <summary>
/// Has no behaviour. Pieces are placed by the creators and culled by RoadDistance.
/// </summary>
public class Road : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
