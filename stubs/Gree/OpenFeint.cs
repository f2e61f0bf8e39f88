// Stand-in for the OpenFeint/GREE social plugin: the OpenFeint achievement calls.
// A plain in-memory achievement server for the run; no licence or key is ever checked or made.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using Gree.Unity;

public static class OpenFeint
{
    private static readonly HashSet<int> unlocked = new HashSet<int>();

    internal static string GameName { get; private set; }

    public static void Init(string name, string productKey, string productSecret, string appId, int flags)
    {
        GameName = name;
    }

    public static void UnlockAchievement(string id)
    {
        int number;
        if (TryParseId(id, out number))
        {
            unlocked.Add(number);
            CallbackFetcherOpenFeint.RaiseAchievementUnlocked(true);
        }
        else
        {
            CallbackFetcherOpenFeint.RaiseAchievementUnlocked(false);
        }
    }

    public static void AchievementProperties(int id)
    {
        AchievementProperties(id.ToString(CultureInfo.InvariantCulture));
    }

    public static void AchievementProperties(string id)
    {
        if (id == null)
        {
            id = string.Empty;
        }
        int number;
        bool isUnlocked = TryParseId(id, out number) && unlocked.Contains(number);

        // Achievements.AchievementPropsFetched needs "is_unlocked" before "id" when it
        // enumerates, so the table hands its entries back in the order they were added.
        Hashtable properties = new PropertiesTable();
        properties.Add("is_unlocked", isUnlocked ? "True" : "False");
        properties.Add("title", "Achievement " + id);
        properties.Add("id", id);
        CallbackFetcherOpenFeint.RaiseAchievementPropertiesFetched(properties);
    }

    private static bool TryParseId(string id, out int number)
    {
        return int.TryParse(id, NumberStyles.Integer, CultureInfo.InvariantCulture, out number);
    }

    private class PropertiesTable : Hashtable
    {
        private readonly ArrayList order = new ArrayList();

        public override void Add(object key, object value)
        {
            base.Add(key, value);
            order.Add(key);
        }

        public override object this[object key]
        {
            get
            {
                return base[key];
            }
            set
            {
                if (!ContainsKey(key))
                {
                    order.Add(key);
                }
                base[key] = value;
            }
        }

        public override void Remove(object key)
        {
            base.Remove(key);
            order.Remove(key);
        }

        public override void Clear()
        {
            base.Clear();
            order.Clear();
        }

        public override IDictionaryEnumerator GetEnumerator()
        {
            ListDictionary entries = new ListDictionary();
            foreach (object key in order)
            {
                entries.Add(key, base[key]);
            }
            return entries.GetEnumerator();
        }
    }
}
