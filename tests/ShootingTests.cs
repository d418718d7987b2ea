/*
 * Plays the shooting levels through scripted steps and checks the results by reading object
 * positions, UI texts, component state and the run's output log. Each test starts a fresh Run on a
 * level scene, advances game time with wait, click or key steps, and then asserts. Positions are
 * given as multiples of 1920 along x and 1080 along y, both for parked off-screen controls and for
 * on-screen spots. Small helpers read world or local x, the Lifes timer text and the UIControl
 * component; AssertSwings samples the power bar, and Vec compares vectors within a distance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShootingTests
{
    /// <summary>
    /// Most tests use level 3, and its name follows the pattern that the last theory builds from a
    /// level number.
    /// </summary>
    const string Level3 = "Start_dribling_point_main_shoot_3";

    static float X(string name) => Run.Find(name).transform.position.x;
    static float LocalX(string name) => Run.Find(name).transform.localPosition.x;
    /// <summary>
    /// Lifes holds the shot timer text, which the tests compare as a string or parse as a float.
    /// </summary>
    static string Lifes => Run.Get<Text>("Lifes").text;
    static UIControl Ui => Run.Get<UIControl>("UIControl_Object");

    [Fact]
    public void LevelStartParksControlsThenBringsInAimAndTimer()
    {
        using var run = new Run(Level3);
        run.Steps("wait 0.5");
        // At 0.5 s every control is still parked off-screen: the shoot button 2.5 widths to the
        // right, the aim scrolls one width out on either side, the power bar two widths to the
        // right.
        Assert.Equal(2.5f * 1920, X("ShootButton"), 1);
        Assert.Equal(-1920, LocalX("LeftScroll"), 1);
        Assert.Equal(1920, LocalX("RightScroll"), 1);
        Assert.Equal(2 * 1920, X("PowerScroll"), 1);
        Assert.Equal(1920, LocalX("Lifes"), 1);
        Assert.NotEqual(Vector3.zero, Run.Find("LoadLevel_1").transform.localScale);
        // Both aim scrollbars already start at distinct nonzero values, and their handles are
        // scaled slightly above 1.
        float left = Run.Get<Scrollbar>("LeftScroll").value, right = Run.Get<Scrollbar>("RightScroll").value;
        Assert.InRange(left, 0.0001f, 1);
        Assert.InRange(right, 0.0001f, 1);
        Assert.NotEqual(left, right);
        Assert.InRange(Run.Find("HandleLeft").transform.localScale.x, 1.05f, 1.1f);
        Assert.InRange(Run.Find("HandleRight").transform.localScale.y, 1.02f, 1.05f);

        run.Steps("wait 0.6");
        Assert.Equal(Vector3.zero, Run.Find("LoadLevel_1").transform.localScale);
        Transform arrow = Run.Find("Arrow").transform;
        Assert.InRange(arrow.position.z, 3.0f, 3.2f);
        Vector3 toGoal = (Run.Find("Goal2").transform.position - arrow.position).normalized;
        Assert.True(Vector3.Dot(arrow.forward, toGoal) > 0.9999f, "the arrow points at Goal2");
        // The look step writes the UI texts to the output; Lifes still reads exactly "15.0" at 1.2
        // s, so the count has not started yet.
        run.Steps("wait 0.1; look");
        Assert.Contains("text Lifes: \"15.0\"", run.Output);

        run.Steps("wait 2.4");
        // By 3.5 s the controls have slid in: the shoot button to 0.89 of the width and the
        // scrolls to ±1920/3.5 ≈ ±548.6 local, and the timer has dropped below 15.
        Assert.InRange(X("ShootButton"), 0.89f * 1920, 0.89f * 1920 + 1);
        Assert.InRange(LocalX("LeftScroll"), -1920 / 3.5f - 1, -1920 / 3.5f);
        Assert.InRange(LocalX("RightScroll"), 1920 / 3.5f, 1920 / 3.5f + 1);
        Assert.InRange(LocalX("Lifes"), -640, -639);
        Assert.InRange(float.Parse(Lifes), 14, 14.99f);
    }

    [Fact]
    public void AKeyPressTurnsTheSkaterOnce()
    {
        using var run = new Run(Level3);
        run.Steps("wait 0.5");
        float yaw = Run.Find("MainBody").transform.eulerAngles.y;
        run.Steps("key A; wait 0.5");
        // Adding 540, taking mod 360 and subtracting 180 wraps the yaw change into [-180, 180).
        // For example, 2 to 357 gives (357 - 2 + 540) % 360 - 180 = -5. One key press turns the
        // skater by exactly -5 degrees, not continuously.
        float turn = (Run.Find("MainBody").transform.eulerAngles.y - yaw + 540) % 360 - 180;
        Assert.Equal(-5f, turn, 2);
    }

    [Fact]
    public void TimerRunningOutEndsTheShot()
    {
        using var run = new Run(Level3);
        // The time-out lands between 17.9 s and 19.9 s: stopReact is false before it and true
        // after.
        run.Steps("wait 17.9");
        Assert.False(Ui.stopReact);
        run.Steps("wait 2");
        Assert.True(Ui.stopReact);
        Assert.Equal("0.0", Lifes);
        // On time-out the menu and continue buttons arrive near local x 0, while the shoot, aim
        // and pause controls move off-screen.
        Assert.InRange(LocalX("MenuButton"), 0, 1);
        Assert.InRange(LocalX("ContinueButton"), -1, 0);
        Assert.True(X("ShootButton") > 2.4f * 1920);
        Assert.True(LocalX("LeftScroll") < -1900 && LocalX("RightScroll") > 1900);
        Assert.True(Run.Find("PauseButton").transform.position.y > 1.4f * 1080);

        // After time-out, clicks on the arrow and Shot_UI do nothing: alreadyClick stays false,
        // the puck stays parented and no goal sound plays even after 20 s.
        run.Steps("click Arrow; click Shot_UI; wait 20");
        Assert.False(Run.Get<RotateArrow>("Arrow").alreadyClick);
        Assert.NotNull(Run.Find("puck").transform.parent);
        Assert.DoesNotContain("sound: GoalTrigger", run.Output);
        run.Steps("click ContinueButton; wait 0.6");
        // Continue reloads the same level, so its load message appears twice, once from the
        // constructor and once now.
        Assert.Equal(2, Regex.Matches(run.Output, "scene loaded: " + Level3).Count);
    }

    [Fact]
    public void ArrowClickStopsTheCountAndBlocksPause()
    {
        using var run = new Run(Level3);
        // Clicking the arrow sets alreadyClick and shoot and freezes the timer; a later pause is
        // refused, so timeScale stays 1 and the resume button stays above 1.4 heights.
        run.Steps("wait 3.5; click Arrow");
        Assert.True(Run.Get<RotateArrow>("Arrow").alreadyClick);
        Assert.True(Ui.shoot);
        string stopped = Lifes;
        run.Steps("wait 1; click PauseButton; wait 0.5");
        Assert.Equal(stopped, Lifes);
        Assert.False(Ui.pause);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Run.Find("ResumeButton").transform.position.y > 1.4f * 1080);
    }

    /// <summary>Samples the power bar over 1.5 s: it must swing from near 0 to near 1.</summary>
    static void AssertSwings(Run run)
    {
        // Thirty samples taken 0.05 s apart cover 1.5 s; within that window the bar must dip below
        // 0.05 and rise above 0.95, so a slower swing fails.
        var values = new List<float>();
        for (int i = 0; i < 30; i++)
        {
            run.Steps("wait 0.05");
            values.Add(Run.Get<Scrollbar>("PowerScroll").value);
        }
        Assert.True(values.Min() < 0.05f && values.Max() > 0.95f, "the bar swings between 0 and 1");
    }

    [Fact]
    public void ShootButtonBringsInThePowerBarSwingingUntilTheArrowIsClicked()
    {
        using var run = new Run(Level3);
        run.Steps("wait 2.5; click ShootButton");
        AssertSwings(run);
        // After the shoot button is pressed, the power bar and its wrapper sit at 0.9 of the
        // width, while the shoot and aim controls go off-screen.
        Assert.InRange(X("PowerScroll"), 0.9f * 1920, 0.9f * 1920 + 1);
        Assert.InRange(X("PowerWrap"), 0.9f * 1920, 0.9f * 1920 + 1);
        Assert.True(X("ShootButton") > 2.4f * 1920);
        Assert.True(LocalX("LeftScroll") < -1900 && LocalX("RightScroll") > 1900);

        run.Steps("click Arrow");
        float held = Run.Get<Scrollbar>("PowerScroll").value;
        run.Steps("wait 0.5");
        // The value must stay exactly equal with no tolerance: clicking the arrow freezes the
        // power.
        Assert.Equal(held, Run.Get<Scrollbar>("PowerScroll").value);
    }

    [Fact]
    public void SkatingIntoTheFinishSetsUpTheShotAndShotButtonReleasesThePuck()
    {
        using var run = new Run(Level3);
        // The camera rotation is captured before any step so the test can show later that the view
        // turned during the shot setup.
        Quaternion view = Run.Find("MainCamera").transform.rotation;
        run.Steps("wait 1.5");
        // At 1.5 s the skater has reached z 0.8 to 1 and the aim marker is still hidden; by 2.4 s
        // it shows, together with both pre_shot flags.
        Assert.InRange(Run.Find("MainBody").transform.position.z, 0.8f, 1);
        Assert.False(Run.Get<MeshRenderer>("arrow").enabled);

        run.Steps("wait 0.9");
        Assert.True(Run.Get<MeshRenderer>("arrow").enabled);
        Assert.True(Run.Get<Animator>("Staff").GetBool("pre_shot") && Run.Get<Animator>("puck").GetBool("pre_shot"));
        Assert.NotEqual(view, Run.Find("MainCamera").transform.rotation);
        // Slow motion comes in two stages: at 2.4 s the skater speed is 0.01, and 0.3 s later it
        // halves to 0.005, with audio pitch and the stick and puck animator speeds lowered and the
        // camera animator disabled.
        Assert.Equal(0.01f, Run.Get<MainDance>("MainBody").speed);

        run.Steps("wait 0.3");
        Assert.Equal(0.005f, Run.Get<MainDance>("MainBody").speed);
        Assert.Equal(0.2f, Run.Get<AudioSource>("MainBody").pitch);
        Assert.Equal(0.05f, Run.Get<Animator>("Staff").speed);
        Assert.Equal(0.5f, Run.Get<Animator>("puck").speed);
        Assert.False(Run.Get<Animator>("MainCamera").enabled);

        run.Steps("wait 1");
        // Vec(2) allows 2 units of distance. The sliders sit at 240 and 1680, one eighth of 1920
        // in from each edge, at half of 1080 in height; Shot_UI sits at 972, which is 0.9 of 1080.
        Assert.Equal(new Vector3(240, 540, 0), Run.Find("Slider_L").transform.position, new Vec(2));
        Assert.Equal(new Vector3(1680, 540, 0), Run.Find("Slider_R").transform.position, new Vec(2));
        Assert.Equal(new Vector3(960, 972, 0), Run.Find("Shot_UI").transform.position, new Vec(2));

        // The release comes between 2.45 s and 2.55 s after the Shot_UI click. Before it the shot
        // flag is set but the puck has no Rigidbody; after it the puck is unparented and moves at
        // about 30 toward the arrow marker, and the puck animator, the skater collider and the
        // marker are off.
        run.Steps("click Shot_UI; wait 2.45");
        Transform puck = Run.Find("puck").transform;
        Assert.True(Run.Get<Animator>("puck").GetBool("shot"));
        Assert.Null(puck.GetComponent<Rigidbody>());
        run.Steps("wait 0.1");
        Assert.Null(puck.parent);
        Assert.False(Run.Get<Animator>("puck").enabled);
        Assert.False(Run.Get<BoxCollider>("MainBody").enabled);
        Assert.False(Run.Get<MeshRenderer>("arrow").enabled);
        Vector3 v = puck.GetComponent<Rigidbody>().velocity;
        Assert.InRange(v.magnitude, 29, 31);
        Vector3 aim = (Run.Find("arrow").transform.position - puck.position).normalized;
        Assert.True(Vector3.Dot(v.normalized, aim) > 0.98f, "the puck flies at the arrow marker");
    }

    [Fact]
    public void PuckInTheGoalSetsTheGoalOnceWithTheWinSound()
    {
        using var run = new Run(Level3);
        // The goal flag flips between 5.9 s and 6.6 s after the start.
        run.Steps("wait 3.5; click Shot_UI; wait 2.4");
        Assert.False(Run.Get<StaticValues>("StaticObject").goal);
        run.Steps("wait 0.7");
        Assert.True(Run.Get<StaticValues>("StaticObject").goal);
        Assert.Contains("sound: GoalTrigger win", run.Output);

        // Placing the puck elsewhere after the goal must not log a second goal sound.
        Run.Find("puck").transform.position = new Vector3(4, 0.6f, 9);
        run.Steps("wait 0.5");
        Assert.Single(Regex.Matches(run.Output, "sound: GoalTrigger"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PauseHidesTheShotAndResumeBringsBackItsStep(bool power)
    {
        using var run = new Run(Level3);
        // With power false the test pauses at the aim step; with power true it pauses after the
        // power bar is up.
        run.Steps("wait 3.5" + (power ? "; click ShootButton; wait 1" : ""));
        float powerX = X("PowerScroll");
        run.Steps("click PauseButton");
        string frozen = Lifes;
        run.Steps("wait 2");
        // While paused, timeScale is 0 and the timer text stays fixed, the shot controls leave the
        // screen and the resume button sits at 0.9 of the height. The power bar is either further
        // right than before or still at its parked spot two widths out.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(frozen, Lifes);
        Assert.True(X("ShootButton") > 2.4f * 1920);
        Assert.True(LocalX("LeftScroll") < -1900 && LocalX("RightScroll") > 1900);
        Assert.True(X("PowerScroll") > powerX || powerX == 2 * 1920);
        Assert.InRange(LocalX("ContinueButton"), -1, 0);
        Assert.InRange(LocalX("MenuButton"), 0, 1);
        Assert.InRange(Run.Find("ResumeButton").transform.position.y, 0.9f * 1080, 0.9f * 1080 + 1);

        run.Steps("click ResumeButton; wait 1.5");
        Assert.Equal(1, Time.timeScale);
        Assert.NotEqual(frozen, Lifes);
        Assert.True(Run.Find("ResumeButton").transform.position.y > 1.4f * 1080);
        // After resume only the active step comes back: the power bar when power is true,
        // otherwise the shoot button and the aim scrolls.
        Assert.Equal(power, X("PowerScroll") < 0.9f * 1920 + 1);
        Assert.Equal(!power, X("ShootButton") < 0.89f * 1920 + 1);
        Assert.Equal(!power, LocalX("LeftScroll") > -1920 / 3.5f - 1);
        if (power) AssertSwings(run);
    }

    [Fact]
    public void APauseHoldsTheSkaterAndAGoalStopsTheTimerAndBringsInTheNextLevel()
    {
        // On level 1, pausing at 1.6 s holds the skater's z fixed for 4 s.
        using var run = new Run("Start_dribling_point_main_shoot_1");
        run.Steps("wait 1.6; click PauseButton");
        float skater = Run.Find("MainBody").transform.position.z;
        run.Steps("wait 4");
        Assert.Equal(skater, Run.Find("MainBody").transform.position.z);
        run.Steps("click ResumeButton; wait 3");
        Assert.True(X("NextLevelButton") > 1920);
        run.Steps("click Shot_UI; wait 6");
        Assert.Contains("sound: GoalTrigger win", run.Output);
        // A goal brings the next-level button to x 1200 and stops the timer; no time-out panel
        // appears even 10 s later, and pause stays at y 972.
        Assert.InRange(X("NextLevelButton"), 1200, 1201);
        string stopped = Lifes;
        run.Steps("wait 10");
        Assert.Equal(stopped, Lifes);
        Assert.False(Ui.stopReact);
        Assert.True(LocalX("MenuButton") > 1900 && LocalX("ContinueButton") < -1900, "no time-out panel");
        Assert.Equal(972, Run.Find("PauseButton").transform.position.y, 0);
    }

    [Theory]
    [InlineData(3, null, null, "3", "Start_dribling_point_main_shoot_4", false)]
    [InlineData(3, "5", "3", "5", "Start_dribling_point_main_shoot_4", true)]
    [InlineData(9, "3", null, "9", "Start_dribling_point_menu_simple", false)]
    public void NextLevelRaisesTheSavedLevelAndLoadsTheNext(int level, string saved, string adcount, string stored, string next, bool ad)
    {
        using var run = new Run();
        // The files are written before Load so their values are in place when the scene starts.
        if (saved != null) run.File("dll", saved);
        if (adcount != null) run.File("adcount", adcount);
        run.Load("Start_dribling_point_main_shoot_" + level);
        run.Steps("wait 3.5; click Shot_UI; wait 4.5; click NextLevelButton; wait 0.6");
        Assert.Equal(stored, run.Read("dll"));
        Assert.Equal(next, Run.Scene);
        Assert.Equal(ad, run.Output.Contains("ad shown: reward video"));
    }

    /// <summary>
    /// Equality here is a distance tolerance, which is not transitive, so GetHashCode returns 0 for
    /// every vector and Equals alone decides.
    /// </summary>
    class Vec : IEqualityComparer<Vector3>
    {
        readonly float tolerance;
        public Vec(float tolerance) { this.tolerance = tolerance; }
        public bool Equals(Vector3 a, Vector3 b) => (a - b).magnitude <= tolerance;
        public int GetHashCode(Vector3 v) => 0;
    }
}
