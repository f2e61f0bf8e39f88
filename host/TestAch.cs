// Scene testach: the achievements test screen.
using UnityEngine;

public static partial class Scenes
{
    static void TestAch()
    {
        GameObject cam = Camera("Main Camera", "MainCamera", new Vector3(0, 10, 0), Quaternion.Euler(90, 0, 0));
        cam.AddComponent<testach>();
    }
}
