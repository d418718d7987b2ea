// The start: the 3D menu, MenuCamera (no scene name is known; it takes its class's name).
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    public static partial class Scenes
    {
        public const string Menu3D = "MenuCamera";

        static void RegisterMenuCamera() => Engine.AddScene(Menu3D, BuildMenuCamera);

        /// <summary>
        /// The arena to turn, the camera the taps go through, the cover image, and the start button
        /// with its quad in front of the camera (the quad's collider takes the ray).
        /// </summary>
        static void BuildMenuCamera()
        {
            Obj("MenuCamera").AddComponent<MenuCamera>();
            Obj("HockeyArenaMobile");
            MainCamera("Camera", new Vector3(-0.005f, 10.19f, -12f), new Vector3(-0.005f, 10.19f, 0));
            Obj<RawImage>("LoadLevel_1", Canvas());
            Transform button = Obj("button_start", null, new Vector3(-0.005f, 10.19f, -2.83f)).transform;
            GameObject quad = Obj("startQuad", button);
            quad.AddComponent<BoxCollider>().size = new Vector3(2, 1, 0.1f);
            quad.AddComponent<MeshRenderer>();
        }
    }
}
