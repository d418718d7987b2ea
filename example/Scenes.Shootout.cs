// The start: the shootout, Start_bullit_main (the player shoots at a goalie) and
// Start_bullit_goal_main (the computer shoots, the player keeps goal). The goal is on -x.
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    public static partial class Scenes
    {
        public const string Shootout = "Start_bullit_main";
        public const string ShootoutGoal = "Start_bullit_goal_main";

        static void RegisterShootout()
        {
            // Both shootout variants share Goal, SaveBodies and ShootoutUI, so both have the same
            // goal layout on -x.
            Engine.AddScene(Shootout, BuildShootout);
            Engine.AddScene(ShootoutGoal, BuildShootoutGoal);
        }

        static void BuildShootout()
        {
            // StaticValues looks up "JoystickRight" by name in its Start; this builder creates
            // that joystick further down.
            Obj("StaticObject").AddComponent<StaticValues>();
            // A box 1 high centred 0.5 below the origin puts its top face at y 0, the ice surface.
            Obj<BoxCollider>("HockeyArenaMobile", null, new Vector3(0, -0.5f, 0)).size = new Vector3(60, 1, 30);
            Obj("pto", null, new Vector3(-10, 0, 0));
            Obj("idle_winner");
            Obj("idle_loser");
            Goal();
            // The goalie stands at x -9.3, 0.7 in front of the goal trigger's centre at -10.
            GameObject goalie = Obj("goalie", null, new Vector3(-9.3f, 0, 0));
            // The shooter is toward +x, since the puck starts at the origin, so the save bodies
            // face +x.
            SaveBodies(goalie.AddComponent<Animator>(), Vector3.right);
            goalie.AddComponent<GoaltenderBehavior>();

            GameObject puck = Obj("puck", null, new Vector3(0, 0.05f, 0));
            puck.transform.localScale = new Vector3(0.15f, 0.05f, 0.15f);
            // Without gravity, the puck stays at its set height of 0.05.
            puck.AddComponent<Rigidbody>().useGravity = false;
            puck.AddComponent<MeshCollider>().enabled = false;
            puck.AddComponent<ColDetection>();

            // The stick, with the puck's anchor and the hand targets; the skater's foot targets.
            GameObject stick = Obj("hockeystick", null, new Vector3(0.5f, 0.1f, 0));
            // A 90° turn about y maps local z onto world x: pt's local (0, -0.05, -0.5) becomes
            // (-0.5, -0.05, 0), plus the stick's (0.5, 0.1, 0), giving world (0, 0.05, 0), exactly
            // where the puck is.
            stick.transform.eulerAngles = new Vector3(0, 90, 0);
            // FreezeAll keeps physics from moving or turning the stick.
            stick.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            stick.AddComponent<MeshRenderer>();
            Obj("pt", stick.transform, new Vector3(0, -0.05f, -0.5f));
            Obj("pt_2", stick.transform, new Vector3(0, -0.05f, 0.5f));
            Transform lh = Obj("LH", stick.transform).transform, rh = Obj("RH", stick.transform).transform;
            Transform rf = Obj("RF", null, new Vector3(1.2f, 0, 0.15f)).transform, lf = Obj("LF", null, new Vector3(1.2f, 0, -0.15f)).transform;
            stick.AddComponent<DrBMain>();

            GameObject tpose = Obj("t-pose", null, new Vector3(1.2f, 0.7f, -0.15f));
            tpose.AddComponent<Animator>();
            tpose.AddComponent<SkinnedMeshRenderer>();
            Obj("Bip001 Head_0", tpose.transform, new Vector3(0, 0.8f, 0));
            Obj("Bip001 L Calf", tpose.transform, new Vector3(0, -0.4f, -0.15f));
            Obj("Bip001 R Calf", tpose.transform, new Vector3(0, -0.4f, 0.15f));
            IkBMain ik = tpose.AddComponent<IkBMain>();
            // The IK targets can only be assigned here, after the stick's hands and the feet
            // objects above exist.
            ik.LH = lh; ik.RH = rh; ik.LF = lf; ik.RF = rf;

            // The camera sits behind the shooter at x 3 and looks down the rink at the goal near
            // (-10, 0.5, 0).
            Camera cam = MainCamera("Camera", new Vector3(3, 1.5f, 0), new Vector3(-10, 0.5f, 0));
            cam.gameObject.AddComponent<AudioSource>().volume = 0;
            cam.gameObject.AddComponent<ShowAd>();

            // Passing changeCamera wires the CameraButton that ShootoutUI creates.
            Transform canvas = ShootoutUI(ik.changeCamera);
            Label("ShootOut", canvas, "");
            // On the screen-space canvas this is in pixels from the centre: 660 right and 340
            // down.
            var joystick = Obj<Image>("JoystickRight", canvas, new Vector3(660, -340, 0));
            Obj<Image>("Stick", joystick.transform);
            // StaticValues copies this joystick's two axes into its delta each frame.
            joystick.gameObject.AddComponent<CnControls.SimpleJoystick>();
            Obj("ButtonsSaver", canvas);
        }

        static void BuildShootoutGoal()
        {
            Obj("StaticObject").AddComponent<StaticValues>();
            Obj<BoxCollider>("HockeyArenaMobile", null, new Vector3(0, -0.5f, 0)).size = new Vector3(60, 1, 30);
            Goal();
            GameObject goalie = Obj("goalie", null, new Vector3(-9.3f, 0, 0));
            SaveBodies(goalie.AddComponent<Animator>(), Vector3.right);
            // The keeper is kept for SaveButtons, which wires the four save buttons to its
            // methods.
            GoalTenderController keeper = goalie.AddComponent<GoalTenderController>();

            GameObject shooter = Obj("shooter");
            shooter.AddComponent<Animator>();
            shooter.AddComponent<AudioSource>();
            // As the shooter's child, the puck starts 0.5 toward -x, the goal side.
            GameObject puck = Obj("puck", shooter.transform, new Vector3(-0.5f, 0.05f, 0));
            puck.transform.localScale = new Vector3(0.15f, 0.05f, 0.15f);
            puck.AddComponent<Rigidbody>().useGravity = false;
            puck.AddComponent<MeshCollider>().enabled = false;
            CpuPlayerLvl cpu = shooter.AddComponent<CpuPlayerLvl>();
            cpu.puck = puck;
            // High to the goalie's left (+z, as it faces +x): only midair_left_save covers it.
            cpu.target = Obj("target", null, new Vector3(-10, 1, 0.6f));
            cpu.endPLayer = true;

            // The camera stands behind the goal at x -13 and looks at the origin, toward the
            // shooter, from the keeper's side.
            Camera cam = MainCamera("Camera", new Vector3(-13, 1.5f, 0), Vector3.zero);
            cam.gameObject.AddComponent<AudioSource>().volume = 0;
            cam.gameObject.AddComponent<ShowAd>();
            cam.gameObject.AddComponent<GoalCameraRotation>();

            // No handler is passed, so CameraButton is created unwired.
            Transform canvas = ShootoutUI();
            SaveButtons(canvas, keeper);
        }

        /// <summary>Goal2, its trigger box with the win and lose sounds, and the frame's crossbar.</summary>
        static void Goal()
        {
            // The goal sits at x -10, the same line the goalie and the target refer to.
            Obj("Goal2", null, new Vector3(-10, 0.5f, 0));
            GameObject trigger = Obj("GoalTrigger", null, new Vector3(-10, 0.6f, 0));
            var box = trigger.AddComponent<BoxCollider>();
            // The trigger is 1 deep along x and 2 wide along z (-1 to 1); centred 0.6 up with a
            // height of 1.2, it spans the ice to 1.2.
            box.size = new Vector3(1, 1.2f, 2);
            box.isTrigger = true;
            trigger.AddComponent<AudioSource>().clip = new AudioClip { name = "win" };
            trigger.AddComponent<AudioSource>().clip = new AudioClip { name = "lose" };
            trigger.AddComponent<GoalTrigger>();
            // The crossbar's box spans y 1.2 to 1.8, directly above the trigger's top, and 2.2
            // along z, a little past the trigger's width.
            GameObject frame = Obj("GoalFrame", null, new Vector3(-9.5f, 1.5f, 0));
            frame.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.6f, 2.2f);
            frame.AddComponent<AudioSource>();
            frame.AddComponent<PlayHitPuck>();
        }

        /// <summary>The controls UIControl looks up in a "bullit" scene, the buttons wired.</summary>
        static Transform ShootoutUI(System.Action camera = null)
        {
            // Created here so that the buttons below can be wired to this UIControl's handlers.
            UIControl ui = Obj("UIControl_Object").AddComponent<UIControl>();
            Transform canvas = Canvas();
            Obj<RawImage>("LoadLevel_1", canvas);
            Label("Score_main", canvas);
            Label("Score_plus", canvas);
            Label("Lifes", canvas);
            Obj("Panel_score", canvas);
            Btn("PauseButton", canvas, ui.pauseFunc);
            Btn("ResumeButton", canvas, ui.resumeFunc);
            // Here ContinueButton resumes play, whereas in the shooting levels it calls
            // changeScene.
            Btn("ContinueButton", canvas, ui.resumeFunc);
            Btn("MenuButton", canvas, ui.goToMenu);
            // CameraButton exists either way; it is wired only when a handler is given.
            if (camera != null) Btn("CameraButton", canvas, camera);
            else Obj("CameraButton", canvas);
            // The "NEXT ROUND" text goes on the button's own object.
            Btn("NextRound", canvas, ui.changeScene).gameObject.AddComponent<Text>().text = "NEXT ROUND";
            Label("Message", canvas);
            // The canvas is returned so that each builder can add its own controls to it.
            return canvas;
        }
    }
}
