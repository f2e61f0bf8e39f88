/// <summary>
/// Names the statistics kept for one level, such as money, kills, shots and waves.
/// </summary>
public enum LevelStatName
{
    EarnedMoney,
    KilledEnemy,
    ShotsPerformed,
    ShotsAccurate,
    LastDamage,
    LastGenDamage,
    CurrentWave,
    TurretsDead,
    BeginTime
}
