/*
 * Checks the health-bar demo scene, where a demonstration script animates the bars from a cosine
 * of time, keys pause and nudge it, and each bar turns its 0..1 value into a shader value, a line
 * size or a set of active objects. Private state is reached through reflection: Shader reads
 * _Value from the material a MaterialHealhBar keeps in its private mat, and Field overrides
 * private settings before frames run. Most tests switch the demonstration off, or stop its auto
 * animation, so the values they set are the ones checked. The last test samples spinning, pulsing
 * and flickering widgets frame by frame.
 */
using System;
using System.Linq;
using System.Reflection;
using UIHealthAlchemy;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HealthBarTests
{
    /// <summary>
    /// Reads the value the material actually received, so the mapping into Min..Max can be checked
    /// apart from the bar's 0..1 Value.
    /// </summary>
    static float Shader(string bar) =>
        ((Material)typeof(MaterialHealhBar).GetField("mat", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Run.Get<MaterialHealhBar>(bar))).GetFloat("_Value");
    static float Line => ((RectTransform)Run.Find("CurrLine").transform).sizeDelta.x;
    /// <summary>
    /// Counts how many of the PowerBar's objects are active right now.
    /// </summary>
    static int LinesOn => Run.Get<PowerBarMaterial>("PowerBar").gos.Count(g => g.activeSelf);
    static float Bar => Run.Get<RectHealhBar>("RectBar").Value;
    static void Field(object o, string name, object value) => o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);

    [Fact]
    public void AutoAnimationDrivesEveryBarByItsRule()
    {
        using var run = new Run(Play.Scenes.HealthBars);
        run.Steps("wait 2");
        float v = (Mathf.Cos(Time.time / 3) + 1) / 2; // 0.89 after 2 s
        Assert.Equal(v, Run.Get<MaterialHealhBar>("MaterialBar").Value, 3);
        // MaterialBar maps 0..1 into 0.2..0.6, so 0.89 gives about 0.556.
        Assert.Equal(v * 0.4f + 0.2f, Shader("MaterialBar"), 3);
        Assert.Equal(v, Run.Get<PowerBarMaterial>("PowerBar").Value, 3);
        // 0.89 * 4 = 3.57: between lines 0.9 and 1; rounds to line 4, so all four objects below it are on.
        Assert.Equal(Mathf.Lerp(0.9f, 1f, v * 4 - 3), Shader("PowerBar"), 3);
        Assert.Equal(4, LinesOn);
        // A full line is 400 wide, so 0.89 gives about 357.
        Assert.Equal(400 * v, Line, 1);

        run.Steps("wait 4");
        // At about t = 6, cos 2 is about -0.42, which puts the bar near 0.29.
        Assert.Equal((Mathf.Cos(Time.time / 3) + 1) / 2, Bar, 3);
        Assert.True(Bar < 0.5f, "the bars fall as the offset grows");
    }

    [Fact]
    public void PStopsTheAnimationPlusRaisesMinusLowersAndOffHelpHidesHelp()
    {
        using var run = new Run(Play.Scenes.HealthBars);
        // P freezes the animation, so the value must hold through the following second.
        run.Steps("wait 1; key P; wait 0.2");
        float held = Bar;
        run.Steps("wait 1");
        Assert.Equal(held, Bar);
        run.Steps("hold Minus 1.5");
        Assert.True(Bar < held - 0.2f, $"minus lowers: {Bar}");
        float low = Bar;
        run.Steps("hold KeypadPlus 0.5");
        Assert.True(Bar > low + 0.1f, $"plus raises: {Bar}");
        run.Steps("key P; wait 1");
        // A second P restarts the animation, so the bar moves away from the held value.
        Assert.NotEqual(Bar, held);

        Assert.NotNull(Run.Find("Help"));
        run.Steps("click OffHelp");
        Assert.Null(Run.Find("Help"));
    }

    // Plus raises and Minus lowers the bar from either half of the cosine's swing.
    [Theory]
    [InlineData(1f, "Plus", true)]
    [InlineData(1f, "Minus", false)]
    [InlineData(4f, "Plus", true)]
    [InlineData(4f, "Minus", false)]
    [InlineData(-1f, "Plus", true)]
    public void PlusAndMinusWorkOnBothSlopes(float offset, string key, bool rises)
    {
        using var run = new Run(Play.Scenes.HealthBars);
        var demo = Run.Get<DemonstrationLogic>("DemonstrationLogic");
        // Auto animation is stopped and the offset forced before the first frame, so the key acts
        // from a known point on the curve.
        Field(demo, "isAutoAnimation", false);
        Field(demo, "offset", offset);
        run.Steps("wait 0.1");
        float before = Bar;
        run.Steps($"hold {key} 0.3");
        // A change of 0.01 or more within 0.3 s counts as movement in the expected direction.
        Assert.True(rises ? Bar > before + 0.01f : Bar < before - 0.01f, $"{before} -> {Bar}");
    }

    // A value set from code is clamped to 0..1, mapped into Min..Max and kept over the next frames.
    [Theory]
    [InlineData(0.5f, 0.5f, 0.4f, 200f)]
    [InlineData(1.5f, 1f, 0.6f, 400f)]
    [InlineData(-0.5f, 0f, 0.2f, 0f)]
    public void ValueSetFromCodeIsClampedMappedAndKept(float set, float clamped, float shader, float line)
    {
        // The rows trace 0.2 + 0.4 v on the material and 400 v on the line: 0.5 gives 0.4 and 200,
        // 1.5 clamps to 1 and gives 0.6 and 400, and -0.5 clamps to 0 and gives 0.2 and 0.
        using var run = new Run(Play.Scenes.HealthBars);
        run.Steps("wait 0.1");
        // The demonstration is switched off only after a first 0.1 s of frames, so its start has
        // already run before the test sets values.
        Run.Get<DemonstrationLogic>("DemonstrationLogic").enabled = false;
        Run.Get<MaterialHealhBar>("MaterialBar").Value = set;
        Run.Get<RectHealhBar>("RectBar").Value = set;
        run.Steps("wait 0.5");
        Assert.Equal(clamped, Run.Get<MaterialHealhBar>("MaterialBar").Value);
        Assert.Equal(shader, Shader("MaterialBar"), 4);
        Assert.Equal(clamped, Bar);
        Assert.Equal(line, Line, 2);
    }

    // PowerBarMaterial: lines 0, 0.1, 0.5, 0.9, 1; the nearest line sets the objects on.
    [Theory]
    [InlineData(0.6f, true, 0.5f, 2)]
    [InlineData(0.6f, false, 0.66f, 2)]
    [InlineData(0.1f, false, 0.04f, 0)]
    [InlineData(1f, false, 1f, 4)]
    [InlineData(0.9f, true, 1f, 4)]
    public void PowerBarRoundsOrInterpolatesAndLightsLinesBelow(float value, bool round, float shader, int linesOn)
    {
        // Value times 4 picks a segment of the lines. 0.6 gives 2.4, which rounds to the 0.5 line
        // or interpolates 40% from 0.5 to 0.9, giving 0.66; 2 objects are on either way. 0.1 gives
        // 0.4, which interpolates 40% from 0 to 0.1 (0.04) with none on.
        using var run = new Run(Play.Scenes.HealthBars);
        run.Steps("wait 0.1");
        Run.Get<DemonstrationLogic>("DemonstrationLogic").enabled = false;
        var power = Run.Get<PowerBarMaterial>("PowerBar");
        // isRound is public and set directly, unlike the private fields that go through Field.
        power.isRound = round;
        power.Value = value;
        run.Steps("wait 0.1");
        Assert.Equal(shader, Shader("PowerBar"), 4);
        Assert.Equal(linesOn, LinesOn);
    }

    [Fact]
    public void VerticalRectBarSizesItsHeight()
    {
        using var run = new Run(Play.Scenes.HealthBars);
        var rect = Run.Get<RectHealhBar>("RectBar");
        // Set before the first frame, so the bar starts vertical with the range 0.1..0.9.
        Field(rect, "isHorizontal", false);
        Field(rect, "Min", 0.1f);
        Field(rect, "Max", 0.9f);
        Run.Get<DemonstrationLogic>("DemonstrationLogic").enabled = false;
        rect.Value = 0.25f;
        run.Steps("wait 0.1");
        // A fraction of 0.1 + 0.25 * 0.8 = 0.3 of the full line's 40 pixels; the width is untouched.
        Vector2 size = ((RectTransform)Run.Find("CurrLine").transform).sizeDelta;
        Assert.Equal(100, size.x);
        Assert.Equal(12, size.y, 3);
    }

    [Fact]
    public void WidgetsPulseFlickerTurnAndRock()
    {
        using var run = new Run(Play.Scenes.HealthBars);
        float sizeMin = 9, sizeMax = 0, alphaMin = 9, alphaMax = 0, rockMax = 0;
        // 90 frames at 60 a second cover 1.5 s, the time the gear checks below are based on.
        for (int i = 0; i < 90; i++)
        {
            Engine.Step();
            foreach (string name in new[] { "ChangeSize", "ChangeSizeLocal" })
            {
                Vector3 s = Run.Find(name).transform.localScale;
                // The pulsing objects scale x and z together.
                Assert.Equal(s.x, s.z);
                sizeMin = Math.Min(sizeMin, s.x);
                sizeMax = Math.Max(sizeMax, s.x);
            }
            float a = Run.Get<Image>("FlickerImage").color.a;
            alphaMin = Math.Min(alphaMin, a);
            alphaMax = Math.Max(alphaMax, a);
            rockMax = Math.Max(rockMax, Run.Find("GearRocking").transform.eulerAngles.z);
        }
        Assert.InRange(sizeMin, 1.9f, 1.901f);
        Assert.InRange(sizeMax, 1.999f, 2f);
        Assert.InRange(alphaMin, 0.2f, 0.22f);
        Assert.InRange(alphaMax, 0.79f, 0.8f);
        // At 90 degrees a second: 135 after 1.5 s; the rocking gear swings to 90 sin(t), 90 at t = pi/2.
        Assert.Equal(135f, Run.Find("Gear").transform.eulerAngles.z, 1);
        Assert.InRange(rockMax, 88.5f, 90.1f);
        run.Steps("wait 1.65");
        // After about 3.15 s in all, the gear is at 90 t wrapped into 0..360, about 283.5.
        Assert.Equal(90 * Time.time % 360, Run.Find("Gear").transform.eulerAngles.z, 0);
        float back = Run.Find("GearRocking").transform.eulerAngles.z;
        Assert.True(back < 3 || back > 357, $"the rocking gear is back by t = pi: {back}");
    }
}
