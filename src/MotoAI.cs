/*
 * Drives one motorbike, steered either by the player or by the AI. Update counts down the timers,
 * sets currentSpeed from the nitro state and eases the steering value direction. For the player it
 * reads input; for the AI it chases a target, steers round the nearest obstacle reported by the
 * sensors, and dodges while avoiding. FixedUpdate turns currentSpeed and direction into rigidbody
 * velocity changes. Hit can crash the bike; two seconds later it is destroyed, and for the player
 * the game fails.
 */
using System.Collections.Generic;
using UnityEngine;

public class MotoAI : MonoBehaviour {

	public bool AI;
	public bool useAccelerometr;
	public float speed = 20;
	public float nitroSpeed = 25;
	public float nitroStock = 5;
	public float acceleration = 5;
	public Transform bike;

	public bool nitro;

	private Animator animator;
	private float direction = 0;
	private float maxSteer = 1;
	private float turningSpeed = 1;
	private bool turningLeft;
	private bool turningRight;

	public float currentSpeed = 0;

	public GameObject leftWeapon;
	public GameObject rightWeapon;

	private float timer = 0;
	private float attackTimer = 0;
	private float nitroTimer = 0;
	private float crashTimer = 0;
	private float decisionTimer = 0;

	private int decision = 1;
	private Rigidbody rb;
	private float vel;

	private Camera cam;
	private Transform player;
	private float tilt;
	public int place;
	private bool crashed;

	public Transform target;
	public Obstacle firstObstacle;
	private float firstObstDist = 100;
	public bool avoiding;
	public Transform avoidingObstacle;

	private List<Obstacle> obstacles = new List<Obstacle>();


	// Use this for initialization
	void Start () {

		animator = GetComponent<Animator>();
		if (animator == null) {
			animator = GetComponentInChildren<Animator>();
		}
		if (animator != null && animator.layerCount >= 2) {
			animator.SetLayerWeight(1, 1);
		}
		rb = GetComponent<Rigidbody>();
		if (cam == null) {
			cam = GetComponentInChildren<Camera>();
		}
		if (AI && cam != null) {
			cam.gameObject.SetActive(false);
		}

		if (AI) {
			speed += Random.Range(-2f, 0f);
			nitroSpeed += Random.Range(-2f, 2f);
		}


		// Random.Range(0, 2) returns 0 or 1, so decision is 1 or -1. It picks the side to pass an
		// obstacle that sits near the centre.
		decision = 1 - 2 * Random.Range(0, 2);
		decisionTimer = 3;

		if (GameController.Instance().player != null) {
			player = GameController.Instance().player.transform;
		}
	}

	void FixedUpdate() {
		if (rb == null || crashed) {
			// With no rigidbody, or after a crash, the bike transform is moved forward directly at
			// speed/1.5 per second.
			bike.position += bike.rotation * bike.forward * speed * Time.deltaTime/1.5f;
		}
		else {
			Vector3 velocity = rb.velocity;
			// Each value is the speed still missing on that axis. If currentSpeed is 20 and the
			// forward velocity is 18, 2 is added in one step. The sideways target is
			// 0.5*currentSpeed*direction, so 10 at speed 20 with full right steer.
			float localVelocityZ = currentSpeed - Vector3.Dot(velocity, transform.forward);
			float localVelocityX = 0.5f * currentSpeed * direction - Vector3.Dot(velocity, transform.right);

			rb.AddForce(localVelocityX, 0, localVelocityZ, ForceMode.VelocityChange); // VelocityChange
			vel = rb.velocity.magnitude;

			
			// Keeps the bike pinned to y = 0.
			if (Mathf.Abs(transform.position.y) > 0.01f) {
				Vector3 pos = transform.position;
				pos.y = 0;
				transform.position = pos;
			}

		}
	}


