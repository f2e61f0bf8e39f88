// Stand-in for the OpenFeint/GREE social plugin: the "properties loaded" event and the
// GameObject that starts the plugin.
using UnityEngine;

namespace Gree.Unity
{
    public static class CallbackFetcherProperties
    {
        public delegate void PropertiesLoadedHandler(bool success);

        private static PropertiesLoadedHandler propertiesLoaded;
        private static bool pluginCreated;
        private static bool propertiesFired;

        // The first subscriber starts the plugin; OnPropertiesLoaded(true) fires once, from
        // GreePluginStarter.Start. Later subscribers are only added.
        public static event PropertiesLoadedHandler OnPropertiesLoaded
        {
            add
            {
                propertiesLoaded += value;
                if (!pluginCreated)
                {
                    pluginCreated = true;
                    GameObject go = new GameObject("GreePlugin");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    go.AddComponent<GreePluginStarter>();
                }
            }
            remove
            {
                propertiesLoaded -= value;
            }
        }

        internal static void RaisePropertiesLoaded()
        {
            if (propertiesFired)
            {
                return;
            }
            propertiesFired = true;
            PropertiesLoadedHandler handler = propertiesLoaded;
            if (handler != null)
            {
                handler(true);
            }
        }
    }

    public class GreePluginStarter : MonoBehaviour
    {
        void Start()
        {
            CallbackFetcherProperties.RaisePropertiesLoaded();
        }
    }
}
