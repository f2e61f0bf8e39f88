/// <summary>
/// Stat whose upgrades start at cost 1000 and grow 21% each.
/// </summary>
public class PlayerStat : BaseStat
{

    public PlayerStat()
    {
        CostLevelUp = 1000;
        StatCostModifier = 1.21f;
    }
}
