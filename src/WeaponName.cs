/// <summary>
/// Names the weapons that can be chosen, from the MP5 to the M2.
/// </summary>
public enum WeaponName 
{
    MP5,
    HRifle,
    UMP, 
    Obrez,
    M4A1,
    HS,
    AUG,
    Pompa, 
    AK47,

    G3,

    AutoShotgun,
    VSS,
    RPK,
    M79,
    SVD,
    SPAS12,
    M249,
    GLauncher,
    M60,
    M2
}
