/*
 * Checks the tutorial scene. The isMoneyFirst marker file decides whether the scene loads a second
 * time on start, and NextButton pages through slides 1 to 11 before an interstitial ad and the
 * menu. Loads counts the tutorial load messages in the output.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    const string Marker = "isMoneyFirst";

    static int Loads(Run run) => Regex.Matches(run.Output, "scene loaded: " + Play.Scenes.Tutorial).Count;

    [Theory]
    [InlineData(null, true)]
    [InlineData("junk", true)]
    [InlineData("777", false)]
    public void FirstStartWritesTheMarkerAndAsksForTheTutorialOnce(string marker, bool first)
    {
        using var run = new Run();
        if (marker != null) run.File(Marker, marker);
        run.Load(Play.Scenes.Tutorial);
        run.Steps("wait 0.1");
        // Any marker other than "777" counts as a first start: the scene loads once more and "777"
        // is written.
        Assert.Equal(first ? 2 : 1, Loads(run));
        Assert.Equal("777", run.Read(Marker));
        Assert.Equal(Play.Scenes.Tutorial, Run.Scene);
    }

    static Vector3 Slide(int i) => Run.Find("Slide_" + i).transform.position;

    [Fact]
    public void NextStepsThroughTheSlidesThenShowsAnAdAndOpensTheMenu()
    {
        using var run = new Run();
        run.File(Marker, "777");
        run.Load(Play.Scenes.Tutorial);
        run.Steps("wait 2.5");
        // Slides rest at x 2880 and settle at (960, 540); two clicks 1 s apart advance only one
        // slide.
        Assert.True(Vector3.Distance(Slide(1), new Vector3(960, 540, 0)) <= 0.2f);
        Assert.Equal(new Vector3(2880, 540, 0), Slide(2));

        run.Steps("click NextButton; wait 1; click NextButton; wait 1.4");
        Assert.True(Slide(1).x < -950, "slide 1 moved off to the left");
        Assert.True(Vector3.Distance(Slide(2), new Vector3(960, 540, 0)) <= 0.2f);
        Assert.Equal(new Vector3(2880, 540, 0), Slide(3));

        // Slides 3 to 11 each take a click and a 2.4 s wait, and neither an ad nor a scene change
        // happens up to slide 11.
        for (int i = 3; i <= 11; i++) run.Steps("click NextButton; wait 2.4");
        Assert.Contains("showslide 11", run.Output);
        Assert.DoesNotContain("ad shown", run.Output);
        Assert.Equal(Play.Scenes.Tutorial, Run.Scene);

        run.Steps("click NextButton");
        int ad = run.Output.IndexOf("ad shown: interstitial");
        // Bounding the index by the menu load's index requires the interstitial to be logged
        // before the menu scene loads.
        Assert.InRange(ad, 0, run.Output.IndexOf("scene loaded: " + Play.Scenes.Menu));
        Assert.Equal(Play.Scenes.Menu, Run.Scene);
    }
}
