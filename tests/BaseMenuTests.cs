/*
 * Drives the base menu scenes through Run, some of them from saved profiles: starting a new game,
 * the weapon store, buying stats with money, the level 3 demo limit, saving on leave and
 * reloading, and starting a level. Screens are checked as the text lines Run prints for each GUI
 * call, and PlayerPrefs read back show what the menu saved.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BaseMenuTests
{
    // Main screen: Buy (150,200), BACK (150,440), Store (1000,200), Stats (1000,450), start (640,620).
    // Stats screen: stat buttons at x 1000, Speed y 170, Health y 260; Back to main (640,630).

    // A saved profile as the game stores it, each stat's cost included.
    static string Prefs(params string[] lines)
    {
        // Each line holds name, type and value separated by tabs; every StatName gets a cost of
        // 1000, the price the first buy takes.
        string file = Path.GetTempFileName();
        File.WriteAllLines(file, lines);
        foreach (string stat in System.Enum.GetNames(typeof(StatName)))
            File.AppendAllText(file, stat + " - cost\tint\t1000\n");
        return file;
    }

    [Fact]
    public void NewGameMakesOneFreshCharacterKeptAcrossScenes()
    {
        Run run = new Run("LocStart");
        // start in LocStart begins a new game and loads Loc0.
        Assert.Contains("scene: Loc0", run.Do("click 640 620"));
        GameObject baseChar = GameObject.Find("BaseChar");
        BaseCharacter c = baseChar.GetComponent<BaseCharacter>();
        Assert.Equal(750, c.FreeMoney);
        Assert.Equal(1, c.Level);
        for (int i = 0; i < 5; i++) Assert.Equal(1, c.GetPlayerStat(i).BaseValue);
        Assert.Equal("MP5", c.WeaponSlot1);
        Assert.Equal("HRifle", c.WeaponSlot2);
        // BACK and then start again reach Loc0 with the same BaseChar object, not a second one.
        Assert.Contains("scene: Loc0", run.Do("click 150 440", "click 640 620"));
        Assert.Same(baseChar, GameObject.Find("BaseChar"));
    }

    [Fact]
    public void StoreLocksWeaponsSwapsSlotsAndScrollsByTouch()
    {
        Run run = new Run("Loc0", android: true);
        Transform fan = GameObject.Find("Fan").transform;
        // After one second the generator is shown and the fan has turned to about 90 degrees about
        // z.
        Assert.Contains("object Generator", run.Do("wait 1", "screen"));
        Assert.InRange(fan.eulerAngles.z, 89, 92);
        // Opening the store and clicking again selects weapon 2 of 20, the UMP, which is locked,
        // so its locked picture and message show and the slot and main screen parts do not.
        string locked = run.Do("click 1000 200", "click 1000 200", "screen");
        Assert.Contains("selected 2 of 20 [Textures/Weapon/Locked/UMP]", locked);
        Assert.Contains("\"Weapon is locked.\"", locked);
        Assert.DoesNotContain("SLOT 1", locked);
        Assert.DoesNotContain("Generator", locked);

        // Picking the hunting rifle and putting it into slot 1 swaps it with the MP5 and writes
        // both slots to PlayerPrefs at once.
        string swapped = run.Do("click 700 200", "click 150 480", "screen");
        Assert.Contains("\"Hunting Rifle\"", swapped);
        Assert.Contains("box (254,379,320,206) [Textures/Weapon/HRifle]", swapped);
        Assert.Contains("box (706,379,320,206) [Textures/Weapon/MP5]", swapped);
        Assert.Equal("HRifle", PlayerPrefs.GetString("WeaponSlot1"));
        Assert.Equal("MP5", PlayerPrefs.GetString("WeaponSlot2"));

        // Slot 2's button swaps them back.
        run.Do("click 1130 480");
        Assert.Equal("MP5", PlayerPrefs.GetString("WeaponSlot1"));
        Assert.Equal("HRifle", PlayerPrefs.GetString("WeaponSlot2"));

        // Dragging 200 px to the left by touch scrolls the weapon toolbar to a negative x.
        string dragged = run.Do("touch 0 800 200 Began", "wait 0.02", "touch 0 600 200 Moved", "wait 0.04", "screen");
        Assert.Contains("toolbar (-", dragged);
    }

    [Fact]
    public void StatsBuyRaiseTheLevelAndStopAtTheDemoLimit()
    {
        string file = Prefs("Level\tint\t1", "Money\tint\t2500");
        Run run = new Run("Loc0", prefs: file);
        // Buying Speed once: 2500 − 1000 = 1500, level 2, Speed 2 with its next cost shown as
        // 1210, and the UMP offered for unlock.
        string bought = run.Do("click 1000 450", "click 1000 170", "wait 0.2", "screen");
        Assert.Contains("\"$1500\"", bought);
        Assert.Contains("\"Level:2\"", bought);
        Assert.Contains("box (474,136,426,85) \"$1210\"", bought);
        Assert.Contains("button (899,136,324,85) \"2\"", bought);
        Assert.Contains("[Textures/Weapon/Unlock]", bought);
        Assert.Contains("[Textures/Weapon/UMP]", bought);
        Assert.DoesNotContain("Generator", bought);

        // Second buy: 1500 − 1210 = 290 and Speed 3; the third click would go past 3, so it opens
        // the full version window instead of buying.
        run.Do("click 1000 170");
        string demo = run.Do("click 1000 170", "screen");
        Assert.Contains("\"$290\"", demo);
        Assert.Contains("button (899,136,324,85) \"3\"", demo);
        Assert.Contains("window (10,10,1260,700) \"Upgrading over level 3 is only available on full version", demo);
        // The window's left button opens the store page and the right one closes it.
        Assert.Contains("url: market://details?id=", run.Do("click 200 600"));
        Assert.DoesNotContain("window", run.Do("click 1000 600", "screen"));

        // Health costs 1000, more than the 290 left, so nothing changes.
        string poor = run.Do("click 1000 260", "screen");
        Assert.Contains("\"$290\"", poor);
        Assert.Contains("button (899,223,324,85) \"1\"", poor);
        File.Delete(file);
    }

    [Fact]
    public void LeavingStatsSavesAndLoc0ReadsItBackLaterAndInTheNextRun()
    {
        string file = Prefs("Level\tint\t1", "Money\tint\t5000");
        Run run = new Run("Loc0", prefs: file);
        // Escape leaves the stats screen and saves the bought stat together with its new cost.
        run.Do("click 1000 450", "click 1000 170", "key Escape");
        Assert.Equal(2, PlayerPrefs.GetInt("BonusSpeed"));
        Assert.Equal(1210, PlayerPrefs.GetInt("BonusSpeed - cost"));
        // Buying Health and going back to main saves the money: 5000 − 1000 − 1000 = 3000.
        run.Do("click 1000 450", "click 1000 260", "click 640 630");
        Assert.Equal(3000, PlayerPrefs.GetInt("Money"));

        // BACK to the start menu, then 640 90 there returns to Loc0, which reads the saved values
        // again.
        run.Do("click 150 440", "wait 0.1", "click 640 90");
        string again = run.Do("click 1000 450", "screen");
        Assert.Contains("\"$3000\"", again);
        Assert.Contains("button (899,223,324,85) \"2\"", again);

        // A new Run on the same file shows the values saved in the first one.
        run = new Run("Loc0", prefs: file);
        string next = run.Do("click 1000 450", "screen");
        Assert.Contains("\"$3000\"", next);
        Assert.Contains("\"Level:2\"", next);
        Assert.Contains("box (474,136,426,85) \"$1210\"", next);
        Assert.Contains("button (899,136,324,85) \"2\"", next);
        File.Delete(file);
    }

    [Fact]
    public void SavedStatsAndLevelAreClampedToOneToThree()
    {
        // Level 9 and Speed 7 show as 3, and Health 0 shows as 1.
        string file = Prefs("Level\tint\t9", "BonusSpeed\tint\t7", "MaxHealth\tint\t0");
        Run run = new Run("Loc0", prefs: file);
        string stats = run.Do("click 1000 450", "screen");
        Assert.Contains("\"Level:3\"", stats);
        Assert.Contains("button (899,136,324,85) \"3\"", stats);
        Assert.Contains("button (899,223,324,85) \"1\"", stats);
        File.Delete(file);
    }

    [Fact]
    public void StartSavesShowsALoadingPictureAndLoadsTheLevel()
    {
        Run run = new Run("Loc0");
        // Buy opens a store page URL rather than buying anything.
        Assert.Contains("url: market://details?id=", run.Do("click 150 200"));
        // start saves the profile before loading PlayScene0 behind a full-screen loading picture,
        // and BaseChar survives the load.
        Assert.Contains("scene: PlayScene0", run.Do("click 640 620"));
        Assert.Contains("texture (0,0,1280,720) [Loading", run.Screen());
        Assert.Equal(750, PlayerPrefs.GetInt("Money"));
        Assert.Equal("HRifle", PlayerPrefs.GetString("WeaponSlot2"));
        Assert.True(GameObject.Find("BaseChar"));

        run = new Run("Loc0");
        Assert.Contains("scene: LocStart", run.Do("click 150 440"));
    }
}
