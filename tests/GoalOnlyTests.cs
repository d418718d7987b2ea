/*
 * Exercises the goal-only levels, where a shooter fires a volley at the goal, the player presses
 * save buttons, and the level ends in a win or a loss. Tests seed the random generator before
 * loading, so each volley's targets repeat. They check the shooter and goalie animator triggers,
 * the sound and particle lines in run output, and the saved files mv and dllg. Keep ties input to
 * the game's timing by waiting for each shot's sound line before pressing that shot's save.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GoalOnlyTests
{
    /// <summary>
    /// Regex.Escape makes the line match literally, so characters in it do not act as pattern
    /// syntax.
    /// </summary>
    static int Count(string output, string line) => Regex.Matches(output, Regex.Escape(line)).Count;

    /// <summary>Where each puck, in the order made, crosses the goal line (z = 10): its aim.</summary>
    static float[] AimsAtGoalLine() => Engine.Objects.Where(o => o.name.StartsWith("puck"))
        .Select(o => { var v = o.GetComponent<Rigidbody>().velocity; var p = o.transform.position; return p.x + v.x / v.z * (10 - p.z); })
        .ToArray();

    /// <summary>Plays the volley: as each shot's sound plays, presses that shot's save ("-" for none).</summary>
    static void Keep(Run run, string saves)
    {
        string[] each = saves.Split(' ');
        // shot moves on only once more shot sounds have played than shots handled, so the loop
        // waits one frame of about 1/60 s at a time for the next sound; a "-" presses nothing for
        // that shot.
        for (int shot = 0; shot < each.Length; )
        {
            run.Steps("wait 0.0167");
            if (Count(run.Output, "sound: Shooter shot") <= shot) continue;
            if (each[shot] != "-") run.Steps("click " + each[shot]);
            shot++;
        }
    }

    [Theory]
    [InlineData(2, 0.55f, new[] { -0.5f, 0.6f, 0.5f, -0.25f })]
    [InlineData(9, 0.2f, new[] { 0.5f, -0.25f, -0.5f, 0.5f })]
    public void VolleyShootsEachTargetAfterItsDelayFromFreshPucks(int level, float delay, float[] aims)
    {
        using var run = new Run();
        UnityEngine.Random.InitState(3);
        run.Load(Play.Scenes.GoalOnly + level);
        var shooter = Run.Get<Animator>("Shooter");
        GameObject first = Run.Find("puck");
        Vector3 start = first.transform.position;

        // Just before the level's delay no shoot trigger has fired; 0.7 s later exactly one has.
        run.Steps($"wait {delay - 0.05f}");
        Assert.Empty(shooter.triggers);
        run.Steps("wait 0.1; wait 0.6");
        Assert.Equal(new[] { "shoot" }, shooter.triggers);
        // Right after the trigger the puck is still held under the Shooter with no clone made; 0.1
        // s later it is released and a fresh clone stands at its starting pose.
        Assert.Equal("Shooter", first.transform.parent.name);
        Assert.Null(Run.Find("puck(Clone)"));
        run.Steps("wait 0.1");
        Assert.Null(first.transform.parent);
        Assert.True(first.GetComponent<MeshCollider>().enabled && first.GetComponent<Rigidbody>().useGravity);
        GameObject fresh = Run.Find("puck(Clone)");
        Assert.Equal(start, fresh.transform.position);
        Assert.Equal(Quaternion.identity, fresh.transform.rotation);

        run.Steps("wait 4.4");
        Assert.Equal(4, shooter.triggers.Count);
        // Each puck is projected straight along its velocity to z = 10, ignoring gravity, as x +
        // vx / vz (10 - z), and rounded to two decimals; for example, a puck at x 0, z 0 moving
        // (1, 0, 5) reaches x 2.
        Assert.Equal(aims, AimsAtGoalLine().Select(x => (float)System.Math.Round(x, 2)));
        Assert.Equal(3, Count(run.Output, "particles: Boom"));
        Assert.Equal(4, Count(run.Output, "sound: Shooter shot"));
    }

    /// <summary>
    /// A win adds 20 to mv, with no file counting as 0 (20), so 5 becomes 25. It raises dllg to the
    /// level only when higher: 3 stays 3 on level 1, 8 becomes 9 on level 9. A loss leaves both
    /// files as they were.
    /// </summary>
    [Theory]
    [InlineData(2, "SaveRightTop SaveLeftBot SaveLeftTop SaveLeftBot", "5", "3", false, "5", "3")]
    [InlineData(1, "- -", null, null, false, null, null)]
    [InlineData(1, "SaveRightTop SaveLeftBot", null, null, true, "20", "1")]
    [InlineData(1, "SaveRightTop SaveLeftBot", "5", "3", true, "25", "3")]
    [InlineData(9, "SaveLeftTop SaveRightBot SaveRightTop SaveLeftTop", null, "8", true, "20", "9")]
    public void RightSavesWinTheLevelResultFourSecondsAfterTheLastShotButtonThreeLater(int level, string saves, string mv, string dllg, bool win, string mvAfter, string dllgAfter)
    {
        using var run = new Run();
        if (mv != null) run.File("mv", mv);
        if (dllg != null) run.File("dllg", dllg);
        UnityEngine.Random.InitState(3);
        run.Load(Play.Scenes.GoalOnly + level);
        var ui = Run.Get<UIControl>("UIControl");
        Text title = Run.Get<Text>("Message"), result = Run.Get<Text>("Result");

        Keep(run, saves);
        // The result is still blank 3.9 s after the last save press and shown by 4.1 s.
        run.Steps("wait 3.9");
        Assert.Equal("", title.text);
        run.Steps("wait 0.2");
        Assert.Equal(win ? "you win!" : "you lose!", title.text);
        Assert.Equal(win ? Color.white : Color.red, title.color);
        Assert.Equal(win ? "next level" : "try again", result.text);
        Assert.Contains(win ? "sound: Shooter win" : "sound: Shooter lose", run.Output);
        // The goal-lose sound plays once on a loss and not at all on a win.
        Assert.Equal(win ? 0 : 1, Count(run.Output, "sound: Goal lose"));
        Assert.Equal(mvAfter, run.Read("mv"));
        Assert.Equal(dllgAfter, run.Read("dllg"));

        run.Steps("wait 2.7");
        // The next-round button appears between 2.7 and 3.0 s after the result and then settles
        // within 100 pixels right of 80% of the screen width.
        Assert.False(ui.nextRound.activeSelf);
        run.Steps("wait 0.3");
        Assert.True(ui.nextRound.activeSelf);
        run.Steps("wait 2");
        Assert.Equal(win ? "+20" : "", Run.Get<Text>("Score_plus").text);
        Assert.Equal(win, Run.Get<Text>("Score_plus").enabled);
        Assert.InRange(ui.nextRound.transform.position.x, 0.8f * 1920, 0.8f * 1920 + 100);

        run.Steps("click NextRound; wait 0.6");
        // A win on level 9 returns to the menu; other wins load the next level, and a loss reloads
        // the same one.
        Assert.Equal(win && level == 9 ? Play.Scenes.Menu : Play.Scenes.GoalOnly + (win ? level + 1 : level), Run.Scene);
    }

    /// <summary>
    /// Passes when the goalie's forward axis is within half a degree of the direction to the point.
    /// </summary>
    static void AssertFaces(Transform who, Vector3 point) =>
        Assert.True(Vector3.Angle(who.forward, point - who.position) < 0.5f, "the goalie faces " + point);

    [Fact]
    public void SaveButtonsTriggerTheirSavesAndTheGoalieFacesThePuckUntilTheShotIsOut()
    {
        using var run = new Run(Play.Scenes.GoalOnly + 1);
        // Each save button maps to one goalie trigger, and the triggers are recorded in click
        // order.
        run.Steps("wait 0.1; click SaveLeftTop; click SaveLeftBot; click SaveRightTop; click SaveRightBot");
        Assert.Equal(new[] { "midair_left_save", "down_left_save", "right_save", "butterfly" }, Run.Get<Animator>("Goalie").triggers);

        Transform goalie = Run.Find("Goalie").transform, puck = Run.Find("puck").transform;
        AssertFaces(goalie, puck.position);
        run.Steps("wait 1.5");
        Assert.Null(puck.parent);
        AssertFaces(goalie, puck.position);

        // Nothing in these levels sets shootPressedOut; where it is set, the goalie holds still.
        Run.Get<StaticValues>("StaticObject").shootPressedOut = true;
        // One frame lets the flag take effect before the held rotation is sampled.
        run.Steps("wait 0.02");
        Quaternion held = goalie.rotation;
        run.Steps("wait 0.3");
        Assert.Equal(held, goalie.rotation);
        Assert.False(Vector3.Angle(goalie.forward, puck.position - goalie.position) < 0.5f);
    }

    [Fact]
    public void PauseLocksTheSaveButtonsAndResumeFreesThem()
    {
        using var run = new Run(Play.Scenes.GoalOnly + 1);
        // The save clicked while paused is refused, so butterfly, from the save clicked after
        // resuming, is the only trigger.
        run.Steps("wait 0.6; click PauseButton; click SaveLeftTop; wait 0.6; click ResumeButton; click SaveRightBot");
        Assert.Contains("click SaveLeftTop: not interactable", run.Output);
        Assert.Equal(new[] { "butterfly" }, Run.Get<Animator>("Goalie").triggers);
    }
}
