// Scene PlayScene0: the level. The play area lies on the ground (top at y 15) around the
// generator; the HUD camera looks at its own area far away (x 1000), where the joysticks'
// colliders are.
using UnityEngine;

public static partial class Scenes
{
    static GameObject playerPrefab;

    /// <summary>The level's Resources (the weapons, their bullets and shells, the effects) and the
    /// player prefab, built at the first load.</summary>
    static void RegisterLevel()
    {
        RegisterWeapons();
        RegisterItems();
        Resources.Register("Effects/FloatText", Engine.Asset(() => Text<FloatText>("FloatText")));
        Resources.Register("Effects/MessageText", Engine.Asset(() => Text<MessageText>("MessageText")));
        playerPrefab = Engine.Asset(Player);
    }

    static GameObject Text<T>(string name) where T : MonoBehaviour
    {
        GameObject go = new GameObject(name);
        go.AddComponent<TextMesh>();
        go.AddComponent<MeshRenderer>();
        go.AddComponent<T>();
        return go;
    }

    static void PlayScene0()
    {
        if (playerPrefab == null) RegisterLevel();
        GameObject master = new GameObject("__GameMaster");
        master.AddComponent<AudioSource>();
        GameMaster gm = master.AddComponent<GameMaster>();
        gm.playerCharacterPref = playerPrefab;
        gm.PlayerRespawnTime = 5;
        gm.music = new[] { new AudioClip("Music1", 20), new AudioClip("Music2", 25) };
        SpawnController spawn = master.AddComponent<SpawnController>();
        spawn.maxMobsOnScene = 10;
        Enemies(spawn);
        ControlsManager controls = master.AddComponent<ControlsManager>();
        controls.PlayTexture = Tex("Play");
        controls.PauseTexture = Tex("Pause");
        master.AddComponent<PauseMenu>().enabled = false;
        new GameObject("__LevelStatistic").AddComponent<LevelStatistic>();

        // The main camera looks down along the line Movement keeps it on behind the player.
        GameObject main = Camera("Main Camera", "MainCamera", new Vector3(0, 27.6f, -6), Quaternion.LookRotation(new Vector3(0, -11.6f, 6)));
        main.camera.orthographicSize = 12;
        main.AddComponent<MenuAfterGame>().enabled = false;
        Camera("HUD Camera", "HUDCamera", new Vector3(1000, 0, 0), Quaternion.identity);
        Hud();

        Solid("Ground", new Vector3(0, 14.5f, 0), new Vector3(60, 1, 60));
        GameObject generator = Solid("Generator", new Vector3(0, 16.5f, 0), new Vector3(3, 3, 3));
        generator.tag = "Generator";
        // On the mobs' layer, which their sight lines skip, so it does not hide itself from them.
        generator.layer = 8;
        generator.AddComponent<MeshRenderer>();
        generator.AddComponent<Health>().maxHealth = 1000;
        Healthbar(generator, 2, 3);
        foreach (Vector3 p in new[] { new Vector3(-6, 16, -6), new Vector3(6, 16, -6), new Vector3(0, 16, 6) })
            new GameObject("PlayerSpawnPoint") { tag = "PlayerSpawnPoint" }.transform.position = p;
        HealPoint(new Vector3(12, 16, 8));
    }

    // A bar over the object, as wide as the object at full health; Healthbar scales and colours it.
    static void Healthbar(GameObject owner, float height, float width)
    {
        GameObject bar = Child("Healthbar", owner, new Vector3(0, height, 0));
        bar.transform.localScale = new Vector3(width, 0.2f, 0.2f);
        bar.AddComponent<MeshRenderer>();
        bar.AddComponent<Healthbar>();
    }

