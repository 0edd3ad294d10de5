using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Builds the demo's scene as the example does, plays it on the stand-in and keeps what the scripts print.
/// </summary>
static class Scene
{
    public static StringWriter Log;

    public static void Build()
    {
        Player.Clear();
        DemoMain.startDemo = false;
        Log = new StringWriter();
        System.Console.SetOut(Log);
        Program.BuildScene();
    }

    /// <summary>
    /// Plays until the given second of the demo.
    /// </summary>
    public static void PlayTo(float seconds) { Player.Run(seconds - Time.realtimeSinceStartup); }

    public static GameObject Find(string name) { return GameObject.Find(name); }

    public static int Count(string line) { return Log.ToString().Split(line).Length - 1; }

    public static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        Vector3 d = expected - actual;
        Assert.True(Mathf.Abs(d.x) <= tolerance && Mathf.Abs(d.y) <= tolerance && Mathf.Abs(d.z) <= tolerance,
            "expected " + expected + ", was " + actual);
    }
}
