/// <summary>
/// Names the damage categories: melee, normal, piercing, explosive and fire.
/// </summary>
public enum DamageType
{
    Meelee,
    Normal,
    Piercing,
	Explosive,
	Fire
}
