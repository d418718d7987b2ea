// The boxing match, named UIBox after its screen (no scene name is known): the player "t-pose" and
// the "Enemy" face each other 1 unit apart, each fist reaching the other's head trigger as one of its
// punches begins.
using System.Collections.Generic;
using System.Reflection;
using UIHealthAlchemy;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    public static partial class Scenes
    {
        public const string Boxing = "UIBox";

        static void RegisterBoxing()
        {
            Engine.AddScene(Boxing, BuildBoxing);
            Game.Views[Boxing] = BoxingView;
        }

        /// <summary>What the match shows: each fighter's health bar by its object's name, with its value.</summary>
        static IEnumerable<string> BoxingView()
        {
            foreach (string name in new[] { "HealthPlayer", "HealthEnemy" })
                yield return $"bar {name}: value {GameObject.Find(name).GetComponent<MaterialHealhBar>().Value.ToString("F2", System.Globalization.CultureInfo.InvariantCulture)}";
        }

        /// <summary>A fighter: a kinematic body (the trigger messages need one) with an Animator.</summary>
        static Animator Fighter(string name, Vector3 position, float yaw, StateMachineBehaviour idle)
        {
            var go = Obj(name, null, position);
            go.transform.rotation = Quaternion.Euler(0, yaw, 0);
            var body = go.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
            var animator = go.AddComponent<Animator>();
            animator.AddBehaviour(idle);
            return animator;
        }

        static BoxCollider Fist(string name, Transform fighter, float x)
        {
            var box = Obj<BoxCollider>(name, fighter, new Vector3(x, 1.6f, 0.75f));
            box.size = Vector3.one * 0.3f;
            return box;
        }

        /// <summary>
        /// The poses the fighters' clips would give: a fist reaches the other's head in the first 0.05 s
        /// of one of its punches, a dodge takes the head away while it plays, and death holds.
        /// </summary>
        static void Poses(Animator animator, Collider left, Collider right, Collider head)
        {
            foreach (string punch in new[] { "right_direct", "jab_right", "appercot_right" }) animator.AddPose(punch, right, true, 0.05f);
            foreach (string punch in new[] { "jab_left", "appercot_left", "left_direct" }) animator.AddPose(punch, left, true, 0.05f);
            animator.AddPose("DodgeBack", head, false);
            animator.AddPose("DodgeDown", head, false);
            animator.Hold("death");
        }

        /// <summary>A head or block trigger at head height; its sounds on the same object, as the scripts read them.</summary>
        static SphereCollider Trigger<T>(string name, Transform fighter, float z, bool on, string sound, int sounds) where T : MonoBehaviour, new()
        {
            var sphere = Obj<SphereCollider>(name, fighter, new Vector3(0, 1.6f, z));
            sphere.isTrigger = true;
            sphere.radius = 0.3f;
            sphere.enabled = on;
            sphere.gameObject.AddComponent<T>();
            for (int i = 1; i <= sounds; i++) sphere.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = sound + i };
            return sphere;
        }

        /// <summary>A health bar with a blank material (its serialized field, as the inspector sets it), full.</summary>
        static MaterialHealhBar Bar(string name, Transform canvas)
        {
            var bar = Obj<MaterialHealhBar>(name, canvas);
            typeof(MaterialHealhBar).GetField("mat", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(bar, new Material((Shader)null));
            bar.Value = 1;
            return bar;
        }

        static void BuildBoxing()
        {
            var camAudio = Obj<AudioSource>("Camera");
            camAudio.volume = 0;
            camAudio.gameObject.AddComponent<ShowAd>();
            Transform canvas = Canvas();
            var ui = Obj<UIBox>("UIBox", canvas);
            Label("Result", canvas).gameObject.AddComponent<Animation>();
            Obj<RawImage>("LoadLevel_1", canvas);
            ui.plusMoneyObj = Label("PlusMoney", canvas).gameObject;

            Animator playerAnim = Fighter("t-pose", Vector3.zero, 0, new IdleBehaviour());
            Animator enemyAnim = Fighter("Enemy", new Vector3(0, 0, 1), 180, new EnemyIdleBehaviour());
            Transform player = playerAnim.transform, enemy = enemyAnim.transform;
            Transform fakeHead = Obj("FakeHeadPositionPlayer", player, new Vector3(0, 1.6f, 0)).transform;
            Transform enemyHead = Obj("EnemyHead", enemy, new Vector3(0, 1.6f, 0)).transform;

            var camera = MainCamera("Main Camera", new Vector3(0, 1.9f, -0.8f), enemyHead.position).gameObject.AddComponent<CameraTargetBox>();
            camera.targetPosition = fakeHead;
            camera.targetRotation = enemyHead;
            camera.offsetPosition = new Vector3(0, 0.3f, -0.8f);

            var position = player.gameObject.AddComponent<PositionController>();
            position.enemy = enemy;
            position.offset = new Vector3(0, 0, -1);

            var shoot = player.gameObject.AddComponent<ShootController>();
            var enemyShoot = enemy.gameObject.AddComponent<EnemyShootController>();
            shoot.energy = Bar("Energy", canvas);
            shoot.left = Fist("LeftHand", player, -0.15f);
            shoot.right = Fist("RightHand", player, 0.15f);
            shoot.positionController = position;
            shoot.enemyShootController = enemyShoot;
            shoot.power = 0.34f;
            shoot.headMain = fakeHead;
            shoot.shootTrigger = Trigger<HitPlayer>("HeadCollider", player, 0, true, "punch_", 5);
            shoot.blockTrigger = Trigger<HitBlock>("CapsuleForBlock", player, 0.1f, false, "block_", 4);

            var fix = player.gameObject.AddComponent<FixDistance>();
            fix.leftHand = shoot.left.transform;
            fix.rightHand = shoot.right.transform;
            fix.opponentHead = enemyHead;

            var hitPlayer = shoot.shootTrigger.GetComponent<HitPlayer>();
            hitPlayer.uiBox = ui;
            hitPlayer.animator = playerAnim;
            hitPlayer.shootController = enemyShoot;
            hitPlayer.positionController = position;
            hitPlayer.materialHealhPlayer = Bar("HealthPlayer", canvas);
            hitPlayer.camera = camera;

            var hitBlock = shoot.blockTrigger.GetComponent<HitBlock>();
            hitBlock.animator = playerAnim;
            hitBlock.positionController = position;
            hitBlock.offsetBlock = new Vector3(0, 0, -1.1f);

            enemyShoot.left = Fist("EnemyLeftHand", enemy, -0.15f);
            enemyShoot.right = Fist("EnemyRightHand", enemy, 0.15f);
            enemyShoot.left.gameObject.AddComponent<FixLeftHand>();
            enemyShoot.power = 0.25f;
            enemyShoot.headMain = enemyHead;
            enemyShoot.shootTrigger = Trigger<EnemyMain>("EnemyHeadCollider", enemy, 0, true, "punch_", 5);
            enemyShoot.blockTrigger = Trigger<DisableBox>("EnemyBlock", enemy, 0.1f, false, "", 0);
            enemyShoot.positionController = position;

            var enemyMain = enemyShoot.shootTrigger.GetComponent<EnemyMain>();
            enemyMain.uiBox = ui;
            enemyMain.animator = enemyAnim;
            enemyMain.shootController = shoot;
            enemyMain.enemyShootController = enemyShoot;
            enemyMain.handToFixLeft = enemyShoot.left.transform;
            enemyMain.camera = camera;
            enemyMain.materialHealhPlayer = Bar("HealthEnemy", canvas);
            enemyMain.positionController = position;
            Poses(playerAnim, shoot.left, shoot.right, shoot.shootTrigger);
            Poses(enemyAnim, enemyShoot.left, enemyShoot.right, enemyShoot.shootTrigger);

            // The block and dodge buttons: a press and a release each, by the handler's name.
            Btn("blockButtonStart", canvas, shoot.blockButtonStart);
            Btn("blockButtonEnd", canvas, shoot.blockButtonEnd);
            Btn("dodgeBackButtonStart", canvas, shoot.dodgeBackButtonStart);
            Btn("dodgeBackButtonEnd", canvas, shoot.dodgeBackButtonEnd);
            Btn("dodgeDownButtonStart", canvas, shoot.dodgeDownButtonStart);
            Btn("dodgeDownButtonEnd", canvas, shoot.dodgeDownButtonEnd);
        }
    }
}
