// Scene Loc0: the base menu (MenuMain).
using UnityEngine;

public static partial class Scenes
{
    static void Loc0()
    {
    }
}
