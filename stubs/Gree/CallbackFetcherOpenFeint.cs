// Stand-in for the OpenFeint/GREE social plugin: the events that carry OpenFeint replies.
using System.Collections;

namespace Gree.Unity
{
    public static class CallbackFetcherOpenFeint
    {
        public delegate void DeferredAchievementPropertiesLoaded(Hashtable properties);

        public delegate void DeferredResultEventHandler(bool result);

        public static event DeferredAchievementPropertiesLoaded OnAchievementPropertiesFetched;

        public static event DeferredResultEventHandler OnAchievementUnlocked;

        internal static void RaiseAchievementPropertiesFetched(Hashtable properties)
        {
            if (OnAchievementPropertiesFetched != null) OnAchievementPropertiesFetched(properties);
        }

        internal static void RaiseAchievementUnlocked(bool result)
        {
            if (OnAchievementUnlocked != null) OnAchievementUnlocked(result);
        }
    }
}
