/*
 * Checks the Pathfinder against the testpath scene and the Messenger against a small scene
 * registered here. Finder starts the scene, adds a Pathfinder to PathTester and runs one frame
 * before any FindPath call. The path tests then move, resize or re-layer the wall to give a clear
 * line, a detour, a dead end and a waypoint the search must not use. The message test sends Ping
 * through Messenger and reads the log lines that Pinged writes, as each Do returns only what its
 * own commands printed.
 */
using UnityEngine;
using Xunit;

public class PathTests
{
    class Pinged : MonoBehaviour
    {
        /// <summary>
        /// Logs the receiver's name, so the output shows which object got the message and when.
        /// </summary>
        void Ping() { Debug.Log(name + " pinged"); }
    }

    /// <summary>
    /// Points at height 16, the height of the units in the scene.
    /// </summary>
    static Vector3 P(float x, float z) { return new Vector3(x, 16, z); }

    [Fact]
    public void TestPathFindsThePlayerAndSearchesEveryFrame()
    {
        Run run = new Run("testpath");
        string screen = run.Do("wait 1", "screen");
        Assert.Empty(Engine.Errors);
        Assert.Contains("object Player (880,330)", screen);
        Assert.Contains("object PathTester (400,330)", screen);
        Assert.Contains("object Wall", screen);
        Assert.Contains("object WayPoint (550,120)", screen);
    }

    static Pathfinder Finder()
    {
        new Run("testpath");
        Pathfinder finder = GameObject.Find("PathTester").AddComponent<Pathfinder>();
        // One frame lets the new component run its start-up before FindPath is called.
        Engine.Frame();
        return finder;
    }

    [Fact]
    public void FindPathGoesRoundTheWallFromTheSourceSide()
    {
        Pathfinder finder = Finder();
        Transform player = GameObject.Find("Player").transform, tester = finder.transform;
        // The path ends at the first transform's position, with the player at (8,0), and begins
        // with the waypoint on the second transform's side, with the tester at (-8,0).
        Assert.Equal(new[] { P(-3, 7), P(3, 7), P(8, 0) }, finder.FindPath(player, tester));
        // The way back takes the near end too, and each call starts afresh.
        Assert.Equal(new[] { P(3, 7), P(-3, 7), P(-8, 0) }, finder.FindPath(tester, player));
        // The same call gives the same path again, so the reverse call left no state behind.
        Assert.Equal(new[] { P(-3, 7), P(3, 7), P(8, 0) }, finder.FindPath(player, tester));
    }

    [Fact]
    public void FindPathGivesTheTargetOnAClearLineAndNullWithNoWayRound()
    {
        Pathfinder finder = Finder();
        Transform player = GameObject.Find("Player").transform, tester = finder.transform, wall = GameObject.Find("Wall").transform;
        // Units on layers 8 and 9 never block the line.
        wall.position = P(-8, 3);
        wall.localScale = new Vector3(1, 5, 1);
        wall.gameObject.layer = 9;
        player.position = P(-8, 6);
        // On a clear line the path is just the target's position.
        Assert.Equal(new[] { P(-8, 6) }, finder.FindPath(player, tester));
        wall.gameObject.layer = 0;
        // On layer 0 the wall blocks the direct line from (-8,0) to (-8,6), so the path goes by
        // the waypoint at (-3,7).
        Assert.Equal(new[] { P(-3, 7), P(-8, 6) }, finder.FindPath(player, tester));

        wall.position = P(6, 0);
        wall.localScale = new Vector3(1, 5, 40);
        player.position = P(8, 0);
        // A wall 40 long at x=6 cuts off the player at (8,0), and FindPath returns null.
        Assert.Null(finder.FindPath(player, tester));
    }

    [Fact]
    public void FindPathTakesNoFirstHopThatTheSourceCannotReach()
    {
        new Run("testpath");
        // A corridor past the player: its far waypoint is seen from the player alone.
        foreach (float z in new[] { 1.5f, -1.5f })
        {
            GameObject wall = new GameObject("Wall");
            wall.transform.position = P(11.5f, z);
            wall.AddComponent<BoxCollider>().size = new Vector3(6, 5, 1);
        }
        GameObject hidden = new GameObject("WayPoint");
        hidden.tag = "WayPoint";
        hidden.transform.position = P(12, 0);
        Pathfinder finder = GameObject.Find("PathTester").AddComponent<Pathfinder>();
        Engine.Frame();
        // The path is the same one found without the corridor, since the waypoint at (12,0) is
        // never the first hop from the tester.
        Assert.Equal(new[] { P(-3, 7), P(3, 7), P(8, 0) }, finder.FindPath(GameObject.Find("Player").transform, finder.transform));
    }

    [Fact]
    public void MessagesArriveAfterTheirDelayOnceWithOneTimeAndNotAtADestroyedReceiver()
    {
        Engine.RegisterScene("messenger", () =>
        {
            new GameObject("Sender").AddComponent<Pinged>();
            new GameObject("Near").AddComponent<Pinged>();
            new GameObject("Far").AddComponent<Pinged>();
        });
        Run run = new Run("messenger");
        MonoBehaviour sender = GameObject.Find("Sender").GetComponent<Pinged>();
        // Near is due after 0.5 s and Far after 1 s.
        Messenger messenger = new Messenger { recivers = new[] {
            new ReciverObject { Reciver = GameObject.Find("Near"), Action = "Ping", Delay = 0.5f },
            new ReciverObject { Reciver = GameObject.Find("Far"), Action = "Ping", Delay = 1 } } };
        messenger.SendMessages(sender);
        Assert.DoesNotContain("pinged", run.Do("wait 0.4"));
        // Nothing arrives by 0.4 s. Near arrives between 0.4 and 0.6 s, and Far by 1.1 s.
        Assert.Equal("log: Near pinged\n", run.Do("wait 0.2").Replace("\r", ""));
        Assert.Equal("log: Far pinged\n", run.Do("wait 0.5").Replace("\r", ""));
        messenger.SendMessages(sender);
        // Without OneTime, a second send delivers to both receivers again.
        Assert.Equal("log: Near pinged\nlog: Far pinged\n", run.Do("wait 1.1").Replace("\r", ""));

        // With OneTime only the first call sends, and a receiver destroyed during the delay gets nothing.
        messenger = new Messenger { OneTime = true, recivers = messenger.recivers };
        messenger.SendMessages(sender);
        // Near is destroyed before its delay ends, so only Far logs.
        Object.Destroy(GameObject.Find("Near"));
        Assert.Equal("log: Far pinged\n", run.Do("wait 1.1").Replace("\r", ""));
        messenger.SendMessages(sender);
        // The second OneTime send prints nothing at all.
        Assert.Equal("", run.Do("wait 1.1"));
        Assert.Empty(Engine.Errors);
    }
}
