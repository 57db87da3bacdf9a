/*
 * Menu tests start with Launch for a first launch or OpenMenu for a later one that reaches the
 * menu, then send clicks, taps, waits and the back key and search the printout. Lines such as
 * panels: and buttons: list what is shown, and an expected string ending in a newline pins the end
 * of such a list.
 */
using UnityEngine;
using Xunit;

/// <summary>The menu, scene 0.</summary>
public class MenuTests : Play
{
    [Fact]
    public void FirstLaunchShowsTheLogoThenTheTutorialAndALaterOneTheMenuWithMusic()
    {
        Launch();
        // At 1.5 s into the first launch the logo is half faded in; by 4.1 s the tutorial scene
        // runs without music.
        Assert.Contains("logo alpha 0.5", Run("wait 1.5", "screen"));
        string tutorial = Run("wait 2.6", "screen");
        Assert.Contains("scene 1", tutorial);
        Assert.Contains("TipTxt", tutorial);
        Assert.DoesNotContain("Music on", tutorial);

        // A second launch on the same folder starts the music only between 3.9 and 4.1 s and lands
        // in the menu with the logo panel gone.
        Launch();
        Assert.DoesNotContain("Music on", Run("wait 3.9"));
        string menu = Run("wait 0.2", "screen");
        Assert.Contains("sound Music on", menu);
        Assert.Contains("scene 0", menu);
        Assert.DoesNotContain("LogoPnl", menu);
    }

    [Fact]
    public void ATapOnTheLogoStartsTheGameAtOnce()
    {
        Launch();
        // A tap 1 s in, while the logo shows, loads scene 1 at once instead of after the logo's
        // time.
        Assert.Contains("scene 1", Run("wait 1", "tap", "screen"));
    }

    /// <summary>
    /// Each row gives the button, the mode name the output must carry and one screen detail of that
    /// mode; the newline in the classic row means the score panel is the only panel.
    /// </summary>
    [Theory]
    [InlineData("ClassicBtn", "ClassicalMode", "panels: ScorePnl\n")]
    [InlineData("TimeBtn", "TimeMode", "TimeTxt: \"30\"")]
    [InlineData("PropBtn", "PropMode", "PropPnl")]
    public void EachModeButtonPlaysTheStartSoundAndLoadsTheGameInItsMode(string button, string mode, string shows)
    {
        OpenMenu();
        string output = Run("click " + button, "tap", "screen");
        Assert.Contains("sound: start", output);
        Assert.Contains(mode, output);
        Assert.Contains(shows, output);
    }

    [Fact]
    public void RankingShowsTheBestScoresAfterItsAnimationAndCloses()
    {
        OpenMenu();
        // Set before the panel opens, so the ranking must read it from PlayerPrefs; modes with no
        // saved best show 0.
        PlayerPrefs.SetInt("MaxScoreTime", 7);
        // At 0.2 s the panel list begins with the ranking, and the scores are checked only after
        // another 0.2 s.
        Assert.Contains("panels: Rank ", Run("click RankBtn", "wait 0.2", "screen"));
        string ranking = Run("wait 0.2", "screen");
        Assert.Contains("PropBestTxt: \"0\"", ranking);
        Assert.Contains("TimeBestTxt: \"7\"", ranking);
        Assert.Contains("ClassicBestTxt: \"0\"", ranking);
        string closed = Run("click CloseRankBtn", "screen");
        Assert.DoesNotContain("RankPnl", closed);
        Assert.Contains("RankBtn", closed);
    }

    [Fact]
    public void TheArrowsPageThroughTheFourPropsAndTheCloseButtonRemovesThePanel()
    {
        OpenMenu();
        // Three presses from the first prop reach prop3, where only the left arrow and the close
        // button remain, and a fourth press finds no RightBtn to click.
        string last = Run("click RightBtn", "click RightBtn", "click RightBtn", "screen");
        Assert.Contains("PropImg shows prop3", last);
        Assert.Contains("LeftBtn CloseDescribeBtn", last);
        Assert.Contains("no button RightBtn", Run("click RightBtn"));
        // Three presses back return to prop0 with the left arrow gone.
        string first = Run("click LeftBtn", "click LeftBtn", "click LeftBtn", "screen");
        Assert.Contains("PropImg shows prop0", first);
        Assert.Contains("RightBtn CloseDescribeBtn", first);
        Assert.DoesNotContain("LeftBtn", first);
        Assert.DoesNotContain("PropDescribePnl", Run("click CloseDescribeBtn", "screen"));
    }

    [Fact]
    public void EachClickOnThePlayerShowsAnotherPictureAndTheFifthPlaysItsOwnSound()
    {
        OpenMenu();
        string before = "player0";
        // Reads the name after PlayerImg shows up to the line end; every click must change it,
        // player5 plays the jump sound and the others star, and moving on from player5 stops the
        // jump sound.
        for (int i = 0; i < 12; i++)
        {
            string output = Run("click PlayerImg", "screen");
            string shown = output.Split("PlayerImg shows ")[1].Split('\n')[0];
            Assert.NotEqual(before, shown);
            Assert.Contains(shown == "player5" ? "sound: jump" : "sound: star", output);
            if (before == "player5") Assert.Contains("sound stopped: jump", output);
            before = shown;
        }
    }

    [Fact]
    public void APressedLabelTurnsRedThenBlack()
    {
        OpenMenu();
        // One click prints the press and then the release, with the label red while held and black
        // after.
        Assert.Contains("TimeBtn down: label red\nTimeBtn up: label black", Run("click TimeBtn"));
    }

    /// <summary>
    /// Both the quit button and the back key must print the quit line and set Loop.quit.
    /// </summary>
    [Theory]
    [InlineData("click QuitBtn")]
    [InlineData("back")]
    public void QuitAndTheBackKeyEndTheGame(string command)
    {
        OpenMenu();
        Assert.Contains("the application quits", Run(command));
        Assert.True(Loop.quit);
    }
}
