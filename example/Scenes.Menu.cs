// The start: the menu scene, Start_dribling_point_menu_simple (MenuCameraSimple).
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    public static partial class Scenes
    {
        public const string Menu = "Start_dribling_point_menu_simple";

        static void RegisterMenu() => Engine.AddScene(Menu, () => BuildMenu(Obj("MenuCamera").AddComponent<MenuCameraSimple>()));

        /// <summary>
        /// The objects MenuCameraSimple (and the tutorial, which shares its handlers) look up, with
        /// each button wired to the handler its name says; menu is a MenuCameraSimple or a Turtorial.
        /// </summary>
        public static void BuildMenu(dynamic menu)
        {
            Engine.AddPrefab("BlueEmpty", new Texture { name = "BlueEmpty" });
            Obj<AudioSource>("Camera").volume = 0;
            Transform canvas = Canvas();
            Obj<RawImage>("LoadLevel_1", canvas);

            Btn("buttonPlay", canvas, () => menu.playButton()).gameObject.AddComponent<Animation>();
            Btn("buttonLike", canvas, () => menu.wMarket()).gameObject.AddComponent<Animation>();
            Btn("buttonJellyMarket", canvas, () => menu.goToJellyMarket());
            Btn("buttonBack", canvas, () => menu.backButton()).gameObject.AddComponent<Animation>();
            GameObject next = Obj("buttonNextLvls", canvas);
            next.AddComponent<Animation>();
            menu.buttonNextLvlsT = next.transform;

            Btn("Game_1_Button", canvas, () => menu.startGame_1());
            Btn("Game_2_Button", canvas, () => menu.startGame_2());
            Btn("Game_3_Button", canvas, () => menu.startGame_3());
            Btn("Game_4_Button", canvas, () => menu.startGame_4());
            Label("Game_1_Score", canvas);
            Label("Game_2_Score", canvas);

            Transform lvls = Obj("Lvls", canvas).transform;
            Transform lvlsGoal = Obj("Lvls_Goal", canvas).transform;
            System.Action[] levels = { () => menu.loadLvl_1(), () => menu.loadLvl_2(), () => menu.loadLvl_3(), () => menu.loadLvl_4(), () => menu.loadLvl_5(), () => menu.loadLvl_6(), () => menu.loadLvl_7(), () => menu.loadLvl_8(), () => menu.loadLvl_9() };
            System.Action[] goalLevels = { () => menu.loadLvlGoal_1(), () => menu.loadLvlGoal_2(), () => menu.loadLvlGoal_3(), () => menu.loadLvlGoal_4(), () => menu.loadLvlGoal_5(), () => menu.loadLvlGoal_6(), () => menu.loadLvlGoal_7(), () => menu.loadLvlGoal_8(), () => menu.loadLvlGoal_9() };
            for (int i = 1; i <= 9; i++)
            {
                Button level = Btn("Lvl_" + i, lvls, levels[i - 1]);
                level.gameObject.AddComponent<RawImage>();
                Btn("LvlGoal_" + i, lvlsGoal, goalLevels[i - 1]);
                if (i == 1) continue;
                // A locked level: its button off, its cover image on, its number hidden.
                level.enabled = false;
                Obj<Image>("Image_" + i, level.transform);
                Label("Text_" + i, level.transform, i.ToString()).enabled = false;
            }
        }
    }
}
