/*
 * Time mode, props and sharing are driven like the other tests, mostly through short Climb calls
 * that pass no ring and rest a fraction of a second, so the game moves on while the ball keeps
 * playing. The seeds given to OpenMenu fix UnityEngine.Random, so each test meets the same layout
 * on every run. Counts and shown numbers are read from the printout with the two helpers.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Time mode, prop mode and sharing, and the rules they rest on.</summary>
public class PropTests : Play
{
    private static GameObject Ball => GameObject.FindWithTag("Player");
    private static PlayerController Pc => Ball.GetComponent<PlayerController>();
    /// <summary>
    /// Split gives one piece more than the matches, so "a tick b tick" splits into three pieces and
    /// counts 2.
    /// </summary>
    private static int Count(string output, string text) => output.Split(text).Length - 1;
    /// <summary>
    /// Prints the screen again and reads the text between the label's opening quote and the next
    /// quote, so TimeTxt: "4" gives 4; the index throws if the label is not on screen.
    /// </summary>
    private int Shown(string name) => int.Parse(Run("screen").Split(name + ": \"")[1].Split('"')[0]);

    [Fact]
    public void TimeModeCountsDownFromThirtyTicksInTheLastSecondsAndEndsAtTimeUp()
    {
        OpenMenu();
        // Taken before the click, so the elapsed time covers the whole run.
        float start = Time.time;
        Assert.Contains("TimeTxt: \"30\"", Run("click TimeBtn", "tap", "screen"));
        string play = "";
        while (Time.time - start < 26.9f) play += Climb(0, 0.1f);
        Assert.Equal(4, Shown("TimeTxt"));
        Assert.DoesNotContain("tick", play);
        // Up to 5 s more of rest plays out the end: three ticks, death at 0 and a current score
        // equal to the saved time-mode best.
        string end = Climb(0, 5);
        Assert.Equal(3, Count(end, "sound: tick"));
        Assert.Contains("sound: death", end);
        Assert.Equal(0, Shown("TimeTxt"));
        Assert.Equal(PlayerPrefs.GetInt("MaxScoreTime"), Shown("NowTxt"));
        Run("wait 0.6", "click AgainBtn");
        // Again resets the clock to 30.
        Assert.Equal(30, Shown("TimeTxt"));
    }

    [Fact]
    public void ATimePropAddsThreeToSixSeconds()
    {
        OpenMenu();
        float start = Time.time;
        Run("click TimeBtn", "tap");
        Assert.Equal(2, Count(Climb(1, 0.5f), "sound: prop"));
        // Without a prop the clock would read about 30.99 less the seconds gone: after 12 s a
        // reading of 24 gives 24 - 18.99 = 5.01 seconds added, inside the allowed 2 to 6.1.
        float added = Shown("TimeTxt") - (30.99f - (Time.time - start));
        Assert.InRange(added, 2f, 6.1f);
    }

    [Fact]
    public void AfterAgainTheBombsAimAtTheNewBall()
    {
        OpenMenu(2);
        Run("click TimeBtn", "tap");
        // With seed 2 the first screen of the run lists one bomb.
        Assert.Contains("(1 bombs)", Run("screen"));
        Run("wait 2", "click AgainBtn", "wait 1.5");
        Assert.NotEmpty(Object.FindObjectsOfType<BombProp>());
        // After the run ends, Again and 1.5 s, every bomb must aim at the transform of the ball
        // now tagged Player, not the one that died.
        Assert.All(Object.FindObjectsOfType<BombProp>(), bomb => Assert.Equal(Ball.transform, bomb.playerTrans));
    }

    [Fact]
    public void PropModeDoublesStarsForFifteenSecondsWhileTheScoreFlickers()
    {
        OpenMenu(9);
        Assert.Contains("PropPnl", Run("click PropBtn", "tap", "screen"));
        var score = GameObject.Find("ScoreTxt").GetComponent<UnityEngine.UI.Text>();
        Climb(1, 0.6f);
        // One ring in prop mode with this seed leaves a score of 3.
        Assert.Equal("3", score.text);
        // Eight short climbs, each followed by a screen print; the score panel must be present in
        // some and missing in others.
        var seen = Enumerable.Range(0, 8).Select(i => Climb(0, 0.1f) + Run("screen")).Select(s => s.Contains("ScorePnl")).ToList();
        Assert.Contains(true, seen);
        Assert.Contains(false, seen);
        // 14 s more of rest outlasts the effect, so the panel stays and the next ring adds only
        // one point, from 3 to 4.
        Climb(0, 14);
        Assert.Contains("ScorePnl", Run("screen"));
        Climb(1, 1);
        Assert.Equal("4", score.text);
        Run("wait 3");
        // The prop-mode best is saved under its own key once the run ends.
        Assert.Equal(4, PlayerPrefs.GetInt("MaxScoreProp"));
    }

    [Fact]
    public void AShieldTakesOneRingHitAndDoesNotStack()
    {
        OpenMenu(3);
        Run("click PropBtn", "tap");
        Climb(1, 0.2f);
        // With seed 3 the first ring leaves the ball green and shielded.
        Assert.Contains("Green, shield", Run("screen"));
        string hit = "";
        while (Ball.transform.GetChild(0).gameObject.activeSelf) hit += Run("tap");
        Assert.DoesNotContain("death", hit);
        // Of the next two taps, 0.2 s apart, the first makes no jump sound and the second does.
        Assert.DoesNotContain("jump", Run("wait 0.2", "tap"));
        Assert.Contains("jump", Run("wait 0.2", "tap"));
        // Within ten short climbs some screen print must show the ball hidden.
        Assert.Contains(true, Enumerable.Range(0, 10).Select(i => (Climb(0, 0.1f) + Run("screen")).Contains("hidden")));
        Climb(0, 1);
        // Two pickups, then two overs: the first is absorbed and the ball plays on, the second
        // ends the run, so shields do not add up.
        Pc.GetShieldProp();
        Pc.GetShieldProp();
        Pc.PlayerOver();
        Assert.Contains("ball:", Climb(0, 2) + Run("screen"));
        Pc.PlayerOver();
        Assert.Contains("OverPnl", Run("wait 0.6", "screen"));
    }

    /// <summary>
    /// Unshielded, the touch ends the run; shielded, play goes on with only the score and prop
    /// panels shown.
    /// </summary>
    [Theory]
    [InlineData(false, "sound: death")]
    [InlineData(true, "panels: ScorePnl PropPnl\n")]
    public void TouchingABombBlowsItUpAndEndsTheRunUnlessShielded(bool shield, string after)
    {
        OpenMenu(18);
        Run("click PropBtn", "tap");
        if (shield) Pc.GetShieldProp();
        // With seed 18 one ring and a short rest run into a bomb.
        string touched = Climb(1, 0.2f) + Run("wait 0.4", "screen");
        Assert.Contains("sound: bomb", touched);
        Assert.Contains(after, touched);
    }

    [Fact]
    public void ABombInReachCountsDownThreeTwoOneAndBlowsUpHarmlesslyEvenAtATouch()
    {
        OpenMenu(18);
        Run("click PropBtn", "tap");
        string countdown = "";
        // Up to fifty short climbs until the bomb sound; the countdown before it must hold exactly
        // three heartbeats.
        for (int i = 0; i < 50 && !countdown.Contains("sound: bomb"); i++) countdown += Climb(0, 0.1f);
        Assert.Equal(3, Count(countdown, "sound: heartbeat"));
        Assert.Contains("sound: bomb", countdown);
        // Single throws unless exactly one bomb is left; moving the ball onto it after the blast
        // must still bring no death.
        Ball.transform.position = Object.FindObjectsOfType<BombProp>().Single().transform.position;
        Assert.DoesNotContain("death", countdown + Run("wait 0.5", "screen"));
    }

    [Fact]
    public void InvisibilityPassesRingsForTenSecondsThenAppliesTheColourPickedMeanwhile()
    {
        OpenMenu(1);
        Run("click PropBtn", "tap");
        string picked = Climb(1, 0.2f);
        Assert.Contains("sound: sandy", picked);
        Assert.Contains("sound: invisible", picked);
        string color = Pc.M_Color;
        // Asks for a colour change while invisible.
        Pc.ChangeMyColor(color == "Blue" ? 0 : 3);
        string through = "";
        // Thirty blind taps over about 3 s pass the rings without death, and the colour stays as
        // it was.
        for (int i = 0; i < 30; i++) through += Run("tap", "wait 0.1");
        Assert.DoesNotContain("death", through);
        Assert.Equal(color, Pc.M_Color);
        // Sixty more short climbs outlast the ten seconds: the ball shows hidden at some point,
        // the invisible sound stops and the asked-for colour is then in place.
        var hidden = Enumerable.Range(0, 60).Select(i => Climb(0, 0.1f) + Run("screen")).ToList();
        Assert.Contains(true, hidden.Select(s => s.Contains("hidden")));
        Assert.Contains("sound stopped: invisible", string.Concat(hidden));
        Assert.NotEqual(color, Pc.M_Color);
    }

    [Fact]
    public void ShareTakesTheScreenshotAndSendsTheIntentOncePerPress()
    {
        OpenMenu();
        // Two presses in a row make one screenshot, saved in the persistent folder, and one set of
        // intent calls.
        string share = Run("click ShareBtn", "click ShareBtn", "wait 0.4");
        Assert.Equal(1, Count(share, "screenshot: "));
        Assert.True(File.Exists("persistent/screenshot.png"));
        Assert.Contains("setAction(ACTION_SEND)", share);
        Assert.Contains("putExtra(EXTRA_STREAM, android.net.Uri.parse(file://", share);
        Assert.Contains("putExtra(EXTRA_TEXT, Can you beat my score?)", share);
        Assert.Contains("setType(image/png)", share);
        Assert.Contains("currentActivity.startActivity(android.content.Intent.createChooser(", share);
        // A press 0.5 s later prints no screenshot line within its own call.
        Assert.DoesNotContain("screenshot", Run("wait 0.5", "click ShareBtn"));
        Run("wait 1", "click ClassicBtn", "wait 2");
        // After a classic game is started and 2 s pass, a press still reaches startActivity.
        Assert.Contains("startActivity", Run("click ShareBtn", "wait 0.4"));
    }
}
