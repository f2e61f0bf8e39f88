using System.Collections;
using UnityEngine;

public class Turret : MonoBehaviour 
{
    /// Radius to attack target
    public float AttackRadius = 10f;
    
    /// Rotation speed
    public float RotationSpeed = 2f;
    
    /// Distance between lines to target
    public int Accuracy = 15;
    
    /// Attack and searching delays
    public float AttackDelay = 0.5f;
    public float SearchDelay = 0.5f;
    
    public GameObject bullet;    
    public AudioClip FireSound;
    
    // private vars
    private Transform[] BulletSpawn = new Transform[2];
    private bool[] Shot = new bool[2]; 
    
    private float lastSearch;   // time of last searching
    private Transform myTransform;
    private Transform target;
    private Animation myAnim;
    private float lastAttack;   // time of last attack
    private AudioSource myAudio;
    private Health health;
    
	void Start () 
    {
        health = gameObject.GetComponent<Health>();
        
        // The gun child named Turret_Gun is both the rotated part and the aim origin; it must
        // exist.
        myTransform = transform.Find("Turret_Gun");
        myAnim = animation;
        
        // There are two gun ports in turret
        BulletSpawn[0] = myTransform.Find("BulletSpawn");
        // Two muzzles fire alternately within one Fire animation.
        BulletSpawn[1] = myTransform.Find("BulletSpawn2");
        
        myAudio = audio;
	}
	
	void Update () 
    {
        // Check, that turret it's shooting, and create bullet
        if(myAnim.isPlaying)
        {
            // The first shot fires at 8% of the clip and the second at 48%. The Shot flags stop
            // repeats across frames.
            if(!Shot[0] && myAnim["Fire"].normalizedTime >= 0.08f)
                StartCoroutine(Shoot(0));
            else if(!Shot[1] && myAnim["Fire"].normalizedTime >= 0.48f)
            {
                StartCoroutine(Shoot(1));
                // The delay counts from the second muzzle's shot.
                lastAttack = Time.time;
            }
        }
        
        // If there no target, or it's far - get new target
        if(!target || Vector3.Distance(myTransform.position, target.position) > AttackRadius)
        {
            // Started every frame with no target. SearchDelay does not throttle this, because the
            // coroutine's first yield only delays its scan by one frame.
            StartCoroutine(GetTarget());
        }
        // if we have target - attack it
        else
        {
            // make turret rotate on the ground horizont
            Vector3 relativePos = new Vector3(target.position.x, 
                                              myTransform.position.y, 
                                              target.position.z);
            
            // relativePos keeps the gun's own height, so the turret turns only around the vertical
            // axis.
            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, 
                                                   Quaternion.LookRotation(relativePos - myTransform.position), 
                                                   RotationSpeed * Time.deltaTime);
            
            // if turret enough ready to attack - give it a fire command
            float angle = Quaternion.Angle(myTransform.rotation, 
                                        Quaternion.LookRotation(relativePos - myTransform.position));
            // The turret fires only within Accuracy degrees of the target and after the delay,
            // without interrupting a clip in progress.
            if(angle <= Accuracy && 
                lastAttack + AttackDelay < Time.time && !myAnim.isPlaying)
            {
                // A fresh array re-arms both muzzles for the new clip.
                Shot = new bool[2];             // cleaning Shot array   
                myAnim.Play();
            }
            
            return;
        }
	}
    
    /// Target searching coroutine
    private IEnumerator GetTarget()
    {
        // An early call still scans after one frame; the yield only postpones it.
        if(lastSearch + SearchDelay > Time.time)
            yield return null;               // too early for calc
        
        // set time of last attack
        lastAttack = Time.time;  
        
        // search in enemy list for close foe
        GameObject[] list = GameObject.FindGameObjectsWithTag("Mob");
        
        foreach(GameObject temp in list)
        {            
            if(!temp)
                continue;
            
            // Takes the first mob in range with a clear line, not the nearest.
            if(Vector3.Distance(myTransform.position, temp.transform.position) <= AttackRadius)
            {
                // is foe in open for turret view ?
                if(!Physics.Linecast(myTransform.position, temp.transform.position, ~((1 << 8) | (1 << 9))))
                {
                    target = temp.transform;
                    break;
                }
            }
        }
        
        yield return null;
    }
    
    /// Create a bullet
    /// 
    /// index - current gun port
    private IEnumerator Shoot(int index)
    {   
        myAudio.PlayOneShot(FireSound);
        
        // The flag is set right after the sound and before Instantiate, so the same muzzle does
        // not fire again on a later frame of this clip.
        Shot[index] = true;    // set Fire flag to true
                           
        GameObject newBullet = Instantiate(bullet, 
                                                   BulletSpawn[index].position, 
                                                   myTransform.rotation) as GameObject;
        // Both the bullet prefab and this turret need an AmmoData. The turret's own values feed
        // every bullet.
        AmmoData data = newBullet.GetComponent<AmmoData>();
        AmmoData myData = gameObject.GetComponent<AmmoData>();
        
        data.SetAmmoData(BulletSpawn[index].position,   //startPoint
                             myData.maxRange,                // maxRange
                             myData.bulletSpeed,        // bulletSpeed
                             myData.minDamage,              // min Dmg
                             myData.maxDamage,              // max Dmg
                             false);                        // isPlayer
                                
        yield return null;
    }
    
    void OnDestroy()
    {
        // Only a kill explodes the turret. Scene unloads and other destroys skip it.
        if (!health.killed)
            return;
        
        AmmoData data = gameObject.GetComponent<AmmoData>();
        Destruct.Explode(myTransform.position, 2f, data.minDamage, data.maxDamage, false);
    }
}
