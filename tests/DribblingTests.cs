/*
 * Drives the dribbling scene through the test harness and checks stick, puck, score, UI layout and
 * saved files after scripted input. Dribble sets the random seed before the scene is built and
 * shifts stick and puck before any frame runs, so each test starts from a repeatable state. The
 * small accessors look objects up by name on every call, so they follow the live scene rather than
 * a captured instance. Until steps the engine one frame at a time until a condition holds, and
 * GameOver uses it to wait for a hit. Saved scores are written and read through the scene's own
 * encrypt and decrypt, so test files hold text in the format the game reads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DribblingTests
{
    /// <summary>
    /// shiftZ moves stick and puck by the same amount, so the puck keeps its offset from the blade;
    /// the default 0 leaves the scene's placement as it is.
    /// </summary>
    static Run Dribble(int seed = 1, float shiftZ = 0)
    {
        // Seeding before the Run is made lets anything drawn while the scene loads repeat under
        // the same seed.
        UnityEngine.Random.InitState(seed);
        var run = new Run(Play.Scenes.Dribbling);
        // Before the first frame: the stick and its puck placed sideways, between lanes or in one.
        Run.Find("hockeystick").transform.position += new Vector3(0, 0, shiftZ);
        Run.Find("puck").transform.position += new Vector3(0, 0, shiftZ);
        return run;
    }

    static Dribling_main Stick => Run.Get<Dribling_main>("hockeystick");
    static Vector3 Pos(string name) => Run.Find(name).transform.position;
    static Vector3 Local(string name) => Run.Find(name).transform.localPosition;
    static string Text(string name) => Run.Get<Text>(name).text;
    static string Encode(string s) => Run.Get<UIControl>("UIControl_Object").encrypt(s);
    static string Decode(string s) => Run.Get<UIControl>("UIControl_Object").decrypt(s);

    /// <summary>Plays frames until the condition holds or the seconds run out.</summary>
    static void Until(Func<bool> done, float seconds)
    {
        // Assumes 60 frames a second, so 10 seconds allow up to 600 steps; done is checked before
        // each step, so a condition already true steps nothing.
        for (int i = 0; i < seconds * 60 && !done(); i++) Engine.Step();
    }

    static void GameOver(Run run)
    {
        // Waits up to 10 seconds and then asserts, so a run that never collides fails with a
        // message instead of going on.
        Until(() => Run.Get<ColDetection>("puck").gameOver, 10);
        Assert.True(Run.Get<ColDetection>("puck").gameOver, "a lane puck hits the puck");
    }

    [Fact]
    public void SwipePushesTheStickWithinItsForceAndThePuckKeepsToTheBlade()
    {
        using var run = Dribble();
        // A 150-pixel drag released after 0.5 s; 0.03 s later the stick's sideways speed must lie
        // within 0.1..0.6, which bounds the push a single drag can give.
        run.Steps("wait 0.5; press 900 540; move 1050 540; release; wait 0.03");
        Vector3 v = Stick.mainBodyRigidBody.velocity;
        Assert.InRange(v.z, 0.1f, 0.6f);
        run.Steps("swipe 900 540 1000 540; wait 0.2");
        Assert.True(Pos("hockeystick").z > 0.5f, "the stick moved sideways");
        Assert.True(Stick.leftByPuck);
        // While leftByPuck holds, the puck rides 0.25 toward negative z from the stick and 0.3
        // behind it in x.
        Assert.Equal(-0.25f, Pos("puck").z - Pos("hockeystick").z, 3);
        Assert.Equal(Pos("hockeystick").x - 0.3f, Pos("puck").x, 3);
    }

    [Theory]
    [InlineData(150, false)]
    [InlineData(-150, true)]
    [InlineData(400, true)]
    public void MovingTowardTheOtherSideOrReachingASideLimitFlipsTheStick(int dx, bool flips)
    {
        using var run = Dribble();
        run.Steps($"wait 0.5; press 960 540; move {960 + dx} 540; release; wait 0.3");
        Assert.Equal(!flips, Stick.leftByPuck);
        // Compared to whole degrees: 327 is the flipped pose about z, 0 the unflipped one.
        Assert.Equal(flips ? 327 : 0, Run.Find("hockeystick").transform.eulerAngles.z, 0);
        // Whichever way the drag goes, the stick ends inside contraintXL..contraintXR.
        Assert.InRange(Pos("hockeystick").z, Stick.contraintXL, Stick.contraintXR);
        // Only the 400-pixel drag reaches a side limit, where the stick must also stand still.
        if (dx == 400) Assert.Equal(Vector3.zero, Stick.mainBodyRigidBody.velocity);
    }

    [Fact]
    public void ScoreCountsSecondsInTheZoneAndLosesATenthAStepOutsideNeverBelowZero()
    {
        using var run = Dribble();
        run.Steps("wait 1");
        Assert.Equal("1", Text("Score_main"));
        Assert.Equal(1f, Stick.scoreMain, 1);
        run.Steps("wait 1; press 100 540");
        // Drags 40 more pixels to the right per step, for at most 40 steps, stopping once the puck
        // is 0.8 or more from z = 0.
        for (int i = 1; i <= 40 && Math.Abs(Pos("puck").z) < 0.8f; i++) run.Steps($"move {100 + 40 * i} 540");
        float before = Stick.scoreMain;
        run.Steps("wait 0.3");
        // Outside the zone, the score must fall by about 1.5 over this 0.3 s wait.
        Assert.InRange(before - Stick.scoreMain, 1.45f, 1.55f);
        run.Steps("wait 1");
        // A further second outside brings the score down to zero and no lower, and the label then
        // reads 0.
        Assert.Equal(0f, Stick.scoreMain);
        Assert.Equal("0", Text("Score_main"));
    }

    [Fact]
    public void ShootersFireAndEveryLaneSendsItsPuckAtThePlayerThenShowsItsBurst()
    {
        using var run = Dribble(seed: 3);
        // Indexed by lane 1..9 with slot 0 unused; a 0 time means the event has not been seen yet,
        // which is why only launched[1..] is checked.
        var launched = new float[10];
        var shown = new float[10];
        Until(() =>
        {
            for (int i = 1; i <= 9; i++)
            {
                // A lane's simple puck hides when it fires: the first hidden frame records the
                // launch, and a visible frame after that records the reappearance.
                bool visible = Run.Get<MeshRenderer>("puck_simple_" + i).enabled;
                if (!visible && launched[i] == 0) launched[i] = Time.time;
                if (visible && launched[i] > 0 && shown[i] == 0) shown[i] = Time.time;
            }
            // Stops once all nine lanes have launched and at least one shows its puck again, or
            // after 9 s.
            return Array.TrueForAll(launched[1..], t => t > 0) && Array.Exists(shown, t => t > 0);
        }, 9);
        run.Steps("wait 0.1");
        foreach (string shooter in new[] { "left", "middle", "right" })
            Assert.Contains($"animator shooting_{shooter}: shoot", run.Output);
        for (int i = 1; i <= 9; i++)
        {
            Assert.True(launched[i] > 0, $"lane {i} shot");
            Vector3 p = Pos("puck_" + i);
            Assert.True(p.x > -21, $"lane {i} puck flies at the player");
            // Lane i flies along z = -0.7 + 0.175 (i - 1): lane 1 at -0.7, lane 5 at 0 and lane 9
            // at 0.7.
            Assert.Equal(-0.7f + 0.175f * (i - 1), p.z, 3);
        }
        Assert.True(Array.Exists(shown, t => t > 0), "a lane shows its next puck again");
        Assert.Contains("particles: boom_2(Clone)", run.Output);
    }

    /// <summary>
    /// 0.0875 is half the 0.175 lane spacing, which puts the stick and puck halfway between lane 5
    /// at z = 0 and lane 6 at z = 0.175.
    /// </summary>
    [Fact]
    public void NearMissesShowAndAddGrowingBonusesWithinTwoSeconds()
    {
        // Between lanes 5 and 6: their pucks pass within the trigger, never through the puck.
        using var run = Dribble(seed: 4, shiftZ: 0.0875f);
        var seen = new System.Collections.Generic.List<string>();
        Until(() =>
        {
            var plus = Run.Get<Text>("Score_plus");
            // Adds Score_plus text only while it shows, and only when it differs from the last
            // entry, so a label held over many frames counts once.
            if (plus.enabled && (seen.Count == 0 || seen[^1] != plus.text)) seen.Add(plus.text);
            return seen.Count >= 2;
        }, 10);
        Assert.Equal(new[] { "+2", "+4" }, seen);
        // Score minus elapsed time lands near 6: the bonuses 2 and 4 on top of about a point per
        // second in the zone.
        Assert.InRange(Stick.scoreMain - Time.time, 5.9f, 6.05f);
        Assert.False(Run.Get<ColDetection>("puck").gameOver);
        run.Steps("wait 2.1");
        Assert.Equal(2, Run.Get<ColDetection>("puck").bonus);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("999")]
    public void AHitStopsTheRoundSavesAHigherBestAndSwapsTheControls(string stored)
    {
        using var run = Dribble(seed: 2);
        // A stored 999 beats this run, so the file must keep 999; with no file, the run's own
        // score is saved as whole-number text, for example 12.6 as "13".
        if (stored != null) run.File("score_total_time", Encode(stored));
        GameOver(run);
        float score = Stick.scoreMain;
        // The camera button is clicked after the hit; the checks below expect the score unchanged,
        // the camera still under t-pose and the head at full scale.
        run.Steps("click CameraButton; wait 2");
        Assert.Equal(score, Stick.scoreMain);
        Assert.Equal(stored ?? score.ToString("F0"), Decode(run.Read("score_total_time")));
        Assert.Equal(0, Local("ContinueButton").x, 0);
        Assert.Equal(0, Local("MenuButton").x, 0);
        Assert.True(Pos("PauseButton").y > 1080, "pause slides out");
        Assert.True(Local("CameraButton").x > 1920, "the camera button slides out");
        Assert.True(Local("Score_main").x < -1800, "the score slides out");
        Assert.Same(Run.Find("t-pose").transform, Run.Find("Camera").transform.parent);
        Assert.Equal(Vector3.one, Run.Find("Bip001 Head_0").transform.localScale);
    }

    [Fact]
    public void ContinueOpensTheScorePanelWithThisRunAndTheBestAndCloseReturns()
    {
        using var run = Dribble(seed: 2);
        GameOver(run);
        // Overwrites whatever the hit saved, so the 40 expected below as best_score and you_s can
        // only come from reading the file after this point.
        run.File("score_total_time", Encode("40"));
        run.Steps("wait 1");
        string score = Text("Score_main");
        run.Steps("click ContinueButton; wait 3");
        Assert.True(Pos("Panel_score").y < 1000, "the panel comes in");
        Assert.True(Local("ContinueButton").x < -1800 && Local("MenuButton").x > 1800);
        Assert.Equal(score, Text("current_score"));
        Assert.Equal("40", Text("best_score"));
        Assert.Equal("40", Text("you_s"));
        Assert.Contains("score table: best 40", run.Output);
        // Reached through the Canvas transform, because transform.Find also finds inactive
        // children.
        Assert.False(Run.Find("Canvas").transform.Find("Score_main").gameObject.activeSelf);

        run.Steps("click CloseButton; wait 3");
        Assert.True(Pos("Panel_score").y > 2000, "the panel goes");
        Assert.Equal(0, Local("ContinueButton").x, 0);
        Assert.Equal(0, Local("MenuButton").x, 0);
    }

    [Fact]
    public void PauseStopsTimeAndShowsContinueMenuResumeAndResumeUndoesIt()
    {
        using var run = Dribble();
        run.Steps("wait 1; click PauseButton; wait 2");
        // A timeScale of 0 freezes scaled time, so the score and the stick must not change through
        // the following waits and swipe.
        Assert.Equal(0, Time.timeScale);
        float score = Stick.scoreMain;
        Assert.Equal(0, Local("ContinueButton").x, 0);
        Assert.Equal(0, Local("MenuButton").x, 0);
        // 972 is 0.9 of the 1080-pixel screen height.
        Assert.Equal(972, Pos("ResumeButton").y, 0);
        Assert.True(Pos("PauseButton").y > 1080);
        run.Steps("swipe 900 540 700 540; wait 1");
        Assert.Equal(score, Stick.scoreMain);
        // A 200-pixel leftward swipe flips the stick when the game is running, as in the flip
        // theory, so leftByPuck staying true shows input is ignored while paused.
        Assert.True(Stick.leftByPuck, "no flip while paused");

        run.Steps("click ResumeButton; wait 2");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Stick.scoreMain > score);
        Assert.True(Local("ContinueButton").x < -1800 && Local("MenuButton").x > 1800);
        Assert.True(Pos("ResumeButton").y > 1080);
        Assert.Equal(972, Pos("PauseButton").y, 0);
    }

    [Fact]
    public void CameraButtonSwapsFirstAndThirdPerson()
    {
        using var run = Dribble();
        var ik = Run.Get<IKHandle>("t-pose");
        run.Steps("wait 1; click CameraButton; wait 0.5");
        Assert.True(ik.isFirstCamera);
        Assert.Equal(Vector3.zero, Run.Find("Bip001 Head_0").transform.localScale);
        // In first person the camera sits 0.5 above the head, and the head is scaled to zero so it
        // does not block the view.
        Assert.Equal(Pos("Bip001 Head_0") + new Vector3(0, 0.5f, 0), Pos("Camera"));
        run.Steps("click CameraButton; wait 0.5");
        Assert.False(ik.isFirstCamera);
        Assert.Equal(Vector3.one, Run.Find("Bip001 Head_0").transform.localScale);
    }

    [Theory]
    [InlineData(null, "1", false)]
    [InlineData("3", "4", true)]
    public void MenuLoadsTheMenuAfterTheCoverAndEveryFourthChangeShowsAnAd(string count, string next, bool ad)
    {
        using var run = Dribble();
        if (count != null) run.File("adcount", count);
        run.Steps("wait 2; click PauseButton; wait 0.2; click MenuButton; wait 0.4");
        // 0.4 s after the Menu click the scene has not changed yet and the LoadLevel_1 cover shows
        // with a nonzero scale; 0.2 s later the menu is loaded.
        Assert.Equal(Play.Scenes.Dribbling, Run.Scene);
        Assert.NotEqual(Vector3.zero, Run.Find("LoadLevel_1").transform.localScale);
        run.Steps("wait 0.2");
        Assert.Equal(Play.Scenes.Menu, Run.Scene);
        // adcount grows by one per change: no file becomes 1 with no ad, and 3 becomes 4, which
        // shows the reward video.
        Assert.Equal(next, run.Read("adcount"));
        Assert.Equal(ad, run.Output.Contains("ad shown: reward video"));
    }
}
