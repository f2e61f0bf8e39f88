/*
 * Drives an enemy unit with a small state machine that Update runs every frame: the unit walks
 * toward a target, plays a timed attack once in range, and goes back to moving after each swing.
 * FindTarget chooses the target. It prefers the nearest surviving turret, then the player if the
 * player is in line of sight, and otherwise the generator. Update re-runs that search on a timer,
 * and StateMove and StateAttack re-run it when their target has been destroyed. Update ticks the
 * attack cooldown and the search cooldown down and clamps both at zero.
 */
using UnityEngine;
using System.Collections;

public class StandartAI : MonoBehaviour
{
    /// <summary>
    /// State codes held in curState. MoveToForcePos is entered only when a search ends with no
    /// target.
    /// </summary>
    private const byte Move = 0;
    private const byte Attack = 1;
    private const byte Die = 2;
    private const byte MoveToForcePos = 3;

    public float RotationSpeed;
    public float AttackRange;
    public float MoveSpeed;
    public float TargetHeigthCenter;
    public float AttackDelay;
    public int MinDamage;
    public int MaxDamage;
    public int balancingSpeed;
    
    public CharacterController controller;
    private Animation anim;

    /// <summary>
    /// Fallback destination, set in Start to the generator's position.
    /// </summary>
    private Vector3 ForcePos;

    private float attackDelay; // Задержка между атаками (если 0 - юнит может атаковать, иначе - нет)
    private float targetFindDelay; // Задержка между поиском новой цели (для оптимизации и разгрузки CPU) 
    private byte curState;
    /// <summary>
    /// Cleared once no turret remains, and nothing here sets it back to true.
    /// </summary>
    private bool turretsAlive;
    /// <summary>
    /// Per-swing flags: attackSuccess stops a second hit in the same swing, and both flags are
    /// cleared while the attack cooldown runs.
    /// </summary>
    private bool attackSuccess;
    private bool attackFinished;

    private Transform target;
    private Transform player;
    private Transform generator;
    private Transform[] turrets;
    private Transform myTransform;


    /// <summary>
    /// The target starts as the generator, and the search at the end of Start then picks the first
    /// target.
    /// </summary>
    void Start()
    {
        anim = gameObject.GetComponentInChildren<Animation>();
 
        balancingSpeed = 4;
        
        myTransform = transform;
        curState = Move;
        turretsAlive = true;
        attackSuccess = false;
        
        attackDelay = 0;

        GameObject playerGameObject = GameObject.FindGameObjectWithTag("Player");
        
        // The player may not exist yet; Update keeps calling StartSettings until one appears.
        if(playerGameObject)
        {
            player = playerGameObject.transform;
        }

        // An object tagged Generator must exist when Start runs.
        generator = GameObject.FindGameObjectWithTag("Generator").GetComponent<Transform>();
        ForcePos = generator.position;
        GameObject[] turretsGameObject = GameObject.FindGameObjectsWithTag("Turret");

        // The turret list is captured only once, and later searches just skip entries that have
        // been destroyed.
        if (turretsGameObject.Length > 0)
        {
            turrets = new Transform[turretsGameObject.Length];

            for (int i = 0; i < turretsGameObject.Length; i++)
            {
                turrets[i] = turretsGameObject[i].GetComponent<Transform>();
            }
        }
        else
        {
            turretsAlive = false;
        }
        target = generator;
        StartCoroutine(FindTarget());
    }

	/// <summary>
	/// Retries the player lookup and, on success, runs a target search straight away.
	/// </summary>
	void StartSettings()
	{
		GameObject playerGameObject = GameObject.FindGameObjectWithTag("Player");
        
        if(playerGameObject)
        {
            player = playerGameObject.transform;
            StartCoroutine(FindTarget());
        }
	}

    void Update()
    {
        #region Time (System)

        // Clamping to exactly zero is what lets the equality test below fire, because the
        // subtraction alone overshoots below zero.
        if (targetFindDelay > 0)
        {
            targetFindDelay -= Time.deltaTime;
        }

        if (targetFindDelay < 0)
        {
            targetFindDelay = 0;
        }

        // Searches for a new target every 2 seconds instead of every frame, 12 while the player is
        // hidden.
        if (targetFindDelay == 0)
        {
            StartCoroutine(FindTarget());
            // The delay is added to rather than assigned, so the extra 10 that FindTarget adds
            // when the player is hidden is kept.
            targetFindDelay += 2;
        }

        if (attackDelay > 0)
        {
            attackDelay -= Time.deltaTime;
        }

        if (attackDelay < 0)
        {
            attackDelay = 0;
        }
        #endregion
		if( player == null) StartSettings();
        switch(curState)
        {
            case Move:   StateMove();            break;
            case Attack: StateAttack();          break;
            case Die:    StateDie();             break;
            case MoveToForcePos: MoveToForcePosition();   break;
            default:                             break;
        }
    }

