/*
 * Checks achievement unlocking against the OpenFeint calls: the sync in the start menu that
 * replaces local unlock flags with the server's, the queued badge animation shown when
 * achievements unlock, and the test screen that unlocks a typed id and lists its properties.
 */
using Xunit;

public class AchievementTests
{
    // Server ids of the achievements 1 (WARRIOR), 5 (TOUGH GUY) and 9 (ONE MAN ARMY); no other
    // test unlocks 1688282 on the stand-in server. EXTERMINATOR (6) is unlocked in play.
    [Fact]
    public void TwoSecondsIntoTheStartMenuTheUnlockedStatesComeFromTheServer()
    {
        OpenFeint.UnlockAchievement("1688242");
        OpenFeint.UnlockAchievement("1688322");
        Run run = new Run("LocStart");
        // Clears every local flag so only the sync and the unlocks below can set them.
        Achievements.Unlocked = new bool[Achievements.AcNumber];
        // This one is set locally, but 1688282 is not unlocked on the server, so the sync turns it
        // back to false.
        Achievements.Unlocked[5] = true;
        Achievements.Unlock(Achievements.Exterminator);
        // At 1.9 s the sync has not run yet, so flag 1 is still false; by 2.1 s it has run.
        run.Do("wait 1.9");
        Assert.False(Achievements.Unlocked[1]);
        run.Do("wait 0.2");
        Assert.True(Achievements.Unlocked[1]);
        Assert.True(Achievements.Unlocked[9]);
        Assert.False(Achievements.Unlocked[5]);
        Assert.True(Achievements.Unlocked[6]);
    }

    [Fact]
    public void UnlockShowsTheBadgesOneAfterAnotherAndDocksThem()
    {
        Run run = new Run("LocStart");
        // Starts the badge queue at zero, so curCount returning to 0 at the end shows that both
        // badges were shown and removed.
        Achievements.curCount = 0;
        Achievements.Unlock(Achievements.Recruit);
        Achievements.Unlock(Achievements.SharpShooter);
        Assert.True(Achievements.Unlocked[0] && Achievements.Unlocked[3]);

        // At 0.1 s the first badge is still growing at the centre (100 px) and the second waits
        // its turn.
        string grow = run.Do("wait 0.1", "screen");
        Assert.Contains("texture (590,310,100,100) [Badge0]", grow);
        Assert.DoesNotContain("Badge3", grow);
        string hold = run.Do("wait 0.3", "screen");
        Assert.Contains("texture (520,240,240,240) [Badge0]", hold);
        Assert.Contains("label (0,480,1280,50) \"RECRUIT\"", hold);

        // By 1.6 s the first badge has docked as a 72 px icon at the top and the second is shown
        // full size with its own title.
        string next = run.Do("wait 1.2", "screen");
        Assert.Contains("texture (80,10,72,72) [Badge0]", next);
        Assert.Contains("texture (520,240,240,240) [Badge3]", next);
        Assert.Contains("\"SHARPSHOOTER\"", next);
        Assert.DoesNotContain("RECRUIT", next);
        // Docked icons are laid out 82 px apart: x 80, then 162.
        Assert.Contains("texture (162,10,72,72) [Badge3]", run.Do("wait 1", "screen"));

        Assert.DoesNotContain("Badge", run.Do("wait 2", "screen"));
        Assert.Equal(0, Achievements.curCount);
    }

    [Fact]
    public void TestScreenUnlocksAndListsTheProperties()
    {
        Run run = new Run("testach");
        // Clicks the id field and types a server id; 640 130 unlocks it and 640 215 fetches its
        // properties.
        run.Do("click 640 45", "type 1688232");
        Assert.Contains("box (5,260,1270,160) \"Achievement unlocked\"", run.Do("click 640 130", "screen"));
        string info = run.Do("click 640 215", "screen");
        Assert.Contains("Key: is_unlocked, Value: True\\n", info);
        Assert.Contains("Key: id, Value: 1688232\\n", info);

        // 12x is not a valid id, so the unlock shows no message and lists nothing, and a fetch
        // then reports is_unlocked False.
        run.Do("click 640 45", "type 12x");
        string failed = run.Do("click 640 130", "screen");
        Assert.DoesNotContain("Achievement unlocked", failed);
        Assert.DoesNotContain("Key:", failed);
        Assert.Contains("Key: is_unlocked, Value: False\\n", run.Do("click 640 215", "screen"));
    }
}
