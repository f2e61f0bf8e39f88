/*
 * Builds the player's two weapons and switches between them. Start reads the slot names from the
 * BaseCharacter on the object named BaseChar. It loads the matching prefabs from Resources/Weapon,
 * places both under WeaponPos and deactivates the second one. FixedUpdate polls the shared switch
 * flag and swaps the active weapon. ResetWeapon refills both weapons and refreshes the ammo text.
 */
using UnityEngine;

public class TestWeapon : MonoBehaviour {
	public GameObject player;
	public  GameObject WeaponPos;
	//base character
	public BaseCharacter _globalBaseCharacter;
	
	private Movement playerMovement; 
	
	//Weapon slot 1
	public GameObject PrefabWeapon1;
	//Weapon slot 2
	public GameObject PrefabWeapon2;
	public GameObject weapon1;
	public GameObject weapon2;
	
	// Use this for initialization
	void Start () {
		// The player is always this object, whatever the Inspector set.
		player = gameObject;
		
		GameObject globalWeapon = GameObject.Find("BaseChar");
		
		_globalBaseCharacter = globalWeapon.GetComponent<BaseCharacter>();
		
		this.playerMovement = player.GetComponent<Movement>();
		
		// Instantiate these prefabs in the hierarchy at runtime:
		PrefabWeapon1 = Resources.Load("Weapon/"+_globalBaseCharacter.WeaponSlot1) as GameObject;
		// Each slot holds a prefab name under Resources/Weapon.
		PrefabWeapon2 = Resources.Load("Weapon/"+_globalBaseCharacter.WeaponSlot2) as GameObject;
              
        // Both weapons spawn at WeaponPos and are parented to it, so they follow it from then on.
        weapon1 = Instantiate(PrefabWeapon1, WeaponPos.transform.position, WeaponPos.transform.rotation) as GameObject; 
		weapon1.transform.parent = WeaponPos.transform;
		
		weapon2 = Instantiate(PrefabWeapon2, WeaponPos.transform.position, WeaponPos.transform.rotation) as GameObject;
  		weapon2.transform.parent = WeaponPos.transform; 
  		// Only the first weapon starts active, and SwitchWeapon relies on that when it checks
  		// weapon1.active.
  		weapon2.SetActiveRecursively(false);
		
		// Movement is enabled only after both weapons exist.
		Movement playerMovement = player.GetComponent<Movement>();
		playerMovement.enabled = true;
          
    }
    void FixedUpdate()
	{
		if(ControlsData.SwitchWeapon)
		{
			SwitchWeapon();
			// The flag is cleared after it is handled, so one request switches weapons once.
			ControlsData.SwitchWeapon = false;
		}
	}
	
	void SwitchWeapon()
	{
		
		// Exactly one weapon is active, and Movement is told which one after each swap.
		if(weapon1.active){
			weapon1.SetActiveRecursively(false);
			weapon2.SetActiveRecursively(true);
			playerMovement.SetWeapon(weapon2);
			
		}
		else{
			weapon1.SetActiveRecursively(true);
			playerMovement.SetWeapon(weapon1);
			weapon2.SetActiveRecursively(false);
		}
			
	}
	
	public void ResetWeapon()
	{
		// get weapons info
		Weapon currentWeaponSlot = weapon1.GetComponent<Weapon>();
			// Refills the magazine to Capacity and restores the reserve count from the prefab's
			// value.
			currentWeaponSlot.CurAmmo = currentWeaponSlot.Capacity;
			//get current Capacity count of weapon
			GameObject tmp = Resources.Load("Weapon/"+_globalBaseCharacter.WeaponSlot1) as GameObject;
			currentWeaponSlot.CurCapacityCount = tmp.GetComponent<Weapon>().CurCapacityCount;
		currentWeaponSlot = weapon2.GetComponent<Weapon>();
			currentWeaponSlot.CurAmmo = currentWeaponSlot.Capacity;
			//get current Capacity count of weapon
			tmp = Resources.Load("Weapon/"+_globalBaseCharacter.WeaponSlot2) as GameObject;
			currentWeaponSlot.CurCapacityCount = tmp.GetComponent<Weapon>().CurCapacityCount;
			
		//get New weapon Values
		Weapon currentWeapon = GameObject.FindGameObjectWithTag("Weapon").GetComponent<Weapon>();
		Transform guiInfo = GameObject.FindGameObjectWithTag("SwitchWeapon").transform;
			// Shows reserve and magazine for the object tagged Weapon, for example 3 and 30 give
			// "3/30".
			guiInfo.Find("AmmoText").GetComponent<GUIText>().text = currentWeapon.CurCapacityCount.ToString()+"/"+currentWeapon.CurAmmo.ToString();
	}
}