    private void StateMove()
    {
        // A target turret destroyed since the last search is replaced at once.
        if (target == null)
        {
            StartCoroutine(FindTarget());
        }
        // The range test uses full 3D distance, and the unit still takes this frame's step below.
        if(Vector3.Distance(myTransform.position, target.position) <= AttackRange)
        {
            curState = Attack;
        }
        else
        {
            anim.Play("Move");
        }
        
        // The unit turns toward the target's x and z at the fixed height TargetHeigthCenter, at a
        // rate of RotationSpeed per second.
        myTransform.rotation = Quaternion.Slerp (myTransform.rotation, Quaternion.LookRotation (new Vector3(target.position.x, TargetHeigthCenter, target.position.z) - myTransform.position), RotationSpeed * Time.deltaTime );
        
        Vector3 newPos = target.position - myTransform.position;
        
        // The direction is normalized, so the step is MoveSpeed per second whatever the distance.
        controller.Move(newPos.normalized * MoveSpeed * Time.deltaTime);
    }

    private void StateAttack()
    {
        if (target==null)
        {
            StartCoroutine(FindTarget());
        }
        // A new swing starts only after the cooldown has reached zero.
        if (attackDelay == 0)
        {
            if (!anim.IsPlaying("Attack2"))
                anim.Play("Attack2");

            // Damage can land only while the Attack2 clip is between 70% and 80% played.
            if (anim["Attack2"].normalizedTime > 0.7f && anim["Attack2"].normalizedTime < 0.8f && !attackFinished)
            {
                if (Vector3.Distance(myTransform.position, target.position) <= AttackRange && !attackSuccess)
                {
                    Health hp = target.GetComponent<Health>();

                    if (hp)
                    {
                        // The integer form of Random.Range excludes its maximum, so MinDamage 5
                        // and MaxDamage 10 deal 5 to 9.
                        hp.ApplyDamage(Random.Range(MinDamage, MaxDamage));
                        attackSuccess = true;
                    }
                }
                else if(Vector3.Distance(myTransform.position, target.position) > AttackRange+1 && anim["Attack2"].normalizedTime >= 0.9)
                {
                    curState = Move;
                }

                if(anim["Attack2"].normalizedTime > 0.9f)
                {
                    attackFinished = true;
                }
            }
            else if (anim["Attack2"].normalizedTime >= 0.9)
            {
                attackFinished = true;
                attackDelay = AttackDelay;
                curState = Move;
            }
        }
        else
        {
            // While cooling down the unit idles and clears the swing flags, so the next swing can
            // hit again.
            if (Vector3.Distance(myTransform.position, target.position) > AttackRange)
            {
                curState = Move;
            }

            anim.Play("Idle");
            attackSuccess = false;
            attackFinished = false;
        }
    }

    private void StateDie()
    {

    }

    /// <summary>
    /// Heads straight for ForcePos without turning or animating.
    /// </summary>
    private void MoveToForcePosition()
    {
        Vector3 newPos = ForcePos - myTransform.position;

        controller.Move(newPos.normalized * MoveSpeed * Time.deltaTime);
    }

    /// <summary>
    /// All the work runs before the only yield, so StartCoroutine completes the search before it
    /// returns to the caller.
    /// </summary>
    IEnumerator FindTarget()
    {
        #region If turrets are alive

        if (turretsAlive)
        {
            // Leaves target on the last turret that has not been destroyed, or null if every
            // turret is gone.
            target = null;

            for (int i = 0; i < turrets.Length; i++)
            {
                if (turrets[i] == null)
                    continue;

                target = turrets[i];
            }
        }

        // With no turret left, the generator becomes the target and the turret branches are never
        // used again.
        if (target == null)
        {
            target = generator;
            turretsAlive = false;
        }

        #endregion

        #region If turrets are not alive

        if (turretsAlive)
        {
            // Starts from the turret the loop above found alive; destroyed ones are skipped.
            Transform turretTmp = target;

            // Example: with turrets at 12, 5 and 9 m, the search starts from the 9 m turret (the
            // last one alive) and ends on the 5 m one.
            for (int i = 0; i < turrets.Length; i++)
            {
                if(turrets[i] != null && Vector3.Distance(myTransform.position, turrets[i].position) < Vector3.Distance(myTransform.position, turretTmp.position))
                {
                    turretTmp = turrets[i];
                }
            }

            target = turretTmp;
        }
        else
        {

            // The player is chosen only when no turret remains and the player is in line of sight.
            if (player != null && CanSeePlayer())
            {
                target = player;
            }
            else
            {
                target = generator;
                targetFindDelay += 10;
            }
        }
        
        if (target == null)
        {
            curState = MoveToForcePos;
        }

        #endregion
        yield return null;
    }

    /// <summary>
    /// Casts a line from the player to this unit, ignoring layers 8, 9 and 11, and returns true
    /// when nothing lies between them.
    /// </summary>
    private bool CanSeePlayer()
    {
        int layerMask = ~(1 << 11 | 1 << 9 | 1 << 8); // для исключения слоев (важно то что дочерние объекты имеют такой-же слой как и родительский )
            RaycastHit hit;
            return !Physics.Linecast(player.position, myTransform.position,out hit, layerMask);
    }
}
