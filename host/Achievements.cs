// The achievement badge's Resources: the prefab Effects/AchAnim, the pictures Images/Badge0..9
// and the caption font Fonts/Achievement.
using UnityEngine;

public static partial class Scenes
{
    static void AchievementAssets()
    {
        Resources.Register("Effects/AchAnim", Engine.Asset(() =>
        {
            GameObject go = new GameObject("AchAnim");
            go.AddComponent<AchAnim>();
            return go;
        }));
        for (int i = 0; i < Achievements.AcNumber; i++) Resources.Register("Images/Badge" + i, Tex("Badge" + i));
        Resources.Register("Fonts/Achievement", new Font("Achievement"));
    }
}
