/*
 * Checks the main menu scene: what it reads from saved files on opening, how its buttons slide
 * panels on and off the 1920 by 1080 screen, and which scenes and links its buttons open. Files
 * are written before Load, so the menu's opening code sees them. Positions are compared with
 * fractions of the screen size, and text, clicks, scene loads and opened links are checked through
 * lines in run output.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void OpeningShowsScoresUnlocksLevelsAndClearsMatchFiles()
    {
        using var run = new Run();
        // A spare UIControl is made only to produce the encoded form of 42 that the menu later
        // shows as Game_1_Score.
        string encoded = new GameObject("encoder").AddComponent<UIControl>().encrypt("42");
        run.File("score_total_time", encoded);
        run.File("score_total_levels", "7");
        run.File("dll", "3");
        run.File(".stars", "5");
        run.File("bullitRound", "2");
        run.File("youScore", "1");
        run.File("cpuScore", "1");
        run.Load(Play.Scenes.Menu);

        run.Steps("wait 1");
        // The LoadLevel_1 cover is up after 1 s and shrunk to zero scale by 4 s.
        Assert.NotEqual(Vector3.zero, Run.Find("LoadLevel_1").transform.localScale);
        run.Steps("wait 3");

        Assert.Equal(Vector3.zero, Run.Find("LoadLevel_1").transform.localScale);
        Assert.Equal(0.5f, Run.Get<AudioSource>("Camera").volume, 2);
        Assert.InRange(Run.Find("buttonPlay").transform.position.y, 0.7f * 1080 - 1, 0.7f * 1080 + 40);
        // With a .stars file present the like button stays below the screen; without one, as in
        // the next test, it sits near 30% of the height.
        Assert.True(Run.Find("buttonLike").transform.position.y < 0, "rated: the like button stays hidden");
        // Opening the menu deletes bullitRound, youScore and cpuScore.
        Assert.Null(run.Read("bullitRound"));
        Assert.Null(run.Read("youScore"));
        Assert.Null(run.Read("cpuScore"));
        // dll 3 opens levels 2 to 4, each with its button enabled, lock image off, text on and the
        // BlueEmpty texture; level 5 stays locked.
        for (int i = 2; i <= 4; i++)
        {
            Assert.True(Run.Get<Button>("Lvl_" + i).enabled);
            Assert.False(Run.Get<Image>("Image_" + i).enabled);
            Assert.True(Run.Get<Text>("Text_" + i).enabled);
            Assert.Equal("BlueEmpty", Run.Get<RawImage>("Lvl_" + i).texture.name);
        }
        Assert.False(Run.Get<Button>("Lvl_5").enabled);
        Assert.True(Run.Get<Image>("Image_5").enabled);
        run.Steps("look");
        // The game scores are not among the visible text until buttonPlay opens the game list.
        Assert.DoesNotContain("text Game_1_Score", run.Output);
        run.Steps("click buttonPlay; wait 3; look");
        Assert.Contains("text Game_1_Score: \"42\"", run.Output);
        Assert.Contains("text Game_2_Score: \"7\"", run.Output);
    }

    [Fact]
    public void ScoresReadPlainTextAndJunkAsZeroAndLikeShowsUnrated()
    {
        using var run = new Run();
        run.File("score_total_time", "17");
        run.File("score_total_levels", "junk");
        run.File("dll", "30");
        run.Load(Play.Scenes.Menu);
        run.Steps("wait 5");

        // A plain unencoded 17 is shown as it is, junk shows as 0, and dll 30 opens up to level 9.
        Assert.InRange(Run.Find("buttonLike").transform.position.y, 0.3f * 1080 - 30, 0.3f * 1080 + 1);
        Assert.True(Run.Get<Button>("Lvl_9").enabled);
        run.Steps("click buttonPlay; wait 3; look");
        Assert.Contains("text Game_1_Score: \"17\"", run.Output);
        Assert.Contains("text Game_2_Score: \"0\"", run.Output);
    }

    [Fact]
    public void NavigationOpensGridsAndLevelButtonsLoadTheirScenes()
    {
        using var run = new Run(Play.Scenes.Menu);
        run.Steps("wait 0.5; click Game_1_Button; wait 2.5; click buttonPlay; wait 3");
        // A click at 0.5 s finds Game_1_Button still off screen, so nothing opens.
        Assert.Contains("click Game_1_Button: off screen", run.Output);
        Assert.True(Run.Find("buttonPlay").transform.position.y > 1080);
        // The game list sits at half height, the back button near 10% of the width and the
        // next-levels button near 90%.
        Assert.InRange(Run.Find("Game_2_Button").transform.position.y, 0.5f * 1080, 0.5f * 1080 + 20);
        Assert.InRange(Run.Find("buttonBack").transform.position.x, 0.1f * 1920 - 20, 0.1f * 1920 + 1);
        Assert.InRange(Run.Find("Game_1_Score").transform.position.y, 0.82f * 1080 - 10, 0.82f * 1080);
        Assert.InRange(Run.Find("buttonNextLvls").transform.position.x, 0.9f * 1920, 0.9f * 1920 + 1);

        run.Steps("click backButton; click buttonBack; wait 3");
        Assert.True(Run.Find("Game_2_Button").transform.position.y > 1080);
        Assert.True(Run.Find("buttonNextLvls").transform.position.x > 1920, "the next-levels button goes with the game list");
        Assert.InRange(Run.Find("buttonPlay").transform.position.y, 0.7f * 1080 - 1, 0.7f * 1080 + 40);

        run.Steps("click buttonPlay; wait 3; click Game_4_Button; wait 3");
        // Game_4 opens the goal grid Lvls_Goal and Game_2 the level grid Lvls, each centred near y
        // 540, with the other grid moved off screen.
        Assert.InRange(Run.Find("Lvls_Goal").transform.position.y, 540, 560);
        run.Steps("click buttonBack; wait 3; click Game_2_Button; wait 3");
        Assert.InRange(Run.Find("Lvls").transform.position.y, 540, 560);
        Assert.True(Run.Find("Lvls_Goal").transform.position.y > 1080);

        run.Steps("click Lvl_2; wait 2");
        // No dll file is written in this test, so Lvl_2 is refused.
        Assert.Contains("click Lvl_2: not interactable", run.Output);
        run.Steps("click Lvl_1; wait 0.5");
        Assert.Equal(Play.Scenes.Menu, Run.Scene);
        // The music fades during the half second before the level loads, and the scene switches by
        // 1.1 s.
        Assert.True(Run.Get<AudioSource>("Camera").volume < 0.5f, "the music fades");
        run.Steps("wait 0.6");
        Assert.Equal("Start_dribling_point_main_shoot_1", Run.Scene);
    }

    [Theory]
    [InlineData("Game_1_Button", "Start_dribling_point_main")]
    [InlineData("Game_3_Button", "Start_bullit_main")]
    public void GameButtonsLoadTheirGames(string button, string scene)
    {
        using var run = new Run(Play.Scenes.Menu);
        run.Steps($"wait 3; click buttonPlay; wait 3; click {button}; wait 1.1");
        Assert.Contains("scene loaded: " + scene, run.Output);
    }

    [Fact]
    public void GoalGridAndMarketButtons()
    {
        using var run = new Run(Play.Scenes.Menu);
        run.Steps("wait 3; click buttonLike; click buttonJellyMarket; click buttonPlay; wait 3; click Game_4_Button; wait 3; click LvlGoal_5; wait 1.1");
        // buttonLike and buttonJellyMarket each open a store link, and LvlGoal_5 loads goal-only
        // level 5.
        Assert.Contains("open URL: market://details?id=com.telvalia.hockeygames", run.Output);
        Assert.Contains("open URL: market://details?id=com.telvalia.jellysmart", run.Output);
        Assert.Contains("scene loaded: Start_bullit_goalonly_5", run.Output);
    }
}
