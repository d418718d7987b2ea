// The start: the tutorial scene, Turtoeial (Turtorial): eleven slides and the menu's objects.
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        public const string Tutorial = "Turtoeial";

        static void RegisterTutorial() => Engine.AddScene(Tutorial, BuildTutorial);

        /// <summary>
        /// The menu's objects wired to Turtorial's handlers, the ad service on Turtorial's own
        /// object, the eleven slides handed to its slides field, "TurText" and the next-slide button.
        /// </summary>
        static void BuildTutorial()
        {
            GameObject host = Obj("Turtorial");
            host.AddComponent<ShowAd>();
            var tutorial = host.AddComponent<Turtorial>();
            BuildMenu(tutorial);
            Transform canvas = GameObject.Find("Canvas").transform;
            for (int i = 1; i <= 11; i++) tutorial.slides[i - 1] = Obj("Slide_" + i, canvas).transform;
            Obj("TurText", canvas);
            Btn("NextButton", canvas, tutorial.nextButton);
        }
    }
}
