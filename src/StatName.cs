/// <summary>
/// Names the character stats that bonuses can change, such as speed and health.
/// </summary>
public enum StatName
{
    BonusSpeed,
    MaxHealth,
    ExplosiveRange,
    ReloadSpeedBonus,
    ShootAccuracy 
}
