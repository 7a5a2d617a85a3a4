using UnityEngine;

public class Weapon : MonoBehaviour {

	public int hand;

	/// <summary>
	/// Defaults to 1 unless set in the Inspector.
	/// </summary>
	public float damage = 1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
