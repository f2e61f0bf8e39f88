// Scene testpath: the waypoint path test screen. A wall stands between the path tester and the
// player; four waypoints stand past its ends, the two past the far end farther away.
using UnityEngine;

public static partial class Scenes
{
    static void TestPath()
    {
        GameObject cam = Camera("Main Camera", "MainCamera", new Vector3(0, 30, -1), Quaternion.Euler(90, 0, 0));
        cam.camera.orthographicSize = 12;
        Box("Ground", new Vector3(0, 14.5f, 0), new Vector3(40, 1, 30), true);
        Box("Wall", new Vector3(0, 17.5f, 0), new Vector3(1, 5, 10), true);
        foreach (Vector3 p in new[] { new Vector3(-3, 16, 7), new Vector3(3, 16, 7), new Vector3(-3, 16, -10), new Vector3(3, 16, -10) })
            Box("WayPoint", p, Vector3.one * 0.5f, false).tag = "WayPoint";
        GameObject player = Box("Player", new Vector3(8, 16, 0), Vector3.one, false);
        player.tag = "Player";
        player.layer = 8;
        Box("PathTester", new Vector3(-8, 16, 0), Vector3.one, false).AddComponent<testpath>();
    }

    /// <summary>A seen box; a solid one blocks lines of sight.</summary>
    static GameObject Box(string name, Vector3 position, Vector3 scale, bool solid)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        go.transform.localScale = scale;
        go.AddComponent<MeshRenderer>();
        if (solid) go.AddComponent<BoxCollider>();
        return go;
    }
}
