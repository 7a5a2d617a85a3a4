/*
 * Spawns road segments, traffic cars and bonus pickups ahead of the player's z position. If there
 * is no player or no road prefab at start, it removes itself.
 */
using UnityEngine;

public class RoadCreator : MonoBehaviour {

	public RoadDistance[] roads;
	public Car[] cars;
	public float bounds = 10;

	public Transform[] bonusPrefs;

	private float bonusTimer;
	private Transform player;


	private float lastCreatedDistance;

	private float carTimer;
	private float lastCarDist;

	// Use this for initialization
	void Start () {
		if (GameController.Instance().player == null || roads.Length < 1) {
			Destroy(gameObject);
			return;
		}
		player = GameController.Instance().player.transform;
	}
	
	// Update is called once per frame
	void Update () {

		if (player == null) {
			return;
		}

		if (carTimer > 0) {
			carTimer -= Time.deltaTime;
		}

		if (bonusTimer > 0) {
			bonusTimer -= Time.deltaTime;
		}
			
		// create road
		if (player.position.z > lastCreatedDistance - 200) {
			RoadDistance road = Instantiate(roads[Random.Range(0, roads.Length)]);
			road.transform.position = new Vector3(0, 0, lastCreatedDistance);

			lastCreatedDistance += road.length;
		}

		// create traffic
		if (carTimer <= 0 && cars.Length > 0) {
			// Cars spawn 200 ahead of the player, at least 10 apart along z, every 3 to 5 seconds.
			float distance = player.position.z + 200;

			if (distance > lastCarDist + 10) {
				Car car = Instantiate(cars[Random.Range(0, cars.Length)]);
				// The x range keeps the whole car inside plus or minus bounds: with bounds 10 and
				// width 2, its centre falls between -9 and 9.
				car.transform.position = new Vector3(Random.Range(-bounds + car.width/2, bounds - car.width/2), 0, distance);

				lastCarDist = distance;
				carTimer = Random.Range(3f, 5);
			}
		}

		// create bonuses
		if (bonusTimer <= 0 && bonusPrefs.Length > 0) {
			// Bonuses spawn 250 ahead, every 10 to 20 seconds, at least 1 inside the bounds, at
			// height 1.
			float distance = player.position.z + 250;
			Transform tr = Instantiate(bonusPrefs[Random.Range(0, bonusPrefs.Length)]);
			tr.position = new Vector3(Random.Range(-bounds + 1, bounds - 1), 1, distance);

			bonusTimer = Random.Range(10f, 20f);
		}
	}
}
