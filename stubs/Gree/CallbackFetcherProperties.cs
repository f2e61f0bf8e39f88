// Stand-in for the OpenFeint/GREE social plugin: the "properties loaded" event and the
// GameObject that starts the plugin.
using UnityEngine;

namespace Gree.Unity
{
    public static class CallbackFetcherProperties
    {
        public delegate void PropertiesLoadedHandler(bool success);

        private static PropertiesLoadedHandler propertiesLoaded;
        private static GreePluginStarter plugin;

        // A subscriber starts the plugin when it is not running; OnPropertiesLoaded(true) fires
        // once, from the plugin's Start.
        public static event PropertiesLoadedHandler OnPropertiesLoaded
        {
            add
            {
                propertiesLoaded += value;
                if (!plugin)
                {
                    GameObject go = new GameObject("GreePlugin");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    plugin = go.AddComponent<GreePluginStarter>();
                }
            }
            remove
            {
                propertiesLoaded -= value;
            }
        }

        internal static void RaisePropertiesLoaded()
        {
            if (propertiesLoaded != null)
            {
                propertiesLoaded(true);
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
