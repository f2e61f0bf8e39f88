// Stand-in for the OpenFeint/GREE social plugin: the OpenFeint achievement calls.
// A plain in-memory achievement server for the run; no licence or key is ever checked or made.
using System.Collections;
using System.Collections.Generic;
using Gree.Unity;

public static class OpenFeint
{
    private static readonly HashSet<int> unlocked = new HashSet<int>();

    public static void Init(string name, string productKey, string productSecret, string appId, int flags)
    {
    }

    /// <summary>Marks a numeric id unlocked and answers true; an id that is not a number answers false.</summary>
    public static void UnlockAchievement(string id)
    {
        int number;
        bool numeric = int.TryParse(id, out number);
        if (numeric) unlocked.Add(number);
        CallbackFetcherOpenFeint.RaiseAchievementUnlocked(numeric);
    }

    public static void AchievementProperties(int id)
    {
        AchievementProperties(id.ToString());
    }

    /// <summary>Answers with the achievement's id and whether it is unlocked ("True" or "False").</summary>
    public static void AchievementProperties(string id)
    {
        int number;
        Hashtable properties = new Hashtable();
        properties["id"] = id;
        properties["is_unlocked"] = int.TryParse(id, out number) && unlocked.Contains(number) ? "True" : "False";
        CallbackFetcherOpenFeint.RaiseAchievementPropertiesFetched(properties);
    }
}
