/*
 * Keeps two road segments leapfrogging ahead of the player and fills each new segment with
 * oncoming and same-direction cars. Update calls Prolonge, which places roadTwo right after
 * roadOne and swaps them, so roadOne always names the segment just placed ahead. GenerateAutos
 * then spreads cars along that segment in the configured lanes.
 */
using UnityEngine;

public class RoadCreator2 : MonoBehaviour {
	public Car[] autoPrefs;
	public RoadDistance roadOne;
	public RoadDistance roadTwo;
	
	private float roadLength = 100;

	private Vector3 delta = new Vector3(0, 0, 0);

	private float lastCreated = 0;
	private Transform player;
	private float lastFuelCreateDistance;

	public float[] forwardPositions;
	public float[] backwardPositions;
	public float bounds = 5;
	public float carLength = 5;



	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if (GameController.Instance().player == null) {
			return;
		}
		player = GameController.Instance().player.transform;

		// The check fires once the player is 10 units (10% of roadLength) past the start of
		// roadOne.
		if (player.position.z - roadOne.transform.position.z >= (0.1f * roadLength))
			Prolonge();

	}


	/// <summary>
	/// Puts roadOne at the origin and roadTwo right after it, then spawns the first cars.
	/// </summary>
	public void Restart()
	{
		lastFuelCreateDistance = 0;
		roadOne.transform.position = new Vector3(0, 0, 0);
		delta.z = roadOne.length;
		roadTwo.transform.position = roadOne.transform.position + delta;
		
		GenerateAutos(10, 10);
	}
	
	public void Prolonge()
	{
		delta.z = roadOne.length;
		roadTwo.transform.position = roadOne.transform.position + delta;
		
		RoadDistance temp = roadTwo;
		// After the swap, the segment just moved ahead becomes roadOne, and the next check waits
		// until the player reaches it.
		roadTwo = roadOne;
		roadOne = temp;
		GenerateAutos(10, 10);
	}
	public void GenerateAutos(int numF, int numB) {
		if (forwardPositions.Length > 0) {
			float shift = carLength;
			float roadStart = roadOne.transform.position.z;
			

			// With 10 cars on a road of 100, shift is 10. If shift falls under carLength + 0.5
			// (5.5), the count is cut to roadLength/carLength, which is 20, while shift stays as
			// it was.
			shift = roadLength / numF;	
			
			if (shift < carLength + 0.5f)
			{
				numF = (int)(roadLength / carLength);
			}
			for(int i = 0; i < numF; i++)
			{
				int ind = Random.Range(0, autoPrefs.Length);
				Car obj = Instantiate(autoPrefs[ind]);
				// The car goes into a random lane with jitter of plus or minus (1.2 - width/2),
				// which is 0.2 for width 2. Its z steps 2*(shift+0.5) per car, 21 for shift 10,
				// plus up to 10 of random offset.
				Vector3 position = new Vector3(forwardPositions[Random.Range(0, forwardPositions.Length)] + Random.Range(-(1.2f - obj.width/2), 1.2f - obj.width/2), 0, 
				                               roadStart + 2 * (shift + 0.5f) * i + Random.Range(0f, 10f));
				obj.transform.position = position;
			}
		}
		  
		if (backwardPositions.Length > 0) {
			float shift = carLength;
			float roadStart = roadOne.transform.position.z;

			
			shift = roadLength / numB;
			if (shift < carLength + 0.5f)
			{
				numB = (int)(roadLength / carLength);
			}
			
			for(int i = 0; i < numB; i++)
			{
							
				int ind = Random.Range(0, autoPrefs.Length);          
				Car obj = Instantiate(autoPrefs[ind]);
				Vector3 position = new Vector3(backwardPositions[Random.Range(0, backwardPositions.Length)] + Random.Range(-(1.2f - obj.width/2), 1.2f - obj.width/2), 0,
				                               roadStart + 2 * (shift + 0.5f) * i + Random.Range(0f, 10f));
				// Cars in the backward lanes are turned 180 degrees to face the other way.
				obj.transform.rotation = Quaternion.Euler(0, 180, 0);
				obj.transform.position = position;
			}
		}
		
	}
}