	// Update is called once per frame
	void Update () {
		
		// timer sets how long a weapon object stays visible; once it runs out, both weapons are
		// hidden every frame.
		if (timer > 0) {
			timer -= Time.deltaTime;
		}
		else {
			leftWeapon.SetActive(false);
			rightWeapon.SetActive(false);
		}

		if (attackTimer > 0) {
			attackTimer -= Time.deltaTime;
		}
		if (nitroTimer > 0) {
			nitroTimer -= Time.deltaTime;
		}
		if (crashTimer > 0) {
			crashTimer -= Time.deltaTime;
		}
		if (decisionTimer > 0) {
			decisionTimer -= Time.deltaTime;
		}

		if (crashed) {
			if (crashTimer <= 0) {
				Destroy(gameObject);
				if (!AI) {
					GameController.Instance().Fail();
				}
			}
			return;
		}

		// Nitro accelerates toward nitroSpeed while the stock lasts, and the stock drains one unit
		// per second. Without nitro the bike slows back by acceleration per second, then snaps to
		// speed. With acceleration 5, dropping from 25 to 20 takes one second.
		if (nitro && nitroStock > 0) {
			if (currentSpeed < nitroSpeed) {
				currentSpeed += acceleration * Time.deltaTime;
			}
			else {
				currentSpeed = nitroSpeed;
			}
			nitroStock -= Time.deltaTime;
		}
		else if (currentSpeed > speed) {
			currentSpeed -= acceleration * Time.deltaTime;
		}
		else{
			currentSpeed = speed;
		}


		if (turningLeft) {
			direction -= turningSpeed * Time.deltaTime;
			if (direction < -maxSteer) {
				direction = -maxSteer;
			}
		}
		else if (turningRight) {
			direction += turningSpeed * Time.deltaTime;
			if (direction > maxSteer) {
				direction = maxSteer;
			}
		}
		else {
			
			// With no turn held, the steer returns to centre at twice the turning rate and stops
			// exactly at 0.
			if (direction < 0) {
				direction += 2*turningSpeed * Time.deltaTime;
				if (direction >= 0) {
					direction = 0;
				}
			}
			else {
				direction -= 2*turningSpeed * Time.deltaTime;
				if (direction <= 0) {
					direction = 0;
				}
			}
		}
			
		if (!AI) { // PLAYER
			if (useAccelerometr) {
				float x = Input.acceleration.x;
				// Smoothing the tilt yaw
				tilt = 0.7f * tilt + 0.3f * (3*x);

				// The tilt mixes in 30% of each new sample of 3 times the x acceleration. The lerp
				// factor 20*deltaTime is 0.4 at 50 frames per second.
				direction = Mathf.Lerp(direction, tilt, 20 * Time.deltaTime);
			}
			else {
				if(Input.GetKeyDown(KeyCode.A)) {
					turningLeft = true;
				}
				if (Input.GetKeyUp(KeyCode.A)) {
					turningLeft = false;
				}

				if (Input.GetKeyDown(KeyCode.D)) {
					turningRight = true;
				}
				if (Input.GetKeyUp(KeyCode.D)) {
					turningRight = false;
				}
			}
			if (Input.GetKeyDown(KeyCode.LeftShift)) {
				nitro = true;
			}
			if (Input.GetKeyUp(KeyCode.LeftShift)) {
				nitro = false;
			}


			// Player attacks share one cooldown of 0.5 s, and the weapon stays visible for 0.35 s.
			if (Input.GetKeyDown(KeyCode.LeftArrow) && attackTimer <= 0) {
				attackTimer = 0.5f;
				timer = 0.35f;
				leftWeapon.SetActive(true);
				if (animator != null) {
					animator.SetTrigger("AttackLeft");
				}
			}
			
			if (Input.GetKeyDown(KeyCode.RightArrow) && attackTimer <= 0) {
				attackTimer = 0.5f;
				timer = 0.35f;
				rightWeapon.SetActive(true);
				if (animator != null) {
					animator.SetTrigger("AttackRight");
				}

			}
		}

		if (animator != null) {
			animator.SetFloat("Direction", direction);
		}

		// Everything below runs only for AI bikes.
		if (!AI) {
			return;
		}

		if (decisionTimer <= 0) {
			decision = 1 - 2 * Random.Range(0, 2);
			decisionTimer = 3;
		}

		if (player != null) {
			// An AI bike behind the player with empty nitro gets 5 more seconds of stock, at most
			// once every 20 seconds.
			if (transform.position.z < player.position.z && nitroTimer <= 0 && nitroStock <=0) {
				nitroStock = 5;
				nitroTimer = 20;
			}
		}


		// The target is chased only while the nearest obstacle is more than 5 ahead; firstObstDist
		// is 100 when none is tracked.
		if (target != null && firstObstDist > 5) {
			Vector3 delta = target.position - transform.position;
			// x is the target's offset along the bike's right axis. Within plus or minus 1 unit
			// the bike rides straight.
			float x = Vector3.Dot(bike.rotation * bike.right, delta);
			if (x < -1) {
				// The steer limit grows with the offset past 1: x = -1.5 gives 0.35, and x = -3
				// gives 1.1, which is clamped to 1.
				maxSteer = 0.1f - (1+x)/2;
				if (maxSteer > 1) {
					maxSteer = 1;
				}
			
				turningLeft = true;
				turningRight = false;
			}
			else if (x > 1) {
				maxSteer = 0.1f + (x-1) /2;
				if (maxSteer > 1) {
					maxSteer = 1;
				}
			
				turningLeft = false;
				turningRight = true;
			}
			else {
				maxSteer = 1;
				turningLeft = false;
				turningRight = false;
			}
		
			// ahead is the target's distance along the bike's forward axis; nitro stays on while
			// the target is more than 0.5 ahead.
			float ahead = Vector3.Dot(bike.rotation * bike.forward, delta);
			if (ahead > 0.5f) {

				nitro = true;
			}
			else {
				nitro = false;
			}
		
			// The AI swings only at a target less than 1 ahead and less than 1 to the side, using
			// the side given by the sign of x; at x = 0 it does not swing. Its cooldown is 1 s.
			if (ahead < 1 && ahead > 0 && x > -1 && x < 1 && attackTimer <= 0) {
				if (x > 0) {
					attackTimer = 1;
					timer = 0.35f;
					rightWeapon.SetActive(true);
					if (animator != null) {
						animator.SetTrigger("AttackRight");
					}
				}
				if (x < 0) {
					attackTimer = 1;
					timer = 0.35f;
					leftWeapon.SetActive(true);
					if (animator != null) {
						animator.SetTrigger("AttackLeft");
					}
				}
			}
		}
		else {
			// With no target to chase, the bike rides straight and spends any nitro left.
			maxSteer = 1;
			turningLeft = false;
			turningRight = false;

			if (nitroStock > 0) {
				nitro = true;
			}
			else {
				nitro = false;
			}


			// These are world x limits: an obstacle beyond -4 is passed on the right, one beyond 4
			// on the left, and one in between on the side set by decision.
			if (firstObstacle != null) {
				if (firstObstacle.transform.position.x < -4) {
					turningLeft = false;
					turningRight = true;
				}
				else if (firstObstacle.transform.position.x > 4) {
					turningLeft = true;
					turningRight = false;
				}
				else if (decision < 0) {
					turningLeft = true;
					turningRight = false;
				}
				else {
					turningLeft = false;
					turningRight = true;
				}
			}

		}

		// Avoiding
		if (avoiding && avoidingObstacle != null) {

			// Avoidance overrides the steering chosen above: an obstacle to the right (dX > 0)
			// makes the bike turn left, and one to the left makes it turn right. It ends once the
			// bike is at least 1 to the side or more than 5 ahead or behind.
			float dX = avoidingObstacle.transform.position.x - transform.position.x;
			float dZ = avoidingObstacle.transform.position.z - transform.position.z;

			maxSteer = 1;

			if (dX > 0) {
				turningLeft = true;
				turningRight = false;
			}
			else {
				turningLeft = false;
				turningRight = true;
			}

			if (Mathf.Abs(dX) >= 1 || Mathf.Abs(dZ) > 5) {
				turningLeft = false;
				turningRight = false;
				StopAvoiding();
			}
		}
	}
		