    static GameObject Solid(string name, Vector3 position, Vector3 size)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    // The HUD: GUI elements placed by pixel insets (Movement and ControlsManager size them), and
    // the joysticks in the HUD camera's area, placed by Aligner.
    static void Hud()
    {
        // The weapon slot lies in front of its picture (higher z), so a tap on it reaches its
        // button.
        GUITexture slot = GuiTexture("SwitchWeapon", "WeaponSlot", true);
        slot.tag = "SwitchWeapon";
        slot.transform.localScale = new Vector3(0, 0, 1);
        slot.gameObject.AddComponent<Controls>().button = Controls.Button.SwitchWeapon;
        GUITexture pic = GuiTexture("WeaponPic", "none", true);
        pic.transform.parent = slot.transform;
        pic.transform.localPosition = new Vector3(0, 0, -1);
        GUIText ammo = GuiText("AmmoText", "", Vector3.zero);
        ammo.transform.parent = slot.transform;
        ammo.pixelOffset = new Vector2(60, 40);
        GuiText("MoneyText", "$0", Vector3.zero).tag = "MoneyText";
        GuiText("HPBar", "", new Vector3(0.01f, 0.8f, 0)).tag = "HPBar";
        GUITexture bonus = GuiTexture("BonusButton", "BonusButton", true);
        bonus.tag = "BonusButton";
        bonus.transform.position = new Vector3(0.9f, 0.3f, 0);
        bonus.gameObject.AddComponent<Controls>().button = Controls.Button.UseBonus;
        GuiText("Text", "", Vector3.zero).transform.parent = bonus.transform;
        GuiTexture("PauseButton", "Pause", true);

        // Left joystick: Aligner pins its root to the bottom-left corner, then enables the Slider.
        GameObject slider = new GameObject("Slider");
        slider.tag = "Slider";
        slider.layer = 10;
        slider.transform.position = new Vector3(1000, 0, 10);
        slider.AddComponent<Aligner>().HasAligner = false;
        slider.AddComponent<Slider>().enabled = false;
        Child("Center", slider, new Vector3(3, 3, 0));
        BoxCollider pad = slider.AddComponent<BoxCollider>();
        pad.center = new Vector3(3, 3, 0);
        pad.size = new Vector3(6, 6, 0.1f);

        // Right joystick: its Aligner child lands on the bottom-right corner.
        GameObject shoot = new GameObject("ShootJoystick");
        shoot.tag = "ShootJoystick";
        shoot.layer = 10;
        shoot.transform.position = new Vector3(1000, 0, 10);
        shoot.AddComponent<Aligner>().align = Aligner.Aligns.DownRight;
        Child("Aligner", shoot, new Vector3(3, -3, 0));
        Child("Center", shoot, Vector3.zero);
        GameObject overrider = Child("ShootOverrider", shoot, Vector3.zero);
        Child("Pad", overrider, Vector3.zero).AddComponent<BoxCollider>().size = new Vector3(6, 6, 0.02f);
    }

    static GUIText GuiText(string name, string text, Vector3 position)
    {
        GUIText t = new GameObject(name).AddComponent<GUIText>();
        t.transform.position = position;
        t.text = text;
        return t;
    }

    /// <summary>The player: body, health, weapons (TestWeapon) and control (Movement, enabled by
    /// TestWeapon once the weapons are in hand), and the Model with the leg animation.</summary>
    static GameObject Player()
    {
        GameObject p = new GameObject("Player");
        p.tag = "Player";
        p.layer = 8;
        p.AddComponent<BaseCharacter>(); // what Mine reads the level and ExplosiveRange from
        p.AddComponent<BoxCollider>().size = new Vector3(0.6f, 2, 0.6f);
        // Kinematic: Movement moves him, and while he lies dead his collider is a trigger, which
        // a falling body would drop through the ground (the camera following him down).
        p.AddComponent<Rigidbody>().isKinematic = true;
        p.AddComponent<AudioSource>();
        p.AddComponent<MeshRenderer>();
        p.AddComponent<Health>();
        p.AddComponent<TestWeapon>().WeaponPos = Child("WeaponPos", p, new Vector3(0.3f, 0.2f, 0.3f));
        Movement move = p.AddComponent<Movement>();
        move.enabled = false;
        move.moveSpeed = 4;
        move.SpeedBonus = 0.5f;
        move.weaponFlash = Effect("Flash");
        move.weaponFire = Effect("Fire");
        GameObject model = Child("Model", p, Vector3.zero);
        Animation legs = model.AddComponent<Animation>();
        PlayerAnimation anim = model.AddComponent<PlayerAnimation>();
        anim.idle = new AnimationClip("Idle", 2);
        legs.AddClip(anim.idle, "Idle");
        string[] names = { "RunForward", "RunBack", "StrafeLeft", "StrafeRight" };
        Vector3[] velocities = { new Vector3(0, 0, 5), new Vector3(0, 0, -4), new Vector3(-4, 0, 0), new Vector3(4, 0, 0) };
        anim.moveAnimations = new MoveAnimation[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            anim.moveAnimations[i] = new MoveAnimation { clip = new AnimationClip(names[i], 0.8f), velocity = velocities[i] };
            legs.AddClip(anim.moveAnimations[i].clip, names[i]);
        }
        return p;
    }

    static GameObject Effect(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<ParticleEmitter>();
        return go;
    }
}
