/*
 * Splits a fired shotgun shell into pelletCount pellet objects and then removes the shell. When
 * hit at point blank, it instead deals all the pellets' damage at once. Start copies the shell's
 * AmmoData into each pellet, so range, speed, damage and owner carry over. PointBlank sets a flag
 * that makes a later Start skip spawning. It also records the pellets as shots fired and shots hit
 * when the level statistics object exists.
 */
using System;
using UnityEngine;

public class ShotgunBullet : MonoBehaviour 
{    
    public GameObject pellet;
    
    // Level Statistics
    private LevelStatistic lvlStatClass;   
    
    // number of pellets
    public int pelletCount;
    
    // instantiating position
    private Vector3 spawnPosition;
    private Quaternion spawnRotation;
    
    // reference to ammo data class
    private AmmoData ammo;
    
    // if we use pointblank
    private bool pointBlank;
    
	void Start () 
	{
        GameObject lvlStatObject = GameObject.Find("__LevelStatistic");
        if(lvlStatObject)
        {
            lvlStatClass = lvlStatObject.GetComponent<LevelStatistic>();   
        }
        
        ammo = gameObject.GetComponent<AmmoData>();
        
        spawnPosition = transform.position;
        spawnRotation = transform.rotation;
        
        // The flag is set only by PointBlank; if that runs before Start, no pellets come from a
        // shell already being destroyed.
        if(pointBlank)
            return;
        
        for(int i = 0; i < pelletCount; i++)
        {
            // Integer Random.Range excludes its upper bound, so each pellet is turned between -15
            // and 14 degrees about the world up axis.
            GameObject newPellet = Instantiate(pellet, spawnPosition, spawnRotation) as GameObject;
            
            // make pellets a little more uniformly distributed (15')
            newPellet.transform.RotateAround(newPellet.transform.position, Vector3.up, UnityEngine.Random.Range(-15, 15));
            
            newPellet.name = "Pellet";
            AmmoData tempData = newPellet.GetComponent<AmmoData>();
            
            if(tempData)
            {
                // Pellets reuse the shell's startPoint, so their maxRange is measured from where
                // the shell was fired, not from this spawn point.
                tempData.SetAmmoData(ammo.startPoint, ammo.maxRange, ammo.bulletSpeed, ammo.minDamage, ammo.maxDamage, ammo.isPlayer);
            }
        }
        
        Destroy(gameObject);
	}
    
    void PointBlank(Collider other)
    {
        pointBlank = true;
        
        if(!lvlStatClass)
        {
            GameObject lvlStatObject = GameObject.Find("__LevelStatistic");
            if(lvlStatObject)
            {
                lvlStatClass = lvlStatObject.GetComponent<LevelStatistic>();   
            }
        }
        
        Health otherHealth = other.GetComponent<Health>();
        if(otherHealth)
        {
            // The object's name must hold an integer damage per pellet; for example, name 12 with
            // 8 pellets applies 96.
            otherHealth.ApplyDamage(Convert.ToInt32(gameObject.name) * pelletCount, true);
            // lvlStatClass stays null if __LevelStatistic is missing; then nothing is counted.
            if(lvlStatClass)
            {
                lvlStatClass.GetLevelStat("ShotsPerformed").BaseValue += pelletCount;
                lvlStatClass.GetLevelStat("ShotsAccurate").BaseValue += pelletCount;
            }
        }
        
        Destroy(gameObject);
    }
}
