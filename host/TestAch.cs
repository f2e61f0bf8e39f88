// Scene testach: the achievements test screen.
using UnityEngine;

public static partial class Scenes
{
    static void TestAch()
    {
    }
}
