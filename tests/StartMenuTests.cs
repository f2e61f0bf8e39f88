/*
 * Tests the LocStart start menu through Run. It covers the option sliders that write volumes to
 * PlayerPrefs, New game with and without save data, Continue, and the market and quit buttons.
 * PlayerPrefs act as shared state: several tests set keys after creating Run and before
 * interacting with it. The options test passes a prefs file so that a second Run reads what the
 * first one stored.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartMenuTests
{
    [Fact]
    public void OptionsMoveTheSlidersAndStoreTheVolumesForTheNextRun()
    {
        // GetTempFileName creates the file, and deleting it leaves an unused path, so the first
        // Run starts from the default volumes shown as 100%.
        string prefs = Path.GetTempFileName();
        File.Delete(prefs);
        Run run = new Run("LocStart", prefs: prefs);
        string screen = run.Do("click 640 370", "screen");
        Assert.Contains("\"Sound volume: \"", screen);
        Assert.Contains("\"Music volume: \"", screen);
        Assert.Contains("\"100%\"", screen);
        // Clicking 608 200 sets the sound slider to 45% while music stays at 100.
        Assert.Contains("\"45%\"", run.Do("click 608 200", "screen"));
        // Clicking 50 670 returns to the main menu, after which the stored volumes are checked.
        run.Do("click 50 670");
        Assert.Contains("\"New game\"", run.Screen());
        Assert.Equal(45, PlayerPrefs.GetInt("SoundVolume"));
        Assert.Equal(100, PlayerPrefs.GetInt("MusicVolume"));

        // A new Run on the same prefs file shows 45% again, so the values lasted across runs.
        run = new Run("LocStart", prefs: prefs);
        Assert.Contains("\"45%\"", run.Do("click 640 370", "screen"));
        // Clicking 320 380 sets music to 0, and Escape leaves options, restoring the menu
        // background.
        run.Do("click 320 380", "key Escape");
        Assert.Equal(0, PlayerPrefs.GetInt("MusicVolume"));
        string back = run.Screen();
        Assert.Contains("\"New game\"", back);
        Assert.Contains("[MenuBackground]", back);
        Assert.DoesNotContain("OptionsBackground", back);
        File.Delete(prefs);
    }

    [Fact]
    public void NewGameWithoutASaveLoadsTheBaseMenu()
    {
        Run run = new Run("LocStart");
        // Without save data there is no Continue button, and New game loads Loc0 directly.
        Assert.DoesNotContain("\"Continue\"", run.Screen());
        Assert.Contains("scene: Loc0", run.Do("click 640 620"));
    }

    [Fact]
    public void NewGameWithASaveAsksFirstAndKeepsOnlyTheVolumes()
    {
        Run run = new Run("LocStart");
        PlayerPrefs.SetInt("Level", 2);
        PlayerPrefs.SetInt("Money", 5000);
        PlayerPrefs.SetInt("SoundVolume", 30);
        // Continue appears once these keys are set and a 0.1 wait has passed.
        Assert.Contains("\"Continue\"", run.Do("wait 0.1", "screen"));
        string asked = run.Do("click 640 620", "screen");
        Assert.DoesNotContain("scene:", asked);
        Assert.Contains("window (320,20,640,360) \"Are you sure?\"", asked);
        Assert.Contains("Starting new game will delete all player data and progress.", asked);

        // Clicking 810 350 closes the dialog without loading a scene.
        run.Do("click 810 350");
        Assert.DoesNotContain("Are you sure?", run.Screen());

        run.Do("click 640 620");
        // Clicking 400 350 confirms: Loc0 loads, Money is removed, and SoundVolume 30 is kept.
        Assert.Contains("scene: Loc0", run.Do("click 400 350"));
        Assert.False(PlayerPrefs.HasKey("Money"));
        Assert.Equal(30, PlayerPrefs.GetInt("SoundVolume"));
        Assert.Equal(100, PlayerPrefs.GetInt("MusicVolume"));
    }

    [Fact]
    public void ContinueBuyAndExit()
    {
        Run run = new Run("LocStart");
        PlayerPrefs.SetInt("Level", 1);
        // With Level set to 1, clicking Continue at 640 90 loads Loc0.
        Assert.Contains("scene: Loc0", run.Do("wait 0.1", "click 640 90"));
        run = new Run("LocStart");
        Assert.Contains("url: market://details?id=", run.Do("click 640 490"));
        // Clicking 1240 40 logs quit and sets Engine.QuitRequested.
        Assert.Contains("quit", run.Do("click 1240 40"));
        Assert.True(Engine.QuitRequested);
    }
}
