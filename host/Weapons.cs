// The weapons the player carries (Resources Weapon/<WeaponName>), built from one table, with the
// bullets and shells they fire.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static partial class Scenes
{
    // One line a weapon: name, bullet, rounds a magazine, magazines at start/at most, seconds
    // between shots, bullet speed, damage min-max, range, reload seconds, reload bonus a level,
    // shortest reload, flags (a: accurate, e: shells ejected on reload, -: none).
    const string WeaponTable = @"
MP5         test    30  4/8   0.10 40 8-12  25 2.0 0.2 1.0 -
HRifle      sniper  5   4/8   1.00 80 40-60 40 2.5 0.3 1.2 a
UMP         test    25  4/8   0.12 40 10-14 25 2.0 0.2 1.0 -
Obrez       shotgun 2   10/20 0.50 30 6-10  12 2.0 0.3 1.0 e
M4A1        test    30  4/8   0.09 45 10-15 30 2.2 0.2 1.0 -
HS          sniper  10  3/6   0.80 80 35-50 40 2.5 0.3 1.2 a
AUG         test    30  4/8   0.09 45 11-16 30 2.2 0.2 1.0 -
Pompa       shotgun 6   5/10  0.80 30 8-12  12 3.0 0.4 1.5 e
AK47        test    30  4/8   0.10 45 12-18 30 2.4 0.2 1.0 -
G3          test    20  4/8   0.12 50 16-22 35 2.4 0.2 1.0 -
AutoShotgun shotgun 8   5/10  0.30 30 8-12  12 3.0 0.4 1.5 -
VSS         sniper  10  4/8   0.40 70 30-40 35 2.5 0.3 1.2 a
RPK         test    45  3/6   0.09 45 12-18 30 3.0 0.3 1.5 -
M79         grenade 1   12/24 1.00 20 60-80 30 1.5 0.2 0.8 e
SVD         sniper  10  4/8   0.60 90 50-70 45 2.5 0.3 1.2 a
SPAS12      shotgun 8   5/10  0.40 30 9-13  12 3.0 0.4 1.5 -
M249        test    100 2/4   0.07 45 12-18 30 4.0 0.4 2.0 -
GLauncher   grenade 6   3/6   0.60 20 60-80 30 3.0 0.4 1.5 e
M60         test    100 2/4   0.08 50 16-22 35 4.0 0.4 2.0 -
M2          test    100 2/4   0.08 55 25-35 40 4.5 0.4 2.5 -";

    /// <summary>The bullet prefabs by the table's names; a name not here fires the test bullet.</summary>
    static Dictionary<string, GameObject> bullets = new Dictionary<string, GameObject>();

    static void RegisterWeapons()
    {
        bullets["test"] = Engine.Asset(() => Bullet<testbullet>("Bullet"));
        bullets["sniper"] = Engine.Asset(() => Bullet<SniperBullet>("SniperBullet"));
        bullets["shotgun"] = Engine.Asset(Shotgun);
        bullets["grenade"] = Engine.Asset(Grenade);
        GameObject shell = Engine.Asset(() =>
        {
            GameObject s = new GameObject("Shell");
            s.AddComponent<MeshRenderer>();
            s.AddComponent<Rigidbody>();
            s.AddComponent<BoxCollider>().size = Vector3.one * 0.1f;
            s.AddComponent<AudioSource>();
            s.AddComponent<ContactSound>().sound = new AudioClip("ShellDrop", 0.2f);
            return s;
        });
        AudioClip reload = new AudioClip("Reload", 1), empty = new AudioClip("NoAmmo", 0.3f);
        foreach (string line in WeaponTable.Split('\n'))
        {
            string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            GameObject bullet;
            if (!bullets.TryGetValue(w[1], out bullet)) bullet = bullets["test"];
            Resources.Register("Weapon/" + w[0], Engine.Asset(() => Weapon(w, bullet, shell, reload, empty)));
        }
    }

    /// <summary>A bullet: its flight data (AmmoData) and the script that flies it.</summary>
    static GameObject Bullet<T>(string name) where T : MonoBehaviour
    {
        GameObject b = new GameObject(name);
        b.AddComponent<MeshRenderer>();
        b.AddComponent<AmmoData>();
        b.AddComponent<T>();
        return b;
    }

    // The shotgun shell: it splits into pellets (test bullets) when it starts.
    static GameObject Shotgun()
    {
        GameObject s = Bullet<ShotgunBullet>("ShotgunBullet");
        ShotgunBullet shell = s.GetComponent<ShotgunBullet>();
        shell.pellet = Bullet<testbullet>("Pellet");
        shell.pelletCount = 6;
        return s;
    }

    // The 40 mm grenade with its smoke trace, left behind when it explodes.
    static GameObject Grenade()
    {
        GameObject g = Bullet<Grenade40mm>("Grenade40mm");
        Grenade40mm grenade = g.GetComponent<Grenade40mm>();
        grenade.ExplosiveRadius = 3;
        grenade.ExplosiveRangeBonus = 0.5f;
        Child("trace", g, new Vector3(0, 0, -0.3f)).AddComponent<ParticleEmitter>();
        return g;
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static GameObject Weapon(string[] w, GameObject bullet, GameObject shell, AudioClip reload, AudioClip empty)
    {
        GameObject go = new GameObject(w[0]);
        go.tag = "Weapon";
        go.layer = 8;
        go.AddComponent<MeshRenderer>();
        AudioSource audio = go.AddComponent<AudioSource>();
        // The trigger in front that tells a target at point-blank range (Weapon.CloseTarget): a
        // cube ahead of the player, out of reach of his move probe, above the ground, holding the
        // bullet spawn and away from the shells' way (out to the right).
        BoxCollider close = go.AddComponent<BoxCollider>();
        close.isTrigger = true;
        close.center = new Vector3(-0.3f, 0, 1);
        close.size = Vector3.one * 0.8f;
        Weapon weapon = go.AddComponent<Weapon>();
        string[] mags = w[3].Split('/'), damage = w[6].Split('-');
        weapon.Name = w[0];
        weapon.MenuPic = Tex(w[0]);
        weapon.bullet = bullet;
        weapon.shell = shell;
        weapon.capacity = weapon.curAmmo = int.Parse(w[2]);
        weapon.maxCapacityCount = int.Parse(mags[1]);
        weapon.curCapacityCount = int.Parse(mags[0]);
        weapon.rateOfFire = F(w[4]);
        weapon.bulletSpeed = F(w[5]);
        weapon._minDamage = int.Parse(damage[0]);
        weapon._maxDamage = int.Parse(damage[1]);
        weapon._maxRange = F(w[7]);
        weapon.reloadSpeed = F(w[8]);
        weapon.reloadTimeBonus = F(w[9]);
        weapon.minReloadTime = F(w[10]);
        weapon.IsAccurate = w[11].Contains("a");
        weapon.ejectOnReload = w[11].Contains("e");
        weapon.fireSound = audio.clip = new AudioClip(w[0] + "Shot", 0.2f);
        weapon.reloadSound = reload;
        weapon.noAmmoSound = empty;
        Child("BulletSpawn", go, new Vector3(0, 0, 0.8f));
        Child("Eject", go, new Vector3(0.1f, 0.1f, 0.2f));
        return go;
    }

    static GameObject Child(string name, GameObject parent, Vector3 localPosition)
    {
        GameObject c = new GameObject(name);
        c.layer = parent.layer;
        c.transform.parent = parent.transform;
        c.transform.localPosition = localPosition;
        return c;
    }
}
