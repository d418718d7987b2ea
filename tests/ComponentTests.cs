/*
 * Tests scripts that no scene sets up by building bare GameObjects with only the names and
 * components each script looks up or is handed, then running frames with Engine.Step or Run.Steps
 * and checking transforms, materials, animation state and the Animator's IK goals. At names and
 * places an object, since the scripts find their partners by name. Near compares vectors by
 * distance and quaternions component by component. Stick builds the stick and puck pair that four
 * of the tests need.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The components that no scene places, each on objects built here (only those it looks up or is
/// handed), driven by the stand-in's frames and input as the engine would.
/// </summary>
public class ComponentTests
{
    static GameObject At(string name, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>A component a script only looks up, switched off so its own Start does not run.</summary>
    static T Off<T>(GameObject go) where T : Behaviour, new()
    {
        var c = go.AddComponent<T>();
        c.enabled = false;
        return c;
    }

    static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f) =>
        Assert.True((expected - actual).magnitude < tolerance, $"expected {expected}, got {actual}");

    /// <summary>
    /// Sums absolute component differences, so q and -q, the same rotation, fail, and non-unit
    /// values such as (0, 0, 0, 1.5) can still be compared.
    /// </summary>
    static void Near(Quaternion expected, Quaternion actual) =>
        Assert.True(Mathf.Abs(expected.x - actual.x) + Mathf.Abs(expected.y - actual.y) + Mathf.Abs(expected.z - actual.z) + Mathf.Abs(expected.w - actual.w) < 1e-3f, $"expected {expected}, got {actual}");

    /// <summary>The stick (a body without gravity) and the puck (its ColDetection off) that the stick scripts look up.</summary>
    static Rigidbody Stick()
    {
        // The puck is one unit ahead of the stick on z, so stick minus puck is (0, 0, -1); with no
        // gravity the stick stays where a test sets it.
        var body = At("hockeystick", 5, 0, 5).AddComponent<Rigidbody>();
        body.useGravity = false;
        Off<ColDetection>(At("puck", 5, 0, 6));
        return body;
    }

    [Fact]
    public void MaterialFactoryKeepsOneMaterialPerShaderAndDestroysThemOnDispose()
    {
        using var run = new Run();
        Engine.AddShader("Hidden/Blur");
        Engine.AddShader("Bloom");
        var factory = new MaterialFactory();
        // Get gives one material per shader name, named PostFX - and the last part of the path,
        // and returns that same material on a repeat call.
        Material blur = factory.Get("Hidden/Blur");
        Assert.Equal("PostFX - Blur", blur.name);
        Assert.Equal("Hidden/Blur", blur.shader.name);
        Assert.Same(blur, factory.Get("Hidden/Blur"));
        Material bloom = factory.Get("Bloom");
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Equal("Shader not found (Hidden/None)", Assert.Throws<ArgumentException>(() => factory.Get("Hidden/None")).Message);

        factory.Dispose();
        // Destroy takes effect at the end of a frame, so a step is needed before the destroyed
        // materials test false.
        run.Steps("wait 0.05");
        Assert.False(blur);
        Assert.False(bloom);
        // Dispose also empties the cache, so the next Get builds a new material.
        Assert.NotSame(blur, factory.Get("Hidden/Blur"));
    }

    [Fact]
    public void WheelTurnsArrowKeysIntoTorqueAndWritesTheClampedMotion()
    {
        using var run = new Run();
        GameObject wheel = At("Wheel");
        var body = wheel.AddComponent<Rigidbody>();
        body.useGravity = false;
        var controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 50;
        controller.motionVectorRenderer = wheel.AddComponent<MeshRenderer>();
        // Reads the material afresh on each call, so it sees the value written in the latest
        // frame.
        Func<float> motion = () => controller.motionVectorRenderer.material.GetFloat("_MotionAmount");

        run.Steps("hold UpArrow 0.2");
        Assert.True(body.angularVelocity.x < -5, $"spins back on x: {body.angularVelocity}");
        // While small, the motion amount is -angularVelocity.x / 100, e.g. 0.06 for a spin of -6.
        Assert.Equal(-body.angularVelocity.x / 100, motion(), 5);
        run.Steps("hold UpArrow 1");
        Assert.True(body.angularVelocity.x < -25, "past the default spin cap of 7");
        // Motion is clamped to 0.25, e.g. 0.3 for a spin of -30.
        Assert.Equal(0.25f, motion());
        // Two seconds of DownArrow reverse the spin past 25 and the clamp to -0.25.
        run.Steps("hold DownArrow 2");
        Assert.True(body.angularVelocity.x > 25);
        Assert.Equal(-0.25f, motion());
    }

    [Fact]
    public void CreateCircleBuildsARingOfACubeADegreeLoweredBy1000()
    {
        using var run = new Run();
        At("Circle").AddComponent<CreateCircle>();
        Engine.Step();
        Assert.DoesNotContain(Engine.Objects, o => o.name == "Cube");
        run.Steps("wait 0.05");

        // One root cube, the only Cube without a parent, holds the 360 others, one per degree.
        Transform ring = Engine.Objects.Single(o => o.name == "Cube" && o.transform.parent == null).transform;
        Assert.Equal(361, Engine.Objects.Count(o => o.name == "Cube"));
        Assert.Equal(360, ring.childCount);
        Near(new Vector3(0, -1000, 0), ring.position);
        foreach (int i in new[] { 0, 1, 90, 359 })
        {
            Transform cube = ring.GetChild(i);
            // Child i sits 1000 from the centre at angle i in the xy plane, faces the centre and
            // has scale 5, e.g. child 90 at (0, 1000, 0) facing (0, -1, 0); the ring's centre is
            // at y -1000.
            Near(new Vector3(Mathf.Cos(i * Mathf.Deg2Rad), Mathf.Sin(i * Mathf.Deg2Rad), 0) * 1000, cube.localPosition, 0.1f);
            Near(-cube.localPosition.normalized, cube.forward);
            Near(Vector3.one * 5, cube.localScale);
        }
    }

    [Fact]
    public void DanceSaucerSwingsAlongZBetweenItsLimits()
    {
        using var run = new Run();
        var saucer = At("Saucer", 1, 2, 0).AddComponent<DanceSaucer>();
        saucer.leftLimit = -2;
        saucer.rightLimit = 2;
        Transform t = saucer.transform;
        // Both start at the start z of 0, so each keeps the furthest reach to its side.
        float min = 0, max = 0;
        for (int i = 0; i < 210; i++)
        {
            Engine.Step();
            min = Math.Min(min, t.position.z);
            max = Math.Max(max, t.position.z);
        }
        // Each turn comes once within 0.1 of a limit (about 1.5 s to the left one, 1.8 s more to the right).
        Assert.InRange(min, -1.95f, -1.9f);
        Assert.InRange(max, 1.9f, 1.95f);
        Assert.Equal(1f, t.position.x);
        Assert.Equal(2f, t.position.y);
    }

    [Fact]
    public void SmoothFollowEasesBehindAndAboveItsTargetAndLooksAtIt()
    {
        using var run = new Run();
        GameObject target = At("Target", 0, 1, 0);
        // Yaw 90 turns the target to face +x, so behind it is -x.
        target.transform.eulerAngles = new Vector3(0, 90, 0);
        var follow = At("Follower").AddComponent<smoothFollow>();
        follow.target = target.transform;
        run.Steps("wait 0.2");
        // After 0.2 s the follower is only partway: the easing has not jumped to the final height
        // of 6 or yaw of 90.
        Assert.InRange(follow.transform.position.y, 0.5f, 5f);
        Assert.InRange(follow.transform.eulerAngles.y, 10f, 80f);
        run.Steps("wait 3");
        // Height 1 + 5, distance 10 behind a target turned to +x.
        Near(new Vector3(-10, 6, 0), follow.transform.position, 0.05f);
        Near((target.transform.position - follow.transform.position).normalized, follow.transform.forward);
    }

    [Fact]
    public void IkAirPinsBothHandsToTheirTargets()
    {
        using var run = new Run();
        GameObject skater = At("Skater");
        var anim = skater.AddComponent<Animator>();
        var ik = skater.AddComponent<IK_air>();
        ik.LH = At("LH", -1, 1, 0).transform;
        ik.RH = At("RH", 1, 1, 0).transform;
        ik.LH.eulerAngles = new Vector3(0, 45, 0);
        ik.ikWeight = 0.5f;
        run.Steps("wait 0.05");
        Assert.Equal(new Vector3(1, 1, 0), anim.GetIKPosition(AvatarIKGoal.RightHand));
        Assert.Equal(new Vector3(-1, 1, 0), anim.GetIKPosition(AvatarIKGoal.LeftHand));
        Near(ik.LH.rotation, anim.GetIKRotation(AvatarIKGoal.LeftHand));
        Assert.Equal(0.5f, anim.GetIKPositionWeight(AvatarIKGoal.LeftHand));
    }

    [Fact]
    public void IkHandleAirStandsOnTheRightFootAndTiltsTheLeadingFoot()
    {
        using var run = new Run();
        Rigidbody stick = Stick();
        // Dribling_main sits disabled on the stick; Camera and Bip001 Head_0 are created bare, by
        // name.
        Off<Dribling_main>(stick.gameObject);
        At("Camera");
        At("Bip001 Head_0");
        GameObject skater = At("Skater");
        var anim = skater.AddComponent<Animator>();
        var ik = skater.AddComponent<IKHandleAir>();
        ik.LH = At("LH", -1, 1, 0).transform;
        ik.RH = At("RH", 1, 1, 0).transform;
        ik.LF = At("LF", -0.2f, 0, 0).transform;
        ik.RF = At("RF", 0.2f, 0, 0).transform;
        run.Steps("wait 0.05");
        // Standing still in the air, both feet keep the identity.
        Near(Quaternion.identity, anim.GetIKRotation(AvatarIKGoal.LeftFoot));
        Near(Quaternion.identity, anim.GetIKRotation(AvatarIKGoal.RightFoot));
        stick.velocity = new Vector3(0, 0, 10);
        run.Steps("wait 0.05");

        // Moving, the skater is placed at (0.2, 0.7, -0.3), sharing RF's x of 0.2, and pitched 30
        // degrees on x.
        Near(new Vector3(0.2f, 0.7f, -0.3f), skater.transform.position);
        Assert.Equal(30f, skater.transform.eulerAngles.x, 2);
        Assert.Equal(ik.RH.position, anim.GetIKPosition(AvatarIKGoal.RightHand));
        Assert.Equal(ik.LF.position, anim.GetIKPosition(AvatarIKGoal.LeftFoot));
        // Moving +z at 10: the left foot tilts from the identity by 0.9 on x and z and -0.5 on w;
        // the right only on w.
        Near(new Quaternion(0.9f, 0, -0.9f, 0.5f), anim.GetIKRotation(AvatarIKGoal.LeftFoot));
        Near(new Quaternion(0, 0, 0, 1.5f), anim.GetIKRotation(AvatarIKGoal.RightFoot));
        // Moving -z tilts the right foot instead, mirrored on x and z.
        stick.velocity = new Vector3(0, 0, -10);
        run.Steps("wait 0.05");
        Near(new Quaternion(-0.9f, 0, 0.9f, 1.5f), anim.GetIKRotation(AvatarIKGoal.RightFoot));
    }

    [Fact]
    public void IkHandleBoxFitsTheFootToTheFloorAndFollowsTheHeadInEitherView()
    {
        using var run = new Run();
        Rigidbody stick = Stick();
        Off<Dribling_main>(stick.gameObject);
        var drill = stick.GetComponent<Dribling_main>();
        drill.mainBodyRigidBody = stick;
        Transform cam = At("Camera", 0, 3, -5).transform;
        Transform head = At("Bip001 Head_0", 0, 1.5f, 0).transform;
        // Centre -0.05 and height 0.1 put the floor's top face at y 0, with its normal straight
        // up.
        At("Floor", 0, -0.05f, 0).AddComponent<BoxCollider>().size = new Vector3(10, 0.1f, 10);
        GameObject skater = At("Skater");
        var anim = skater.AddComponent<Animator>();
        var ik = skater.AddComponent<IKHandleBox>();
        ik.LH = At("LH").transform;
        ik.RH = At("RH").transform;
        ik.LF = At("LF").transform;
        ik.RF = At("RF", 0, 0.2f, 0).transform;
        run.Steps("wait 0.05");

        Assert.Equal(0.9f, drill.tposeStartY, 4);
        Assert.False(ik.isFirstCamera);
        Assert.Equal(Vector3.one, head.localScale);
        // The floor's up normal gives a foot turned to -x.
        Near(Quaternion.LookRotation(new Vector3(-1, 0, 0)), anim.GetIKRotation(AvatarIKGoal.LeftFoot));
        run.Steps("wait 3");
        // Over 3 s the camera eases to 0.5 along x and 1.5 above the head.
        Near(head.position + new Vector3(0.5f, 1.5f, 0), cam.position, 0.05f);

        ik.changeCamera();
        run.Steps("wait 0.05");
        Assert.True(ik.isFirstCamera);
        // First person hides the head by scaling it to zero and puts the camera 0.5 above it
        // within one 0.05 s step.
        Assert.Equal(Vector3.zero, head.localScale);
        Near(head.position + new Vector3(0, 0.5f, 0), cam.position);
    }

    [Fact]
    public void DownSwipeScrubsTheDribblingClipThenDriftsTheBodyUntilRelease()
    {
        using var run = new Run();
        var clip = At("Staff").AddComponent<Animation>();
        // A one-second clip held at its end, under the name Dribling_Dr on a Staff object;
        // MainBody and Camera are found by name.
        clip.AddClip(new AnimationClip { length = 1, wrapMode = WrapMode.ClampForever }, "Dribling_Dr");
        Transform body = At("MainBody").transform;
        Transform cam = At("Camera").transform;
        At("Dribbler").AddComponent<DriblingFuctions>();
        // A press at y 800 moved to y 500 is a downward drag, since screen y grows upward.
        run.Steps("wait 0.05; press 960 800; move 1000 500; wait 0.15");

        AnimationState state = clip["Dribling_Dr"];
        Assert.True(state.enabled);
        // Speed 0 means the script sets the time itself; the body stays put while the clip still
        // has time left.
        Assert.Equal(0f, state.speed);
        Assert.InRange(state.time, 0.3f, 0.4f); // 0.04 a frame while held down
        Assert.Equal(Vector3.zero, body.position);
        run.Steps("wait 1");
        // After a second the clip is held at its 1 s end and switched off, the body drifts toward
        // -x and the camera yaws a little below 360.
        Assert.Equal(1f, state.time);
        Assert.False(state.enabled);
        Assert.True(body.position.x < -1, "past the clip's end the body drifts 0.1 a frame");
        Assert.True(cam.eulerAngles.y > 350);

        // A release stops the drift, and the next press measures from where it starts.
        run.Steps("release");
        float x = body.position.x;
        run.Steps("wait 0.5; press 1000 500; wait 0.5");
        Assert.Equal(x, body.position.x);
    }

    [Fact]
    public void IncreaseMeshColliderDoublesTheScaleOnce()
    {
        using var run = new Run();
        GameObject rink = At("Rink");
        rink.transform.localScale = new Vector3(1, 2, 3);
        rink.AddComponent<MeshCollider>();
        rink.AddComponent<IncreaseMeshCollider>();
        // Half a second of frames, yet the scale doubles once: (1, 2, 3) becomes (2, 4, 6), and
        // the collider's bounds follow.
        run.Steps("wait 0.5");
        Assert.Equal(new Vector3(2, 4, 6), rink.transform.localScale);
        Assert.Equal(new Vector3(2, 4, 6), rink.GetComponent<MeshCollider>().bounds.size);
    }

    [Fact]
    public void DriblingMainBullitResetsScoreMeasuresBothSidesAndEasesTheHands()
    {
        using var run = new Run();
        Rigidbody stick = Stick();
        Off<UIControl>(At("UIControl_Object"));
        At("Camera");
        Text score = At("Score_main").AddComponent<Text>();
        score.text = "7";
        At("t-pose", 5, 0.8f, 4);
        foreach (string name in new[] { "RF", "LF", "LH", "RH" }) At(name);
        var drill = At("Drill").AddComponent<Dribling_mainBullit>();
        run.Steps("wait 0.05");

        Assert.Equal("0", score.text);
        // Matches the stick minus the puck: (5, 0, 5) - (5, 0, 6) = (0, 0, -1).
        Near(new Vector3(0, 0, -1), drill.puckDeltaLeft);
        Near(new Vector3(5, 0, 5), stick.position); // the trial move to the right is undone
        Near(new Vector3(0, 0, 1), stick.transform.forward);
        Near(new Vector3(0, 1, 0), stick.transform.up);
        Near(drill.LHPositionLeft, Run.Find("LH").transform.localPosition);
        Assert.Equal(6.5f, drill.contraintXR);

        // Setting anime makes the hands ease from their left-side positions to the right-side ones
        // within a second.
        drill.anime = true;
        run.Steps("wait 1");
        Near(drill.LHPositionRight, Run.Find("LH").transform.localPosition);
        Near(drill.RHPositionRight, Run.Find("RH").transform.localPosition);
    }

    [Fact]
    public void IkHandleBullitStartsInFirstPersonAndChangeCameraSwapsTheView()
    {
        using var run = new Run();
        Rigidbody stick = Stick();
        // The disabled drill is handed the stick as its body; the named markers, goal, feet and a
        // disabled right joystick are what the script looks up.
        Off<Dribling_mainBullit>(stick.gameObject);
        var drill = stick.GetComponent<Dribling_mainBullit>();
        drill.mainBodyRigidBody = stick;
        Camera camera = At("Camera", 0, 3, -5).AddComponent<Camera>();
        Transform head = At("Bip001 Head_0", 0, 1.5f, 0).transform;
        At("Goal2");
        At("Foots");
        At("BootsTargetLF", -1, 0, 1);
        At("BootsTargetRF", 1, 0, 1);
        At("BootsTarget", 0, 0, 1);
        At("targetLeftBoot", 0, 0, 2);
        Off<CnControls.SimpleJoystick>(At("JoystickRight"));
        GameObject skater = At("Skater");
        var anim = skater.AddComponent<Animator>();
        var ik = skater.AddComponent<IKHandleBullit>();
        ik.LH = At("LH").transform;
        ik.RH = At("RH", 1, 1, 0).transform;
        ik.LF = At("LF", 0, 0, 1).transform;
        ik.RF = At("RF", 0.2f, 0, 0).transform;
        run.Steps("wait 0.05");

        // Starts with the skater at (0.2, 1, -0.3), in first person at field of view 75, the head
        // hidden and the camera 0.3 above it.
        Near(new Vector3(0.2f, 1, -0.3f), skater.transform.position);
        Assert.Equal(1f, drill.tposeStartY);
        Assert.True(ik.isFirstCamera);
        Assert.Equal(75f, camera.fieldOfView);
        Assert.Equal(Vector3.zero, head.localScale);
        Near(head.position + new Vector3(0, 0.3f, 0), camera.transform.position);
        Assert.Equal(ik.RH.position, anim.GetIKPosition(AvatarIKGoal.RightHand));
        Near(Quaternion.LookRotation(Vector3.forward), anim.GetIKRotation(AvatarIKGoal.LeftFoot));

        // changeCamera applies at once, with no frame: field of view 50, head shown, camera 3
        // along x and 2 above the head; a second call returns to first person.
        ik.changeCamera();
        Assert.Equal(50f, camera.fieldOfView);
        Assert.Equal(Vector3.one, head.localScale);
        Near(head.position + new Vector3(3, 2, 0), camera.transform.position);
        ik.changeCamera();
        Assert.True(ik.isFirstCamera);
        Assert.Equal(75f, camera.fieldOfView);
    }
}
