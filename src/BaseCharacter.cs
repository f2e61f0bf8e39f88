/*
 * Holds a player character's money, two weapon slot names, level progress and one PlayerStat per
 * value of the StatName enum. Awake sets the starting values and fills the stat array, so stat
 * lookups only work after Awake has run. Callers read stats by index or by enum name, and change
 * the balance through the money methods.
 */
using UnityEngine;

public class BaseCharacter : MonoBehaviour
{
    private int _freeMoney;
    public string _weaponSlot1;
    public string _weaponSlot2;
    
    private PlayerStat[] _stats;    
    
    private int _level;
    private int _pointsToLevel;
    private float _levelModifier;

    public int FreeMoney
    {
        get
        {
            return _freeMoney;
        }
        set
        {
            _freeMoney = value;
        }
    }

    public string WeaponSlot1
    {
        get
        {
            return _weaponSlot1;
        }
        set
        {
            _weaponSlot1 = value;
        }
    }

    public string WeaponSlot2
    {
        get
        {
            return _weaponSlot2;
        }
        set
        {
            _weaponSlot2 = value;
        }
    }
    
    public int Level
    {
        get
        {
            return _level;
        }
        set
        {
            _level = value;
        }
    }

    public int PointsToLevel
    {
        get
        {
            return _pointsToLevel;
        }
        set
        {
            _pointsToLevel = value;
        }
    }
   
    public float LevelModifier
    {
        get
        {
            return _levelModifier;
        }
        set
        {
            _levelModifier = value;
        }
    }
    
    public void Awake()
    {  
        _freeMoney = 750;
        _level = 1;
        _pointsToLevel = 3;        
        _levelModifier = 1.5f;

        // The array length follows the enum's value count, so index i matches the i-th StatName
        // value, and adding an enum member adds a stat.
        _stats = new PlayerStat[System.Enum.GetValues(typeof(StatName)).Length];

        SetupPlayerStats();
    }

    private void SetupPlayerStats()
    {        
        for (int i = 0; i < _stats.Length; i++)
        {
            _stats[i] = new PlayerStat();           
        }
    }

    public PlayerStat GetPlayerStat(int index)
    {
        return _stats[index];
    }

    /// <summary>
    /// Compares Name with each enum value's text in index order. An unknown name yields a fresh,
    /// unstored PlayerStat with base value 0, so changes made to it are lost.
    /// </summary>
    public PlayerStat GetPlayerStat(string Name)
    {
        for (int i = 0; i < _stats.Length; i++)
        {
            if (((StatName)i).ToString() == Name)
                return _stats[i];
        }
        return new PlayerStat();
    }

    public void AddMoney( int money)
    {
        _freeMoney += money;
    }

    /// <summary>
    /// There is no floor check, so the balance can go negative unless callers check IsEnoughtMoney
    /// first.
    /// </summary>
    public void RemoveMoney(int money)
    {
        _freeMoney -= money;
    }

    public bool IsEnoughtMoney(int money)
    {
        return _freeMoney >= money;
    }
    
    /// <summary>
    /// Raises the level by one when the sum of all base values is a multiple of 6. For example,
    /// sums of 6 or 12 raise it, and a sum of 7 leaves it unchanged.
    /// </summary>
    public void LevelUpdate()
    {
        int summ = 0;

        for (int j = 0; j < _stats.Length; j++)
        {
            summ += GetPlayerStat(j).BaseValue;
        }

        if (summ % 6 == 0)
        {
            _level += 1;
        }
    }
}
