using System.Linq;
using UnityEngine;

/// <summary>
/// Enemy brain driven by two states, Move and Attack. Target, curHealth and curColliders are always
/// set together, so any path that assigns target must also refresh the other two or hits land on
/// the previous target.
/// </summary>
public class MobAi : MonoBehaviour
{
    public enum TargetList { Turrets, Player, Generator, Any}
    
    /// Variables
    
    /// Damages
    public int MinDamage = 10;
    public int MaxDamage = 15;
    
    /// Generator damage
    public int MinGenDamage = 10;
    public int MaxGenDamage = 15;
    
    /// Primary target to attack
    public TargetList PrimaryTarget;
    
    /// Moving speed
    public float MoveSpeed = 5.0f;
    
    /// Speed of turning to the target
    public float RotationSpeed = 5.0f;
    
    /// Base altitude of mob
    public float BaseAltitude = 16.0f;
    
    /// Max distance to attack target
    public float AttackDistance = 1.0f;
	
	/// Distance to stop attack
	public float CancelAttackDistance = 1.5f;
    
    /// Attack animation speed
    public float AttackAnimSpeed = 1.0f;
    
    /// Movement animation speed
    public float MoveAnimSpeed = 1.0f;
    
    /// Idle animation speed
    public float IdleAnimSpeed = 1.0f;
    
    /// Attack delay
    public float AttackDelay = 3.0f;
    
    /// Array of attack frame positions
    public float[] AttackTime;
    
    /// Time after which searching of new target begins
    public float SearchingDelay = 1.0f;
	
	/// Attack sound
	public AudioClip attackSound;
	
	/// Probability of attack sound
	public int soundProbability = 50;
    
    /// Private variables, that doesn't available in inspector
    private int layerMask = ~(1 << 8); // 8 - Critters LAYER !!

    /// <summary>
    /// State values stored in myState; the field starts at zero, so every mob begins in Move.
    /// </summary>
    private const byte Move = 0;
    private const byte Attack = 1;
    /// <summary>
    /// Matches the bit cleared in layerMask. The player counts as lit, and so attackable, only
    /// while its own layer equals this value.
    /// </summary>
    private const int CrittersLayer = 8;
    
	/// Time of last attack
	private float lastAttack;
	
	/// Were array elements were in frame or not
	private bool[] attackPerformed;
    
    /// Current targets
    private Transform target;
    private Transform player;
    private Transform generator;
    
    /// Mob components and state
    private CharacterController controller;
    private Animation myAnim;
    private GameObject[] turrets;
    private int myState;
    private Transform myTransform;
    
    /// Health and colliders of current target
    private Health curHealth;
    private Collider[] curColliders;
    
    /// Time of last searching of new target
    private float lastScan;
    
    /// Audio component
    private AudioSource myAudio;
    
    /// Time of last status check
    private float lastTargetCheck;
    
	void Start() 
	{
        // Cached once; PlayOneShot later assumes the mob carries an AudioSource.
        myAudio = audio;
        
        // creating of array of sound attack flags
		attackPerformed = new bool[AttackTime.Length];                
        
        // setting of animation speed ratios
        myAnim = gameObject.GetComponentInChildren<Animation>();
        // The child Animation must contain clips named Move, Attack and Idle; a missing one makes
        // Start fail here.
        myAnim["Move"].speed = MoveAnimSpeed;
        myAnim["Attack"].speed = AttackAnimSpeed;
        myAnim["Idle"].speed = IdleAnimSpeed;
        
        // retrieval of targets
        player = GameObject.FindGameObjectWithTag("Player").transform;
        // The generator is optional. Without it, Update only idles and GetClosestTarget skips it.
        GameObject objectGenerator = GameObject.FindGameObjectWithTag("Generator");        
        if(objectGenerator)
            generator = objectGenerator.transform;
                    
        // retrieval of turrets
        turrets = GameObject.FindGameObjectsWithTag("Turret");
        
        // retrieval of mob parameters, and raising to base altitude
        myTransform = transform;
        // Mobs are snapped to BaseAltitude on spawn. This must stay above the 15 kill height in
        // Update, or every mob dies on its first frame.
        myTransform.position = new Vector3(myTransform.position.x,
                                           BaseAltitude, 
                                           myTransform.position.z);
        controller = myTransform.GetComponent<CharacterController>();
	}
	
