/*
 * A turret bullet that flies forward, raycasting over each step, and hits anything except objects
 * whose root is tagged Player, Turret or Generator. A hit pushes any rigidbody on the root,
 * damages Health there and destroys the bullet. Reaching maxRange also destroys it.
 */
using UnityEngine;

public class turretbullet : MonoBehaviour {
	AmmoData ammo;
	Transform myTransform;
	
	void Awake() {
		myTransform = transform;
		ammo = gameObject.GetComponent<AmmoData>();
	}

	void Update() {
		if (ammo == null) ammo = gameObject.GetComponent<AmmoData>();
		else {
			Vector3 tmpMove = myTransform.forward*ammo.bulletSpeed*Time.deltaTime;
			if (Vector3.Distance(myTransform.position, myTransform.position+tmpMove) > 0) {
				RaycastHit hit;
				
				if (Physics.Raycast(myTransform.position, tmpMove, out hit, Vector3.Distance(myTransform.position, myTransform.position+tmpMove)) && hit.collider != null && !hit.collider.isTrigger) {
					// Friendly roots are skipped here as well, so the bullet flies on through them
					// instead of stopping.
					if (!(hit.collider.transform.root.tag == "Player" || hit.collider.transform.root.tag == "Turret" || hit.transform.root.tag == "Generator")) {OnTriggerEnter(hit.collider); return;}
				}
			}
			myTransform.position += tmpMove;
			if (Vector3.Distance(myTransform.position, ammo.startPoint) >= ammo.maxRange) Destroy(gameObject);
		}
	}
	void OnTriggerEnter(Collider other) {
			if (other.transform.root.tag == "Player" || other.transform.root.tag == "Turret" || other.transform.root.tag == "Generator") return;
			
			Rigidbody targetRigidbody = other.transform.root.rigidbody;
			if (targetRigidbody) {
				targetRigidbody.AddForce(transform.forward, ForceMode.VelocityChange);
			}
	
			Health target = other.transform.root.GetComponent<Health>();
			if (target) {
				// The upper bound is exclusive, so minDamage 5 and maxDamage 10 deal 5 to 9.
				int damage = Random.Range(ammo.minDamage, ammo.maxDamage);
				target.ApplyDamage(damage, ammo.isPlayer);
			}
	
			Destroy(gameObject);
	}
}
