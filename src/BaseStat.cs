/*
 * Models one upgradable stat: a base value raised by level-ups, an extra value added on top of it,
 * and an upgrade cost that is multiplied on each level-up.
 */
using UnityEngine;

public class BaseStat
{
    //value of stat 
    private int _baseValue;   
    private int _extValue;
    private int _costStatUp;
    private float _statCostModifier;

    //constructor
    public BaseStat()
    {
        _baseValue = 0;
        _extValue = 0;
        _statCostModifier = 1.1f;
    }

    //Getters
    public int BaseValue
    {
        get
        {
            return _baseValue;           
        }
        set
        {
            _baseValue = value;
        }
    }

    public int ExtValue
    {
        get
        {
            return _extValue;
        }
        set
        {
            _extValue = value;
        }
    }


    public float StatCostModifier
    {
        get
        {
            return _statCostModifier;
        }
        set
        {
            _statCostModifier = value;
        }
    }

    public int CostLevelUp
    {
        get
        {
            return _costStatUp;
        }
        set
        {
            _costStatUp = value;
        }
    }

    /// <summary>
    /// Effective value: base plus extra, for example 3 + 2 = 5.
    /// </summary>
    public int AdjusterBaseValue
    {
        get
        {
            return _baseValue + _extValue;
        }
    }

    //calculate stat's cost for leveling up
    private int CalculateCostStatUp()
    {
        // Truncates toward zero. A cost of 1000 with modifier 1.21 gives 1210, and a cost of 0
        // stays 0.
        return (int)(_costStatUp * _statCostModifier);       
    }

    //Level up value stat and PriceStat
    public void StatLevelUp()
    {        
        // The cost is raised before the value, so each level-up makes the next one dearer.
        _costStatUp = CalculateCostStatUp();       
        _baseValue++;
    }
    
}
