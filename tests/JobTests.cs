/*
 * The tests drive the example game through text commands and simulated frames, then check its
 * one-line status report, its logged sounds and its scene objects. The constructor gives each test
 * a fresh console capture and a zeroed score, then restarts the example, so every test begins in
 * the main menu. Run feeds commands in order, Shown reads one named field of the status, and
 * Sounds counts matching sound lines. Pointer tests skip the commands, set Host.pointerOver and
 * the mouse button themselves, and step with Host.Frame.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// The jobs of the plan, each from a new start, through the example's scenes and the game's own scripts.
/// One class: the engine stand-in is static, so the tests run one at a time.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Holds everything written to the console during one test; Sounds searches it, so the redirect
    /// must happen before Example.Start.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        Console.SetOut(output);
        // Var.score is static and would otherwise carry a previous test's clicks into this one.
        Var.score = 0;
        Example.Start();
    }

    /// <summary>
    /// Commands run in the given order, and the status is read only after the last; with no
    /// commands it returns the current status.
    /// </summary>
    private static string Run(params string[] commands)
    {
        foreach (string command in commands)
            Example.Command(command);
        return Example.Status();
    }

    /// <summary>
    /// Returns the text after "name=" in the one space-separated field that starts with it, e.g.
    /// "state=GamePlay" gives "GamePlay"; Single throws if the field is missing or repeated.
    /// </summary>
    private static string Shown(string name) => Example.Status().Split(' ').Single(field => field.StartsWith(name + "="))[(name.Length + 1)..];

    /// <summary>
    /// The name is part of the regex, so "crunch [123]" counts crunch 1, 2 and 3; Multiline lets ^
    /// match at the start of each logged line.
    /// </summary>
    private int Sounds(string name) => Regex.Matches(output.ToString(), "^sound: " + name, RegexOptions.Multiline).Count;

    [Fact]
    public void Job1_StartLoadsTheMenuAndKeepsCameraAudioAndBackground()
    {
        Assert.StartsWith("scene=0 state=MainMenu", Example.Status());
        UnityEngine.Object[] persistent = { Camera.instance, AudioManager.instance, BackgroundPattern.instance };

        Run("wait 1.6");
        Transform row = Example.patternContainer.transform.Cast<Transform>().First();
        Vector3 start = row.position;
        // After 1.5 more seconds a second row exists and the first has moved toward larger x and
        // y.
        Run("wait 1.5");
        Assert.Equal("2", Shown("rows"));
        Assert.True(row.position.x > start.x && row.position.y > start.y);

        Run("play", "wait 1");
        Assert.Equal("1", Shown("scene"));
        // The same three instances, in the same order, after loading scene 1 show they were kept,
        // not recreated.
        Assert.Equal(persistent, new UnityEngine.Object[] { Camera.instance, AudioManager.instance, BackgroundPattern.instance });
        Assert.All(persistent, obj => Assert.True(obj != null));
    }

    [Fact]
    public void Job2_MenuCookieBitesThrowsCrumbsAndCrunchesWithoutScore()
    {
        Run("click");
        Assert.Equal(("1", "1"), (Shown("bites"), Shown("crumbs")));
        Transform burst = Example.crumbContainer.transform.Cast<Transform>().Single();
        float size = burst.localScale.x;
        Run("click");
        // The second bite shrinks the burst made by the first.
        Assert.True(burst.localScale.x < size);
        Assert.Equal("2", Shown("bites"));
        Run("click");
        // The third click ends the cookie: bites reset to 0 while the crumb count reaches 3.
        Assert.Equal(("0", "3"), (Shown("bites"), Shown("crumbs")));
        Assert.True(Example.cookieSprite.transform.localScale.x < 0.8f);
        Assert.Equal(3, Sounds("crunch [123]"));

        // After 2.1 seconds the crumbs are gone and the cookie is back to full size; menu clicks
        // never touch score or streak.
        Run("wait 2.1");
        Assert.Equal(("0", "1.00"), (Shown("crumbs"), Shown("cookie")));
        Assert.Equal(("MainMenu", 0, 0f), (Shown("state"), Var.score, Cookie.clickStreakRatio));
    }

    [Fact]
    public void Job3_PlayLoadsTheGameWithItsHudAndLevelUp()
    {
        Run("play");
        Assert.True(Example.levelText.fontSize > 36);
        Assert.Contains("scene=1 state=GamePlay score=0 level=1 bar=0.00", Run("wait 1"));
        Assert.Equal("game", Shown("gradients"));
        // Entering the game plays the level-up sound once.
        Assert.Equal(1, Sounds("level up"));
    }

    [Fact]
    public void Job4_ClicksScoreOnReleaseFillTheBarAndLevelUp()
    {
        Run("play", "wait 1");
        Host.pointerOver = Example.cookie;
        Host.MouseButton(true);
        Host.Frame();
        // Pressing alone never scores; only the release over the cookie does.
        Assert.Equal(0, Var.score);
        Host.MouseButton(false);
        Host.Frame();
        Assert.Equal(("1", "0.10"), (Shown("score"), Shown("bar")));
        Assert.True(Example.scoreText.transform.localScale.x > 1);
        // The bar value jumps to 0.10 at once, while the follow fill lags behind and catches up
        // within a second.
        Assert.True(Example.followFill.anchorMax.x < 0.1f);
        Run("wait 1");
        Assert.InRange(Example.followFill.anchorMax.x, 0.09f, 0.1f);

        // Nine clicks half a second apart raise the score to 10 with no streak, and ten points
        // fill a level: level 2, bar back to 0.00.
        for (int i = 0; i < 9; i++)
        {
            Run("click", "wait 0.5");
            Assert.Equal("GamePlay", Shown("state"));
        }
        Assert.Contains("score=10 level=2 bar=0.00", Example.Status());
        Assert.Equal(2, Sounds("level up"));

        // A press dragged off the cookie springs back and scores on release; one from elsewhere does not.
        float size = Example.cookie.transform.localScale.x;
        Host.pointerOver = Example.cookie;
        Host.MouseButton(true);
        Host.Frame();
        Host.pointerOver = null;
        Host.MouseButton(false);
        Host.Frame();
        // A press that began on the cookie scores even when released elsewhere, and the cookie
        // returns to its earlier scale.
        Assert.Equal((size, 11), (Example.cookie.transform.localScale.x, Var.score));
        // A press that began away from the cookie does not score, even when released over it.
        Host.MouseButton(true);
        Host.Frame();
        Host.pointerOver = Example.cookie;
        Host.MouseButton(false);
        Host.Frame();
        Assert.Equal(11, Var.score);
    }

    [Fact]
    public void Job5_FastClicksBuildAStreakThatPausesAndRunsOut()
    {
        Run("wait 1.6", "play", "wait 1");
        string color = Shown("color");
        // Nine clicks with no wait change the color but do not yet start a streak; the tenth does.
        for (int i = 0; i < 9; i++)
            Run("click");
        Assert.Equal("GamePlay", Shown("state"));
        Assert.NotEqual(color, Shown("color"));
        Run("click", "wait 0.3");
        Assert.Equal(("GamePlayStreak", "fire"), (Shown("state"), Shown("icon")));
        Assert.Equal(1, Sounds("fire"));

        // A pause during the streak does not use up its time; two idle seconds after resuming end
        // it.
        Run("esc", "wait 1", "resume");
        Assert.Equal("GamePlayStreak", Shown("state"));
        Run("wait 2");
        Assert.Equal(("GamePlay", "cookie"), (Shown("state"), Shown("icon")));
    }

    [Fact]
    public void Job6_EscapePausesTheGameOnlyAndFreezesIt()
    {
        // Escape in the menu does nothing.
        Run("esc");
        Assert.Equal(("MainMenu", "1"), (Shown("state"), Shown("timescale")));

        Run("wait 1.6", "play", "wait 1", "click", "esc");
        float angle = Example.rotation.transform.eulerAngles.z;
        // During a pause time stands still: the crumb burst stays, the rotation is frozen and
        // clicks do not score.
        string paused = Run("wait 2.5");
        Assert.Contains("state=Pause score=1", paused);
        Assert.Contains("crumbs=1", paused);
        Assert.Contains("icon=pause", paused);
        Assert.Contains("color=0.45,0.45,0.50 gray=0.00 pitch=0.70 timescale=0 ui=pause", paused);
        Assert.True(Example.levelSlider.transform.parent.localScale.x > 1);
        Run("click");
        Assert.Equal(("1", "1"), (Shown("score"), Shown("bites")));
        Assert.Equal(angle, Example.rotation.transform.eulerAngles.z);

        Assert.Contains("timescale=1 ui=game", Run("esc", "wait 1"));
        Assert.Equal(("GamePlay", "1.00"), (Shown("state"), Shown("pitch")));
        Assert.True(Example.rotation.transform.eulerAngles.z > angle);
    }

    [Fact]
    public void Job7_MenuButtonReturnsToTheMenuKeepingScoreAndOnePersistentCopy()
    {
        Run("play", "wait 1", "click", "esc", "menu");
        Assert.Contains("scene=0 state=MainMenu", Run("wait 1"));
        Assert.Contains("gradients=menu", Example.Status());
        Assert.Equal(("1", "1.00"), (Shown("timescale"), Shown("pitch")));
        // Returning to scene 0 leaves exactly one of each persistent object, with no duplicates.
        Assert.Single(Host.objects, obj => obj.GetComponent<Camera>() != null);
        Assert.Single(Host.objects, obj => obj.GetComponent<AudioManager>() != null);
        Assert.Single(Host.objects, obj => obj.GetComponent<BackgroundPattern>() != null);

        Assert.Contains("score=1", Run("play", "wait 1"));
    }

    [Fact]
    public void Job8_BackgroundClickPopsTheIconsWhichEaseBack()
    {
        Run("wait 1.6", "background");
        // A background click shrinks the icons to between 0.6 and 0.8, and they ease back to 1.00
        // within a second.
        Assert.InRange(float.Parse(Shown("iconsize")), 0.6f, 0.8f);
        Run("wait 1");
        Assert.Equal("1.00", Shown("iconsize"));
    }

    [Fact]
    public void Job9_HoverAndPressScaleAButtonWithSoundsAndAClickSetsItBack()
    {
        Button button = Example.playButton.GetComponent<Button>();
        Transform scale = Example.playButton.transform;
        PointerEventData pointer = new PointerEventData();
        button.OnPointerEnter(pointer);
        Host.Frame();
        float hover = scale.localScale.x;
        Host.Frame();
        // The hover scale keeps growing across frames.
        Assert.True(1 < hover && hover < scale.localScale.x);
        Run("wait 1");
        button.OnPointerDown(pointer);
        Host.Frame();
        Assert.True(scale.localScale.x > 1.1f);
        button.OnPointerClick(pointer);
        // A click sets the scale back to exactly 1, after one hover sound and one click sound.
        Assert.Equal(1, scale.localScale.x);
        Assert.Equal((1, 1), (Sounds("hover"), Sounds("click")));
    }
}
