/*
 * Plays whole levels through the Run helper and checks the enemy side end to end: waves spawning
 * and clearing, mobs choosing targets and hitting them, turret fire, damage numbers and rewards,
 * the player's respawn, game over, victory, restart and the way back to the menu. Each test starts
 * with Play, adds mobs with Spawn and inspects the scene with Find, Tagged and Gap, moving
 * simulated time forward with wait commands. Some state outlives a test, namely the static control
 * lock and PlayerPrefs counters, and several assertions read it.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// xUnit makes a new instance for each test and calls Dispose after it, so the lock is cleared even
/// when an assertion fails midway.
/// </summary>
public class LevelEnemyTests : IDisposable
{
    // Game over locks the controls in a static that outlives the test.
    public void Dispose() { ControlsData.Locked = false; }

    // New game, then the start button (PlayScene0) or a test's level built the same way.
    static Run Play(string level = null)
    {
        // Both levels are registered on every call, before the host starts, so any test can name
        // either one. The Quiet level suits tests that spawn their own mobs. Short ends with one
        // wave titled LAST that holds a single Ghoul.
        Scenes.Level("Quiet", new[] { Scenes.WaveEntry(0, 0, 0, 0, ""), Scenes.WaveEntry(1e6f, 1e6f, 0, 0, "") });
        Scenes.Level("Short", new[] { Scenes.WaveEntry(0, 0, 0, 0, ""), Scenes.WaveEntry(1, 3, 1, 1, "LAST", Scenes.MobPrefab("Ghoul")) });
        // The first click at (640,620) is taken on the LocStart screen. The second is either the
        // same click on the next screen or, when a level is named, a zero wait before LoadLevel
        // replaces the scene.
        Run run = new Run("LocStart");
        run.Do("click 640 620", level == null ? "click 640 620" : "wait 0");
        if (level != null) Application.LoadLevel(level);
        // Lets the new scene run a few frames so the player, turrets and generator exist before
        // the test looks them up.
        run.Do("wait 0.1");
        return run;
    }

    static Health Spawn(string mob, float x, float z, int health = 100000)
    {
        // Height 16 is the floor level the tests later expect walking mobs to keep.
        Health m = ((GameObject)Object.Instantiate(Scenes.MobPrefab(mob), new Vector3(x, 16, z), Quaternion.identity)).GetComponent<Health>();
        // The default of 100000 keeps a mob alive through the fights the tests watch, and tests
        // treat 100000 as full health. A small value such as 1 or 60 lets a single hit kill it.
        m.maxHealth = health;
        return m;
    }

    static Health Find(string name) { return GameObject.Find(name).GetComponent<Health>(); }
    static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }
    /// <summary>
    /// This is a centre-to-centre distance, so the reach ranges asserted below leave room for the
    /// size of each body.
    /// </summary>
    static float Gap(Component a, Component b) { return Vector3.Distance(a.transform.position, b.transform.position); }
    /// <summary>
    /// The wall has a BoxCollider and no renderer. It blocks walking and sight without showing on
    /// screen.
    /// </summary>
    static void Wall(Vector3 at, Vector3 size) { GameObject w = new GameObject("Wall"); w.transform.position = at; w.AddComponent<BoxCollider>().size = size; }

    [Fact]
    public void WavesSpawnUpToTheirMaxEndAndWaitForAClearSceneUntilTheDemoStop()
    {
        Run run = Play();
        // Turrets are removed so they cannot kill the wave's mobs and upset the mob counts below.
        foreach (GameObject t in Tagged("Turret")) Object.DestroyImmediate(t);
        Transform door = Tagged("Door")[0].transform;
        float z = door.position.z;
        Assert.Contains("text (640,360) \"WAVE 1\" RGBA(1.000, 0.000, 0.000, 1.000)", run.Do("wait 2.95", "screen"));
        // The first mob stands within 0.2 of one of the spawn points.
        Assert.Contains(Tagged("EnemySpawnPoint"), p => Gap(p.transform, Tagged("Mob").Single().transform) < 0.2f);
        Assert.True(GameObject.Find("Sun").GetComponent<Light>().intensity < 0.6f);
        run.Do("wait 1");
        // By now the door has slid more than 0.5 along negative z.
        Assert.True(door.position.z < z - 0.5f);
        run.Do("wait 2.5");
        // The mob count grows over time: two after 6.45 s, then three after another ten seconds.
        Assert.Equal(2, Tagged("Mob").Length);
        run.Do("wait 10");
        Assert.Equal(3, Tagged("Mob").Length);
        // The wave is announced as cleared in green even though its mobs are still alive.
        Assert.Contains("\"WAVE 1 CLEARED\" RGBA(0.000, 1.000, 0.000, 1.000)", run.Do("wait 4", "screen"));
        // With mobs still standing, ten more seconds pass without the next wave starting.
        Assert.DoesNotContain("\"WAVE 2\"", run.Do("wait 10", "screen"));
        foreach (GameObject m in Tagged("Mob")) m.GetComponent<Health>().Kill();
        Assert.Contains("\"WAVE 2\"", run.Do("wait 4.5", "screen"));
        // Kills whatever spawns, once a second for up to 60 simulated seconds, until the demo
        // limit stops the game.
        for (int i = 0; i < 60 && !run.Screen().Contains("GAME STOPPED"); i++)
        {
            foreach (GameObject m in Tagged("Mob")) m.GetComponent<Health>().Kill();
            run.Do("wait 1");
        }
        Assert.Contains("label (320,193,640,102) \"DEMO VERSION. GAME STOPPED.\"", run.Screen());
        // Engine.Errors gathers errors logged during the run. The test fails if any were logged.
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MobsWalkToTheirTargetsAndHitAndTheCocabotShootsDivesAndExplodes()
    {
        Run run = Play("Quiet");
        Health player = Find("Player"), generator = Find("Generator");
        // The player is moved before the mobs spawn, so the Hunter goes to this spot.
        player.transform.position = new Vector3(10, 16, -10);
        run.Do("wait 0.1");
        // A huge health pool keeps the player alive through ten seconds of hits, so the loss can
        // be measured below.
        player._curHealth = 100000;
        Health turret = Find("Turret");
        // A 17-long collider along z at x=5 stands in the scene while the mobs walk to their
        // targets.
        Wall(new Vector3(5, 16, -11.5f), new Vector3(1, 4, 17));
        Health ghoul = Spawn("Ghoul", -20, 0), hunter = Spawn("Hunter", 16, -20), wrecker = Spawn("Wrecker", -16, 10);
        Health brute = Spawn("Brute", 20, -4);
        run.Do("wait 10");
        // Each stops in reach: MobAi 1 from the target's bounds, StandartAI 2.5 from its centre.
        // The Brute takes the nearest turret while one stands.
        Assert.InRange(Gap(ghoul, generator), 1.9f, 3.1f);
        Assert.InRange(Gap(wrecker, turret), 1, 2.6f);
        Assert.InRange(Gap(hunter, player), 0.7f, 3.5f);
        // The other turret is the one the Wrecker did not pick, and the Brute goes for it.
        Health other = Tagged("Turret").Select(t => t.GetComponent<Health>()).Single(t => t != turret);
        Assert.InRange(Gap(brute, other), 0.7f, 2.5f);
        // The ground mobs keep to height 16, to one decimal place.
        Assert.All(new[] { ghoul, hunter, wrecker }, m => Assert.Equal(16, m.transform.position.y, 1));
        Assert.InRange(generator.CurrentHealth, 850, 980);
        Assert.InRange(turret.CurrentHealth, 150, 290);
        Assert.True(other.CurrentHealth < other.maxHealth);
        // Over the ten seconds the player loses between 30 and 300 health.
        Assert.InRange(player.CurrentHealth, 100000 - 300, 100000 - 30);

        // With no turret left a Brute takes the player in sight, else the generator.
        foreach (GameObject go in Tagged("Turret").Concat(Tagged("Mob"))) Object.DestroyImmediate(go);
        brute = Spawn("Brute", 20, -4);
        // This Brute starts at (-12,-12). The assertion below shows it goes for the generator, not
        // the player.
        Health hidden = Spawn("Brute", -12, -12);
        run.Do("wait 10");
        Assert.InRange(Gap(brute, player), 0.7f, 2.5f);
        Assert.InRange(Gap(hidden, generator), 1.9f, 2.5f);

        foreach (GameObject go in Tagged("Mob")) Object.DestroyImmediate(go);
        // With health at 110, the range asserted below means the drone deals between 25 and 50
        // damage in all (110-40-10=60 up to 110-25=85).
        player._curHealth = 110;
        LevelStatistic stats = GameObject.Find("__LevelStatistic").GetComponent<LevelStatistic>();
        // The baseline is read before the drone appears, so any shot the drone fires that counted
        // as the player's would change this value.
        int shots = stats.GetLevelStat("ShotsPerformed").BaseValue;
        Animation bot = Spawn("Cocabot", 10, -28).GetComponentInChildren<Animation>();
        run.Do("wait 0.1");
        // The drone plays Compress right after it spawns.
        Assert.True(bot.IsPlaying("Compress"));
        string seen = "";
        // The screen is sampled every 0.1 s for six seconds, since the bullet and the explosion
        // each exist only briefly.
        for (int i = 0; i < 60; i++) seen += run.Do("wait 0.1", "screen");
        Assert.Contains("object CocabotBullet(Clone)", seen);
        Assert.Contains("object Explosion(Clone)", seen);
        // Exploding removes the drone, so no Mob is left.
        Assert.Empty(Tagged("Mob"));
        Assert.InRange(player.CurrentHealth, 110 - 40 - 10, 110 - 25);
        // The drone's shots are not the player's.
        Assert.Equal(shots, stats.GetLevelStat("ShotsPerformed").BaseValue);

        // With no player left the Brute still searches, and walks to the generator.
        hidden = Spawn("Brute", -12, -12);
        // The player is destroyed at once, so the Brute's next search finds no player.
        Object.DestroyImmediate(player.gameObject);
        run.Do("wait 8");
        Assert.InRange(Gap(hidden, generator), 1.9f, 2.5f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ATurretFiresBothMuzzlesAtAMobInRangeAndInSightAndExplodes()
    {
        // The Quiet level keeps waves out of the way. The player is then moved to (10,10), away
        // from the Ghouls.
        Run run = Play("Quiet");
        Find("Player").transform.position = new Vector3(10, 16, 10);
        // The collider sits between the hidden Ghoul at (-4,-5) and the turret on that side.
        Wall(new Vector3(-4, 16, -1), new Vector3(2, 4, 1));
        Health hidden = Spawn("Ghoul", -4, -5), far = Spawn("Ghoul", 4, -9), near = Spawn("Ghoul", 4, -6);
        // With their AI off, the Ghouls stay where they are, so only range and sight decide which
        // one is hit.
        foreach (Health m in new[] { hidden, far, near }) m.GetComponent<MobAi>().enabled = false;
        // This finds the gun part of the turret on the positive-x side.
        Transform gun = Tagged("Turret").First(t => t.transform.position.x > 0).transform.Find("Turret_Gun");
        run.Do("wait 1.5");
        string[] xs = { };
        // The screen is polled every 0.02 s, for at most 2 s, until two turret bullets are on
        // screen at once. The world x of each bullet is captured.
        for (int i = 0; i < 100 && xs.Length < 2; i++)
            xs = Regex.Matches(run.Do("wait 0.02", "screen"), @"TurretBullet\(Clone\) \S+ world \(([-\d.]+)").Select(m => m.Groups[1].Value).ToArray();
        // The two bullets have different x positions, so they came from two separate muzzles.
        Assert.NotEqual(xs[0], xs[1]);
        // The gun has turned to within 15° of negative z, toward the near Ghoul at (4,-6).
        Assert.True(Vector3.Angle(gun.forward, Vector3.back) < 15);
        run.Do("wait 2");
        Assert.True(near.CurrentHealth < 100000);
        // The far Ghoul at (4,-9) was never hit, so it is out of range. The hidden one was never
        // hit either, since the wall blocks the turret's sight.
        Assert.Equal(100000, far.CurrentHealth);
        Assert.Equal(100000, hidden.CurrentHealth);

        // Killing the turret's root object makes it explode and leaves one turret.
        gun.root.GetComponent<Health>().Kill();
        Assert.Contains("object Explosion(Clone)", run.Do("wait 0.02", "screen"));
        Assert.Single(Tagged("Turret"));
    }

    [Fact]
    public void DamageShowsAKillPaysThePlayerRespawnsAndTheGeneratorsDeathIsGameOver()
    {
        Run run = Play("Quiet");
        // This Ghoul has 60 health, so the two hits below, 12 and then 60, add up to 72 and kill
        // it.
        Health mob = Spawn("Ghoul", 20, -20, 60);
        run.Do("wait 0.1");
        // The damage shows as floating text reading "12".
        mob.ApplyDamage(12, true);
        Assert.Contains("\"12\"", run.Screen());
        mob.ApplyDamage(60, true);
        string screen = run.Do("wait 0.1", "screen");
        // The kill shows its reward of $100 in green and adds the same amount to the money readout
        // and to the level statistics.
        Assert.Contains("\"$100\" RGBA(0.000, 1.000, 0.000, 1.000)", screen);
        Assert.Contains("guitext MoneyText (640,22) \"$100\"", screen);
        LevelStatistic stats = GameObject.Find("__LevelStatistic").GetComponent<LevelStatistic>();
        Assert.Equal(100, stats.GetLevelStat("EarnedMoney").BaseValue);
        Assert.Equal(1, stats.GetLevelStat("KilledEnemy").BaseValue);

        Health player = Find("Player");
        // Firing at the top of the screen uses up some ammo, so the "4/30" readout after the
        // respawn shows the ammo was refilled.
        run.Do("mouse 640 100", "down", "wait 0.5", "up");
        Assert.DoesNotContain("\"4/30\"", run.Screen());
        float camera = Camera.main.transform.position.y;
        // 500 damage is more than the player's full health of 110, so the player dies and the
        // object leaves the screen.
        player.ApplyDamage(500);
        screen = run.Do("wait 0.1", "screen");
        Assert.DoesNotContain("object Player", screen);
        // A red countdown starts at 5 and reads 4 a second later. The camera keeps its height in
        // the meantime.
        Assert.Contains("text (640,360) \"5\" RGBA(1.000, 0.000, 0.000, 1.000)", screen);
        Assert.Contains("\"4\"", run.Do("wait 1", "screen"));
        Assert.Equal(camera, Camera.main.transform.position.y, 1);
        // About 5.3 s after death the player is back, with full health and full ammo, and the
        // controls are free.
        screen = run.Do("wait 4.2", "screen");
        Assert.Contains("object Player", screen);
        Assert.Contains("\"110\\n_____\\n\\n110\"", screen);
        Assert.Contains("\"4/30\"", screen);
        Assert.False(ControlsData.Locked);

        Find("Generator").Kill();
        screen = run.Do("wait 0.1", "screen");
        Assert.Contains("label (320,193,640,102) \"Game Over\"", screen);
        // Game over removes the turrets, plays a sound effect and adds the finished game and the
        // kill to the saved PlayerPrefs counters.
        Assert.Empty(Tagged("Turret"));
        Assert.NotNull(GameObject.Find("SoundEffect"));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalGamesFinished"));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalKills"));
        Assert.True(ControlsData.Locked);
        // Game over locks the controls. Opening the menu and clicking its button unlocks them.
        run.Do("key Menu", "click 640 244");
        Assert.False(ControlsData.Locked);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AfterTheLastWaveAndItsLastMobTheLevelIsWon()
    {
        Run run = Play("Short");
        // The last wave's title is on screen after one second, and its single Ghoul has spawned.
        Assert.Contains("\"LAST\"", run.Do("wait 1", "screen"));
        Health last = Tagged("Mob").Single().GetComponent<Health>();
        Assert.Contains("\"LAST CLEARED\"", run.Do("wait 2", "screen"));
        // The wave is marked as cleared, but the level is not won while its last mob is alive.
        Assert.DoesNotContain("WinGame", run.Do("wait 2", "screen"));
        last.Kill();
        // Once the mob dies, the WinGame texture appears within 0.5 s and the VICTORY label about
        // 3.5 s later.
        Assert.Contains("[WinGame]", run.Do("wait 0.5", "screen"));
        Assert.Contains("label (320,193,640,102) \"VICTORY!\"", run.Do("wait 3.5", "screen"));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalGamesFinished"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RestartGivesAFreshLevelAndBackToMenuBringsTheMoneyToSpend()
    {
        Run run = Play();
        // Three one-health Ghouls at x -20, 0 and 20. The 5 damage each takes below kills all
        // three.
        Health[] mobs = new[] { -20f, 0, 20 }.Select(x => Spawn("Ghoul", x, -20, 1)).ToArray();
        run.Do("wait 0.1");
        foreach (Health m in mobs) m.ApplyDamage(5, true);
        Find("Generator").Kill();
        // Clicking the middle of the game-over screen reloads PlayScene0.
        Assert.Contains("scene: PlayScene0", run.Do("wait 0.1", "click 640 360"));
        // After the restart the level is fresh, with two turrets and $0 again, and the keys still
        // move the player.
        Assert.Equal(2, Tagged("Turret").Length);
        Assert.Contains("\"$0\"", run.Do("wait 0.1", "screen"));
        float x0 = Find("Player").transform.position.x;
        run.Do("hold D 0.5");
        Assert.True(Find("Player").transform.position.x > x0 + 1);
        // The saved money is kept across the restart and is not shown in the level's $0.
        Assert.Equal(1050, PlayerPrefs.GetInt("Money"));

        Health mob = Spawn("Ghoul", 20, -20, 1);
        run.Do("wait 0.1");
        mob.ApplyDamage(5, true);
        Find("Generator").Kill();
        // This button on the game-over screen loads the Loc0 menu and leaves the controls
        // unlocked.
        Assert.Contains("scene: Loc0", run.Do("wait 0.1", "click 640 476"));
        Assert.False(ControlsData.Locked);
        // The menu shows $1150, which is the 1050 saved before plus the $100 for this one kill.
        Assert.Contains("\"$1150\"", run.Do("click 1000 450", "screen"));
        // This click spends 1000 of it and leaves $150.
        Assert.Contains("\"$150\"", run.Do("click 1000 170", "screen"));
    }
}
