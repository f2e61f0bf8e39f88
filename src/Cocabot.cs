using UnityEngine;

/// <summary>
/// Drone state machine: Idle, then Compress, then Chase, then Decompress, then Attack, then Suicide
/// (dive and explode). Targets are re-checked every frame before the state step.
/// </summary>
public class Cocabot : MonoBehaviour {
	
	//Modify these variables to change Cocabot functionality
	public int attackDistance = 15;
	public int approachDistance = 10;
	public int moveSpeed = 5;
	public float animSpeed = 0.7f;
	public float SearchDelay = 0.5f;
	public int balancingSpeed = 4;
	public int explosionRadius = 3;
	public int explodeDistance = 1;
	public int rotationSpeed = 5;
	public int suicideMoveSpeed = 10;
	public int minDamage = 20;
	public int maxDamage = 40;
	//Cocabot states
	private const byte Idle = 0;
	private const byte Compress = 1;
	private const byte Chase = 2;
	private const byte Decompress = 3;
	private const byte Attack = 4;
	private const byte Suicide = 5;
	
	private float lastSearch;
	
	private byte myState = Idle;
	
	private bool attackPerformed = false;
	private bool suicideEngaged = false;
	
	//Update random targeting coordinates
	private Vector3 curVector;
	
	//Targeting variables
	private Transform target;
	
	//Global layer masking to ignore certain layers
	private int layerMask = -773;
	
	private Transform myTransform;
	private Animation myAnim;
	private AudioSource myAudio;
	//Cocabot bullet instantiation mechanism
	public GameObject bullet;
	//Updated attackDelay variables to regulate shots
	public float AttackDelay;
	private float lastAttack;
	//Cocabot sound clips
	public AudioClip compSound;
	public AudioClip decompSound;
	public AudioClip attackSound;
	public AudioClip suicideSound;
	