	public void SetTarget(Transform _target) {
		// The first target is kept until RemoveTarget is called with that same transform.
		if (target != null) { // already has target
			return;
		}
		target = _target;
	}

	public void RemoveTarget(Transform _target) {
		if (target != _target) {
			return;
		}
		target = null;
	}

	/// <summary>
	/// lifes at or below 0 crashes the bike and hand adds 2*hand sideways velocity. Other values
	/// only play a hit animation.
	/// </summary>
	public void Hit(float lifes, int hand) {
		// crashTimer 2 gives Update two seconds before it destroys the bike. Because crashed is
		// set, FixedUpdate stops driving the rigidbody, and isKinematic is set after the sideways
		// push.
		if (lifes <= 0) {
			if (animator != null) {
				animator.SetTrigger("Crash");
			}
			crashed = true;
			direction = 0;
			currentSpeed = 0;
			crashTimer = 2;
			if (rb != null) {
				rb.velocity = 2*hand * transform.right + rb.velocity;
				rb.isKinematic = true;
			}
		}
		else {
			if (animator != null) {
				animator.SetTrigger("Hit1");
			}
		}	
	}

	public void AddObstacle(Obstacle obstacle) {
		// Duplicates are ignored. The nearest obstacle is measured along the bike's forward axis,
		// and a new one replaces it only if it is closer.
		if (obstacles.Contains(obstacle)) {
			return;
		}
		obstacles.Add(obstacle);

		Vector3 delta = obstacle.transform.position - transform.position;
		float x = Vector3.Dot(bike.transform.rotation * bike.transform.forward, delta);
		if (firstObstacle != null) {
			if (x < firstObstDist) {
				firstObstacle = obstacle;
				firstObstDist = x;
			}
		}
		else {
			firstObstacle = obstacle;
			firstObstDist = x;
		}
	}

