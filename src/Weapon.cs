/*
 * An Item that holds a weapon's settings: capacity and ammo counts, fire rate, bullet speed,
 * damage range, range, reload timing, damage type and sounds. Most properties simply wrap public
 * fields, while CurCapacityCount caps its value at maxCapacityCount. Trigger events record the
 * last non-trigger collider that entered as CloseTarget and clear it when any non-trigger collider
 * exits.
 */
using UnityEngine;

public class Weapon : Item
{
    public Texture2D MenuPic;
    public bool IsAccurate;
    public GameObject bullet;
    public GameObject shell;
    public int capacity;
    public int curAmmo;
    public bool ejectOnReload;
    public float rateOfFire;
    public float bulletSpeed;
    public int _minDamage;
    public int _maxDamage;
    public float _maxRange;
    public int maxCapacityCount;
    public int curCapacityCount;
    public float reloadSpeed;
    public float reloadTimeBonus;
    public float minReloadTime;
    private float curReloadTime;
    public DamageType _dmgType;
    public AudioClip fireSound;
    public AudioClip reloadSound;
    public AudioClip noAmmoSound;
    public int capacityMultipler = 1;
    public Collider CloseTarget;

    /// <summary>
    /// The defaults give a capacity and ammo of one, a unit fire rate and bullet speed, and zero
    /// damage and range.
    /// </summary>
    public Weapon()
    {
        capacity = 1;
        curAmmo = 1;
        rateOfFire = 1;
        bulletSpeed = 1;
        _minDamage = 0;
        _maxDamage = 0;
        _maxRange = 0;
        _dmgType = DamageType.Normal;
    }

    public Weapon(int cap, float rOF, float speed, int minDmg, int maxDmg, float maxRange, DamageType dmgType)
    {
        capacity = cap;
        // A weapon built this way starts full, with curAmmo equal to capacity.
        curAmmo = cap;
        rateOfFire = rOF;
        bulletSpeed = speed;
        _minDamage = minDmg;
        _maxDamage = maxDmg;
        _maxRange = maxRange;
        _dmgType = dmgType;
    }

    public float RateOfFire
    {
        get { return rateOfFire; }
        set { rateOfFire = value; }
    }

    public float BulletSpeed
    {
        get { return bulletSpeed; }
        set { bulletSpeed = value; }
    }

    public int MinDamage
    {
        get { return _minDamage; }
        set { _minDamage = value; }
    }

    public int MaxDamage
    {
        get { return _maxDamage; }
        set { _maxDamage = value; }
    }

    public float MaxRange
    {
        get { return _maxRange; }
        set { _maxRange = value; }
    }

    public DamageType TypeOfDamage
    {
        get { return _dmgType; }
        set { _dmgType = value; }
    }

    public int MaxCapacityCount
    {
        get { return maxCapacityCount; }
        set { maxCapacityCount = value; }
    }

    public int CurCapacityCount
    {
        get { return curCapacityCount; }
        set 
        { 
            curCapacityCount = value; 
            // Only the upper bound is enforced; e.g. with maxCapacityCount 60, setting 75 stores
            // 60, while negative values are stored as given.
            if(curCapacityCount > maxCapacityCount)
                curCapacityCount = maxCapacityCount;
        }
    }

    public int Capacity
    {
        get { return capacity; }
        set { capacity = value; }
    }

    public int CurAmmo
    {
        get { return curAmmo; }
        set { curAmmo = value; }
    }

    public float ReloadSpeed
    {
        get { return reloadSpeed; }
        set { reloadSpeed = value; }
    }

    public float CurReloadTime
    {
        get { return curReloadTime; }
        set { curReloadTime = value; }
    }

    public float ReloadTimeBonus
    {
        get { return reloadTimeBonus; }
        set { reloadTimeBonus = value; }
    }

    public float MinReloadTime
    {
        get { return minReloadTime; }
        set { minReloadTime = value; }
    }

    void OnTriggerEnter(Collider other)
    {
        // Trigger colliders are ignored, so only solid colliders become CloseTarget.
        if (other.isTrigger)
        {
            return;
        }

        CloseTarget = other;
    }

    void OnTriggerExit(Collider other)
    {
        if (other.isTrigger)
        {
            return;
        }

        // Any solid collider leaving clears CloseTarget, even one that was not stored; e.g. with
        // two bodies inside, one leaving clears it while the other remains.
        CloseTarget = null;
    }
}
