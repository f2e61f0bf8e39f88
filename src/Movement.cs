/*
 * Drives the player in each physics step. It refreshes the health text, aims by a ray toward the
 * mouse, a touch or an auto-aim direction from ControlsData, moves with collision pushes, smooths
 * the camera, and fires and reloads. Start caches the HUD elements, the tagged weapon, the stat
 * bonuses from the BaseChar object and the muzzle effects, and returns early when no weapon is
 * tagged. ControlsData is shared input state: FixedUpdate reads its flags and clears touched,
 * ShootOverrided and MoveVector once they are used. Shooting, reloading and magazine swaps all go
 * through the Weapon fields and update the ammo label and slot color.
 */
using UnityEngine;
using System;
using System.Collections;

public class Movement : MonoBehaviour
{    
    private const int Forward = 0;
    private const int Left = 1;
    private const int Right = 2;
    private const int Back = 3;

    float[] animWeight;

    public int moveSpeed = 1;	
    public GameObject weaponFlash;
    public GameObject weaponFire;    
    
    /// <summary>
    /// Scales both the camera height and its back offset in the follow step.
    /// </summary>
    public float _cameraZoom = 1.2f;
    public float camSmoothTime = 0.3f;
    /// <summary>
    /// Degrees added to the auto-aim cone for each accuracy stat point.
    /// </summary>
    public float accuracyPesUp = 5.0f;
    private Vector3 camVelocity = Vector3.zero;   
    
    GUIText AmmoText;
    GUITexture WeaponPic;
    GUIText HPBar;
    Health playerHealth;
    GameObject cam;
    Transform myTransform;
    Vector3 moveVector;

    private int _bonusSpeedUp;
    private int _bonusAccuracy;
    /// <summary>
    /// Weight of the speed stat in movement: speed = moveSpeed + bonus × SpeedBonus.
    /// </summary>
    public float SpeedBonus;    
   
    public Animation ReloadAnimation;
    public AnimationClip ReloadAnimationClip;
    float _lastAttack;
    float _reloadTimeout;
    int _reloadSpeedUp;
    float _reloadTimeBonus;
    float _minReloadTime;

    Transform weaponModel;
    Weapon weapon;
    Transform bulletSpawn;
    Transform shellSpawn;
    AudioSource weaponAudio;
    AnimationState myAnimState;
    PlayerAnimation playerAnim;
    Color defaultWeaponColor;
    GUITexture weaponSlot;    
    LevelStatistic lvlStatClass;

    #region Monobehaviour
    