	void Update () 
	{
        // if mob falls down - kill it
        if (myTransform.position.y < 15.0f)
        {
            // Runs every frame while below 15, so Kill may be called more than once before the
            // object is gone.
            myTransform.GetComponent<Health>().Kill();
        }
		
        // if generator doesn't exists, mob plays 'Idle' animation
        if (!generator)
        {
            // No generator means the level is lost or absent, and mobs stop all targeting.
            if(!myAnim.IsPlaying("Idle"))
                myAnim.Play("Idle");
            // Returning here leaves target, state and timers untouched, so no attack logic runs.
            return;
        }
        
        // if mob hasn't target or targer is a player, but mob passed LightStance
        if (!target || 
            (target == player && player.gameObject.layer != CrittersLayer))
        {
            // Find new target once per 'n' secs
            if(lastScan + SearchingDelay  < Time.time)  
                target = GetTarget();

            // Mob plays 'Idle' animation at this time
            if (!myAnim.IsPlaying("Idle"))
                myAnim.CrossFade("Idle");
        }
        // If mob has a target - check for obstacles 
        // between mob and target once per 'n' secs
        else if (target && lastTargetCheck + SearchingDelay < Time.time)
        {
            // Reuses SearchingDelay, so the line-of-sight check and the rescan share one interval.
            // With the default 1 s, a blocked target is dropped up to a second late.
            lastTargetCheck = Time.time;
                       
            // if between them there is an obstacles - mob needs to find 
            // new target
            if (Physics.Linecast(myTransform.position, target.position, layerMask))
                target = GetTarget();            
        }
        // If target is a player, but mob needs to search for turret, 
        // and time of searching has come - find new target
        else if (PrimaryTarget == TargetList.Player &&
                 player.gameObject.layer == CrittersLayer && 
                 target != player &&
                 lastScan + SearchingDelay < Time.time)
        {
            // A mob whose primary target is the player keeps rescanning while the player is lit,
            // so it can switch from a turret to the player.
            target = GetTarget();
        }
        // Else - mob has a valid target                
        else
        {
            /// Mob begins to turn to target, but rotates onlu in ground plane
            Vector3 relativePos = new Vector3(target.position.x - myTransform.position.x, 
                                              0.0f, 
                                              target.position.z - myTransform.position.z);
            
            // Slerp by deltaTime*RotationSpeed gives an eased turn. With RotationSpeed 5 at 60 fps
            // it covers about 8% of the remaining angle each frame.
            myTransform.rotation = Quaternion.Slerp(myTransform.rotation,
                                                    Quaternion.LookRotation(relativePos),
                                                    Time.deltaTime * RotationSpeed);
                                  
                                
            // curColliders is assumed non-null here; it is only filled together with a non-null
            // target.
            switch(myState)
            {
                // Mob moves to target
                case Move:
                    // if distance to target is very short - mob begins attack
                    foreach(Collider col in curColliders)
                        if(Vector3.Distance(controller.ClosestPointOnBounds(new Vector3(target.position.x, 
                                                                                    myTransform.position.y,
                                                                                    target.position.z)), 
                                            col.ClosestPointOnBounds(myTransform.position))
                           <= AttackDistance)
                        {
                            // The break only leaves the foreach. Movement below still runs this
                            // frame, and the state switch takes effect on the next frame.
                            myState = Attack;
                            break;
                        }

                    // mob continues moving
                    if(!myAnim.IsPlaying("Move"))
                        myAnim.CrossFade("Move");
                    
                    /// Normalization of move vector
                    relativePos.Normalize();
                    
                    /// This vector is used to directing mob on the ground                     
                    relativePos -= Vector3.up * 10.0f;
                    
                    /// Direct mob to target
                    controller.Move(relativePos * MoveSpeed * Time.deltaTime);
                    // The vertical -10 component acts as constant gravity, keeping the
                    // CharacterController pressed to the ground while it moves.
                    break;
                // Mob have a target and can hit it
                case Attack:
                    /// is performing of attack at this time ?
                    if (!myAnim.IsPlaying("Attack"))
                    {
                        // check for distance to target, and begin of attack animation
                        // if mob need to move closer to target - back to Move state                        
                        float tempDist = CancelAttackDistance + 1f;
                        
                        // tempDist starts above CancelAttackDistance, so a target with no
                        // colliders reads as out of reach and sends the mob back to Move.
                        foreach(Collider col in curColliders)
						{
                            // Calculate minimal distance to target
							float dist = Vector3.Distance(controller.ClosestPointOnBounds(new Vector3(target.position.x, 
																							    myTransform.position.y,
																							    target.position.z)), 
															col.ClosestPointOnBounds(myTransform.position));
							// Keeps the smallest gap over all target colliders, so the nearest
							// part of a multi-collider target counts.
							if(dist < tempDist)
								tempDist = dist;
						}

                        // If target in 'cancel attack' range - cancel attack 
						// and give back to 'Move' state
                        if(tempDist > CancelAttackDistance)
                        {
                            // The gap between AttackDistance (1) and CancelAttackDistance (1.5) is
                            // a hysteresis band that stops the mob flipping states at the edge.
                            myState = Move;
                            break;
                        }
						
                        /// begin attack
						if (lastAttack + AttackDelay < Time.time && !myAnim.IsPlaying("Attack"))
						{   
							// The clip length is added, so AttackDelay counts from the end of the
							// swing. With a 1 s clip and a 3 s delay, swings start about 4 s
							// apart.
							lastAttack = Time.time + myAnim["Attack"].length;	
							myAnim.CrossFade("Attack");
							
                            // set all sound flags to 'false'
							attackPerformed = new bool[AttackTime.Length];
						}                        
                    }
                    else
                    {
                        // for each attack phase 
                        for (byte i = 0; i < AttackTime.Length; i++)
                        {
                            // distance to target mustn't be longer, then 
                            // attack-cancel ontil last hitting frame ended
                            float tempDist = CancelAttackDistance + 1f;
                        
                            // The distance is rechecked for each hit frame, so a target that steps
                            // out mid-swing takes no damage from the remaining frames.
                            foreach(Collider col in curColliders)
                            {
                                float dist = Vector3.Distance(controller.ClosestPointOnBounds(new Vector3(target.position.x, 
                                                                                            myTransform.position.y,
                                                                                            target.position.z)), 
                                            col.ClosestPointOnBounds(myTransform.position));
                                if(dist < tempDist)
                                    tempDist = dist;
                            }
                            
                            // target is out of reach - no hit
                            if(tempDist > CancelAttackDistance)
                                continue;
                            
                            // if attack sound hasn't played in this hitting phase
                            // - play attack sound
                            if(myAnim["Attack"].normalizedTime >= AttackTime[i] 
                               && !attackPerformed[i])
                            {
								// Random.Range(int,int) excludes the upper bound, so this rolls
								// 1..99. A probability of 100 always plays, and 50 plays about 50
								// times in 99.
								if (Random.Range(1,100) <= soundProbability && !myAudio.isPlaying)
									myAudio.PlayOneShot(attackSound);                                
                                
                                // hit the target - turret or generator
                                if (target.tag == "Generator")
                                    curHealth.ApplyDamage(Random.Range(MinGenDamage, MaxGenDamage));
                                else
                                    curHealth.ApplyDamage(Random.Range(MinDamage, MaxDamage));
                                
                                // and set that phase was done
                                attackPerformed[i] = true;
                            }                        
                        }
                    }
                    break;
            }
        }
	}
    
