// Scene SocialSample: the social plugin's test screen.
using UnityEngine;

public static partial class Scenes
{
    static void SocialSampleScene()
    {
        Host.Add<SocialSample>(Camera("Main Camera", "MainCamera", new Vector3(0, 10, 0), Quaternion.Euler(90, 0, 0)));
    }
}
