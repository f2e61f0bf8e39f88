// Scene SocialSample: the social plugin's test screen.
using UnityEngine;

public static partial class Scenes
{
    static void SocialSampleScene()
    {
    }
}