	public void RemoveObstacle(Obstacle obstacle) {
		if (!obstacles.Contains(obstacle)) {
			return;
		}
		obstacles.Remove(obstacle);
		// The nearest obstacle is rebuilt from the remaining list, skipping destroyed entries.
		// With none left, firstObstacle is null and firstObstDist is 100 again.
		firstObstDist = 100;
		firstObstacle = null;
		for (int i = 0; i < obstacles.Count; i++) {
			obstacle = obstacles[i];
			if (obstacle == null) {
				continue;
			}

			Vector3 delta = obstacle.transform.position - transform.position;
			float x = Vector3.Dot(bike.transform.rotation * bike.transform.forward, delta);

			if (x < firstObstDist) {
				firstObstacle = obstacle;
				firstObstDist = x;
			}
		}
	}

	/// <summary>
	/// Uses the same 0.5 s cooldown and 0.35 s visibility as the keyboard attack.
	/// </summary>
	public void AttackLeft() {
		if (attackTimer <= 0) {
			attackTimer = 0.5f;
			timer = 0.35f;
			leftWeapon.SetActive(true);
			if (animator != null) {
				animator.SetTrigger("AttackLeft");
			}
		}
	}

	public void AttackRight() {
		if (attackTimer <= 0) {
			attackTimer = 0.5f;
			timer = 0.35f;
			rightWeapon.SetActive(true);
			if (animator != null) {
				animator.SetTrigger("AttackRight");
			}
		}
	}

	public void Nitro(bool n) {
		nitro = n;
	}

	public void StartAvoiding(Transform obstacle) {
		avoiding = true;
		avoidingObstacle = obstacle;
	}

	public void StopAvoiding() {
		avoiding = false;
		avoidingObstacle = null;
	}

	public void Shot() {
		if (animator != null) {
			animator.SetTrigger("AttackShot");
		}
	}

	public void Finish() {
		if (animator != null) {
			animator.SetTrigger("Ride");
		}
	}
}
