/*
 * Drives the penalty shootout scenes: Shootout, where the player shoots, and ShootoutGoal, where
 * the CPU shoots. The tests check scores kept in save files, aim vectors in StaticValues, goalie
 * animator triggers and camera state. Shoot performs the standard opening and a drag, then returns
 * the puck-to-goal gap, which the theories compare with fullDst. Any searches Engine.Objects by
 * name and is used where an object may be inactive. Scene names come from Play.Scenes through
 * using static.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play.Scenes;

public class ShootoutTests
{
    static StaticValues Values => Run.Get<StaticValues>("StaticObject");
    static GameObject Any(string name) => Engine.Objects.First(o => o.name == name);
    /// <summary>
    /// The countdown is parsed with the invariant culture so the decimal point reads the same under
    /// any machine locale.
    /// </summary>
    static float Countdown => float.Parse(Run.Get<Text>("ShootOut").text, CultureInfo.InvariantCulture);
    static Vector3 At(string name) => Run.Find(name).transform.position;

    /// <summary>Starts the shootout and shoots with a drag by (dx, dy) pixels; returns Goal2 minus the puck at the shot.</summary>
    static Vector3 Shoot(Run run, float dx, float dy)
    {
        // The drag starts at (900, 300) and reaches (900+dx, 300+dy) in two halves. For example,
        // dx 480 and dy 270 passes (1140, 435), then (1380, 570), then releases.
        run.Steps("wait 0.5; click CameraButton; wait 1.2; press 900 300");
        run.Steps($"move {900 + dx / 2} {300 + dy / 2}; move {900 + dx} {300 + dy}; release");
        // The gap is read right after release, before the puck travels.
        return At("Goal2") - At("puck");
    }

    [Theory]
    [InlineData("2", "1", "2:1")]
    [InlineData(null, null, "0:0")]
    [InlineData("junk", "3", "0:3")]
    public void RoundStartShowsScoresAndHidesFiguresAndCountdown(string you, string cpu, string shown)
    {
        using var run = new Run();
        if (you != null) run.File("youScore", you);
        if (cpu != null) run.File("cpuScore", cpu);
        run.Load(Shootout);
        run.Steps("wait 0.1");

        Assert.Equal(shown, Run.Get<Text>("Score_main").text);
        Assert.False(Any("idle_winner").activeSelf);
        Assert.False(Any("idle_loser").activeSelf);
        Assert.False(Run.Get<Text>("ShootOut").enabled);
    }

    [Fact]
    public void StickDribblesAlongZAndFlipsSidesWithSkaterAndPuckFollowing()
    {
        using var run = new Run(Shootout);
        // Seeding Random after the scene loads makes the dribble sequence, and so the flip count,
        // repeatable.
        UnityEngine.Random.InitState(3);
        var dr = Run.Get<DrBMain>("hockeystick");
        var z = new List<float>();
        int flips = 0;
        bool side = dr.leftByPuck;
        // 150 steps of 0.0167 s cover about 2.5 s. On every frame the skater's z stays within 0.2
        // of the stick and the puck stays within 0.1 of pt in the x-z plane; M must lie in 50 to
        // 59 from the third frame on.
        for (int i = 0; i < 150; i++)
        {
            run.Steps("wait 0.0167");
            Vector3 stick = At("hockeystick"), puck = At("puck"), pt = At("pt");
            z.Add(stick.z);
            if (i > 1) Assert.InRange(dr.M, 50, 59);
            Assert.InRange(Mathf.Abs(At("t-pose").z - stick.z), 0, 0.2f);
            Assert.InRange(new Vector2(puck.x - pt.x, puck.z - pt.z).magnitude, 0, 0.1f);
            if (dr.leftByPuck != side) { flips++; side = dr.leftByPuck; }
        }
        Assert.True(z.Max() - z.Min() > 0.2f, "the stick runs along z");
        Assert.True(z.Last() > z.Min() + 0.1f, "and back");
        Assert.InRange(flips, 3, 6);
    }

    [Fact]
    public void JoystickTurnsTheStickWithinLimitsAndSwingsTheCamera()
    {
        using var run = new Run(Shootout);
        run.Steps("wait 0.5");
        Assert.True(At("Camera").x > At("Bip001 Head_0").x, "behind the skater at rest");

        // A right drag from 1620 to 1700 sets delta.x to 1 and turns the stick to 120 to 130
        // degrees of yaw; moving left to 1500 turns it to 50 to 60. Release clears delta.
        run.Steps("press 1620 200; move 1700 200; wait 1");
        Assert.Equal(1, Values.delta.x);
        Assert.InRange(Run.Find("hockeystick").transform.eulerAngles.y, 120, 130.01f);
        Assert.True(At("Camera").x < At("Bip001 Head_0").x - 1, "swung around the head");

        run.Steps("move 1500 200; wait 0.5");
        Assert.InRange(Run.Find("hockeystick").transform.eulerAngles.y, 49.99f, 60);
        run.Steps("release; wait 0.05");
        Assert.Equal(0, Values.delta.x);

        // A press that starts at x 1400 leaves delta at 0, unlike one that starts at 1620.
        run.Steps("press 1400 200; move 1500 200; wait 0.2");
        Assert.Equal(0, Values.delta.x);
    }

    [Fact]
    public void CameraButtonStartsTheShootoutAndASwipeShootsAtGoal2()
    {
        using var run = new Run(Shootout);
        // After CameraButton, shoot is set, the field of view is below 60, the right joystick
        // images are off, and the countdown text is visible but empty before it starts counting
        // down from 3.
        run.Steps("wait 0.5; click CameraButton; wait 0.9");
        Assert.True(Values.shoot);
        Assert.InRange(Run.Get<Camera>("Camera").fieldOfView, 50, 59.9f);
        Assert.All(Run.Find("JoystickRight").GetComponentsInChildren<Image>(), i => Assert.False(i.enabled));
        Assert.True(Run.Get<Text>("ShootOut").enabled);
        Assert.Equal("", Run.Get<Text>("ShootOut").text);
        run.Steps("wait 0.2");
        Assert.InRange(Countdown, 2.8f, 3f);
        run.Steps("wait 0.5");
        Assert.InRange(Countdown, 2.3f, 2.5f);
        Quaternion goalie = Run.Find("goalie").transform.rotation;

        run.Steps("press 900 300; move 900 500; move 900 700; release");
        // For this straight upward drag of 400, fullDst takes gap.x scaled by 1.5 and clamped to
        // [-22, 2], gap.y plus 5, and gap.z unchanged. For example, gap.x -10 gives -15 and -20
        // clamps to -22.
        Vector3 gap = At("Goal2") - At("puck"), aim = Values.fullDst;
        Assert.True(Values.shootPressedOut);
        Assert.Equal(Mathf.Clamp(gap.x * 1.5f, -22, 2), aim.x, 3);
        Assert.Equal(gap.y + 5, aim.y, 3);
        Assert.Equal(gap.z, aim.z, 3);
        Assert.DoesNotContain("animator goalie", run.Output);

        run.Steps("wait 0.25");
        // 0.25 s later the puck moves along x at exactly aim.x. The goalie's save shows only
        // between 0.25 s and 0.35 s, and from then on the goalie stops turning while the view
        // narrows.
        Assert.Equal(aim.x, Run.Get<Rigidbody>("puck").velocity.x, 3);
        Assert.DoesNotContain("animator goalie", run.Output);
        run.Steps("wait 0.1");
        Assert.Contains("animator goalie: midair_left_save", run.Output);
        Assert.True(Quaternion.Angle(goalie, Run.Find("goalie").transform.rotation) < 5, "the goalie stopped following");
        Assert.True(Run.Get<Camera>("Camera").fieldOfView < 55, "the view narrows toward 40");
    }

    [Theory]
    [InlineData(480, 270, 3.54f, 1.77f, "midair_left_save")]
    [InlineData(-480, 270, 3.54f, -1.77f, "right_save")]
    [InlineData(400, 0, 0, 2.5f, "down_left_save")]
    [InlineData(0, -400, 0, 0, "butterfly")]
    public void SwipeSetsTheAimAndTheGoalieSavesByIt(float dx, float dy, float up, float side, string save)
    {
        using var run = new Run(Shootout);
        Vector3 gap = Shoot(run, dx, dy);
        Assert.Equal(gap.y + up, Values.fullDst.y, 2);
        Assert.Equal(gap.z + side, Values.fullDst.z, 2);
        run.Steps("wait 0.4");
        Assert.Contains("animator goalie: " + save, run.Output);
    }

    [Fact]
    public void CountdownRunningOutShootsWeaklyAndMovesTheCamera()
    {
        using var run = new Run(Shootout);
        // Without a swipe the countdown runs out between 4.4 s and 4.6 s after the start. It then
        // reads 0.0, the puck flies at a tenth of fullDst along x, cameraState becomes 1, and a
        // camera sound plays at volume 0.30.
        run.Steps("wait 0.5; click CameraButton; wait 3.9");
        Assert.False(Values.shootPressedOut);
        run.Steps("wait 0.2");

        Assert.True(Values.shootPressedOut);
        Assert.Equal("0.0", Run.Get<Text>("ShootOut").text);
        Assert.Equal(1, Values.cameraState);
        Assert.Equal(Values.fullDst.x / 10, Run.Get<Rigidbody>("puck").velocity.x, 3);
        Assert.Contains("sound: Camera (volume 0.30)", run.Output);
    }

    [Theory]
    [InlineData(0, 0, "butterfly", false)]
    [InlineData(240, 135, "midair_left_save", false)]
    [InlineData(-150, -150, "butterfly", true)]
    public void AShotIntoTheGoaliesDiveIsSavedAndOneTheDiveDoesNotReachScores(float dx, float dy, string save, bool goal)
    {
        using var run = new Run(Shootout);
        Shoot(run, dx, dy);
        run.Steps("wait 1.5");

        Assert.Contains("animator goalie: " + save, run.Output);
        Assert.Equal(goal, Values.goal);
        Assert.Equal(goal, At("puck").x < -9.5f);
    }

    [Theory]
    [InlineData(-150, -150, true)]
    [InlineData(0, 400, false)]
    public void PuckInTheGoalScoresOnceAndOnTheFramePlaysItsHit(float dx, float dy, bool goal)
    {
        using var run = new Run(Shootout);
        Shoot(run, dx, dy);
        run.Steps("wait 1.5");

        Assert.Equal(goal, Values.goal);
        // Counting lines rather than using Contains makes a repeated goal sound fail; a miss logs
        // a GoalFrame sound instead.
        Assert.Equal(goal ? 1 : 0, run.Output.Split('\n').Count(l => l.Contains("sound: GoalTrigger win")));
        Assert.Equal(!goal, run.Output.Contains("sound: GoalFrame"));
    }

    [Theory]
    [InlineData(-150, -150, true)]
    [InlineData(0, 400, false)]
    public void ResultShowsTheFigureCountsTheScoreAndOffersTheNextRound(float dx, float dy, bool goal)
    {
        // Starting from 2:2, cameraState is sampled at 0.1 s and then every 3 s, and it must step
        // through 0, 1, 2, 3.
        using var run = new Run();
        run.File("youScore", "2");
        run.File("cpuScore", "2");
        run.Load(Shootout);
        Shoot(run, dx, dy);
        var states = new List<int>();
        for (int i = 0; i < 4; i++)
        {
            run.Steps(i == 0 ? "wait 0.1" : "wait 3");
            states.Add(Values.cameraState);
            // Only the third sample checks the figure, the rewritten score files, bullitRound "2"
            // and the score text; NextRound stays hidden until the fourth.
            if (i != 2) continue;
            Assert.Equal(goal, Any("idle_winner").activeSelf);
            Assert.Equal(!goal, Any("idle_loser").activeSelf);
            Assert.Equal(goal ? "3" : "2", run.Read("youScore"));
            Assert.Equal(goal ? "2" : "3", run.Read("cpuScore"));
            Assert.Equal("2", run.Read("bullitRound"));
            Assert.Equal(goal ? "3:2" : "2:3", Run.Get<Text>("Score_main").text);
            Assert.Equal(!goal, run.Output.Contains("sound: GoalTrigger lose"));
            Assert.False(Any("NextRound").activeSelf);
        }
        Assert.Equal(new[] { 0, 1, 2, 3 }, states);
        Assert.True(Any("NextRound").activeSelf);
        run.Steps("wait 1; click NextRound; wait 0.6");
        Assert.Equal(ShootoutGoal, Run.Scene);
    }

    [Fact]
    public void CpuShootsAtItsTargetAndTheGoalieStopsTurning()
    {
        using var run = new Run(ShootoutGoal);
        // The expected velocity is derived from the target gap taken before any step.
        Vector3 gap = At("target") - At("puck");
        // The shooter animation starts between 2.95 s and 3.05 s, and until then the goalie faces
        // the puck to within 0.1 degrees.
        run.Steps("wait 2.95");
        Assert.DoesNotContain("animator shooter: shoot", run.Output);
        Quaternion facing = Quaternion.LookRotation(At("puck") - At("goalie"));
        Assert.True(Quaternion.Angle(facing, Run.Find("goalie").transform.rotation) < 0.1f, "the goalie faces the puck");
        run.Steps("wait 0.1");
        Assert.Contains("animator shooter: shoot", run.Output);
        // The puck is released between 3.7 s and 3.75 s. Its velocity is 1.5 times the gap on x
        // and z and just under 4.5 times the gap on y, and from then on the goalie's rotation
        // stays exactly fixed.
        run.Steps("wait 0.65");
        Assert.False(Values.shootPressedOut);

        run.Steps("wait 0.05");
        Assert.True(Values.shootPressedOut);
        Assert.Contains("sound: shooter", run.Output);
        Assert.Null(Run.Find("puck").transform.parent);
        Vector3 v = Run.Get<Rigidbody>("puck").velocity;
        Assert.Equal(gap.x * 1.5f, v.x, 3);
        Assert.Equal(gap.z * 1.5f, v.z, 3);
        Assert.InRange(v.y, gap.y * 4.5f - 0.5f, gap.y * 4.5f);
        Quaternion atShot = Run.Find("goalie").transform.rotation;
        run.Steps("wait 0.3");
        Assert.Equal(atShot, Run.Find("goalie").transform.rotation);
    }

    [Fact]
    public void SaveButtonsTriggerTheirSavesAndAreOffWhilePaused()
    {
        using var run = new Run(ShootoutGoal);
        run.Steps("wait 0.8; click SaveLeftTop; click SaveLeftBot; click SaveRightTop; click SaveRightBot");
        // Triggers are recorded in order: top-left gives midair_left_save, bottom-left
        // down_left_save, top-right right_save and bottom-right butterfly.
        Assert.Equal(new[] { "midair_left_save", "down_left_save", "right_save", "butterfly" }, Run.Get<Animator>("goalie").triggers);

        // While paused the button logs "not interactable" and adds no trigger; after resume a
        // fifth trigger lands.
        run.Steps("click PauseButton; click SaveLeftTop");
        Assert.Contains("click SaveLeftTop: not interactable", run.Output);
        Assert.Equal(4, Run.Get<Animator>("goalie").triggers.Count);
        run.Steps("wait 0.6; click ResumeButton; click SaveRightBot");
        Assert.Equal(5, Run.Get<Animator>("goalie").triggers.Count);
    }

    [Theory]
    [InlineData("SaveLeftTop", 3.5f, false)]
    [InlineData("SaveRightTop", 3.5f, true)]
    [InlineData(null, 3.5f, true)]
    public void OnlyTheCoveringSavePressedInTimeKeepsTheCpuShotOut(string save, float at, bool goal)
    {
        using var run = new Run(ShootoutGoal);
        // With save null the step list has an empty segment between two semicolons. The total wait
        // is always 8.6 s, just before the result appears within the next 0.2 s.
        run.Steps($"wait {at}; {(save == null ? "" : "click " + save)}; wait {8.6f - at}");
        Assert.DoesNotContain("animator shooter: win", run.Output);
        Assert.DoesNotContain("animator shooter: lose", run.Output);
        run.Steps("wait 0.2");

        Assert.Contains("animator shooter: " + (goal ? "win" : "lose"), run.Output);
        Assert.Contains("sound: GoalTrigger " + (goal ? "lose" : "win"), run.Output);
        // Only the score that changes is written: a goal writes cpuScore "1" and leaves youScore
        // absent, and a save does the reverse.
        Assert.Equal(goal ? null : "1", run.Read("youScore"));
        Assert.Equal(goal ? "1" : null, run.Read("cpuScore"));
        string score = goal ? "0:1" : "1:0";
        Assert.Equal(score, Any("Score_main").GetComponent<Text>().text);
        Assert.Equal(goal ? "TRY AGAIN" : "NEXT ROUND", Any("NextRound").GetComponent<Text>().text);
        Assert.Equal(goal ? "YOU LOSE!" : "", Any("Message").GetComponent<Text>().text);
        // NextRound reloads Shootout, and the score text carries over.
        run.Steps("wait 4.1; click NextRound; wait 0.6");
        Assert.Equal(Shootout, Run.Scene);
        Assert.Equal(score, Any("Score_main").GetComponent<Text>().text);
    }
}
