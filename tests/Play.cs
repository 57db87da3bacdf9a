using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example host with typed commands, from a fresh persistent folder.</summary>
public abstract class Play : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();
    protected Host host;

    protected Play()
    {
        if (Directory.Exists("persistent")) Directory.Delete("persistent", true);
        Console.SetOut(output);
    }

    /// <summary>A launch of the game; the persistent folder stays from earlier launches.</summary>
    protected void Launch(int seed = 1)
    {
        Loop.Reset();
        FirstPlayGame.isShowLogo = false;
        UnityEngine.Random.InitState(seed);
        host = new Host();
    }

    /// <summary>A later launch, after the first one's tutorial, waiting out the logo: the menu.</summary>
    protected void OpenMenu(int seed = 1)
    {
        Launch();
        Run("wait 4.1");
        Launch(seed);
        Run("wait 4.1");
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    protected string Run(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string command in commands) host.Command(command);
        return output.ToString().Substring(start);
    }

    public void Dispose() => Console.SetOut(console);
}
