// The start: the dribbling game, Start_dribling_point_main (Dribling_main, ColDetection, IKHandle,
// Enemy, and UIControl in its dribbling mode).
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    public static partial class Scenes
    {
        public const string Dribbling = "Start_dribling_point_main";

        static void RegisterDribbling() => Engine.AddScene(Dribbling, BuildDribbling);

        /// <summary>
        /// The player's stick, puck and body at x = -16.7 facing the nine lanes Enemy shoots from
        /// x = -21 along +x; the ice under them (the IK foot ray and the lane pucks rest on it); the
        /// camera with the music, the ad service and the score table; the dribbling controls.
        /// </summary>
        public static void BuildDribbling()
        {
            // A lane puck: 7.6 cm wide, light enough that one shot carries it past the player.
            BodyPrefab("puck_simple", new Vector3(0.076f, 0.025f, 0.076f)).GetComponent<Rigidbody>().mass = 0.01f;
            var boom = new GameObject("boom_2");
            boom.AddComponent<ParticleSystem>();
            Engine.AddPrefab("boom_2", boom);

            Obj<BoxCollider>("ice", null, new Vector3(-17, -0.5125f, 0)).size = new Vector3(20, 1, 6);

            // The puck: the solid box ends the round, the larger trigger counts a near miss.
            GameObject puck = Obj("puck", null, new Vector3(-16.7f, 0, 0));
            puck.AddComponent<BoxCollider>().size = new Vector3(0.076f, 0.025f, 0.076f);
            var near = puck.AddComponent<BoxCollider>();
            near.size = new Vector3(0.4f, 0.025f, 0.4f);
            near.isTrigger = true;
            puck.AddComponent<ColDetection>();

            GameObject stick = Obj("hockeystick", null, new Vector3(-16.4f, 0, 0.25f));
            var body = stick.AddComponent<Rigidbody>();
            body.useGravity = false;
            body.drag = 10;
            body.constraints = RigidbodyConstraints.FreezeRotation;
            stick.AddComponent<Dribling_main>();

            GameObject tpose = Obj("t-pose", null, new Vector3(-16, 0.7f, 0.4f));
            tpose.AddComponent<Animator>();
            Obj("Bip001 Head_0", tpose.transform, new Vector3(0, 1, 0));
            var ik = tpose.AddComponent<IKHandle>();
            ik.LH = Obj("LH", stick.transform).transform;
            ik.RH = Obj("RH", stick.transform).transform;
            ik.LF = Obj("LF", null, new Vector3(-16, 0, 0.2f)).transform;
            ik.RF = Obj("RF", null, new Vector3(-16, 0, 0.7f)).transform;

            Camera cam = MainCamera("Camera", new Vector3(-14.5f, 2, 0.4f), new Vector3(-17, 0, 0));
            cam.gameObject.AddComponent<AudioSource>().volume = 0;
            cam.gameObject.AddComponent<ShowAd>();
            cam.gameObject.AddComponent<Table>();

            for (int i = 1; i <= 9; i++)
                Obj<MeshRenderer>("puck_simple_" + i, null, new Vector3(-21, 0, -0.7f + 0.175f * (i - 1)));
            string[] shooters = { "shooting_left", "shooting_middle", "shooting_right" };
            for (int i = 0; i < 3; i++)
                Obj<Animator>(shooters[i], null, new Vector3(-21.5f, 0, -0.525f + 0.525f * i));
            Obj<Enemy>("Enemy");

            var ui = Obj<UIControl>("UIControl_Object");
            Transform canvas = Canvas();
            Obj<RawImage>("LoadLevel_1", canvas);
            Label("Score_main", canvas, "0");
            Label("Score_plus", canvas).enabled = false;
            Label("Lifes", canvas);
            Btn("PauseButton", canvas, ui.pauseFunc);
            Btn("ResumeButton", canvas, ui.resumeFunc);
            // Continue opens the score panel: enablePanelScore takes continue and menu away and
            // the panel's close brings back exactly those two.
            Btn("ContinueButton", canvas, ui.enablePanelScore);
            Btn("MenuButton", canvas, ui.goToMenu);
            Btn("CameraButton", canvas, ik.changeCamera);
            Transform panel = Obj("Panel_score", canvas).transform;
            Label("current_score", panel);
            Label("best_score", panel);
            Label("you_s", panel);
            Btn("CloseButton", panel, ui.closePanelScore);
        }
    }
}
