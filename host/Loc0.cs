// Scene Loc0: the base menu (MenuMain).
using UnityEngine;

public static partial class Scenes
{
    static void Loc0()
    {
        // What MenuMain and UnlockWeaponAnim load: each weapon's picture, its locked picture, the
        // unlock frame and the cash sound.
        foreach (string weapon in System.Enum.GetNames(typeof(WeaponName)))
        {
            Resources.Register("Textures/Weapon/" + weapon, Tex("Textures/Weapon/" + weapon));
            Resources.Register("Textures/Weapon/Locked/" + weapon, Tex("Textures/Weapon/Locked/" + weapon));
        }
        Resources.Register("Textures/Weapon/Unlock", Tex("Textures/Weapon/Unlock"));
        Resources.Register("Sounds/Cash", new AudioClip("Cash", 1));

        GameObject cam = Camera("Main Camera", "MainCamera", new Vector3(0, 10, 0), Quaternion.Euler(90, 0, 0));
        MenuMain menu = Host.Add<MenuMain>(cam);
        menu.Background = new[] { GuiTexture("Background", "BaseBackground", true), GuiTexture("StoreBackground", "StoreBackground", false), GuiTexture("StatsBackground", "StatsBackground", false) };
        menu.buttonPic = Tex("Button");
        menu.buttonDownPic = Tex("ButtonDown");
        menu.buttonStartPic = Tex("ButtonStart");
        menu.buttonStyle.normal.background = menu.buttonPic;
        menu.loadingImages = new Texture[] { Tex("Loading1"), Tex("Loading2") };
        // The base's generator, shown on the main screen, with its turning fan.
        menu.Generator = new GameObject("Generator");
        menu.Generator.AddComponent<MeshRenderer>();
        GameObject fan = Child("Fan", menu.Generator, new Vector3(0, 0.5f, 0));
        fan.AddComponent<MeshRenderer>();
        fan.AddComponent<GeneratorFan>().RotationSpeed = 90;
        menu.PlayerCharacterPref = Engine.Asset(() =>
        {
            GameObject pref = new GameObject("PlayerCharacter");
            pref.AddComponent<BaseCharacter>();
            return pref;
        });
    }
}
