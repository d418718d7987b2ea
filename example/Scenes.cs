// The start: helpers that the scene builders share. Each builder (Scenes.*.cs) registers itself in
// a static method named Register...; Game.Setup calls them all.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>A new object, under a parent when one is given, at a local position.</summary>
        public static GameObject Obj(string name, Transform parent = null, Vector3? localPosition = null)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = localPosition ?? Vector3.zero;
            return go;
        }

        /// <summary>A new object with a component, the component returned.</summary>
        public static T Obj<T>(string name, Transform parent = null, Vector3? localPosition = null) where T : Component, new() =>
            Obj(name, parent, localPosition).AddComponent<T>();

        /// <summary>A screen-space canvas: its children's positions are screen pixels, local ones from the centre.</summary>
        public static Transform Canvas() => Obj("Canvas", null, new Vector3(Screen.width / 2, Screen.height / 2, 0)).transform;

        public static Text Label(string name, Transform parent, string text = "")
        {
            var label = Obj<Text>(name, parent);
            label.text = text;
            return label;
        }

        /// <summary>A button whose onClick calls the handler its name stands for.</summary>
        public static Button Btn(string name, Transform parent, params Action[] onClick)
        {
            var button = Obj<Button>(name, parent);
            foreach (var handler in onClick) button.onClick.AddListener(handler);
            return button;
        }

        /// <summary>The goalie's four save buttons under "ButtonsSaver", each wired to its save.</summary>
        public static void SaveButtons(Transform canvas, GoalTenderController keeper)
        {
            Transform savers = Obj("ButtonsSaver", canvas).transform;
            Btn("SaveLeftTop", savers, keeper.saveLeftTop);
            Btn("SaveLeftBot", savers, keeper.saveLeftBot);
            Btn("SaveRightTop", savers, keeper.saveRightTop);
            Btn("SaveRightBot", savers, keeper.saveRightBot);
        }

        /// <summary>
        /// The goalie's body in each save, as the save's clip would move its colliders: for each save
        /// state a solid box, in play only while that state plays, where the save's name puts it (the
        /// goalie's own left or right as it faces the shooter, high or low; butterfly low in the
        /// middle). Each stands 0.6 deep in front of the goalie's place, so a shot (about 0.3 a
        /// physics step here) can neither pass it in one step nor be pushed out behind it, toward
        /// the goal; it reaches below the ice and past the posts and bar. They hang on a fixed anchor
        /// at the goalie's place facing the shooter, not on the goalie: GoalTenderController keeps
        /// turning toward the first puck, which falls away after a save, and would swing them off
        /// later shots.
        /// </summary>
        public static void SaveBodies(Animator goalie, Vector3 towardShooter)
        {
            Transform anchor = Obj("SaveBodies", null, goalie.transform.position).transform;
            anchor.rotation = Quaternion.LookRotation(towardShooter);
            // The anchor's +x is the goalie's right, its +z toward the shooter. A high save reaches
            // from 0.3 to 1.5 up, a low one from below the ice to 0.5; a side's from 0.1 to 1.4 out
            // of the middle, the butterfly 0.6 to either side.
            foreach (var (state, x, width, low) in new[] { ("midair_left_save", -0.75f, 1.3f, false), ("right_save", 0.75f, 1.3f, false),
                         ("down_left_save", -0.75f, 1.3f, true), ("butterfly", 0f, 1.2f, true) })
            {
                var body = Obj<BoxCollider>(state, anchor, new Vector3(x, low ? 0 : 0.9f, 0.3f));
                body.size = new Vector3(width, low ? 1 : 1.2f, 0.6f);
                goalie.AddPose(state, body);
            }
        }

        /// <summary>The camera that renders the scene and takes presses on colliders.</summary>
        public static Camera MainCamera(string name, Vector3 position, Vector3 lookAt)
        {
            var cam = Obj<Camera>(name, null, position);
            cam.gameObject.tag = "MainCamera";
            cam.transform.LookAt(lookAt);
            return cam;
        }

        /// <summary>A sound on its own object, as an AudioSource a script is handed.</summary>
        public static AudioSource Sound(string name, Transform parent = null) => Obj<AudioSource>(name, parent);

        /// <summary>A blank prefab: an inactive-in-scene template with a Rigidbody and a box collider.</summary>
        public static GameObject BodyPrefab(string name, Vector3 size)
        {
            var go = new GameObject(name);
            go.AddComponent<Rigidbody>();
            go.AddComponent<BoxCollider>().size = size;
            Engine.AddPrefab(name, go);
            return go;
        }
    }
}
