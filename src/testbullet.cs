/*
 * A player or enemy bullet that moves forward each frame, raycasts over the step, and is destroyed
 * on its first non-trigger hit or past maxRange. Hits push non-kinematic rigidbodies and damage
 * Health on the collider's root. Only player shots count toward the level's performed and accurate
 * shot statistics.
 */
using UnityEngine;

public class testbullet : MonoBehaviour {
	LevelStatistic lvlStatClass;
	AmmoData ammo;
	Transform myTransform;
	
	// Start, not Awake: the shooter sets isPlayer after Instantiate, and only player shots count.
	void Start() {
		GameObject goStatistic = GameObject.Find("__LevelStatistic");
		if (goStatistic) lvlStatClass = goStatistic.GetComponent<LevelStatistic>();
		myTransform = transform;
		ammo = gameObject.GetComponent<AmmoData>();
		if (lvlStatClass && ammo.isPlayer) lvlStatClass.GetLevelStat("ShotsPerformed").BaseValue += 1;
	}

	void Update() {
		if (ammo == null) ammo = gameObject.GetComponent<AmmoData>();
		else {
			Vector3 tmpMove = myTransform.forward*ammo.bulletSpeed*Time.deltaTime;
			// A zero step, as when speed or deltaTime is 0, skips the raycast.
			if (Vector3.Distance(myTransform.position, myTransform.position+tmpMove) > 0) {
				RaycastHit hit;
				
				if (Physics.Raycast(myTransform.position, tmpMove, out hit, Vector3.Distance(myTransform.position, myTransform.position+tmpMove)) && hit.collider != null && !hit.collider.isTrigger) {
					// The return skips the move, because OnTriggerEnter has already destroyed the
					// bullet.
					if (!(ammo.isPlayer == true && hit.collider.tag == "Player")) {OnTriggerEnter(hit.collider); return;}
				}
			}
			myTransform.position += tmpMove;
			if (Vector3.Distance(myTransform.position, ammo.startPoint) >= ammo.maxRange) Destroy(gameObject);
		}
	}
	void OnTriggerEnter(Collider other) {
			if (other.isTrigger == true) return;
			// Player bullets ignore colliders tagged Player; the tag is checked on the collider
			// itself, not on its root.
			if (ammo.isPlayer == true && other.tag == "Player") return;
			
			Rigidbody targetRigidbody = other.transform.root.rigidbody;
			if (targetRigidbody) {
				if (!targetRigidbody.isKinematic)targetRigidbody.AddForce(transform.forward, ForceMode.VelocityChange);
			}
	
			Health target = other.transform.root.GetComponent<Health>();
			if (target) {
				if (lvlStatClass && ammo.isPlayer) lvlStatClass.GetLevelStat("ShotsAccurate").BaseValue += 1;
				// Adding 1 makes maxDamage inclusive, so 5 and 10 give 5 to 10.
				int damage = Random.Range(ammo.minDamage, ammo.maxDamage+1);
				target.ApplyDamage(damage, ammo.isPlayer);
			}
			
			Destroy(gameObject);
	}
	
	void PointBlank(Collider other) {
		if (!lvlStatClass) {
			GameObject goStatistic = GameObject.Find("__LevelStatistic");
			if (goStatistic) lvlStatClass = goStatistic.GetComponent<LevelStatistic>();
			if (lvlStatClass) lvlStatClass.GetLevelStat("ShotsPerformed").BaseValue += 1;
		}
		Health target = other.GetComponent<Health>();
		if (target) {
			// Damage is parsed from the object's name; a name that is not an integer makes
			// Convert.ToInt32 throw.
			target.ApplyDamage(System.Convert.ToInt32(gameObject.name), true);
			if (lvlStatClass) lvlStatClass.GetLevelStat("ShotsAccurate").BaseValue += 1;
		}
		Destroy(gameObject);
	}
}
