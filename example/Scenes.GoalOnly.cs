// The start: the goal-keeping levels, Start_bullit_goalonly_1 .. _9 (CPUGoalOnly shoots a volley,
// the player keeps goal with GoalTenderController).
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    public static partial class Scenes
    {
        public const string GoalOnly = "Start_bullit_goalonly_";

        /// <summary>
        /// Targets on the goal line (z = 10; the mouth spans x -0.9..0.9, y 0..1.2; the goalie faces
        /// -z, so its right is -x), each covered by one save: high right (right_save), low left
        /// (down_left_save), high left (midair_left_save), low in the middle (butterfly).
        /// </summary>
        static readonly Vector3[] GoalOnlyTargets = { new Vector3(-0.5f, 1, 10), new Vector3(0.6f, 0.8f, 10), new Vector3(0.5f, 1, 10), new Vector3(-0.25f, 0.8f, 10) };

        static void RegisterGoalOnly()
        {
            for (int n = 1; n <= 9; n++)
            {
                int level = n;
                Engine.AddScene(GoalOnly + level, () => BuildGoalOnly(level));
            }
        }

        /// <summary>
        /// Level 1 shoots at the first two targets; the others at all four, each shot sooner
        /// than the level before (level 9 picks its targets at random, as CPUGoalOnly does).
        /// </summary>
        public static void BuildGoalOnly(int level)
        {
            var st = Obj<StaticValues>("StaticObject");
            var music = Obj<AudioSource>("Camera");
            music.volume = 0;
            music.gameObject.AddComponent<ShowAd>();

            var puck = new GameObject("puck");
            puck.transform.localScale = new Vector3(0.15f, 0.05f, 0.15f);
            puck.AddComponent<Rigidbody>().useGravity = false;
            puck.AddComponent<MeshCollider>().enabled = false;
            Engine.AddPrefab("puck", puck);

            // The shooter holds the first puck; its sounds: the shot, the loss, the win.
            GameObject shooter = Obj("Shooter");
            shooter.AddComponent<Animator>();
            foreach (string clip in new[] { "shot", "lose", "win" })
                shooter.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
            var cpu = shooter.AddComponent<CPUGoalOnly>();
            cpu.puck = Object.Instantiate(puck);
            cpu.puck.name = "puck";
            cpu.puck.transform.SetParent(shooter.transform, false);
            cpu.puck.transform.localPosition = new Vector3(0.3f, 0.05f, 0.8f);
            cpu.boom = Obj<ParticleSystem>("Boom", shooter.transform);
            int shots = level == 1 ? 2 : GoalOnlyTargets.Length;
            cpu.p = new Transform[shots];
            cpu.time_p = new float[shots];
            for (int i = 0; i < shots; i++)
            {
                cpu.p[i] = Obj("p" + (i + 1), null, GoalOnlyTargets[i]).transform;
                cpu.time_p[i] = 0.65f - 0.05f * level;
            }
            cpu.checkForWin = true;
            cpu.st = st;

            GameObject goal = Obj("Goal", null, new Vector3(0, 0.6f, 10.4f));
            var mouth = goal.AddComponent<BoxCollider>();
            mouth.size = new Vector3(1.8f, 1.2f, 0.6f);
            mouth.isTrigger = true;
            goal.AddComponent<GoalTrigger>();
            foreach (string clip in new[] { "win", "lose" })
                goal.AddComponent<AudioSource>().clip = new AudioClip { name = clip };

            GameObject goalie = Obj("Goalie", null, new Vector3(0, 0, 9.6f));
            SaveBodies(goalie.AddComponent<Animator>(), -Vector3.forward);
            var keeper = goalie.AddComponent<GoalTenderController>();

            Transform canvas = Canvas();
            SaveButtons(canvas, keeper);

            var ui = Obj<UIControl>("UIControl");
            cpu.ui = ui;
            Obj("LoadLevel_1", canvas);
            Btn("ContinueButton", canvas, ui.resumeFunc);
            Btn("MenuButton", canvas, ui.goToMenu);
            Btn("PauseButton", canvas, ui.pauseFunc);
            Btn("ResumeButton", canvas, ui.resumeFunc);
            Obj("CameraButton", canvas);
            Obj("Panel_score", canvas);
            Obj("Score_main", canvas);
            Obj("Lifes", canvas);
            Label("Score_plus", canvas).enabled = false;
            // The result popup: its button goes on to the next level or tries again.
            Transform popup = Btn("NextRound", canvas, cpu.buttonPopup).transform;
            cpu.resultText = Label("Result", popup);
            cpu.titleText = Label("Message", popup);
        }
    }
}