    /// Searching for new target
    private Transform GetTarget()
    {
        // Set time of last searching
        lastScan = Time.time;
        
        // find close target to attack it
        if (PrimaryTarget == TargetList.Any)
            return GetClosestTarget(false);
        
        // find close turrets
        if (PrimaryTarget == TargetList.Turrets)
            return GetClosestTarget(true);
            
        // check player
        if (PrimaryTarget == TargetList.Player)
        {
            /// if player is lighted and availabe for view
            /// find him, else return finding of other targets
            if(player.gameObject.layer == CrittersLayer && 
                !Physics.Linecast(myTransform.position, player.position, layerMask))
            {
                // Returning the player also binds its Health and colliders, keeping the target
                // invariant.
                curHealth = player.GetComponent<Health>();
                curColliders = player.GetComponentsInChildren<Collider>();
                return player;
            }
            else
                return GetClosestTarget(false);
        }
        
        // else - check generator
        if (generator && PrimaryTarget == TargetList.Generator && 
            !Physics.Linecast(myTransform.position, generator.position, layerMask))
        {
            // The generator is chosen only when the line to it is clear; otherwise the search
            // falls through to the nearest target.
            curHealth = generator.GetComponent<Health>();
            curColliders = generator.GetComponentsInChildren<Collider>();
            return generator;
        }

        // Fallback for Generator mode when the generator is missing or blocked.
        return GetClosestTarget(false);
    }
    
