// The level's items (Resources Items/...): the pickups a killed mob drops, the bonuses they give
// (mobile turret, mine) with their slot pictures, and the heal point of PlayScene0.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Registers the items; the turret fires the weapons' test bullet, so this comes
    /// after RegisterWeapons.</summary>
    static void RegisterItems()
    {
        Pickup("SmallHealPack", ItemType.HealingPack, 25);
        Pickup("LargeHealPack", ItemType.HealingPack, 50);
        Pickup("AmmoBox", ItemType.AmmoPack, 2);
        Pickup("TNT", ItemType.TNT, 6);
        Pickup("Wrench", ItemType.Wrench, 100);
        Pickup("TurretBonus", ItemType.Bonus, ControlsData.TurretBonus);
        Pickup("MineBonus", ItemType.Bonus, ControlsData.MineBonus);
        Resources.Register("Images/TurretSlot", Tex("TurretSlot"));
        Resources.Register("Images/MineSlot", Tex("MineSlot"));
        Resources.Register("Items/MobileTurret", Engine.Asset(MobileTurret));
        Resources.Register("Items/Mine", Engine.Asset(Mine));
    }

    // A pickup: Bonus is the health, magazines, blast radius, repair or bonus kind it gives.
    static void Pickup(string name, ItemType type, int bonus)
    {
        Resources.Register("Items/" + name, Engine.Asset(() =>
        {
            GameObject go = new GameObject(name);
            go.AddComponent<MeshRenderer>();
            go.AddComponent<BoxCollider>();
            Misc misc = go.AddComponent<Misc>();
            misc.Name = name;
            misc.itemType = type;
            misc.Bonus = bonus;
            return go;
        }));
    }

    // The mobile turret: the Pin turns to the target (the barrel's Axis and the BulletSpawn ahead
    // of it along the Pin's -y, as MobileTurret tilts the Pin by 270 degrees); its AmmoData holds
    // the bullets' range, speed and damage before the level scales it.
    static GameObject MobileTurret()
    {
        GameObject t = new GameObject("MobileTurret");
        t.AddComponent<MeshRenderer>();
        BoxCollider body = t.AddComponent<BoxCollider>();
        body.center = new Vector3(0, -0.25f, 0);
        body.size = new Vector3(0.8f, 1.5f, 0.8f);
        t.AddComponent<AudioSource>();
        Animation anim = t.AddComponent<Animation>();
        anim.AddClip(new AnimationClip("Decompress", 1), "Decompress");
        anim.playAutomatically = true;
        AmmoData ammo = t.AddComponent<AmmoData>();
        ammo.maxRange = 15;
        ammo.bulletSpeed = 40;
        ammo.minDamage = 6;
        ammo.maxDamage = 9;
        MobileTurret turret = t.AddComponent<MobileTurret>();
        turret.AmmoCount = 20;
        turret.Bullet = bullets["test"];
        turret.ShootSound = new AudioClip("TurretShot", 0.1f);
        turret.DecompSound = new AudioClip("TurretOpen", 1);
        turret.CompSound = new AudioClip("TurretClose", 1);
        GameObject pin = Child("Pin", t, new Vector3(0, 0.3f, 0));
        turret.Pin = pin.transform;
        turret.Axis = Child("Axis", pin, new Vector3(0, -0.3f, 0)).transform;
        turret.BulletSpawn = Child("BulletSpawn", pin, new Vector3(0, -0.7f, 0)).transform;
        turret.Eject = Child("Eject", pin, new Vector3(0.2f, 0, 0)).transform;
        return t;
    }

    // The mine: a flat trigger on the ground and the blinking Center.
    static GameObject Mine()
    {
        GameObject m = new GameObject("Mine");
        BoxCollider pad = m.AddComponent<BoxCollider>();
        pad.isTrigger = true;
        pad.center = new Vector3(0, -0.8f, 0);
        pad.size = new Vector3(1, 0.4f, 1);
        m.AddComponent<Mine>().Radius = 4;
        Child("Center", m, new Vector3(0, -0.9f, 0)).AddComponent<MeshRenderer>();
        return m;
    }

    /// <summary>The heal point: a trigger pad with its glow (HealEffect, off while it rests) and
    /// the effect that follows the healed player (PlayerEffect, off from the start).</summary>
    static void HealPoint(Vector3 position)
    {
        GameObject h = new GameObject("Healpoint");
        h.transform.position = position;
        BoxCollider pad = h.AddComponent<BoxCollider>();
        pad.isTrigger = true;
        pad.size = new Vector3(2, 2, 2);
        Healpoint heal = h.AddComponent<Healpoint>();
        heal.RegenPercents = 30;
        heal.HealDelay = 10;
        heal.HealEffect = Effect("HealEffect");
        heal.HealEffect.AddComponent<MeshRenderer>();
        heal.HealEffect.transform.parent = h.transform;
        heal.HealEffect.transform.localPosition = Vector3.zero;
        heal.PlayerEffect = Effect("PlayerEffect");
        heal.PlayerEffect.AddComponent<MeshRenderer>();
        heal.PlayerEffect.AddComponent<DisableGameObject>();
    }
}
