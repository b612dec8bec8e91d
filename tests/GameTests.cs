using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game through the start program's own calls, with a data folder of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "drift-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        UIFindPlayer.sDebugUI = false;
    }

    /// <summary>Starts (or restarts) the game on this test's data folder.</summary>
    protected void Start(bool _carScene = false)
    {
        GameHost.Start(DataDir, _carScene);
    }

    /// <summary>Runs the commands in order and returns the screen printed after the last.</summary>
    protected string Do(params string[] _commands)
    {
        foreach (string c in _commands)
        {
            GameHost.Exec(c);
        }
        return GameHost.Screen();
    }

    protected static bool Shows(string _screen, string _line)
    {
        return _screen.Split('\n').Any(_l => _l.TrimEnd('\r') == _line);
    }

    public void Dispose()
    {
        UnityEngine.Simulation.Reset();
        if (Directory.Exists(DataDir))
        {
            Directory.Delete(DataDir, true);
        }
    }
}
