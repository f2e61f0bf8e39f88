// Scene PlayScene0: the level.
using UnityEngine;

public static partial class Scenes
{
    static void PlayScene0()
    {
    }
}
