using System;
using System.Collections;
using Gree.Unity;
using UnityEngine;

public static class Achievements
{
    /// <summary>
    /// Fixes the size of Unlocked. Names and Id must have one entry per index.
    /// </summary>
    public const byte AcNumber = 10;  // number of achievements
    public const byte Recruit = 0, Warrior = 1, Veteran = 2, 
        SharpShooter = 3, Invulnerable = 4, ToughGuy = 5, 
        Exterminator = 6, Firewall = 7, TurretMan = 8, 
        OneManArmy = 9;
    
    /// <summary>
    /// Indexes match the constants above and line up with Names and Id.
    /// </summary>
    public static bool[] Unlocked = new bool[AcNumber];
    public static float StepTime = 0.01f;
    public static int stepDelay = 1;
    public static int curCount = 0;
    
    public static string[] Names = new string[] {"RECRUIT", "WARRIOR", "VETERAN", 
        "SHARPSHOOTER", "INVULNERABLE", "TOUGH GUY", "EXTERMINATOR", "FIREWALL", 
        "TURRET DEFENDER", "ONE MAN ARMY"};
    
    /// <summary>
    /// Service achievement ids in the same order as the index constants.
    /// </summary>
    private static int[] Id = new int[] {1688232, 1688242, 1688252, 
        1688262, 1688272, 1688282, 1688292, 1688302,
        1688312, 1688322};
    
    /// Function initialize OpenFeint API
    public static void Init()
    {
        OpenFeint.Init("Last Defender", "YOUR_PRODUCT_KEY", "YOUR_PRODUCT_SECRET", "YOUR_APP_ID", 0);
        // Subscribe before requesting properties, so no reply arrives without a handler; once only,
        // though Init runs on each start menu visit.
        CallbackFetcherOpenFeint.OnAchievementPropertiesFetched -= AchievementPropsFetched;
        CallbackFetcherOpenFeint.OnAchievementPropertiesFetched += AchievementPropsFetched;
        foreach (int i in Id)
        {
            OpenFeint.AchievementProperties(i);
        }
    }
    
    /// Function use to unlock achievement
    /// byte index - number of unlocking achievement
    public static void Unlock(byte index)
    {
        // An index of AcNumber or more throws here before curCount is changed.
        Unlocked[index] = true;    
        OpenFeint.UnlockAchievement(Id[index].ToString());
        // Incremented before the badge reads it, so the badge gets a slot index of curCount-1.
        // AchAnim.OnDestroy decrements it.
        curCount++;
        
        // Needs the prefab Effects/AchAnim with an AchAnim component.
        GameObject anim = UnityEngine.Object.Instantiate(Resources.Load("Effects/AchAnim")) as GameObject;
        
        AchAnim anCtrl = anim.GetComponent<AchAnim>();
        anCtrl.SetVals(index, Names[index]);
    }
    
	/// Helper-function to parse Achievements from OpenFeint Server
    private static void AchievementPropsFetched(Hashtable properties)
    {
        // Both values are read by key: Hashtable enumeration order is not guaranteed.
        object state = properties["is_unlocked"];
        object id = properties["id"];
        for (byte i = 0; i < Id.Length; i++)
        {
            if (id != null && Id[i].ToString() == id.ToString())
            {
                // Null or anything but "True" counts as locked.
                Unlocked[i] = state != null && state.ToString() == "True";
            }
        }
    }
}