	//Initialize variables
	void Start(){
		myTransform = transform;
		myAnim = gameObject.GetComponentInChildren<Animation>();
		foreach(AnimationState state in myAnim){
			state.speed = animSpeed;
		}
		myAudio = audio;
		target = GetTarget();
	}
	void Update () {
		//Check and maintain target latch
		if(target && target.tag == "Generator"){
			RaycastHit hit;
			//The generator must be visible, otherwise search for another target
			if(Physics.Linecast(myTransform.position, target.position, out hit, layerMask))
			{
				if(hit.transform.tag != "Generator"){
					target = GetTarget ();
				}
			}
		}
		//Check if player is visible, Acquire
		else if(target && target.tag == "Player"&&target.gameObject.layer != 8){
			target = GetTarget ();
			return;
		}
		//Target cannot be seen, Lost Track
		else if(!target||Physics.Linecast(myTransform.position, target.position, layerMask)){
			target = GetTarget();
		}
		//Cocabot get latch attempt unsuccessful, hover
		if (myState == Idle){
			// Random.Range with ints excludes the upper bound, so 0 to 5 are drawn and the Idle
			// clip plays one time in six.
			if(!target && !myAnim.isPlaying && Random.Range(0, 6) == 5)
				myAnim.Play("Idle");
			if(!target)
			{
				return;
			}
			if(Vector3.Distance(target.position, myTransform.position) <= attackDistance)
			{
				myState = Attack;
			}
			else{
				myAudio.PlayOneShot(compSound);
				// Stores the target position now so Chase has a heading even if the target is lost
				// during Compress.
				curVector = target.position;
				myAnim.Play("Compress");
				myState = Compress;
			}
		}
		//Cocabot compression startup timer maintenance
		else if(myState == Compress){
			if(myAnim.IsPlaying("Compress")){
				return;
			}
			myState = Chase;
		}
		//Cocabot Compression, Chase
		else if (myState == Chase){
			if(!myAnim.IsPlaying("Forward")){
				myAnim.Play("Forward");
			}
			if(target){
				curVector = target.position;
			}
			
			//Constant Latching + rotations
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(curVector - myTransform.position), rotationSpeed * Time.deltaTime);
			myTransform.position += myTransform.forward * moveSpeed * Time.deltaTime;
			
			//CoCaBot Queen in range, Prepare for Attack
			if(!target || Vector3.Distance(curVector, myTransform.position) <= approachDistance){
				myAudio.PlayOneShot(decompSound);
				myState = Decompress;
			}else{
				curVector = target.position;
			}
		}
		//Cocabot decompression startup time maintenance
		else if (myState == Decompress){
			if(myAnim.IsPlaying("Decompress")){
				return;
			}
			if(!target){
				myState = Idle;
				return;
			}
			if(Vector3.Distance(target.position, myTransform.position) <= attackDistance){
				myAudio.PlayOneShot(attackSound);
				myAnim.Play("Attack");
				myState = Attack;
			}else {
				myAudio.PlayOneShot(compSound);
				// Only the clip is set; it does not play here, and Suicide plays suicideSound
				// through PlayOneShot.
				myAudio.clip = suicideSound;
				myState = Compress;
			}
		}
		else if(myState == Attack){
			if(!target){
				myState = Idle;
				return;
			}
			if(Vector3.Distance (myTransform.position, target.position) > attackDistance){
				myAudio.PlayOneShot(compSound);
				myState = Compress;
				return;
			}
			//Target maintainence protocol for attack subroutine
			if(!attackPerformed)
				myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), rotationSpeed * Time.deltaTime);
			// Fires only after 14% of the Attack clip and once AttackDelay has passed since the
			// last shot.
			if(!attackPerformed && myAnim["Attack"].normalizedTime >= 0.14 && lastAttack + AttackDelay < Time.time){
				//Allow tracking if target is not a ground target
				if(!target||target.tag == "Player"){
					attackPerformed = true;
				}
				Vector3 spawnPos = myTransform.Find ("BulletSpawn").position;
				//Instantiation of Cocabot Bullet
				GameObject myBullet = Instantiate(bullet, spawnPos, myTransform.rotation) as GameObject;
				//Bullet statistics load
				AmmoData ad = myBullet.GetComponent<AmmoData>();
				AmmoData selfAD = gameObject.GetComponent<AmmoData>();
				ad.SetAmmoData(spawnPos, selfAD.maxRange, selfAD.bulletSpeed, selfAD.minDamage, selfAD.maxDamage, false);
				//Update attack delay
				lastAttack = Time.time;
			}else{
				//Latch prematurely terminates
				if(!attackPerformed&&!myAnim.IsPlaying("Attack")){
					if(AttackDelay + lastAttack < Time.time)
						myAnim.Play("Attack");
					return;
				}
				//Attack done, Latched, and fly towards target
				if(!myAnim.IsPlaying("Attack")&&attackPerformed){
					//Normalize wing adjustment times, Compensate for going faster
					myAnim["Forward"].speed = animSpeed * suicideMoveSpeed / moveSpeed;
					rotationSpeed = rotationSpeed * suicideMoveSpeed / moveSpeed;
					myAudio.PlayOneShot(compSound);
					myAnim.Play("Compress");
					myState = Suicide;
				}
			}
		}
		//Update Cocabot suicide state and maintainence.  Calculate tracking of last known target location
		else if (myState == Suicide){
			if(myAnim.IsPlaying("Compress")){
				return;
			}
			// Without a target the dive is cancelled and the drone goes back through Decompress,
			// at its chasing speeds.
			if(!target){
				myAnim["Forward"].speed = animSpeed;
				rotationSpeed = rotationSpeed * moveSpeed / suicideMoveSpeed;
				myAudio.PlayOneShot(decompSound);
				myAnim.Play("Decompress");
				myState = Decompress;
				return;
			}
			if(!suicideEngaged){
				myAudio.PlayOneShot(suicideSound);
				suicideEngaged = true;
			}
			if(!myAnim.IsPlaying("Forward")){
				myAnim.Play("Forward");
			}
			if(target){
				curVector = target.position;
			}
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(curVector - myTransform.position), rotationSpeed * Time.deltaTime);
			myTransform.position += myTransform.forward * suicideMoveSpeed * Time.deltaTime;
			//Detonate on command!
			if(Vector3.Distance(curVector, myTransform.position) <= explodeDistance){
				Destruct.Explode(myTransform.position, explosionRadius, minDamage, maxDamage, false);
				Health health = gameObject.GetComponent<Health>();
				health.Kill();
			}
		}
	}
	//If Cocabot kamikazied into a wall, detonate
	void OnCollisionEnter(Collision collision){
		// Collisions with other Mob objects do not set it off during a dive.
		if(myState == Suicide && collision.gameObject.tag != "Mob"){
			//Play warhead explosion
			Destruct.Explode(myTransform.position, explosionRadius, minDamage, maxDamage, false);
			Health health = gameObject.GetComponent<Health>();
			health.Kill();
		}
	}
	//Find suitable targets
	Transform GetTarget(){
		//Lost track of regular latching period?  Try again
		if(lastSearch + SearchDelay > Time.time){
			return null;
		}
		//Log latch period
		lastSearch = Time.time;
		//Attempt to track Turrets
		GameObject[] searchResult = GameObject.FindGameObjectsWithTag("Turret");
		//Track any Turrets for attack!
		foreach(GameObject result in searchResult){
			if(!Physics.Linecast(myTransform.position, result.transform.position, layerMask)){
				return result.transform;
			}
		}
		//Lock onto QueenBee or generator
		searchResult = new GameObject[2];
		searchResult[0] = GameObject.FindGameObjectWithTag("Player");
		searchResult[1] = GameObject.FindGameObjectWithTag("Generator");
		//Prevent targeting from occurring within protective shields
		if(searchResult[0]&&!Physics.Linecast(myTransform.position, searchResult[0].transform.position, layerMask)&&searchResult[0].layer == 8){
			return searchResult[0].transform;
		}
		//Acquired, latch onto target, destroy generator, QueenBee
		RaycastHit hit;
		if(searchResult[1]&&!Physics.Linecast(myTransform.position, searchResult[1].transform.position, out hit, layerMask)){
			return searchResult[1].transform;
		}
		return null;
	}
}
