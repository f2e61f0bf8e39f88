// Scene testpath: the waypoint path test screen.
using UnityEngine;

public static partial class Scenes
{
    static void TestPath()
    {
    }
}
