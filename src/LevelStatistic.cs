/*
 * Keeps two arrays of integer counters indexed by the LevelStatName and GlobalStatName enums.
 * Global counters are loaded from PlayerPrefs in Awake and written back only by SaveGlobalStats.
 * Lookups compare a name against the enum value names, and an unknown name gets a fresh detached
 * counter, so increments to it are lost. LevelStats clamps its value at zero and above.
 */
using System;
using UnityEngine;

public class LevelStatistic : MonoBehaviour
{
    private LevelStats[] _levelStats;
    private LevelStats[] _globalStats;

    void Awake()
    {
        _levelStats = new LevelStats[Enum.GetValues(typeof(LevelStatName)).Length];

        for (int i = 0; i < _levelStats.Length; i++)
        {
            _levelStats[i] = new LevelStats();
        }

        _globalStats = new LevelStats[Enum.GetValues(typeof(GlobalStatName)).Length];

        for (int i = 0; i < _globalStats.Length; i++)
        {
            _globalStats[i] = new LevelStats();
            _globalStats[i].BaseValue = PlayerPrefs.GetInt(((GlobalStatName)i).ToString(), 0);
        }
    }

    public LevelStats GetLevelStat(string name)
    {
        for (int i = 0; i < _levelStats.Length; i++)
        {
            if (((LevelStatName)i).ToString() == name)
                return _levelStats[i];
        }

        return new LevelStats();
    }

    public LevelStats GetGlobalStat(string name)
    {
        for (int i = 0; i < _globalStats.Length; i++)
        {
            if (((GlobalStatName)i).ToString() == name)
                return _globalStats[i];
        }

        return new LevelStats();
    }

    public void SaveGlobalStats()
    {
        for (int i = 0; i < _globalStats.Length; i++)
        {
            PlayerPrefs.SetInt((((GlobalStatName)i).ToString()), _globalStats[i].BaseValue);
        }
    }

    public void ResetLevelStats()
    {
        // Only level counters are zeroed; global counters keep their values.
        for (byte i = 0; i < _levelStats.Length; i++)
        {
            _levelStats[i].BaseValue = 0;
        }
    }
}

public class LevelStats
{
    private int _baseValue;

    public int BaseValue
    {
        get { return _baseValue; }
        // Negative values are stored as 0; e.g. setting -3 stores 0.
        set { _baseValue = Mathf.Clamp(value, 0, int.MaxValue); }
    }

    public LevelStats()
    {
        BaseValue = 0;
    }
}
