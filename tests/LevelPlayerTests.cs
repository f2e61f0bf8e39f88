/*
 * Checks the player's side of a level through the Run helper: spawning with two weapons, music
 * during pause, keyboard and mouse movement and aiming, firing and reloading, the HUD, touch
 * joysticks on the android path, and the pause menu. Level resets the static touch state, saves
 * the music volume and clicks through to the level. Place moves the player and waits for the
 * camera to settle. Input reaches the game through host commands such as key, hold, mouse and
 * touch, or by setting keys on Input directly. Results are read from the printed screen and from
 * scene objects.
 */
using System;
using UnityEngine;
using Xunit;

public class LevelPlayerTests
{
    // New game, then the base menu's start button, with the music volume saved at 40.
    static Run Level(bool android = false)
    {
        Run run = new Run("LocStart", android);
        // ControlsData is static and keeps its values from earlier tests, so the last tap and the
        // move vector are cleared before the level reads them.
        ControlsData.LastTap = -1;
        ControlsData.MoveVector = Vector3.zero;
        // The volume is saved before the level starts, which is why the music plays at 0.4.
        PlayerPrefs.SetInt("MusicVolume", 40);
        run.Do("click 640 620", "click 640 620", "wait 0.1");
        return run;
    }

    /// <summary>
    /// The player is looked up on every use instead of being cached, so the property follows
    /// whichever Player object is in the scene.
    /// </summary>
    static Transform Player { get { return GameObject.Find("Player").transform; } }

    // Puts the player at a place and lets the camera settle over him.
    static void Place(Run run, float x, float z)
    {
        Player.position = new Vector3(x, 16, z);
        run.Do("wait 2");
    }

