// The scenes and the Resources the scripts load, built in code (engine scenes and prefabs are not
// written): each scene holds what its scripts look up and nothing more. Art and sound are blank
// placeholders with a name.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    static Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

    /// <summary>A blank picture with a name (one object a name).</summary>
    public static Texture2D Tex(string name)
    {
        Texture2D t;
        if (!textures.TryGetValue(name, out t)) textures[name] = t = new Texture2D(name);
        return t;
    }

    public static void Register()
    {
        Engine.RegisterScene("LocStart", LocStart);
        Engine.RegisterScene("Loc0", Loc0);
        Engine.RegisterScene("PlayScene0", PlayScene0);
        Engine.RegisterScene("testach", TestAch);
        Engine.RegisterScene("SocialSample", SocialSampleScene);
        Engine.RegisterScene("testpath", TestPath);
        AchievementAssets();
    }

    /// <summary>A camera; the main one carries the tag MainCamera and a GUILayer.</summary>
    public static GameObject Camera(string name, string tag, Vector3 position, Quaternion rotation)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.transform.position = position;
        go.transform.rotation = rotation;
        go.AddComponent<Camera>();
        if (tag == "MainCamera") go.AddComponent<GUILayer>();
        return go;
    }

    /// <summary>A GUITexture placed by its pixel inset alone.</summary>
    public static GUITexture GuiTexture(string name, string texture, bool enabled)
    {
        GameObject go = new GameObject(name);
        go.transform.localScale = Vector3.zero;
        GUITexture t = go.AddComponent<GUITexture>();
        t.texture = Tex(texture);
        t.enabled = enabled;
        return t;
    }

    static void LocStart()
    {
        GameObject cam = Camera("Main Camera", "MainCamera", new Vector3(0, 10, 0), Quaternion.Euler(90, 0, 0));
        MenuStart menu = Host.Add<MenuStart>(cam);
        menu.ButtonExit = Tex("ButtonExit");
        menu.ButtonBack = Tex("ButtonBack");
        menu.Background = new[] { GuiTexture("Background", "MenuBackground", true), GuiTexture("OptionsBackground", "OptionsBackground", false) };
    }
}