    /// Seach for closesr target
    private Transform GetClosestTarget(bool turretsOnly)
    {
        // Zero means nothing found yet. This relies on no candidate ever being at exactly distance
        // 0.
        float dist = 0f;            // distance to target
        float tempDist = 0f;        // temporary distance variable
        Transform closestObject = null;
        
        /// Searching for turret, when mob haas stance to attack turret
        foreach(GameObject turret in turrets)
        {
            // Destroyed turrets stay in the array captured in Start and compare as null through
            // Unity's overloaded operator.
            if (!turret)
                continue;
            
            // Turrets placed after Start are never in this array.
            tempDist = Vector3.Distance(myTransform.position, turret.transform.position);
            
            if(!Physics.Linecast(myTransform.position, turret.transform.position, layerMask))
            {
                // dist stays zero until the first visible turret, so the first one seen always
                // wins the initial comparison.
                if (dist == 0f || tempDist < dist)
                {
                    dist = tempDist;
                    closestObject = turret.transform;
                }
            }
        }
        
        // In turret-only mode a visible turret returns at once. With none visible it falls through
        // and may pick the player or the generator.
        if (closestObject && turretsOnly)
        {
            curHealth = closestObject.GetComponent<Health>();
            curColliders = closestObject.GetComponentsInChildren<Collider>();
            return closestObject;
        }
        
        /// If mob has stance to attack player, it must direct it, 
        /// when turret is far enought
        tempDist = Vector3.Distance(myTransform.position, player.position);
        if(PrimaryTarget == TargetList.Player)
        {
            // The player's distance is divided by 3 for player-primary mobs. A player 30 away then
            // competes as 10, beating a turret 12 away.
            tempDist /= 3;
        }
        
        // Is player near to mob and is the one way exists between them?
        // check existing of obstacles
        if(player.gameObject.layer == CrittersLayer && 
            !Physics.Linecast(myTransform.position, player.position, layerMask))
        {
            // A player-primary mob reaches this only when dist is zero or larger, so the scaled
            // distance decides the choice.
            if (dist == 0f || tempDist < dist)
            {
                dist = tempDist;
                closestObject = player;
            }
        }       
        
        /// check generator
        if (generator)
            tempDist = Vector3.Distance(myTransform.position, generator.position);
        
        // The generator wins whenever it is visible and closer than the current best, using its
        // raw distance. dist is not updated because this is the last candidate.
        if (generator && !Physics.Linecast(myTransform.position, generator.position, layerMask))
        {    
            if (dist == 0f || tempDist < dist)
            {
                // we don't calculate coef for generator, because
                // player need to defend generator and place turrets around it
                closestObject = generator;                
            }
        }
        
        // Only bind Health and colliders when something was found; a null result leaves the
        // previous values in place.
        if (closestObject)
        {
            curHealth = closestObject.GetComponent<Health>();
            curColliders = closestObject.GetComponentsInChildren<Collider>();
        }
        
        // May return null. Update then keeps idling and rescans after SearchingDelay.
        return closestObject;
    }
    
    /// If acssidentally hit player - attack him, because
    //  collision is possible only for primary target
    void OnControllerColliderHit(ControllerColliderHit other)
    {
        // hit the player
        if (other.transform.root == player)
        {
            // A collision permanently switches this mob's primary target to the player. GetTarget
            // still needs the player lit and visible, or it picks another target.
            PrimaryTarget = TargetList.Player;
            target = GetTarget();
        }
        // hit the turret
        else if(other.transform.root.tag == "Turret")
        {
            // Touching a turret retargets it directly, with no line-of-sight check.
            target = other.transform.root;
            curColliders = target.GetComponentsInChildren<Collider>();
            curHealth = target.GetComponent<Health>();
        }
        // hit the generator
        else if(other.transform.root == generator)
        {
            // The generator is compared by root transform, so hits on any child collider count.
            target = generator;
            curColliders = generator.GetComponentsInChildren<Collider>();
            curHealth = generator.GetComponent<Health>();
        }
    }
    
    /// Attack player, if he activated his light in LightStance
    public void AttackPlayer()
    {
        // Only a lit player is taken. Calls while the player is on another layer have no effect.
        if (player.gameObject.layer == CrittersLayer && target != player)
        {
            target = player;   
            curColliders = player.GetComponentsInChildren<Collider>();
            curHealth = player.GetComponent<Health>();
        }
    }
}
