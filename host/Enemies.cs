// Level PlayScene0, part 2: the waves and their mobs (MobAi, StandartAI, Cocabot), the turrets,
// what SpawnController looks up in the scene (enemy spawn points, doors, the Sun) and the effects
// and sounds that deaths, explosions and the end of the game load.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    static Dictionary<string, GameObject> mobs;
    static GameObject turretBullet;

    static void RegisterEnemies()
    {
        Resources.Register("Effects/Explosion", Engine.Asset(() =>
        {
            GameObject go = Effect("Explosion");
            go.AddComponent<MeshRenderer>();
            go.AddComponent<AudioSource>().clip = new AudioClip("Explosion", 1);
            go.AddComponent<Explosion>();
            return go;
        }));
        // Without a death sound the mess lasts as long as its Blood.
        Resources.Register("Effects/BloodyMess", Engine.Asset(() =>
        {
            GameObject go = new GameObject("BloodyMess");
            go.AddComponent<AudioSource>();
            go.AddComponent<BloodyMess>();
            Child("Blood", go, Vector3.zero).AddComponent<ParticleEmitter>().gameObject.AddComponent<SelfDestruct>();
            return go;
        }));
        Resources.Register("Effects/HeatWave", Engine.Asset(() =>
        {
            GameObject go = Effect("HeatWave");
            go.AddComponent<SelfDestruct>();
            return go;
        }));
        Resources.Register("Sounds/LoseGame", new AudioClip("LoseGame", 3));
        Resources.Register("Sounds/Sparkles", new AudioClip("Sparkles", 2));
        Resources.Register("Sounds/Victory", new AudioClip("Victory", 3));
        Resources.Register("Images/WinGame", Tex("WinGame"));

        turretBullet = Engine.Asset(() => Bullet<turretbullet>("TurretBullet"));
        GameObject botBullet = Engine.Asset(() => Bullet<testbullet>("CocabotBullet"));
        mobs = new Dictionary<string, GameObject>();
        mobs["Ghoul"] = Engine.Asset(() => Walker("Ghoul", MobAi.TargetList.Generator));
        mobs["Hunter"] = Engine.Asset(() => Walker("Hunter", MobAi.TargetList.Player));
        mobs["Wrecker"] = Engine.Asset(() => Walker("Wrecker", MobAi.TargetList.Turrets));
        mobs["Brute"] = Engine.Asset(Brute);
        mobs["Cocabot"] = Engine.Asset(() => Bot(botBullet));
    }

    /// <summary>A mob prefab of the level by name: Ghoul, Hunter, Wrecker (MobAi going for the
    /// generator, the player, the turrets), Brute (StandartAI), Cocabot.</summary>
    public static GameObject MobPrefab(string name)
    {
        if (mobs == null) RegisterEnemies();
        return mobs[name];
    }

    /// <summary>PlayScene0's waves: entry 0 is the calm before wave 1; wave 4 is where the demo
    /// stops, so the entries after it are never reached.</summary>
    public static Wave[] LevelWaves()
    {
        GameObject ghoul = MobPrefab("Ghoul"), hunter = mobs["Hunter"], wrecker = mobs["Wrecker"], brute = mobs["Brute"], bot = mobs["Cocabot"];
        return new[]
        {
            WaveEntry(0, 0, 0, 0, ""),
            WaveEntry(3, 20, 3, 3, "WAVE 1", ghoul, brute),
            WaveEntry(24, 40, 4, 3, "WAVE 2", ghoul, wrecker, bot),
            WaveEntry(44, 60, 5, 2.5f, "WAVE 3", ghoul, hunter, wrecker, brute, bot),
            WaveEntry(64, 80, 6, 2, "WAVE 4", ghoul, hunter, wrecker, brute, bot),
            WaveEntry(84, 100, 8, 2, "WAVE 5", ghoul, hunter, wrecker, brute, bot),
        };
    }

    public static Wave WaveEntry(float begin, float end, int maxMobs, float respawn, string name, params GameObject[] mobs)
    {
        return new Wave { CurrentWaveMobs = mobs, TimeBegin = begin, TimeEnd = end, MaxMobs = maxMobs, TimeRespawn = respawn, DeltaTime = 0.5f, StartWaveMessage = name, EndWaveMessage = name + " CLEARED" };
    }

    /// <summary>Registers a level built as PlayScene0 but with other waves (a test's own level).</summary>
    public static void Level(string name, Wave[] waves)
    {
        Engine.RegisterScene(name, () =>
        {
            PlayScene0();
            GameObject.Find("__GameMaster").GetComponent<SpawnController>().Waves = waves;
        });
    }

    /// <summary>The level's part for the waves: their list, the Sun that flashes, the enemy spawn
    /// points at the far corners with a door behind each, and the two turrets by the generator.</summary>
    static void Enemies(SpawnController spawn)
    {
        spawn.Waves = LevelWaves();
        GameObject sun = new GameObject("Sun");
        sun.transform.rotation = Quaternion.Euler(50, 30, 0);
        spawn.Sun = sun.AddComponent<Light>();
        foreach (Vector3 p in new[] { new Vector3(-18, 16, 20), new Vector3(18, 16, 20), new Vector3(0, 16, -24) })
        {
            GameObject point = new GameObject("EnemySpawnPoint");
            point.tag = "EnemySpawnPoint";
            point.transform.position = p;
            point.AddComponent<EnemySpawnPoint>();
            // Closed until wave 1 pushes it in along its forward.
            Vector3 inward = new Vector3(0, 0, -Mathf.Sign(p.z));
            GameObject door = Solid("Door", p - inward * 3 + Vector3.up * 0.5f, new Vector3(4, 3, 0.4f));
            door.tag = "Door";
            door.transform.rotation = Quaternion.LookRotation(inward);
            door.AddComponent<MeshRenderer>();
            door.AddComponent<Rigidbody>().isKinematic = true;
            door.AddComponent<AudioSource>().clip = new AudioClip("DoorOpen", 1.5f);
        }
        BuildTurret(new Vector3(-4, 16, 2));
        BuildTurret(new Vector3(4, 16, 2));
    }

    static GameObject BuildTurret(Vector3 position)
    {
        GameObject t = new GameObject("Turret");
        t.tag = "Turret";
        t.layer = 8;
        t.transform.position = position;
        t.AddComponent<BoxCollider>().size = new Vector3(1.2f, 2, 1.2f);
        t.AddComponent<MeshRenderer>();
        t.AddComponent<AudioSource>();
        t.AddComponent<Health>().maxHealth = 300;
        Ammo(t, 12, 30, 8, 16);
        t.AddComponent<Animation>().AddClip(new AnimationClip("Fire", 0.5f), "Fire");
        Turret turret = t.AddComponent<Turret>();
        turret.bullet = turretBullet;
        turret.FireSound = new AudioClip("TurretShot", 0.2f);
        turret.RotationSpeed = 5;
        GameObject gun = Child("Turret_Gun", t, new Vector3(0, 0.3f, 0));
        Child("BulletSpawn", gun, new Vector3(-0.25f, 0, 0.8f));
        Child("BulletSpawn2", gun, new Vector3(0.25f, 0, 0.8f));
        Healthbar(t, 1.5f, 1.2f);
        return t;
    }

    static void Ammo(GameObject go, float range, float speed, int minDamage, int maxDamage)
    {
        AmmoData a = go.AddComponent<AmmoData>();
        a.maxRange = range;
        a.bulletSpeed = speed;
        a.minDamage = minDamage;
        a.maxDamage = maxDamage;
    }

    // A mob's body: tag Mob, layer 8, health with a kill cost, and its Model child with the named
    // clips ("name:seconds") its script plays.
    static GameObject Mob(string name, int health, params string[] clips)
    {
        GameObject m = new GameObject(name);
        m.tag = "Mob";
        m.layer = 8;
        m.AddComponent<MeshRenderer>();
        m.AddComponent<AudioSource>();
        Health h = m.AddComponent<Health>();
        h.maxHealth = health;
        h.deathSound = new AudioClip(name + "Death", 1);
        Animation a = Child("Model", m, Vector3.zero).AddComponent<Animation>();
        foreach (string c in clips)
        {
            string[] nl = c.Split(':');
            a.AddClip(new AnimationClip(nl[0], F(nl[1])), nl[0]);
        }
        return m;
    }

    static GameObject Walker(string name, MobAi.TargetList primary)
    {
        GameObject m = Mob(name, 60, "Idle:2", "Move:1", "Attack:1");
        m.AddComponent<CharacterController>();
        MobAi ai = m.AddComponent<MobAi>();
        ai.PrimaryTarget = primary;
        ai.MoveSpeed = 3;
        ai.AttackDelay = 1;
        ai.AttackTime = new[] { 0.4f, 0.8f };
        ai.attackSound = new AudioClip("Claw", 0.3f);
        return m;
    }

    static GameObject Brute()
    {
        GameObject m = Mob("Brute", 80, "Idle:1", "Move:1", "Attack2:1");
        StandartAI ai = m.AddComponent<StandartAI>();
        ai.controller = m.AddComponent<CharacterController>();
        ai.RotationSpeed = 5;
        ai.AttackRange = 2.5f;
        ai.MoveSpeed = 2.5f;
        ai.TargetHeigthCenter = 16;
        ai.AttackDelay = 1;
        ai.MinDamage = 8;
        ai.MaxDamage = 14;
        return m;
    }

    static GameObject Bot(GameObject bullet)
    {
        GameObject m = Mob("Cocabot", 40, "Idle:1", "Compress:0.5", "Forward:0.5", "Decompress:0.5", "Attack:0.7");
        m.AddComponent<BoxCollider>();
        Ammo(m, 15, 20, 5, 10);
        Cocabot bot = m.AddComponent<Cocabot>();
        bot.attackDistance = 8;
        bot.approachDistance = 6;
        bot.AttackDelay = 1;
        bot.bullet = bullet;
        bot.compSound = new AudioClip("Compress", 0.3f);
        bot.decompSound = new AudioClip("Decompress", 0.3f);
        bot.attackSound = new AudioClip("BotShot", 0.2f);
        bot.suicideSound = new AudioClip("Dive", 1);
        Child("BulletSpawn", m, new Vector3(0, 0, 0.8f));
        return m;
    }
}
