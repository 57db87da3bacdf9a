/*
 * Classic play, the camera, game over, Again, the menu button and the tutorial are checked by
 * starting the game through Play's OpenMenu or Launch, steering it with typed host commands and
 * Climb, and reading the returned printout together with live objects, the camera and PlayerPrefs.
 * Expected strings match the host's screen and sound lines word for word. Play deletes the
 * persistent folder before each test and parallel runs are off, so saved bests carry over only
 * between launches inside one test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game, scene 1, and the rules it rests on.</summary>
public class GameTests : Play
{
    /// <summary>
    /// Looked up on every use, so after Again it gives the new ball, and it throws when no object
    /// carries the Player tag.
    /// </summary>
    private static GameObject Ball => GameObject.FindWithTag("Player");
    private static float CameraY => Camera.main.transform.position.y;

    [Fact]
    public void ClassicPlayPassesRingsOfTheBallsColourScoresStarsAndClimbs()
    {
        OpenMenu();
        // After Classic and one tap, the first screen print must show the red ball near its start
        // at y -2.51 and one ring set out.
        string start = Run("click ClassicBtn", "tap", "screen");
        Assert.Contains("ball: y -2.51, Red", start);
        Assert.Contains("rings 1", start);
        string played = Climb(4);
        Assert.Contains("sound: prop", played);
        string color = Ball.GetComponent<PlayerController>().M_Color;
        // Split gives one piece more than there are matches: four star lines cut the text into
        // five pieces, one star per ring passed.
        Assert.Equal(4, played.Split("sound: star").Length - 1);
        string screen = Run("screen");
        Assert.Contains("ScoreTxt: \"4\"", screen);
        Assert.DoesNotContain("sky tiles 0", screen);
        float y = Ball.transform.position.y;
        Assert.True(CameraY > 40);
        // Every ring left must sit less than 21 below the ball, and each part collides exactly
        // when its tag differs from the ball's colour, so only parts of the ball's own colour let
        // it through.
        Assert.All(Object.FindObjectsOfType<Circle>(), ring =>
        {
            Assert.True(ring.transform.position.y + 21 > y);
            Assert.All(ring.Colliders, part => Assert.Equal(part.tag != color, part.enabled));
        });
    }

    [Fact]
    public void ATapLiftsTheBallByTheSpeedRuleButNotOnUi()
    {
        OpenMenu();
        Run("click ClassicBtn", "tap");
        var body = Ball.GetComponent<Rigidbody2D>();
        // A tap from the start sets the upward speed to 9, a second tap while still rising sets
        // 12, and once the ball falls faster than 4 a tap gives 9 again.
        Assert.Equal(9f, body.velocity.y);
        Run("tap");
        Assert.Equal(12f, body.velocity.y);
        Run("wait 0.9");
        Assert.True(body.velocity.y < -4);
        Run("tap");
        Assert.Equal(9f, body.velocity.y);
        // The flags are set directly and one frame is run, so the press counts as on the UI; with
        // no lift, gravity alone must take the speed below 9.
        Input.mouseDown = Input.onUi = true;
        Loop.Frame();
        Assert.True(body.velocity.y < 9f);
    }

    [Fact]
    public void TheCameraRisesWithTheBallAndNeverDrops()
    {
        OpenMenu();
        Run("click ClassicBtn", "tap");
        Climb(1);
        float top = CameraY, low = Ball.transform.position.y;
        // Up to forty steps of 0.05 s, stopping at death; at every step the camera must be at or
        // above its last height, while low keeps the lowest ball height.
        for (int i = 0; i < 40 && !Run("wait 0.05").Contains("death"); i++)
        {
            Assert.True(CameraY >= top);
            top = CameraY;
            low = System.Math.Min(low, Ball.transform.position.y);
        }
        Assert.True(top > 15);
        // The ball dropped more than 7 below the camera's top without the camera following it
        // down.
        Assert.True(low < top - 7);
    }

    [Fact]
    public void AWrongSegmentEndsTheRun()
    {
        OpenMenu();
        Run("click ClassicBtn");
        string output = "";
        for (int i = 0; i < 40 && !output.Contains("death"); i++) output += Run("tap", "wait 0.1");
        Assert.Contains("sound: death", output);
        // Dying above y 5, more than 7.5 over the start at -2.51, shows the blind taps ended the
        // run up among the rings.
        Assert.True(Ball.transform.position.y > 5);
    }

    [Fact]
    public void GameOverMutesSavesTheBestShakesAndShowsThePanelAfterHalfASecond()
    {
        OpenMenu();
        Run("click ClassicBtn", "tap");
        Climb(2);
        // Climb stops as the third ring becomes the nearest, so two rings are scored; with no taps
        // for 2 s the run ends.
        Assert.Contains("sound: death", Run("wait 2"));
        // A camera off x 0 is the shake.
        Assert.NotEqual(0f, Camera.main.transform.position.x);
        Assert.Equal(2, PlayerPrefs.GetInt("MaxScore"));
        // Played by hand after the death; the output of the next half second must then hold no
        // star sound line.
        Object.FindObjectsOfType<AudioController>()[0].PlaySound(1);
        string over = Run("wait 0.5", "screen");
        Assert.DoesNotContain("sound: star", over);
        // A score equal to the saved best shows red here, while the later score of 1, under the
        // kept best of 2, shows gray.
        Assert.Contains("NowTxt: \"2\" red", over);
        Assert.Contains("MaxTxt: \"2\"", over);
        Assert.Contains("ScoreTxt: \"0\"", over);
        Assert.Contains("rings 0; props 0", over);
        Assert.Contains("buttons: MenuBtn AgainBtn ShareBtn", over);

        // Again, 1.5 s for the replay ball to land, then a tap to start the second run.
        Run("click AgainBtn", "wait 1.5", "tap");
        Climb(1);
        Run("wait 2.5");
        Assert.Contains("NowTxt: \"1\" gray", Run("screen"));
        Assert.Contains("MaxTxt: \"2\"", Run("screen"));
        Assert.Equal(2, PlayerPrefs.GetInt("MaxScore"));
        // A fresh launch keeps the persistent folder; 4.1 s waits out the logo and 0.4 s the
        // ranking animation, where the classic best must still read 2.
        Launch();
        Assert.Contains("ClassicBestTxt: \"2\"", Run("wait 4.1", "click RankBtn", "wait 0.4", "screen"));
    }

    [Fact]
    public void TheTutorialHidesItsTipAtTheFirstTapAndNeverSavesItsScore()
    {
        Launch();
        // A first launch goes from the logo straight to the tutorial and saves FirstPlay as 1.
        Assert.Contains("TipTxt", Run("wait 4.1", "screen"));
        Assert.Equal(1, PlayerPrefs.GetInt("FirstPlay"));
        Assert.DoesNotContain("TipTxt", Run("tap", "screen"));
        Climb(1);
        string over = Run("wait 3", "screen");
        Assert.Contains("NowTxt: \"1\"", over);
        Assert.Contains("Bg shows teachBg", over);
        // The newline right after MenuBtn means it is the only button listed on the game-over
        // screen.
        Assert.Contains("buttons: MenuBtn\n", over);
        Assert.False(PlayerPrefs.HasKey("MaxScore"));
    }

    [Fact]
    public void AgainDropsTheReplayBallToTheStartWhereANewBallPlays()
    {
        OpenMenu();
        Run("click ClassicBtn", "tap");
        Climb(1);
        Run("wait 3");
        float high = CameraY;
        string again = Run("click AgainBtn", "wait 0.5", "screen");
        Assert.Contains("sound: start", again);
        Assert.Contains("replay ball falling", again);
        // Within 0.5 s of Again the camera is already more than 3 below its height at the end of
        // the run.
        Assert.True(CameraY < high - 3);
        string landed = Run("wait 1", "screen");
        // One second later the new ball stands near -2, the next ring is at 10.0, the camera rests
        // at 10 and only the score panel shows; one more ring then scores a star.
        Assert.Contains("ball: y -2.", landed);
        Assert.Contains("next ring: y 10.0", landed);
        Assert.Contains("panels: ScorePnl\n", landed);
        Assert.Equal(10f, CameraY);
        Assert.Contains("sound: star", Climb(1));
    }

    [Fact]
    public void MenuBtnGoesBackWithOneGameModeAndTheTutorialPanelRestored()
    {
        Launch();
        // The logo, then 3 s of tutorial with no tap, after which MenuBtn is there to click.
        Run("wait 4.1", "wait 3");
        Assert.Contains("scene 0", Run("click MenuBtn", "screen"));
        // Going back to the menu must leave exactly one GameModeSave.
        Assert.Single(Object.FindObjectsOfType<GameModeSave>());
        // A time-mode game over after the tutorial shows all three buttons and the normal
        // background, so the tutorial's look does not carry over.
        Assert.Contains("TimeMode", Run("click TimeBtn", "tap", "wait 2.5", "screen"));
        Assert.Contains("buttons: MenuBtn AgainBtn ShareBtn", Run("screen"));
        Assert.Contains("Bg shows normalBg", Run("screen"));
    }
}
