// Test helper: starts the host at a scene and runs the host's commands, collecting what it prints.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Run
{
    readonly StringWriter output = new StringWriter();

    public Run(string scene, bool android = false, string prefs = null)
    {
        Engine.Out = output;
        UnityEngine.Random.InitState(1);
        Host.Start(scene, android, prefs);
    }

    /// <summary>Runs commands, one a line, and returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string c in commands) Host.Execute(c);
        return output.ToString();
    }

    /// <summary>What the last frame showed.</summary>
    public string Screen() { return Do("screen"); }

    public string All { get { return output.ToString(); } }
}
