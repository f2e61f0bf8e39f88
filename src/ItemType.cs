/// <summary>
/// Names the kinds of item: healing, ammo, mission objective, tools and bonus.
/// </summary>
public enum ItemType
{
    HealingPack,
    AmmoPack,
    MissionObjective,
    TNT,
    Wrench,
    Bonus
}
