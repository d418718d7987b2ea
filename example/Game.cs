// The start: it does the engine's part for the game's scripts. It registers a builder for each
// scene, loads the first scene, feeds the input steps it is given, plays frames and prints what a
// player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    public static class Game
    {
        /// <summary>Seconds played after the last step.</summary>
        public const float TailSeconds = 3f;

        /// <summary>Lines a scene adds to the printed screen, by scene name: what its objects show that no Text says.</summary>
        public static readonly Dictionary<string, Func<IEnumerable<string>>> Views = new Dictionary<string, Func<IEnumerable<string>>>();

        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: dotnet run --project example -- SCENE \"STEP; STEP; ...\"");
                return 2;
            }
            string save = Environment.GetEnvironmentVariable("HOCKEY_SAVE")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".hockey-save");
            Setup(save, Console.WriteLine);
            Load(args[0]);
            Run(args.Length > 1 ? args[1] : "");
            Engine.Play(TailSeconds);
            Look();
            return 0;
        }

        /// <summary>Clears the engine, points the save folder and the output, registers every scene.</summary>
        public static void Setup(string saveFolder, Action<string> output)
        {
            Engine.Reset();
            Directory.CreateDirectory(saveFolder);
            Engine.DataPath = saveFolder;
            Engine.Output = output;
            foreach (var m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                         .Where(m => m.Name.StartsWith("Register")))
                m.Invoke(null, null);
        }

        public static void Load(string scene)
        {
            Engine.LoadScene(scene);
        }

        /// <summary>Plays the steps, separated by ";". A step it cannot read is reported and skipped.</summary>
        public static void Run(string steps)
        {
            foreach (string raw in steps.Split(';'))
            {
                string step = raw.Trim();
                if (step.Length == 0) continue;
                if (!Step(step.Split(' ', StringSplitOptions.RemoveEmptyEntries))) Engine.Print("step not understood, skipped: " + step);
            }
        }

        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        static bool Step(string[] w)
        {
            try
            {
                switch (w[0])
                {
                    case "wait": Engine.Play(F(w[1])); return true;
                    case "press": Input.Press(F(w[1]), F(w[2])); Engine.Step(); return true;
                    case "move": Input.Move(F(w[1]), F(w[2])); Engine.Step(); return true;
                    case "release": Input.Release(); Engine.Step(); return true;
                    case "tap": Tap(F(w[1]), F(w[2])); return true;
                    case "swipe": Swipe(F(w[1]), F(w[2]), F(w[3]), F(w[4])); return true;
                    case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1]), 0); return true;
                    case "hold": Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1]), F(w[2])); return true;
                    case "click": return Click(w[1]);
                    case "look": Look(); return true;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) { }
            return false;
        }

        static void Tap(float x, float y)
        {
            Input.Press(x, y);
            Engine.Step();
            Input.Release();
            Engine.Step();
        }

        /// <summary>Presses at the first point, moves to the second over ten frames and lets go.</summary>
        static void Swipe(float x1, float y1, float x2, float y2)
        {
            Input.Press(x1, y1);
            Engine.Step();
            for (int i = 1; i <= 10; i++)
            {
                Input.Move(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10);
                Engine.Step();
            }
            Input.Release();
            Engine.Step();
        }

        static void Key(KeyCode key, float seconds)
        {
            Input.KeyDown(key);
            Engine.Step();
            Engine.Play(seconds);
            Input.KeyUp(key);
            Engine.Step();
        }

        /// <summary>
        /// Where a player sees the object, in screen pixels: a canvas child where it stands, any
        /// other object where the camera shows its collider. Null when that is off the screen, or a
        /// scale from the object up to the root is zero.
        /// </summary>
        static Vector2? OnScreen(GameObject go)
        {
            Transform root = go.transform;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (t.localScale.x == 0 || t.localScale.y == 0) return null;
                root = t;
            }
            Vector3 p = go.transform.position;
            if (root.name != "Canvas")
            {
                Collider collider = go.GetComponent<Collider>();
                Camera cam = Camera.main;
                if (collider == null || cam == null) return null;
                Vector3 local = cam.transform.InverseTransformPoint(collider.bounds.center);
                if (local.z <= 0) return null;
                float tan = Mathf.Tan(cam.fieldOfView * Mathf.Deg2Rad / 2);
                p.x = (local.x / local.z / (tan * Screen.width / Screen.height) + 1) / 2 * Screen.width;
                p.y = (local.y / local.z / tan + 1) / 2 * Screen.height;
            }
            if (p.x < 0 || p.x > Screen.width || p.y < 0 || p.y > Screen.height) return null;
            return new Vector2(p.x, p.y);
        }

        /// <summary>Invokes the object's Button.onClick as a tap on it would, or taps its collider; only on the screen.</summary>
        static bool Click(string name)
        {
            GameObject go = GameObject.Find(name);
            if (go == null)
            {
                Engine.Print($"click {name}: no such active object");
                return true;
            }
            Button button = go.GetComponent<Button>();
            if (button == null && go.GetComponent<Collider>() == null)
            {
                Engine.Print($"click {name}: nothing to click");
                return true;
            }
            Vector2? at = OnScreen(go);
            if (at == null)
            {
                Engine.Print($"click {name}: off screen");
                return true;
            }
            if (button != null)
            {
                if (button.enabled && button.interactable)
                {
                    Engine.Print("click " + name);
                    button.onClick.Invoke();
                }
                else Engine.Print($"click {name}: not interactable");
                Engine.Step();
                return true;
            }
            Engine.Print($"click {name} at ({at.Value.x:F0}, {at.Value.y:F0})");
            Tap(at.Value.x, at.Value.y);
            return true;
        }

        /// <summary>Prints the screen: the scene, every active Text on the screen, and the saved files.</summary>
        public static void Look()
        {
            Engine.Print("== screen: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            foreach (var go in Engine.Objects.Where(o => o.activeInHierarchy && OnScreen(o) != null))
                foreach (var text in go.GetComponents<Text>().Where(t => t.enabled))
                    Engine.Print($"   text {go.name}: \"{text.text}\"");
            if (Views.TryGetValue(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, out var view))
                foreach (string line in view()) Engine.Print("   " + line);
            foreach (string file in Directory.GetFiles(Engine.DataPath).OrderBy(f => f))
                Engine.Print($"   file {Path.GetFileName(file)}: {File.ReadAllText(file)}");
        }
    }
}