    void Start()
    {
        //HOTFIX
        moveSpeed++;

        // Cache components
        Transform weaponSlotTr = GameObject.FindGameObjectWithTag("SwitchWeapon").transform;

        weaponSlot = weaponSlotTr.gameObject.GetComponent<GUITexture>();
        defaultWeaponColor = weaponSlot.color;
        // The slot takes the top-right quarter of the width with height width / 6.4, for example
        // 240x150 on a 960-wide screen.
        weaponSlot.pixelInset = new Rect(Screen.width - Screen.width / 4, Screen.height - (Screen.width / 6.4f), Screen.width / 4, Screen.width / 6.4f);

        WeaponPic = weaponSlotTr.Find("WeaponPic").gameObject.GetComponent<GUITexture>();
        WeaponPic.pixelInset = weaponSlot.pixelInset;
        
        AmmoText = weaponSlotTr.Find("AmmoText").gameObject.GetComponent<GUIText>();
        // The label offset is authored for a 163-pixel-wide picture and is scaled to the actual
        // width, for example 240 / 163 ≈ 1.47.
        float koeff = (WeaponPic.pixelInset.width/163);
        AmmoText.pixelOffset = new Vector2(AmmoText.pixelOffset.x * koeff + WeaponPic.pixelInset.x, Screen.height - (Screen.width / 6.4f) + AmmoText.pixelOffset.y * koeff);

        GUIText moneyText = GameObject.FindGameObjectWithTag("MoneyText").GetComponent<GUIText>();
        moneyText.pixelOffset = new Vector2(Screen.width/2, Screen.height-22);

        HPBar = GameObject.FindGameObjectWithTag("HPBar").GetComponent<GUIText>();

        playerHealth = gameObject.GetComponent<Health>();

        myTransform = transform;

        cam = GameObject.FindGameObjectWithTag("MainCamera");

        // Weapon case
        GameObject firstWeapon = GameObject.FindGameObjectWithTag("Weapon");
        // With no tagged weapon setup stops here, and weapon and playerAnim stay null; the
        // physics step then only moves and aims.
        if (firstWeapon == null)
        {
            return;
        }

        weapon = firstWeapon.GetComponent<Weapon>();

        weaponModel = firstWeapon.transform;

        bulletSpawn = weaponModel.Find("BulletSpawn");
        shellSpawn = weaponModel.Find("Eject");

        weaponAudio = firstWeapon.audio;

        // Cache weapon characteristics
        _reloadTimeBonus = weapon.ReloadTimeBonus;
        _minReloadTime = weapon.MinReloadTime;
        _lastAttack = 0.0f;
        _reloadTimeout = 0.0f;

        // Set weapon properties
        WeaponPic.texture = weapon.MenuPic;
        AmmoText.text = weapon.curCapacityCount + "/" + weapon.curAmmo;

        GameObject playerObject = GameObject.Find("BaseChar");
        BaseCharacter playerStat = playerObject.GetComponent<BaseCharacter>();

        // Bonuses are read once here, and names missing from the stat enum give a bonus of 0.
        _bonusSpeedUp = playerStat.GetPlayerStat("BonusSpeed").BaseValue;
        _reloadSpeedUp = playerStat.GetPlayerStat("ReloadSpeedBonus").BaseValue;
        _bonusAccuracy = playerStat.GetPlayerStat("ShootAccuracy").BaseValue;
   
        // all objects are not loud!
        int soundVolume = PlayerPrefs.GetInt("SoundVolume", 100);
        float sV = soundVolume / 100.0f;
        // Sets the global listener volume from the stored 0–100 setting, for example 60 gives 0.6.
        AudioListener.volume = sV;

        playerAnim = gameObject.GetComponentInChildren<PlayerAnimation>();

        // The prefab fields are replaced by their instances, which are parented under the muzzle
        // so they follow the weapon and SetWeapon can re-parent them. Both start inactive.
        weaponFire = Instantiate(weaponFire, bulletSpawn.position, Quaternion.identity) as GameObject;
        weaponFlash = Instantiate(weaponFlash, bulletSpawn.position, Quaternion.identity) as GameObject;
        weaponFire.transform.parent = bulletSpawn;
        weaponFlash.transform.parent = bulletSpawn;
        // Particle lifetime is set equal to the fire interval.
        weaponFire.particleEmitter.maxEnergy = weapon.RateOfFire;
        weaponFire.active = false;
        weaponFlash.active = false;
    }

    void FixedUpdate()
    {
        HPBar.text = playerHealth.CurrentHealth.ToString() + "\n_____\n\n" + playerHealth.maxHealth.ToString();
        // The bar color runs from red at 0 health to green at full health, so half health gives an
        // even mix.
        HPBar.material.color = Color.Lerp(Color.red, Color.green, (float)playerHealth.CurrentHealth / (float)playerHealth.maxHealth);
         

        // The default ray passes through the player's own screen point. It is replaced by the
        // touch or mouse ray below unless auto-aim fires this step.
        Ray ray = cam.camera.ScreenPointToRay(cam.camera.WorldToScreenPoint(myTransform.position));// Ray from camera
        // detect platform for touch-screen
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (ControlsData.touched)
            {
                ray = cam.camera.ScreenPointToRay(new Vector3(ControlsData.hit.position.x, ControlsData.hit.position.y, 0));
            }
            else if(ControlsData.ShootOverrided)
            {
                ShootIntercepted(ControlsData.ShootVector);
            }
        }
        else if (ControlsData.ShootOverrided)
        {
            ShootIntercepted(ControlsData.ShootVector);
        }
        else
        {
            ray = cam.camera.ScreenPointToRay(Input.mousePosition);
        }
        RaycastHit objectHit; // Object hit by raycast
        // Inverting the bits makes the raycast ignore layers 2, 8 and 10.
        int layerMask = 1 << 2 | 1 << 8 | 1 << 10;
        layerMask = ~layerMask;


