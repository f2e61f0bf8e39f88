// Stand-in for the OpenFeint/GREE social plugin: the native utility calls (in-game notification).
using UnityEngine;

namespace Gree.Unity
{
    public static class UnityToNativeUtility
    {
        public static void NativeInGameNotification(string text)
        {
            Debug.Log("Notification: " + text);
        }
    }
}
