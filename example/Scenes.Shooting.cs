// The start: the shooting levels, Start_dribling_point_main_shoot_1 .. _9 (UIControl's shooting
// mode with RotateArrow, StartFinish with the skater MainBody, GoalTrigger).
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>
        /// Each level's scene name is this prefix with its number appended; for example, level 3 is
        /// "Start_dribling_point_main_shoot_3".
        /// </summary>
        public const string Shooting = "Start_dribling_point_main_shoot_";

        static void RegisterShooting()
        {
            // All nine names, from 1 to 9, share one builder, so every shooting level gets the
            // same objects whatever its number.
            for (int i = 1; i <= 9; i++) Engine.AddScene(Shooting + i, BuildShooting);
        }

        /// <summary>
        /// The skater skates at the finish line on the ice; the arrow is clicked through the camera
        /// at its side; the goal's trigger box and the "arrow" marker stand in the goal mouth, ahead
        /// and to one side of the skater's line.
        /// </summary>
        static void BuildShooting()
        {
            // This is created first so that the buttons below can be wired to its handlers;
            // RotateArrow finds it by the name "UIControl_Object".
            UIControl ui = Obj<UIControl>("UIControl_Object");
            Obj<StaticValues>("StaticObject");
            AudioSource music = Obj<AudioSource>("Camera");
            music.volume = 0;
            music.gameObject.AddComponent<ShowAd>();
            // The camera sits at (6, 1, 5), beside the skater's line, looking toward (0, 0, 3), so
            // taps can reach the arrow's collider.
            MainCamera("MainCamera", new Vector3(6, 1, 5), new Vector3(0, 0, 3)).gameObject.AddComponent<Animator>();

            GameObject body = Obj("MainBody");
            body.AddComponent<MainDance>();
            body.AddComponent<AudioSource>();
            BoxCollider bodyBox = body.AddComponent<BoxCollider>();
            // With its centre 1 up and a height of 2, the box spans from the ice at y 0 to 2 up.
            bodyBox.center = new Vector3(0, 1, 0);
            bodyBox.size = new Vector3(1, 2, 1);
            // Kinematic, so physics forces leave the body where its scripts put it.
            body.AddComponent<Rigidbody>().isKinematic = true;
            Obj<Animator>("Staff", body.transform, new Vector3(0.3f, 0.5f, 1));
            // As children of the body, the stick and puck move with it; the puck sits 2.5 ahead
            // along +z.
            Obj<Animator>("puck", body.transform, new Vector3(0, 0.05f, 2.5f));

            GameObject finish = Obj("Finish", null, new Vector3(0, 0, 1.6f));
            // A thin bar 6 wide across the skater's path at z 1.6.
            finish.AddComponent<BoxCollider>().size = new Vector3(6, 0.2f, 0.2f);
            // Kept so that the Shot_UI button below can call its shot handler.
            StartFinish start = finish.AddComponent<StartFinish>();

            Obj("Goal2", null, new Vector3(4, 0, 12));
            // An invisible marker in the goal mouth, at the same x and z as Goal2, which
            // RotateArrow.positionChange aims at.
            Obj<MeshRenderer>("arrow", null, new Vector3(4, 0.6f, 12)).enabled = false;
            GameObject net = Obj("GoalTrigger", null, new Vector3(4, 0.6f, 12));
            BoxCollider mouth = net.AddComponent<BoxCollider>();
            mouth.isTrigger = true;
            // Centred 0.6 up with a height of 1.2, the trigger reaches from the ice to 1.2 and is
            // 3 wide across the mouth.
            mouth.size = new Vector3(3, 1.2f, 1);
            net.AddComponent<AudioSource>().clip = new AudioClip { name = "win" };
            net.AddComponent<AudioSource>().clip = new AudioClip { name = "lose" };
            net.AddComponent<GoalTrigger>();

            GameObject arrow = Obj("Arrow");
            arrow.transform.localScale = new Vector3(0.2f, 0.1f, 1);
            // The collider lets a press through the camera hit the arrow and reach RotateArrow's
            // OnMouseDown.
            arrow.AddComponent<BoxCollider>();
            arrow.AddComponent<RotateArrow>();

            Transform canvas = Canvas();
            Obj<RawImage>("LoadLevel_1", canvas);
            Btn("PauseButton", canvas, ui.pauseFunc);
            Btn("ResumeButton", canvas, ui.resumeFunc);
            Btn("MenuButton", canvas, ui.goToMenu);
            Btn("ContinueButton", canvas, ui.changeScene);
            // Both listeners are added in order, so one click runs saveLastLevel and then
            // nextLevel.
            Btn("NextLevelButton", canvas, ui.saveLastLevel, ui.nextLevel);
            Btn("ShootButton", canvas, ui.showPowerScroll);
            // Unlike the other buttons, Shot_UI goes to StartFinish rather than UIControl.
            Btn("Shot_UI", canvas, start.shot);
            Obj("CameraButton", canvas);
            Obj("Score_main", canvas);
            Obj("Score_plus", canvas);
            Label("Lifes", canvas);
            Obj("Slider_L", canvas);
            Obj("Slider_R", canvas);
            // Each handle is created as a child of its scrollbar.
            Obj<Animation>("HandleLeft", Obj<Scrollbar>("LeftScroll", canvas).transform);
            Obj<Animation>("HandleRight", Obj<Scrollbar>("RightScroll", canvas).transform);
            Obj<Scrollbar>("PowerScroll", canvas);
            Obj("PowerWrap", canvas);
            Obj("PowerAddForce", canvas);
        }
    }
}
