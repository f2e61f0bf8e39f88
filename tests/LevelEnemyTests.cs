using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelEnemyTests : IDisposable
{
    // Game over locks the controls in a static that outlives the test.
    public void Dispose() { ControlsData.Locked = false; }

    // New game, then the base menu's start button (PlayScene0), or another level of the same build.
    static Run Play(string level = null)
    {
        Scenes.Level("Quiet", new[] { Scenes.WaveEntry(0, 0, 0, 0, ""), Scenes.WaveEntry(1e6f, 1e6f, 0, 0, "") });
        Scenes.Level("Short", new[] { Scenes.WaveEntry(0, 0, 0, 0, ""), Scenes.WaveEntry(1, 3, 1, 1, "LAST", Scenes.MobPrefab("Ghoul")) });
        Run run = new Run("LocStart");
        run.Do("click 640 620");
        Application.LoadLevel(level ?? "PlayScene0");
        run.Do("wait 0.1");
        return run;
    }

    static Health Spawn(string mob, float x, float z, int health = 100000)
    {
        GameObject m = (GameObject)UnityEngine.Object.Instantiate(Scenes.MobPrefab(mob), new Vector3(x, 16, z), Quaternion.identity);
        m.GetComponent<Health>().maxHealth = health;
        return m.GetComponent<Health>();
    }

    static Health Find(string name) { return GameObject.Find(name).GetComponent<Health>(); }
    static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }
    static float Gap(Component a, Vector3 b) { return Vector3.Distance(a.transform.position, b); }

    [Fact]
    public void WavesBeginSpawnUpToTheirMaxEndAndWaitForAClearSceneUntilTheDemoStop()
    {
        Run run = Play();
        foreach (GameObject t in Tagged("Turret")) UnityEngine.Object.DestroyImmediate(t);
        Light sun = GameObject.Find("Sun").GetComponent<Light>();
        Vector3 door = Tagged("Door")[0].transform.position;
        Vector3[] points = Tagged("EnemySpawnPoint").Select(p => p.transform.position).ToArray();
        Assert.Empty(Tagged("Mob"));
        string screen = run.Do("wait 2.95", "screen");
        Assert.Contains("text (640,360) \"WAVE 1\" RGBA(1.000, 0.000, 0.000, 1.000)", screen);
        Assert.Contains(points, p => Gap(Tagged("Mob").Single().transform, p) < 0.2f);
        Assert.True(sun.intensity < 0.6f);
        run.Do("wait 1");
        Assert.NotEqual(door, Tagged("Door")[0].transform.position);
        run.Do("wait 2.5");
        Assert.Equal(2, Tagged("Mob").Length);
        run.Do("wait 10");
        Assert.Equal(3, Tagged("Mob").Length);
        Assert.Contains("\"WAVE 1 CLEARED\" RGBA(0.000, 1.000, 0.000, 1.000)", run.Do("wait 4", "screen"));
        Assert.DoesNotContain("\"WAVE 2\"", run.Do("wait 10", "screen"));
        Assert.Equal(3, Tagged("Mob").Length);
        foreach (GameObject m in Tagged("Mob")) m.GetComponent<Health>().Kill();
        Assert.Contains("\"WAVE 2\"", run.Do("wait 4.5", "screen"));
        for (int i = 0; i < 60 && !run.Screen().Contains("GAME STOPPED"); i++)
        {
            foreach (GameObject m in Tagged("Mob")) m.GetComponent<Health>().Kill();
            run.Do("wait 1");
        }
        screen = run.Screen();
        Assert.Contains("label (320,193,640,102) \"DEMO VERSION. GAME STOPPED.\"", screen);
        Assert.Contains("button (320,309,640,102) \"Restart\"", screen);
        Assert.True(ControlsData.Locked);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MobsGoForTheirTargetsOnTheGroundAndHitThemAndTheCocabotDivesAndExplodes()
    {
        Run run = Play("Quiet");
        Health player = Find("Player"), generator = Find("Generator");
        player.transform.position = new Vector3(10, 16, -10);
        run.Do("wait 0.1");
        player._curHealth = 100000;
        Health turret = Tagged("Turret").Select(t => t.GetComponent<Health>()).First(t => t.transform.position.x < 0);
        GameObject wall = new GameObject("Wall");
        wall.transform.position = new Vector3(5, 16, -11.5f);
        wall.AddComponent<BoxCollider>().size = new Vector3(1, 4, 17);
        Health ghoul = Spawn("Ghoul", -20, 0), hunter = Spawn("Hunter", 16, -20), wrecker = Spawn("Wrecker", -16, 10);
        Health seen = Spawn("Brute", 20, -4), hidden = Spawn("Brute", -12, -12);
        run.Do("wait 10");
        // Each stops within its reach of the target's bounds (MobAi: 1 from a box; StandartAI: 2.5 from its centre).
        Assert.InRange(Gap(ghoul, generator.transform.position), 1.9f, 3.1f);
        Assert.InRange(Gap(wrecker, turret.transform.position), 1, 2.6f);
        Assert.InRange(Gap(hunter, player.transform.position), 0.7f, 3.5f);
        Assert.InRange(Gap(seen, player.transform.position), 0.7f, 2.5f);
        Assert.InRange(Gap(hidden, generator.transform.position), 1.9f, 2.5f);
        Assert.All(new[] { ghoul, hunter, wrecker }, m => Assert.Equal(16, m.transform.position.y, 1));
        Assert.InRange(generator.CurrentHealth, 850, 980);
        Assert.InRange(turret.CurrentHealth, 150, 290);
        Assert.InRange(player.CurrentHealth, 100000 - 300, 100000 - 30);

        foreach (GameObject go in Tagged("Turret").Concat(Tagged("Mob"))) UnityEngine.Object.DestroyImmediate(go);
        player._curHealth = 110;
        Animation bot = Spawn("Cocabot", 10, -28).GetComponentInChildren<Animation>();
        run.Do("wait 0.1");
        Assert.True(bot.IsPlaying("Compress"));
        string seenOnScreen = "";
        for (int i = 0; i < 60; i++) seenOnScreen += run.Do("wait 0.1", "screen");
        Assert.Contains("object CocabotBullet(Clone)", seenOnScreen);
        Assert.Contains("object Explosion(Clone)", seenOnScreen);
        Assert.Empty(Tagged("Mob"));
        Assert.InRange(player.CurrentHealth, 110 - 40 - 10, 110 - 25);
        Assert.Empty(Engine.Errors);
    }
}
