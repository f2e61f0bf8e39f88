using System;
using UnityEngine;

/// <summary>
/// Moving projectile that explodes on impact or at max range. The explosion happens in OnDestroy,
/// gated by selfDestruct.
/// </summary>
public class Grenade40mm : MonoBehaviour 
{    
    // Explosive radius depends on radius bonus 
    // and bonus rangeUp parameter in BaseChar script
    public float ExplosiveRangeBonus;
    public int ExplosiveRadius;
    
    // private 
    private AmmoData ammo;
    private Transform myTransform;
    private Transform trace;
    private int bonusRangeUp;
    private bool selfDestruct;      // if cancel exploding
    
	void Start () 
	{
        myTransform = transform;
        trace = myTransform.Find("trace");
        
        ammo = gameObject.GetComponent<AmmoData>();
        
        // Needs a scene object named BaseChar with a BaseCharacter component.
        GameObject bgObject = GameObject.Find("BaseChar");
        BaseCharacter bgClass = bgObject.GetComponent<BaseCharacter>();
        bonusRangeUp = bgClass.GetPlayerStat("ExplosiveRange").BaseValue;
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (ammo == null)
        {
            ammo = gameObject.GetComponent<AmmoData>();
            return; // if we don't have data, wait until data will assign
        }
        
        Vector3 newPos = myTransform.forward * ammo.bulletSpeed * Time.deltaTime;
        
        // also check, if we will hit something
        // because forward component is small, we don't need to
        // calculate distance, cause it can collide only in front
        // bullet
        RaycastHit hit;
        // The ray covers only this frame's step, so fast shells cannot tunnel through thin
        // colliders.
        if(Physics.Raycast(myTransform.position, newPos, out hit, 
                Vector3.Distance(myTransform.position, (myTransform.position + newPos)))
            && hit.collider != null && !hit.collider.isTrigger)
        {
            // Routed through the trigger rules so mob and trigger filtering still apply; a hit they
            // pass over doesn't stop the shell.
            OnTriggerEnter(hit.collider);
            if (selfDestruct)
                return;
        }
        
        myTransform.position += newPos;
        
        // Reaching max range also explodes it, because selfDestruct is set.
        if (Vector3.Distance(myTransform.position, ammo.startPoint) >= ammo.maxRange )   
        {
            selfDestruct = true;
            Destroy(gameObject);
        }
	}
    
    void OnTriggerEnter(Collider other)
    {
        // is somehow we try to collide bullet with trigger ?
        if (other.isTrigger)
            return;
        
        // if it mob and bullet isn't a player's - stop
        if (other.transform.root.tag == "Mob" && !ammo.isPlayer)
            return;
        
        // if hit something other
        selfDestruct = true;
        Destroy(gameObject);
    }
    
    void Untrace()
    {
        if(trace)
        {
            ParticleEmitter pe = trace.GetComponent<ParticleEmitter>();
            pe.emit = false;
            
            // The trail is detached so its particles outlive the shell.
            trace.parent = null;
            trace.gameObject.AddComponent<SelfDestruct>();
        }
    }
    
    /// <summary>
    /// A destroy without selfDestruct, such as a scene unload, only removes the trail.
    /// </summary>
    void OnDestroy()
    {
        // if bullet must't destroy - don't do it
        if (selfDestruct)
            Destruct.Explode(gameObject.transform.position, ExplosiveRadius + (ExplosiveRangeBonus * bonusRangeUp), 
                         ammo.minDamage, ammo.maxDamage, ammo.isPlayer);
        
        Untrace();
    }
    
    // if bullet collides with mob-supporter - it shoots bullet to foe directly
    // use give more damage for 40mm grenade
    private void PointBlank(Collider other)
    {
        // The object name must parse as an integer damage value, or Convert throws.
        int dmg = Convert.ToInt32(gameObject.name);
        Destruct.Explode(gameObject.transform.position, ExplosiveRadius + (ExplosiveRangeBonus * bonusRangeUp), 
                         dmg, dmg, true);
        
        Destroy(gameObject);
    }
}
