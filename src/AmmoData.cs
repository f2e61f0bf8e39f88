using UnityEngine;

public class AmmoData : MonoBehaviour 
{
	// стартовая точка выстрела - с этой же точки запускаем луч, на проверку пуль
	public Vector3 startPoint;
	
	// максимально возможная дальность выстрела
	public float maxRange;
    
    // and speed of bullet
    public float bulletSpeed;
	
	// для расчета урона
	public int minDamage;
	public int maxDamage;	
	
	// флаг - были ли введены данные об обстрела
	public bool DataAccepted;
    
    public bool isPlayer;
	
	/// <summary>
	/// Short form: range is fixed at 10000 and DataAccepted is set. Speed and isPlayer are left
	/// unchanged.
	/// </summary>
	public void SetAmmoData(Vector3 start, int minDmg, int maxDmg)
	{
		minDamage = minDmg;
		maxDamage = maxDmg;
		maxRange = 10000f;
		startPoint = start;
		DataAccepted = true;
	}
    
    /// <summary>
    /// Full form: it also sets the object active again, but leaves DataAccepted unchanged.
    /// </summary>
    public void SetAmmoData(Vector3 start, float range, float speed, int minDmg, int maxDmg, bool player)
    {
        startPoint = start;
        maxRange = range;
        bulletSpeed = speed;
        minDamage = minDmg;
        maxDamage = maxDmg;
        isPlayer = player;
        
        gameObject.active = true;
        return;
    }
}
