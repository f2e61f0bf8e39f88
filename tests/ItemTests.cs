/*
 * Tests pickups, bonuses, weapons and effects in a quiet level built by Level: it starts a new
 * game, loads a level Calm made from two wave entries, removes turrets and places the player. Mob
 * adds plain mobs with a given health, Take drops an item prefab ahead and walks into it, Stat
 * reads the level statistics, and Fx builds one effect object. Each test then steps time with Run
 * and checks health, the printed screen, statistics and that Engine.Errors stays empty.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ItemTests
{
    // New game, then from the base menu (every stat at 1) a level with no wave; no bonus held and
    // no turret to meddle, the player at (x, z).
    static Run Level(float x, float z, string slot1 = "MP5", bool android = false)
    {
        Run run = new Run("LocStart", android);
        PlayerPrefs.SetString("WeaponSlot1", slot1);
        // ControlsData is static, so its state is reset here, keeping bonuses and taps from an
        // earlier test from carrying over.
        ControlsData.LastTap = -1;
        ControlsData.CurBonus = 0;
        ControlsData.BonusCount = 0;
        ControlsData.MoveVector = Vector3.zero;
        Scenes.Level("Calm", new[] { Scenes.WaveEntry(0, 0, 0, 0, ""), Scenes.WaveEntry(1e6f, 1e6f, 0, 0, "") });
        run.Do("click 640 620");
        Application.LoadLevel("Calm");
        run.Do("wait 0.1");
        // Removes every turret once the level is up, so none of them affects the mobs' health.
        foreach (GameObject turret in GameObject.FindGameObjectsWithTag("Turret")) Object.DestroyImmediate(turret);
        Player.position = new Vector3(x, 16, z);
        run.Do("wait 2");
        return run;
    }

    static Transform Player { get { return GameObject.Find("Player").transform; } }
    static GameObject Blood = Engine.Asset(() => new GameObject("Blood").AddComponent<AudioSource>().gameObject);

    // A plain mob: tag Mob, layer 8, a body standing on the ground, health.
    static Health Mob(float x, float z, int hp = 100)
    {
        GameObject m = new GameObject("Mob") { tag = "Mob", layer = 8 };
        m.transform.position = new Vector3(x, 16, z);
        m.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        m.AddComponent<Rigidbody>();
        Health h = m.AddComponent<Health>();
        // Sets both maximum and current health, so the mob starts full.
        h.maxHealth = h._curHealth = hp;
        h.deathEffect = Blood;
        return h;
    }

    // Drops an item ahead of the player and walks into it.
    static string Take(Run run, string item, float ahead = 1.5f)
    {
        // The item is placed along world forward (+z), not the player's facing; holding UpArrow
        // for 0.3 s then moves the player, and the returned screen shows the result.
        Object.Instantiate(Resources.Load("Items/" + item), Player.position + Vector3.forward * ahead, Quaternion.identity);
        return run.Do("hold UpArrow 0.3", "screen");
    }

    static int Stat(string name) { return GameObject.Find("__LevelStatistic").GetComponent<LevelStatistic>().GetLevelStat(name).BaseValue; }

    [Fact]
    public void PickupsHealRefillRepairBlastAndGiveBonuses()
    {
        Run run = Level(-10, -12);
        Health hp = Player.GetComponent<Health>(), gen = GameObject.FindGameObjectWithTag("Generator").GetComponent<Health>();
        hp.ApplyDamage(50);
        gen.ApplyDamage(150);
        // Player 110 − 50 = 60, and the pack's +25 gives 85; the generator's 1000 − 150 = 850
        // shows as a bar of 0.85 green and 0.15 red.
        string screen = Take(run, "SmallHealPack");
        Assert.Contains("\"+25\" RGBA(0.000, 1.000, 0.000, 1.000)", screen);
        Assert.Contains("object Healthbar", screen);
        Assert.Contains("world (0.0, 18.5, 0.0) RGBA(0.150, 0.850, 0.000, 1.000)", screen);
        Assert.Equal(85, hp.CurrentHealth);
        // The large pack stops at 110.
        Take(run, "LargeHealPack");
        Assert.Equal(110, hp.CurrentHealth);
        Assert.Contains("\"6/30\"", Take(run, "AmmoBox"));
        Weapon mp5 = GameObject.FindGameObjectWithTag("Weapon").GetComponent<Weapon>();
        mp5.CurCapacityCount = 8;
        mp5.CurAmmo = 3;
        Assert.Contains("\"8/30\"", Take(run, "AmmoBox"));
        // The wrench repairs 100: 850 becomes 950, and the bar turns 0.95 green.
        Assert.Contains("world (0.0, 18.5, 0.0) RGBA(0.050, 0.950, 0.000, 1.000)", Take(run, "Wrench"));
        Assert.Equal(950, gen.CurrentHealth);

        // near is 2.5 units to the side and far is 9 units; only near is within the TNT blast.
        Health near = Mob(Player.position.x - 2.5f, Player.position.z + 1.5f), far = Mob(Player.position.x - 9, Player.position.z + 1.5f);
        Take(run, "TNT");
        Assert.False(near);
        Assert.Equal(100, far.CurrentHealth);

        // Two mine pickups stack to X2 on the bonus button; a turret pickup then shows X1.
        Take(run, "MineBonus");
        screen = Take(run, "MineBonus");
        Assert.Contains("guitexture BonusButton (1062,324,198,180) [MineSlot]", screen);
        Assert.Contains("\"X2\"", screen);
        Assert.Contains("\"X1\"", Take(run, "TurretBonus"));

        // Dropped 5 ahead, the wrench stays out of reach; it turns about y while it lies there and
        // is gone about 10 s later.
        Take(run, "Wrench", 5);
        Transform left = GameObject.Find("Wrench(Clone)").transform;
        run.Do("wait 0.5");
        Assert.InRange(left.eulerAngles.y, 48, 50);
        run.Do("wait 9.2");
        Assert.False(left);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BonusButtonPlacesMinesThatBlowUpAMobWalkingIn()
    {
        Run run = Level(0, -8);
        Take(run, "MineBonus");
        Take(run, "MineBonus");
        // Clicking the bonus button places one mine about a unit from the player and leaves X1.
        Assert.Contains("\"X1\"", run.Do("click 1160 420", "screen"));
        GameObject mine = GameObject.Find("Mine(Clone)");
        Assert.Equal(1, Vector3.Distance(mine.transform.position, Player.position), 3);
        Assert.Contains("RGBA(0.000, 0.000, 0.000, 1.000)", run.Do("wait 0.5", "screen"));
        // Using the last mine removes the bonus button, and two Center objects are shown.
        string screen = run.Do("wait 0.5", "click 1160 420", "screen");
        Assert.DoesNotContain("BonusButton", screen);
        Assert.Equal(2, Regex.Matches(screen, "object Center").Count);

        Vector3 at = mine.transform.position;
        // walker is 3 units from the mine, near 4, and far about 7.3 (√(49 + 4)).
        Health walker = Mob(at.x + 3, at.z), near = Mob(at.x, at.z + 4), far = Mob(at.x - 7, at.z - 2);
        run.Do("wait 0.1");
        // Moving walker onto the mine sets it off; near dies in the blast, while far is out of
        // reach.
        walker.transform.position = new Vector3(at.x, 16, at.z);
        run.Do("wait 0.1");
        Assert.False(walker || near || mine);
        Assert.Equal(100, far.CurrentHealth);

        // A mob already where the mine lands sets it off at once.
        Take(run, "MineBonus");
        Health onIt = Mob(Player.position.x + Player.forward.x, Player.position.z + Player.forward.z);
        run.Do("wait 0.1", "click 1160 420", "wait 0.1");
        Assert.False(onIt);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TappedTurretDeploysShootsFoldsAndExplodes()
    {
        Run run = Level(0, -8, android: true);
        PlayerPrefs.SetInt("Level", 2);
        // Taken at distance 0, the pickup spawns on the player.
        Take(run, "TurretBonus", 0);
        Health mob = Mob(2, -5, 1000), away = Mob(-20, -8);
        // The body is kinematic, so hits cannot push the mob away.
        mob.rigidbody.isKinematic = true;
        run.Do("touch 1 1160 420 Began", "wait 0.02");
        GameObject turret = GameObject.Find("MobileTurret(Clone)");
        // The turret lands one unit ahead of the player, who stands at z −8.
        Assert.Equal(new Vector3(0, 16, -7), turret.transform.position);
        Assert.DoesNotContain("BonusButton", run.Do("wait 1.5", "screen"));
        Assert.True(turret.animation.IsPlaying("Decompress"));
        Assert.Equal(1000, mob.CurrentHealth);
        // By 7 s later the turret has destroyed itself; the 1000-health mob has lost 500 to 700,
        // and the mob 20 units away has lost nothing.
        run.Do("wait 7");
        Assert.False(turret);
        Assert.InRange(1000 - mob.CurrentHealth, 500, 700);
        Assert.Equal(100, away.CurrentHealth);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HealPointHealsThenRestsWhileItsEffectFollowsThePlayer()
    {
        Run run = Level(12, 5);
        Health hp = Player.GetComponent<Health>();
        // 110 − 60 leaves 50.
        hp.ApplyDamage(60);
        Assert.DoesNotContain("HealEffect", run.Screen());
        // The heal effect appears only after 8 s.
        Assert.Contains("object HealEffect", run.Do("wait 8", "screen"));
        // Walking off the spot stops healing at 83 and moves the effect onto the player.
        string screen = run.Do("hold UpArrow 0.4", "hold LeftArrow 0.1", "screen");
        Assert.Equal(83, hp.CurrentHealth);
        Assert.DoesNotContain("HealEffect", screen);
        Assert.Equal(Player.position, GameObject.Find("PlayerEffect").transform.position);
        Assert.DoesNotContain("PlayerEffect", run.Do("wait 2", "screen"));
        // Eight more seconds restore the full 110.
        run.Do("wait 8");
        Assert.Equal(110, hp.CurrentHealth);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SniperBulletPiercesMobsAndCountsOneAccurateShot()
    {
        Run run = Level(8, -8);
        Health a = Mob(8, -4), b = Mob(8, -1.5f);
        // Q switches to the second weapon; one shot passes through both mobs, taking 40 to 59 from
        // each, and counts as one shot and one accurate shot.
        run.Do("key Q", "click 640 60", "wait 1");
        Assert.InRange(a.CurrentHealth, 41, 60);
        Assert.InRange(b.CurrentHealth, 41, 60);
        Assert.Equal(new[] { 1, 1 }, new[] { Stat("ShotsPerformed"), Stat("ShotsAccurate") });
    }

    [Fact]
    public void ShotgunShellSplitsOrAtPointBlankDealsAllPellets()
    {
        Run run = Level(8, -8, "Obrez");
        Health far = Mob(8, -3);
        // At range one shell splits into 6 pellets.
        Assert.Equal(6, Regex.Matches(run.Do("click 640 60", "screen"), "object Pellet ").Count);
        run.Do("wait 1");
        Assert.InRange(far.CurrentHealth, 1, 94);
        // At 1.3 units ahead the shell spawns no pellets and deals 60 at once: 100 − 60 = 40.
        Health close = Mob(8, -6.7f);
        string screen = run.Do("wait 0.1", "click 640 60", "screen");
        Assert.Equal(40, close.CurrentHealth);
        Assert.DoesNotContain("Pellet", screen);
        // Two shells count as 12 shots performed, six each.
        Assert.Equal(12, Stat("ShotsPerformed"));

        // With no level statistic point-blank shots still hit and are gone, the rifle's too.
        Object.DestroyImmediate(GameObject.Find("__LevelStatistic"));
        Object.DestroyImmediate(close.gameObject);
        close = Mob(8, -6.7f, 1000);
        // One shotgun shell and then, after Q, one rifle shot, each dealing 60 at point blank:
        // 1000 − 120 = 880.
        run.Do("wait 2.5", "click 640 60", "key Q", "wait 0.1", "click 640 60", "wait 0.1");
        Assert.Equal(1000 - 60 - 60, close.CurrentHealth);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GrenadeExplodesOnImpactWithItsRangeBonusOrAtItsRange()
    {
        Run run = Level(8, -8, "M79");
        // hit is 5.7 units ahead, side is 1.6 to its right and bonus is 3.15 past it; away, 3.8
        // past it, is out of reach.
        Health hit = Mob(8, -2.3f), side = Mob(9.6f, -2.3f), bonus = Mob(8, 0.85f), away = Mob(8, 1.5f);
        run.Do("click 640 60", "wait 0.5");
        foreach (Health h in new[] { hit, side, bonus }) Assert.InRange(h.CurrentHealth, 21, 40);
        Assert.Equal(100, away.CurrentHealth);
        // The blast pushes side.
        Assert.NotEqual(Vector3.zero, side.rigidbody.velocity);
        GameObject trace = GameObject.Find("trace");
        Assert.Null(trace.transform.parent);
        Assert.Equal(new[] { 1, 1 }, new[] { Stat("ShotsPerformed"), Stat("ShotsAccurate") });
        // Firing at 640 700 hits no mob, so shots performed rise to 2 while accurate shots stay at
        // 1; by then the trace is gone.
        run.Do("wait 3", "click 640 700", "wait 2");
        Assert.False(trace);
        Assert.Equal(new[] { 2, 1 }, new[] { Stat("ShotsPerformed"), Stat("ShotsAccurate") });

        // A mob's grenade flies on through mobs and explodes at its range.
        GameObject shell = (GameObject)Object.Instantiate(GameObject.FindGameObjectWithTag("Weapon").GetComponent<Weapon>().bullet, new Vector3(8, 16, -5), Quaternion.identity);
        shell.GetComponent<AmmoData>().SetAmmoData(shell.transform.position, 6, 20, 10, 10, false);
        run.Do("wait 1");
        Assert.False(shell);
    }

    static GameObject Fx<T>(float clip = 0, float y = 0) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.position = new Vector3(0, y, -4);
        // A clip length above 0 gives the AudioSource a clip of that many seconds; otherwise it
        // gets no clip.
        go.AddComponent<AudioSource>().clip = clip > 0 ? new AudioClip("Sound", clip) : null;
        go.AddComponent<T>();
        return go;
    }

    [Fact]
    public void EffectsDoWhatTheySay()
    {
        Run run = Level(8, -8, "M2");
        GameObject boom = Fx<Explosion>(0.5f), mess = Fx<BloodyMess>(0.5f), dry = Fx<BloodyMess>(), gone = Fx<SelfDestruct>();
        GameObject off = Fx<DisableGameObject>(), text = Fx<FloatText>(0, 17), message = Fx<MessageText>(), shell = Fx<ContactSound>(0, 19);
        Transform blood = new GameObject("Blood").transform, part = new GameObject("Part").transform;
        blood.parent = dry.transform;
        part.parent = off.transform;
        shell.AddComponent<Rigidbody>();
        shell.AddComponent<BoxCollider>();
        // Explosion and BloodyMess with 0.5 s clips still exist at 0.4 s.
        run.Do("wait 0.4", "hold D 0.1");
        Assert.True(boom && mess);
        // DisableGameObject turns off its own object, and with it the child.
        Assert.False(off.activeSelf || part.gameObject.activeSelf);
        Assert.Equal(Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 15)), message.transform.position);
        run.Do("wait 0.2");
        // Both are gone by 0.6 s.
        Assert.False(boom || mess);
        // dry has no clip and goes only once its Blood child is gone.
        Object.Destroy(blood.gameObject);
        run.Do("wait 0.1");
        Assert.False(dry);
        // FloatText has risen from 17.
        Assert.InRange(text.transform.position.y, 17.3f, 18.5f);
        // SelfDestruct is still there at 0.7 s and gone by 3.1 s.
        Assert.True(gone);
        run.Do("wait 2.4");
        Assert.False(gone);
        // Eight seconds of held fire with M2 must log no errors.
        run.Do("mouse 640 60", "down", "wait 8", "up");
        Assert.Empty(Engine.Errors);
    }
}
