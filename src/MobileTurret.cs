/*
 * An auto-firing turret. Start scales its ammo damage by the saved Level and plays the unfold
 * sound. Update waits for the unfold animation, rescans for the nearest visible mob every
 * ScanDelay seconds, turns toward a leading aim point and fires. When AmmoCount reaches zero, it
 * plays the animation backwards, then explodes through Destruct.MobImpact and destroys itself.
 */
using UnityEngine;

public class MobileTurret : MonoBehaviour
{
	public float AnimSpeed = 0.5f;
	public float RotationSpeed = 0.7f;
	public int Accuracy = 15;
    public float FireRate = 0.1f;
    public int Spread = 5;
    public GameObject Bullet;
    public GameObject Shell;
    public int AmmoCount = 0;
    public float ScanDelay = 0.5f;
    public int ExplosionRadius = 3;
    public int ExplosionDamage = 100;

    public Transform Pin;
    public Transform Axis;
    public Transform BulletSpawn;
    public Transform Eject;
    public AudioClip ShootSound;
    public AudioClip DecompSound;
    public AudioClip CompSound;

    private Animation myAnim;
    private Transform myTransform;
    private Transform target;
    private Quaternion absoluteRotation = Quaternion.identity;
    private Vector3 lastTargetPos = Vector3.zero;
    private float lastScan = 0.0f;
    private float lastShot = 0.0f;
    private AmmoData myAmmo;
    private bool destroying;
    private Collider myCollider;
    private AudioSource myAudio;

    void Start()
    {
        myCollider = collider;
        myAnim = animation;
        myAnim["Decompress"].speed = AnimSpeed;
        myTransform = transform;
        myAmmo = gameObject.GetComponent<AmmoData>();

        int curLevel = PlayerPrefs.GetInt("Level");
        // Damage becomes value * level / 0.6, floored; e.g. minDamage 10 at level 3 gives floor(90
        // / 1.8) = 50.
        myAmmo.minDamage = Mathf.FloorToInt((Mathf.Pow(curLevel, 2) * myAmmo.minDamage) / (curLevel * 0.6f));
        myAmmo.maxDamage = Mathf.FloorToInt((Mathf.Pow(curLevel, 2) * myAmmo.maxDamage) / (curLevel * 0.6f));

        myAudio = audio;
        if (DecompSound)
            myAudio.PlayOneShot(DecompSound);
    }

    void Update()
    {
        if (AmmoCount <= 0)
        {
            if(!destroying)
            {
                if(CompSound)
                    myAudio.PlayOneShot(CompSound);
                destroying = true;
                // A negative speed, starting from the clip's end, plays the unfold backwards; the
                // next branch waits for it to stop before exploding.
                myAnim["Decompress"].speed = -AnimSpeed;
                myAnim["Decompress"].time = myAnim["Decompress"].length;
                myAnim.Play("Decompress");
            }
            else if (!myAnim.IsPlaying("Decompress"))
            {
                Object.Instantiate(Resources.Load("Effects/Explosion"), myTransform.position, Quaternion.identity);
                Destruct.MobImpact(myTransform.position, ExplosionRadius, ExplosionDamage);
                Destroy(gameObject);
            }
            return;
        }

        if (myAnim.IsPlaying("Decompress")) return;

        
        if (!target)
        {
            // With no target, scanning runs at most once per ScanDelay, because GetTarget updates
            // lastScan.
            if (lastScan + ScanDelay < Time.time)
                target = GetTarget();
            return;
        }

        Vector3 targetVector = new Vector3(target.position.x, Pin.position.y, target.position.z);

        // Leads the target by ten times its movement since the last frame; e.g. a 0.2 step on x
        // aims 2 units ahead. Zero means no previous position, and GetTarget resets it for each
        // new target.
        if (lastTargetPos != Vector3.zero)
        {
            Vector3 move = targetVector - lastTargetPos;
            move *= 10f;
            targetVector = targetVector + move;
        }

        lastTargetPos = new Vector3(target.position.x, Pin.position.y, target.position.z);

        absoluteRotation = Quaternion.Slerp(absoluteRotation, Quaternion.LookRotation(targetVector - Pin.position), 
                                              RotationSpeed * Time.deltaTime);

        // Only the yaw of the smoothed rotation is applied; the pitch stays at 270.
        Pin.eulerAngles = new Vector3(270, absoluteRotation.eulerAngles.y, 0);

        float angle = Quaternion.Angle(absoluteRotation, Quaternion.LookRotation(targetVector - Pin.position));

        // Fires only when the smoothed aim is within Accuracy degrees of the led direction and
        // FireRate seconds have passed.
        if(angle <= Accuracy && Time.time - lastShot > FireRate && AmmoCount > 0)
        {
            if(ShootSound)
                myAudio.PlayOneShot(ShootSound);
            lastShot = Time.time;
            Axis.Rotate(0, 0, 60);
            GameObject tmp = Object.Instantiate(Bullet, BulletSpawn.position, absoluteRotation) as GameObject;
            // Uses integer division, so Spread 5 gives Random.Range(-2, 2), a yaw from -2 to 1
            // degrees.
            tmp.transform.Rotate(0, Random.Range(-Spread / 2, Spread / 2), 0);
            AmmoData tmpAmmo = tmp.GetComponent<AmmoData>();
            tmpAmmo.SetAmmoData(BulletSpawn.position, myAmmo.maxRange, myAmmo.bulletSpeed, myAmmo.minDamage, myAmmo.maxDamage, true);
            if (Shell)
            {
                tmp = Object.Instantiate(Shell, Eject.position, Eject.rotation) as GameObject;
                // Each shell gets a random sideways and upward push and is removed after 2
                // seconds.
                tmp.rigidbody.AddForce((tmp.transform.right * Random.Range(-30, 30)) + (tmp.transform.up * Random.Range(50, 100)));
                Destroy(tmp, 2);
            }
            AmmoCount--;
        }
    }

    private Transform GetTarget()
    {
        Transform tmp = null;
        float curLen = 2147483647;
        lastScan = Time.time;

        GameObject[] mobs = GameObject.FindGameObjectsWithTag("Mob");
        foreach (GameObject go in mobs)
        {
            RaycastHit hit;
            // A mob counts as visible if nothing lies between the two nearest bounding points or
            // the first hit is tagged Mob. The nearest visible mob within maxRange is kept, and
            // null is returned if none qualify.
            if (!Physics.Linecast(myCollider.ClosestPointOnBounds(go.transform.position), go.collider.ClosestPointOnBounds(myTransform.position), out hit) || hit.transform.tag == "Mob")
            {
                float goDist = Vector3.Distance(myTransform.position, go.transform.position);
                if (goDist < curLen && goDist <= myAmmo.maxRange)
                {
                    curLen = goDist;
                    tmp = go.transform;
                }
            }
        }

        lastTargetPos = Vector3.zero;
        return tmp;
    }
}