    [Fact]
    public void SpawnGivesThePlayerBothWeaponsAndMusicFollowsThePause()
    {
        Run run = Level();
        Vector3 p = Player.position;
        // The player stands exactly on one of the spawn points.
        Assert.Contains(p, Array.ConvertAll(GameObject.FindGameObjectsWithTag("PlayerSpawnPoint"), s => s.transform.position));
        TestWeapon hand = Player.GetComponent<TestWeapon>();
        // The first weapon is active and on screen. The second hangs under WeaponPos but is
        // inactive, so it does not appear on screen.
        Assert.Equal(new[] { "MP5(Clone)", "HRifle(Clone)" }, new[] { hand.weapon1.name, hand.weapon2.name });
        Assert.Same(Player.Find("WeaponPos"), hand.weapon2.transform.parent);
        Assert.False(hand.weapon2.activeSelf);
        Assert.Contains("object MP5(Clone)", run.Screen());
        Assert.DoesNotContain("HRifle", run.Screen());
        // Every WeaponName value has a prefab under Resources/Weapon.
        foreach (string w in Enum.GetNames(typeof(WeaponName))) Assert.NotNull(Resources.Load("Weapon/" + w));

        AudioSource music = GameObject.Find("__GameMaster").audio;
        Assert.True(music.isPlaying);
        Assert.Equal(0.4f, music.volume);
        AudioClip track = music.clip;
        // The music stays stopped through thirty seconds of pause. Resuming plays the same clip
        // again, and it is still playing 26 s later.
        run.Do("key Menu", "wait 30");
        Assert.False(music.isPlaying);
        run.Do("key Escape");
        Assert.True(music.isPlaying);
        Assert.Same(track, music.clip);
        run.Do("wait 26");
        Assert.True(music.isPlaying);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void KeysMoveTheLegsWalkTheMouseAimsSolidsStopAndTheCameraFollows()
    {
        Run run = Level();
        Place(run, 5, -8);
        Animation legs = Player.Find("Model").animation;
        Assert.True(legs.IsPlaying("Idle"));
        // A mouse point right of the screen centre turns the player to within 10° of positive x.
        run.Do("mouse 1000 360", "wait 0.1");
        Assert.True(Vector3.Angle(Player.forward, Vector3.right) < 10);
        Input.SetKey(KeyCode.D, true);
        run.Do("wait 1");
        // One second of D moves the player from x=5 to between 10.3 and 10.7, a speed of about 5.5
        // per second.
        Assert.InRange(Player.position.x, 10.3f, 10.7f);
        Assert.True(legs.IsPlaying("RunForward"));
        Input.SetKey(KeyCode.D, false);
        Input.SetKey(KeyCode.W, true);
        run.Do("wait 0.5");
        // W while facing right plays StrafeLeft, so the leg animation depends on movement relative
        // to the way the player faces.
        Assert.True(legs.IsPlaying("StrafeLeft"));
        Input.SetKey(KeyCode.W, false);
        run.Do("wait 0.1");
        Assert.True(legs.IsPlaying("Idle"));

        Place(run, 0, -8);
        // This trigger lies on the player's path at z=-5, and the player walks through it.
        GameObject pickup = new GameObject("Trigger");
        pickup.transform.position = new Vector3(0, 16, -5);
        pickup.AddComponent<BoxCollider>().isTrigger = true;
        run.Do("mouse 640 100", "hold UpArrow 2", "wait 1");
        // The player stops at a z between -1.85 and -1.8, held by something solid ahead.
        Assert.InRange(Player.position.z, -1.85f, -1.8f);
        Vector3 cam = Camera.main.transform.position;
        // The camera settles about 6 behind the player along z.
        Assert.InRange(cam.z - Player.position.z, -6.1f, -5.9f);

        // With no weapon tagged, a fresh Movement still walks the player.
        foreach (GameObject w in GameObject.FindGameObjectsWithTag("Weapon")) w.tag = "Untagged";
        // Destroy takes effect at the end of the frame, so the old Movement is gone by the time
        // the wait has run.
        UnityEngine.Object.Destroy(Player.GetComponent<Movement>());
        Player.gameObject.AddComponent<Movement>();
        float x = Player.position.x;
        // Pressing R with no weapon tagged must log no error, and D still moves the player more
        // than 0.5.
        run.Do("wait 0.1", "key R", "hold D 0.5");
        Assert.True(Player.position.x > x + 0.5f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HoldingTheMouseFiresHitsAndReloadsAndQOrTheSlotSwitches()
    {
        Run run = Level();
        Place(run, 0, -8);
        Health generator = GameObject.FindGameObjectWithTag("Generator").GetComponent<Health>();
        // From (0,-8) the aim point is the generator. One second of fire takes the magazine from
        // 30 to 21, which is 9 shots, and hits the generator.
        string screen = run.Do("mouse 640 140", "down", "wait 1", "screen");
        Assert.Contains("\"4/21\"", screen);
        Assert.Contains("object Shell(Clone)", screen);
        Assert.Matches("text \\(\\d+,\\d+\\) \"\\d+\"", screen);
        Assert.InRange(generator.CurrentHealth, 890, 945);
        // The health bar's red is the share of health lost: at 920 health, red is 0.080 and green
        // is 0.920.
        float red = 1 - generator.CurrentHealth / 1000f;
        Assert.Contains(string.Format("world (0.0, 18.5, 0.0) RGBA({0:0.000}, {1:0.000}, 0.000, 1.000)", red, 1 - red), screen);
        // Holding fire for 2.6 s more empties the magazine. Reloading starts, and the slot turns
        // half-transparent red.
        screen = run.Do("wait 2.6", "screen");
        Assert.Contains("\"Reloading\"", screen);
        Assert.Contains("[WeaponSlot] RGBA(1.000, 0.000, 0.000, 0.500)", screen);
        // After the reload the count of spare magazines falls from 4 to 3.
        Assert.Contains("\"3/30\"", run.Do("up", "wait 2", "screen"));
        // R also reloads a magazine that is only partly used.
        Assert.Contains("\"Reloading\"", run.Do("down", "wait 0.3", "up", "key R", "screen"));
        Assert.Contains("\"2/30\"", run.Do("wait 2", "screen"));
        // Q switches to the HRifle, which shows its own ammo as 4/5. A click on the slot switches
        // back.
        screen = run.Do("key Q", "screen");
        Assert.Contains("guitexture WeaponPic (960,0,320,200) [HRifle]", screen);
        Assert.Contains("\"4/5\"", screen);
        Assert.Contains("[MP5]", run.Do("click 1100 100", "screen"));

        // A control on the joystick layer also acts once per delay while the mouse is held.
        GameObject.Find("Slider").AddComponent<Controls>().button = Controls.Button.UseBonus;
        ControlsData.BonusCount = 5;
        run.Do("wait 0.6", "mouse 188 612", "down", "wait 0.3", "up");
        Assert.Equal(4, ControlsData.BonusCount);
        // The count is static, so it is set back to zero for later tests.
        ControlsData.BonusCount = 0;
    }

    [Fact]
    public void TheHudShowsHealthAmmoMoneyAndThePauseButton()
    {
        Run run = Level();
        string screen = run.Screen();
        Assert.Contains("guitexture SwitchWeapon (960,0,320,200) [WeaponSlot]", screen);
        Assert.Contains("guitexture WeaponPic (960,0,320,200) [MP5]", screen);
        Assert.Contains("guitext AmmoText (1078,121) \"4/30\"", screen);
        Assert.Contains("guitext MoneyText (640,22) \"$0\"", screen);
        Assert.Contains("guitext HPBar (13,144) \"110\\n_____\\n\\n110\" RGBA(0.000, 1.000, 0.000, 1.000)", screen);
        Assert.Contains("guitexture PauseButton (5,5,90,90) [Pause]", screen);
        Assert.Contains("object Healthbar", screen);
        // Each health bar floats in the world in green, coloured from its owner's health.
        Assert.Contains("world (4.0, 17.5, 2.0) RGBA(0.000, 1.000, 0.000, 1.000)", screen);
        Assert.Contains("world (0.0, 18.5, 0.0) RGBA(0.000, 1.000, 0.000, 1.000)", screen);
        // With no bonuses, no bonus control is shown.
        Assert.DoesNotContain("Bonus", screen);
        Player.GetComponent<Health>().ApplyDamage(55);
        // At 55 of 110 health, half is lost, so the HUD shows red 0.5 and green 0.5.
        Assert.Contains("\"55\\n_____\\n\\n110\" RGBA(0.500, 0.500, 0.000, 1.000)", run.Do("wait 0.1", "screen"));
    }

    [Fact]
    public void TouchJoysticksMoveAimAndFireAndButtonsActOncePerDelay()
    {
        Run run = Level(android: true);
        float x = Player.position.x;
        // Finger 1 stays on the left joystick for about half a second (25 frames of 0.02 s). With
        // the following second, this moves the player 2.6 to 2.9 along x.
        run.Do("touch 1 188 612 Began", "wait 0.02");
        for (int i = 0; i < 24; i++) run.Do("touch 1 188 612 Stationary", "wait 0.02");
        run.Do("wait 1");
        Assert.InRange(Player.position.x - x, 2.6f, 2.9f);

        // A bare object tagged Mob is enough for the right joystick's aim to find it.
        GameObject mob = new GameObject("Mob");
        mob.tag = "Mob";
        mob.transform.position = Player.position + new Vector3(8, 0, 2);
        // Touching the right joystick turns the player to face the mob, to within 1°, and fires
        // one shot, so the readout goes from 4/30 to 4/29.
        string screen = run.Do("touch 2 1250 612 Began", "wait 0.02", "screen");
        Assert.True(Vector3.Angle(Player.forward, mob.transform.position - Player.position) < 1);
        Assert.Contains("\"4/29\"", screen);
        UnityEngine.Object.Destroy(mob);
        // With the mob gone, this touch on the right joystick turns the player to face positive z.
        run.Do("wait 0.2", "touch 2 1172 540 Began", "wait 0.02");
        Assert.True(Vector3.Angle(Player.forward, Vector3.forward) < 1);

        // Two taps on the slot button 0.02 s apart switch the weapon only once. A finger held
        // there does not switch it again, and a fresh tap after that switches back.
        run.Do("touch 3 1100 100 Began", "wait 0.02", "touch 3 1100 100 Began", "wait 0.02");
        Assert.Contains("[HRifle]", run.Do("wait 0.5", "touch 3 1100 100 Stationary", "wait 0.02", "screen"));
        Assert.Contains("[MP5]", run.Do("touch 3 1100 100 Began", "wait 0.02", "screen"));

        // Finger 0 on open ground aims, not the joystick, and a Reload button reloads.
        Vector3 at = Player.position;
        // A touch and drag away from both joysticks leaves the player where he was.
        run.Do("touch 0 900 300 Began", "wait 0.02", "touch 0 900 300 Moved", "wait 0.1");
        Assert.Equal(at, Player.position);
        // The same button, given the Reload role, reloads on the next tap.
        GameObject.Find("SwitchWeapon").GetComponent<Controls>().button = Controls.Button.Reload;
        Assert.Contains("\"Reloading\"", run.Do("wait 0.5", "touch 3 1100 100 Began", "wait 0.02", "screen"));
    }

    [Fact]
    public void MenuKeyOrPauseButtonPausesAndThePauseMenuResumesBuysLeavesOrQuits()
    {
        Run run = Level();
        float x = Player.position.x;
        // Pausing sets timeScale to 0, so holding D moves the player not at all. The pause
        // button's picture changes to Play.
        string screen = run.Do("key Menu", "hold D 0.5", "screen");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(x, Player.position.x);
        Assert.Contains("button (320,77,640,102) \"Continue\"", screen);
        Assert.Contains("guitexture PauseButton (5,5,90,90) [Play]", screen);
        run.Do("key Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("Continue", run.Screen());

        // The on-screen pause button at (50,50) pauses just as the Menu key does.
        run.Do("click 50 50");
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("url: market://details?id=", run.Do("click 640 360"));
        run.Do("click 640 128");
        Assert.Equal(1, Time.timeScale);
        run.Do("key Menu");
        // Leaving to Loc0 from the pause menu sets timeScale back to 1.
        Assert.Contains("scene: Loc0", run.Do("click 640 476"));
        Assert.Equal(1, Time.timeScale);

        run = Level();
        // A fresh level is needed, since the one above was left. The lowest pause-menu button
        // quits.
        Assert.Contains("quit", run.Do("key Menu", "click 640 592"));
    }
}
