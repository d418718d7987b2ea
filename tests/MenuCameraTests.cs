/*
 * Checks the 3D menu: dragging turns the arena, and releasing eases it to the nearest quarter
 * turn. A tap on the start quad pushes the start button, turns the quad green and loads the
 * dribbling game. Most steps wait 2.5 s first, and the theory shows a tap after only 1 s does not
 * start the game.
 */
using UnityEngine;
using Xunit;

public class MenuCameraTests
{
    /// <summary>How far the arena faces from an angle, in degrees (0..180).</summary>
    static float ArenaOff(float y) => System.Math.Abs(((Run.Find("HockeyArenaMobile").transform.eulerAngles.y - y) % 360 + 540) % 360 - 180);

    [Theory]
    [InlineData(1440, 960, 60, 90)]
    [InlineData(1560, 360, 150, 180)]
    [InlineData(480, 1440, 240, 270)]
    [InlineData(720, 960, 330, 0)]
    public void DraggingTurnsTheArenaAndReleaseEasesToTheNearestQuarterTurn(int fromX, int toX, float dragged, float snapped)
    {
        using var run = new Run(Play.Scenes.Menu3D);
        run.Steps($"wait 2.5; swipe {fromX} 200 {toX} 200");
        Assert.True(ArenaOff(dragged) < 1);
        run.Steps("wait 2");
        Assert.True(ArenaOff(snapped) < 1);
    }

    static Vector3 Button => Run.Find("button_start").transform.localPosition;

    [Fact]
    public void TapOnTheStartQuadPushesTheButtonTurnsItGreenAndStartsTheGame()
    {
        using var run = new Run(Play.Scenes.Menu3D);
        Vector3 start = Button;
        run.Steps("wait 2.5; click startQuad; wait 2");
        Assert.Equal(start + new Vector3(0, 0.005f, 0.181f), Button);
        Assert.Equal(Color.green, Run.Get<Renderer>("startQuad").material.color);
        // The menu is still up 2 s after the tap, and the game scene has loaded by 3 s.
        Assert.Equal(Play.Scenes.Menu3D, Run.Scene);
        run.Steps("wait 1");
        Assert.Equal("Start_dribling_point_main", Run.Scene);
    }

    [Theory]
    [InlineData("wait 1; click startQuad", false)]
    [InlineData("wait 2.5; tap 100 100", false)]
    [InlineData("wait 2.5; swipe 1440 540 960 540", false)]
    [InlineData("wait 2.5; swipe 1720 540 960 540", true)]
    [InlineData("wait 2.5; swipe 720 200 960 200; wait 1.5; click startQuad", true)]
    public void OnlyATapOnTheQuadAfterTheCoverAndNearAQuarterTurnStarts(string steps, bool starts)
    {
        using var run = new Run(Play.Scenes.Menu3D);
        Vector3 start = Button;
        run.Steps(steps + "; wait 0.5");
        // Counts as started when the button has moved more than 0.05 forward.
        Assert.Equal(starts, Button.z > start.z + 0.05f);
    }
}