        if (!Physics.Raycast(ray, out objectHit, Mathf.Infinity, layerMask))// will rotate if we arent overriding the touch or not touching 
        {
            // Nothing hit: the aim point is where the ray crosses the player's height.
            objectHit.point = ray.GetPoint((myTransform.position.y - ray.origin.y) / ray.direction.y);
        }
        if (!ControlsData.ShootOverrided)
        {
            // Turning is skipped within 1 unit horizontally, where the look direction would be
            // nearly zero. A Slerp factor of 1 turns instantly.
            if (Vector2.Distance(new Vector2(myTransform.position.x, myTransform.position.z), new Vector2(objectHit.point.x, objectHit.point.z)) > 1.0f)
            {
                myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(new Vector3(objectHit.point.x, myTransform.position.y, objectHit.point.z) - myTransform.position), 1.0f);
            }
        }


        if (ControlsData.MoveVector != Vector3.zero)
        {
            // Step length is (moveSpeed + bonus × SpeedBonus) × deltaTime, for example (2 + 3 ×
            // 0.5) × 0.02 = 0.07 units.
            moveVector = ControlsData.MoveVector.normalized * ((float)moveSpeed + (float)_bonusSpeedUp * SpeedBonus) * Time.deltaTime;           

            RaycastHit hit;
            // The probe reaches past the step by the step scaled by the collider's size, so
            // obstacles are found before contact.
            Vector3 v = moveVector * collider.bounds.size.magnitude;
            // A non-trigger rigidbody in the way is pushed and the player stays put. A trigger is
            // walked through, and any other hit blocks the move.
            if (Physics.Linecast(collider.bounds.center, collider.bounds.center + v + moveVector, out hit, -1))
            {
                if (hit.rigidbody && hit.collider.isTrigger == false)
                {
                    hit.rigidbody.AddForce(moveVector.normalized * 10 * rigidbody.mass);
                }

                else if (hit.collider.isTrigger)
                {
                    myTransform.position = myTransform.position + moveVector;
                }
            }
            else
            {
                myTransform.position = myTransform.position + moveVector;
            }

            // MoveVector is used up each step, so input must set it again for movement to
            // continue.
            ControlsData.MoveVector = Vector3.zero;
        }

        // Camera following player
        Vector3 target = new Vector3(myTransform.position.x, ((myTransform.position.y + 7.0f) * _cameraZoom), myTransform.position.z - 5.0f * _cameraZoom);
        cam.transform.position = Vector3.SmoothDamp(cam.transform.position, target, ref camVelocity, camSmoothTime);
                
        // Shoot            
        bool mouseDown = false;
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            mouseDown = ControlsData.touched;
        }
        else
        {
            // On desktop the left button fires only when auto-aim is not shooting this step and
            // ControlsData.mouseDown is false.
            mouseDown = Input.GetMouseButton(0) && !ControlsData.ShootOverrided && !ControlsData.mouseDown;
        }

        if (mouseDown)
        {
            Shot(objectHit.point);
        }

        // Reload
        if (ControlsData.Reload && weapon != null)
        {
            PreReloadWeapon(weapon);
            ControlsData.Reload = false;
        }

        // Counts the reload down each step and clamps it at 0, because the reload methods treat
        // exactly 0 as ready.
        if (weapon != null && weapon.CurReloadTime > 0f)
        {
            weapon.CurReloadTime -= Time.deltaTime;
        }

        if (weapon != null && weapon.CurReloadTime < 0f)
        {
            weapon.CurReloadTime = 0f;
        }

        // Loads a new magazine once the reload has finished and the current ammo is empty.
        if (weapon != null)
            switchCapacity(weapon);
        // Reset control touch
        ControlsData.touched = false;
        ControlsData.ShootOverrided = false;

        if (playerAnim != null)
            playerAnim.Proceed();
    }
    #endregion
    
    #region Functions

    // change the weapons
    public bool SetWeapon(GameObject newWeapon)
    {
        // A null object returns false and keeps the current weapon.
        if (newWeapon == null)
        {
            return false;
        }

        weaponModel = newWeapon.transform;
        weapon = (Weapon)newWeapon.GetComponent("Weapon");

        bulletSpawn = weaponModel.Find("BulletSpawn");
        // Moves the muzzle effects to the new weapon's spawn point.
        weaponFire.transform.parent = bulletSpawn;
        weaponFlash.transform.parent = bulletSpawn;
        shellSpawn = weaponModel.Find("Eject");

        weaponAudio = newWeapon.audio;

        WeaponPic.texture = weapon.MenuPic;

        // Clearing the last-shot time lets the new weapon fire at once.
        _lastAttack = 0.0f;

        // A weapon switched in mid-reload restarts its full reload time without the reload-speed
        // bonus, and its label keeps "Reloading" until the new magazine is in.
        if (weapon.CurReloadTime > 0)
        {
            weapon.CurReloadTime = weapon.ReloadSpeed;
            StartCoroutine(SwitchColors());
            switchCapacity(weapon);
            weaponAudio.PlayOneShot(weapon.reloadSound);
        }
        else
            AmmoText.text = weapon.CurCapacityCount + "/" + weapon.CurAmmo;

        return true;
    }
    
    //reloads weapon with eject
    void PreReloadWeapon(Weapon preRealoadWeapon)
    {
        // Ignored while a reload is running, when no spare magazines remain or the magazine is full.
        if (preRealoadWeapon.CurReloadTime == 0)
        {
            if (preRealoadWeapon.CurCapacityCount > 0 && preRealoadWeapon.CurAmmo < preRealoadWeapon.Capacity)
            {             
                // With ejectOnReload, shells for a full magazine all drop at reload instead of one
                // per shot in Shot.
                if (weapon.ejectOnReload)
                {                    
                    for (int q = 0; q < weapon.Capacity; q++)
                    {
                        GameObject bulletShell = Instantiate(weapon.shell, shellSpawn.position, shellSpawn.rotation) as GameObject;
                        // Each shell gets an instant velocity up, a random sideways part from −5
                        // to 4 and a forward part within ±0.9. Each shell is destroyed after 3
                        // seconds.
                        bulletShell.rigidbody.AddForce(myTransform.up
                        + myTransform.right * (float)UnityEngine.Random.Range(-5, 5)
                        + myTransform.forward * UnityEngine.Random.Range(-0.9f, 0.9f), ForceMode.VelocityChange);
                        Destroy(bulletShell, 3f);
                    }
                }
                weaponAudio.PlayOneShot(weapon.noAmmoSound);
                weaponAudio.PlayOneShot(preRealoadWeapon.reloadSound);
                ReloadWeapon(preRealoadWeapon);

            }
        }
    }
    
    //reload weapons
    public void ReloadWeapon(Weapon toReloadWeapon)
    {
        // Sets the reload time to ReloadSpeed reduced by the stat bonus, but not below
        // MinReloadTime. For example, 2 − 3 × 0.2 = 1.4 is used, while 2 − 10 × 0.2 = 0 becomes a
        // 0.5 minimum.
        if (toReloadWeapon.CurCapacityCount > 0 && toReloadWeapon.CurAmmo < toReloadWeapon.Capacity)
        {
            // Rounds left in the magazine are discarded, so it is refilled only when
            // switchCapacity takes a spare.
            toReloadWeapon.CurAmmo = 0;
            
            if (toReloadWeapon.CurReloadTime == 0)
            {
                if  ((toReloadWeapon.ReloadSpeed - _reloadSpeedUp * _reloadTimeBonus) > _minReloadTime)
                {
                    toReloadWeapon.CurReloadTime = toReloadWeapon.ReloadSpeed - _reloadSpeedUp * _reloadTimeBonus;
                }
                else {
                    toReloadWeapon.CurReloadTime = _minReloadTime;
                }

                StartCoroutine(SwitchColors());
            }

        }
    }

    //get ammo from a current capacity
    void switchCapacity(Weapon scWeapon)
    {
        // Acts only when no reload is running, the magazine is empty and a spare magazine remains.
        if ((scWeapon.CurReloadTime > 0) || (scWeapon.CurAmmo != 0) || (scWeapon.CurCapacityCount <= 0))
        {
            return;
        }        
       
            // Refills to capacity and spends one spare, so 3 spares with capacity 30 become 2
            // spares and 30 rounds.
            scWeapon.CurAmmo = scWeapon.Capacity;
            scWeapon.CurCapacityCount--;
        AmmoText.text = weapon.CurCapacityCount + "/" + weapon.CurAmmo;      
    }

    //autoaim
    void ShootIntercepted(Vector3 vector)
    {
        // The 2D input direction maps x to world x and y to world z.
        Quaternion rotation = Quaternion.LookRotation(new Vector3(vector.x, 0, vector.y));
        Vector3 vec = Vector3.zero;
        GameObject[] mobs = GameObject.FindGameObjectsWithTag("Mob"); // Find all mobs
        foreach (GameObject m in mobs)
        {
            // A mob counts only when the line to it hits nothing outside layers 8 and 9.
            if (!Physics.Linecast(myTransform.position, m.transform.position, ~(1 << 8 | 1 << 9))) // Is linecast not obstructed
            {
                // The cone half-angle is AutoAimAccuracy plus accuracy points × accuracyPesUp, for
                // example 10 + 2 × 5 = 20 degrees.
                if (Quaternion.Angle(rotation, Quaternion.LookRotation(m.transform.position - myTransform.position)) <= ControlsData.AutoAimAccuracy + _bonusAccuracy * accuracyPesUp)
                //If angle <= player shoot angle
                {
                    // Keeps the nearest mob that qualifies; Vector3.zero stands for none found.
                    if (vec == Vector3.zero || Vector3.Distance(myTransform.position, vec) > Vector3.Distance(myTransform.position, m.transform.position))
                    {
                        vec = m.transform.position;                        
                    }
                }
            }
        }
        // With no mob in the cone, the shot aims 10 units along the input direction.
        if (vec == Vector3.zero)
            vec = myTransform.position + new Vector3(vector.x, 0, vector.y) * 10;
        myTransform.rotation = Quaternion.LookRotation(vec - myTransform.position);
        Shot(vec);
    }
    
    
    // Shoot
    void Shot(Vector3 target)
    {        
        if ((weapon == null) || (weaponModel == null))
        {
            return;
        }
        // Fires on the first shot, or once RateOfFire seconds have passed since the last shot.
        if ((_lastAttack == 0.0f) || (Time.time - _lastAttack >= weapon.RateOfFire))
        {
            if (_reloadTimeout == 0.0f)
            {                
                if (weapon.curAmmo > 0)
                {
                    // A target nearer the player than the muzzle cancels the shot without updating
                    // the timer.
                    if (Vector3.Distance(myTransform.position, bulletSpawn.position) > Vector3.Distance(myTransform.position, target))
                    {
                        return;
                    }

                    Quaternion bulletRotation;
                    if (!weapon.IsAccurate)

                    {
                        // Inaccurate weapons fire level at muzzle height; accurate ones aim at the
                        // point's full 3D position.
                        bulletRotation = Quaternion.LookRotation(new Vector3(target.x, bulletSpawn.position.y, target.z) - bulletSpawn.position); // make target spot on level  of the spot
                    }
                    else
                    {
                        bulletRotation = Quaternion.LookRotation(target - bulletSpawn.position);
                    }
                    GameObject launchedBullet = Instantiate(weapon.bullet, bulletSpawn.position, bulletRotation) as GameObject;// create bullet                   
                    // Close-target weapons store MaxDamage in the bullet's name and send
                    // PointBlank instead of setting AmmoData.
                    if (weapon.CloseTarget)//shotgun exception
                    {
                        launchedBullet.name = weapon.MaxDamage.ToString();                        
                        launchedBullet.SendMessage("PointBlank",weapon.CloseTarget); // destroy it in flight - its very close shotgun point blanck
                    }
                    else
                    {
                        AmmoData currentAmmo = launchedBullet.GetComponent<AmmoData>();
                        currentAmmo.SetAmmoData(bulletSpawn.position, weapon.MaxRange, weapon.BulletSpeed,weapon.MinDamage,weapon.MaxDamage, true);
                        
                    }

                    weaponAudio.Play();  // play sounds & effects
                    weaponFire.active = true;
                    weaponFlash.active = true;
                    // Muzzle effects stay on for 0.1 s per shot.
                    StartCoroutine(DisableWeaponEffects(0.1f));

                    if (weapon.ejectOnReload == false)
                    {
                        GameObject bulletShell = Instantiate(weapon.shell, shellSpawn.position, shellSpawn.rotation) as GameObject;
                        bulletShell.rigidbody.AddForce(myTransform.right * (float)UnityEngine.Random.Range(2, 5) 
                        + myTransform.forward * UnityEngine.Random.Range(-0.9f, 0.9f), ForceMode.VelocityChange);
                        Destroy(bulletShell, 3f);
                    }
                    weapon.curAmmo--; // chamber other bullet
                    AmmoText.text = weapon.CurCapacityCount + "/" + weapon.CurAmmo; // update text                           
                }
                // An empty magazine tries to start a reload right away.
                if (weapon.curAmmo == 0)
                {
                    PreReloadWeapon(weapon);
                }
                if ((weapon.curAmmo == 0) && (weapon.CurCapacityCount == 0))
                {
                    weaponAudio.PlayOneShot(weapon.noAmmoSound);
                }
                // The timer updates even when the magazine was already empty, so dry clicks also
                // follow the fire rate.
                _lastAttack = Time.time;
            }
        }

        


    }

    IEnumerator DisableWeaponEffects(float time)
    {
        yield return new WaitForSeconds(time);

        weaponFire.active = false;
        weaponFlash.active = false;
    }

    // switch gun Color System While Reloasing
    IEnumerator SwitchColors()
    {
        // Blinks the slot red and back every 0.3 s until the reload time reaches 0. The ammo text
        // stays "Reloading" until switchCapacity rewrites it.
        AmmoText.text = "Reloading";

        while (weapon.CurReloadTime > 0)
        {
            weaponSlot.color = new Color(1f, 0f, 0, 0.5f);
            yield return new WaitForSeconds(0.3f);

            weaponSlot.color = defaultWeaponColor;
            yield return new WaitForSeconds(0.3f);
        }

        yield return null;
    }

    #endregion
}
