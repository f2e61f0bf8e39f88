/*
 * Moves a bullet forward each frame and deletes it past maxRange. It raycasts ahead over each
 * step, so fast shots still register hits. It passes through Health targets, damaging each root in
 * turn, and stops on other colliders or a Generator-tagged one. Each shot counts as performed on
 * creation and, if it hit, as accurate on destruction.
 */
using UnityEngine;

public class SniperBullet : MonoBehaviour {
	LevelStatistic lvlStatClass;
	AmmoData ammo;
	
	Transform myTransform;
	void Awake() {
		GameObject goStatistic = GameObject.Find("__LevelStatistic");
		if (goStatistic) lvlStatClass = goStatistic.GetComponent<LevelStatistic>();
		if (lvlStatClass) lvlStatClass.GetLevelStat("ShotsPerformed").BaseValue += 1;
		myTransform = transform;
		ammo = gameObject.GetComponent<AmmoData>();
	}
	void Update() {
		if (ammo == null) ammo = gameObject.GetComponent<AmmoData>();
		else {
			Vector3 tmpMove = myTransform.forward*ammo.bulletSpeed*Time.deltaTime;
			RaycastHit hit;
			
			if (Physics.Raycast(myTransform.position, tmpMove, out hit, Vector3.Distance(myTransform.position, myTransform.position+tmpMove)) && hit.collider != null && !hit.collider.isTrigger) {
				OnTriggerEnter(hit.collider);
			}
			myTransform.position += tmpMove;
			if (Vector3.Distance(myTransform.position, ammo.startPoint) >= ammo.maxRange) Destroy(gameObject);
		}
	}
	Transform lastTarget = null;
	bool hit;
	void OnTriggerEnter(Collider other) {
			if (other.isTrigger == true) return;
			// lastTarget stops a root with several colliders from taking damage twice in a row.
			if (lastTarget == other.transform.root) return;
			if (ammo.isPlayer == true && other.transform.root.tag == "Player") return;
			lastTarget = other.transform.root;
			
			Rigidbody targetRigidbody = other.transform.root.rigidbody;
			if (targetRigidbody) {
				targetRigidbody.AddForce(transform.forward*3, ForceMode.VelocityChange);
			}
	
			Health target = other.transform.root.GetComponent<Health>();
			if (target != null && ammo != null) {
				hit = true;
				// Random.Range with ints excludes the upper bound, so minDamage 5 and maxDamage 10
				// give 5 to 9.
				int damage = Random.Range(ammo.minDamage, ammo.maxDamage);
				target.ApplyDamage(damage, ammo.isPlayer);
				if (other.gameObject.tag == "Generator") Destroy(gameObject);
			}
			else {
				Destroy(gameObject);
			}
	}
	void OnDestroy() {
		if (hit && lvlStatClass) {
			lvlStatClass.GetLevelStat("ShotsAccurate").BaseValue += 1;
		}
	}
	void PointBlank(Collider other) {
		if (!lvlStatClass) {
			GameObject goStatistic = GameObject.Find("__LevelStatistic");
			if (goStatistic) lvlStatClass = goStatistic.GetComponent<LevelStatistic>();
			if (lvlStatClass) lvlStatClass.GetLevelStat("ShotsPerformed").BaseValue += 1;
		}
		Health target = other.GetComponent<Health>();
		if (target) {
			// Damage here is read from the object's name, so "25" deals 25; the name must parse as
			// an integer.
			target.ApplyDamage(System.Convert.ToInt32(gameObject.name), true);
			if (lvlStatClass) lvlStatClass.GetLevelStat("ShotsAccurate").BaseValue += 1;
			hit = true;
		}
		Destroy(gameObject);
	}
}
