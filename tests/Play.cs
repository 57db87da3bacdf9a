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

    /// <summary>Plays as a player would: taps the ball up through the segments of its own colour,
    /// resting below and inside each ring until the right segment comes round. After the rings it
    /// enters the next one and rests there for the seconds given. Stops when the ball is gone; returns what
    /// was printed.</summary>
    protected string Climb(int rings, float rest = 0)
    {
        int start = output.GetStringBuilder().Length;
        Circle last = null;
        for (int frame = 0; frame < 3600; frame++)
        {
            GameObject ball = GameObject.FindWithTag("Player");
            var pc = ball?.GetComponent<PlayerController>();
            if (pc == null) break;
            float y = ball.transform.position.y, vy = ball.GetComponent<Rigidbody2D>().velocity.y;
            Circle ring = null;
            foreach (Circle c in UnityEngine.Object.FindObjectsOfType<Circle>())
                if (c.transform.position.y + 3.6f > y && (ring == null || c.transform.position.y < ring.transform.position.y)) ring = c;
            if (ring != null && ring != last) rings--;
            last = ring ?? last;
            float r = ring?.transform.position.y ?? y + 8;
            bool below = y < r - 3;
            if (rings < 0 && (rest <= 0 || !below && (rest -= 1 / 60f) <= 0)) break;
            bool open = ring != null && (below ? y > r - 6.5f : rings >= 0) && Free(ring, below ? 270 : 90, pc.M_Color, ring.rotSpeed * ((r + (below ? -3 : 3) - y) / 10 + 0.1f));
            host.Command(open && vy < 5 || !open && y < (below ? r - 6 : r - 0.8f) && vy < 0 ? "tap" : "wait 0.017");
        }
        return output.ToString().Substring(start);
    }

    /// <summary>Whether the segment of this colour stands at the angle, and will while the ring turns that much more.</summary>
    private static bool Free(Circle ring, float degrees, string color, float turn)
    {
        float local = ((degrees - ring.transform.eulerAngles.z + 45) % 360 + 360) % 360;
        return ring.transform.GetChild((int)(local / 90)).tag == color && local % 90 > turn + 10;
    }

    public void Dispose() => Console.SetOut(console);
}
