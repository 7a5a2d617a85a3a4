/*
 * Follows the player's bike and tracks other Bikers inside its trigger. Every half second it picks
 * the nearest one and shows an aim marker over it while ammo remains. Shot hits that target and
 * spends one round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShotTargetSeeker : MonoBehaviour{

	public MotoAI player;

	private Biker me;

	public float firstTargetDist;
	public Biker firstTarget;

	public Billboard aimPref;
	private Transform aim;

	public Vector3 delta;

	/// <summary>
	/// Destroys itself without a player, since every later step reads it.
	/// </summary>
	void Start () {
		if(player == null){
			Destroy(gameObject);
			return;
		}
		me = player.GetComponentInChildren<Biker>();

		StartCoroutine(FindFirstTarget());

		aim = Instantiate(aimPref).transform;
		aim.gameObject.SetActive(false);
	}

	void Update () {
		if(player == null){
			if(aim != null)
				aim.gameObject.SetActive(false);
			return;
		}

		// Stays 18 units ahead of the player on z, pinned to x=0 and y=0, so the trigger covers
		// the road ahead.
		Vector3 pos = player.transform.position;
		pos.x = 0;
		pos.y = 0;
		pos.z += 18;
		transform.position = pos;

		if(firstTarget != null && me.ammo > 0){
			aim.gameObject.SetActive(true);
			aim.position = firstTarget.transform.position + delta;
		}
		else{
			aim.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Distances 12 then 7 leave the second Biker as the target; destroyed (null) entries are
	/// skipped.
	/// </summary>
	IEnumerator FindFirstTarget(){
		while(true){
			yield return new WaitForSeconds(0.5f);

			firstTarget = null;
			firstTargetDist = 0;
			for(int i=0; i<targets.Count; i++){
				Biker b = targets[i];
				if(b == null)
					continue;
				if(player == null){
					yield break;
				}
				float dist = (b.transform.position - player.transform.position).magnitude;

				if(firstTarget == null){
					firstTargetDist = dist;
					firstTarget = b;
				}
				else if(dist < firstTargetDist){
					firstTargetDist = dist;
					firstTarget = b;
				}
			}
		}
	}


	private List<Biker> targets = new List<Biker>();

	void OnTriggerEnter(Collider other){
		Biker b = other.GetComponent<Biker>();
		// Ignores the player's own Biker.
		if(b == null || b == me)
			return;

		if(!targets.Contains(b)){
			targets.Add(b);
		}
	}

	void OnTriggerExit(Collider other){
		Biker b = other.GetComponent<Biker>();
		if(b == null)
			return;
		
		if(targets.Contains(b)){
			targets.Remove(b);
		}
	}

	public void Shot(){

		if(firstTarget == null || me.ammo < 1){
			return;
		}

		firstTarget.Shoted(1f);

		player.Shot();

		me.ammo--;
	}
}
