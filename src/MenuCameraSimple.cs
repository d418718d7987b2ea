/*
 * Runs a menu screen. After two frames, init finds each UI object by name and rescales it from a
 * 1920x1080 reference to the real screen. It parks every element off-screen, fills the score
 * labels and unlocks level entries from files under Application.persistentDataPath, and builds
 * looping pulse clips. A full-screen cover then stays up for two seconds while the music fades in,
 * and the play and like buttons slide in after it. Button handlers move between three interface
 * states by starting slide coroutines, and each element keeps one Coroutine handle so that a new
 * slide stops the old one. Scene loads go through showRawSimpleC, which uses blockButton to turn
 * away a second load while one is pending.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;
using System;
using System.Security.Cryptography;
using UnityEngine.SceneManagement;

public class MenuCameraSimple : MonoBehaviour
{
    /// <summary>
    /// Reference resolution. A scale is multiplied by Screen.width / WIDTH and Screen.height /
    /// HEIGHT. On a 1280x720 screen, a localScale.x of 1 becomes 1 * 1280 / 1920 ≈ 0.667, and y
    /// becomes 720 / 1080 ≈ 0.667.
    /// </summary>
    private int HEIGHT = 1080;
    private int WIDTH = 1920;

    /// <summary>
    /// Key and IV used by both encrypt and decrypt. Values written with one pair do not read back
    /// through decrypt with another pair, so changing either array affects files that are already
    /// saved.
    /// </summary>
    private byte[] desKey = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
    private byte[] desIV = new byte[] { 0x08, 0x07, 0x06, 0x05, 0x04, 0x03, 0x02, 0x01 };
    private Vector3 goalPosition;
    /// <summary>
    /// True while the opening cover is up or a scene load is waiting, and showRawSimpleC returns at
    /// once while it is set. Only hideRawSimpleC and showRawSimpleC change it after init.
    /// </summary>
    private bool blockButton;
    /// <summary>
    /// The transform of the "LoadLevel_1" cover. It is shown by setting its scale to targetScale
    /// and hidden by scaling it to zero, and its position stays at startRaw.
    /// </summary>
    private Transform slideObjectTransform;
    private GameObject slideObject;
    /// <summary>
    /// init finds btSt from "buttonPlay" and btLi from "buttonLike".
    /// </summary>
    private Transform btSt, btSe, btLi;
    /// <summary>
    /// targetScale is the cover's scale after screen adjustment, put back each time the cover is
    /// shown.
    /// </summary>
    private Vector3 startRaw, targetScale;
    /// <summary>
    /// For each element, the Start vector is where it rests on screen and End is where it is parked
    /// off screen. Slides move between the two in pixel coordinates built from Screen.width and
    /// Screen.height.
    /// </summary>
    private Vector3 playBtnStart, playBtnEnd;
    private Vector3 settingsBtnStart, settingsBtnEnd;
    private Vector3 likeBtnStart, likeBtnEnd;

    //coroutines
    private Coroutine playC, settingsC, likeC;
    /// <summary>
    /// One handle per animated element. The show and hide wrappers stop the stored handle before
    /// starting a new slide, so two slides never pull one element toward opposite targets in the
    /// same frame.
    /// </summary>
    private Coroutine game_1_C;
    private Coroutine game_2_C;
    private Coroutine game_1ScoreC;
    private Coroutine game_2ScoreC;
    private Coroutine buttonBackC;
    private Coroutine lvlsC, lvlsGoalC;

    //interface
    private Transform game_1;
    private Transform game_2;
    private Transform game_1Score;
    private Transform game_2Score;
    private Transform buttonBack;

    private Vector3 game_1_Start;
    private Vector3 game_1_End;

    private Vector3 game_2_Start;
    private Vector3 game_2_End;

    private Vector3 game_1Score_Start;
    private Vector3 game_1Score_End;

    private Vector3 game_2Score_Start;
    private Vector3 game_2Score_End;

    private Vector3 buttonBack_Start;
    private Vector3 buttonBack_End;


    //3
    private Transform game_3;
    private Vector3 game_3_Start;
    private Vector3 game_3_End;

    //4
    private Transform game_4;
    private Vector3 game_4_Start;
    private Vector3 game_4_End;


    //lvls

    private Transform lvlsTransform, lvlsTransformGoal;
    /// <summary>
    /// Shared by both level panels: the rest point is the screen centre and the park point is twice
    /// the screen height. For example, on a 1080-pixel-tall screen the panels rest at y 540 and
    /// park at y 2160.
    /// </summary>
    private Vector3 lvls_startPosition;
    private Vector3 lvls_endPosition;

    /// <summary>
    /// Public, and not looked up by name in init, so it must be assigned before init runs. init
    /// scales and positions it at once.
    /// </summary>
    public Transform buttonNextLvlsT;
    private Vector3 buttonNextLvlsStart;
    private Vector3 buttonNextLvlsEnd;

    private Coroutine buttonNextLvlsC;

    private Coroutine game_3_C;
    private Coroutine game_4_C;

    //0 - main, 1 - games, 2 - lvls
    private int interfacePosition = 0;

    /// <summary>
    /// Reads "score_total_time" as encrypted text first, then as plain text, and returns 0 if both
    /// fail or the file is missing. For example, a file holding 42 is not valid Base64, so decrypt
    /// throws and the second parse returns 42.
    /// </summary>
    private float loadTotalTime_Game_1()
    {
        try
        {
            return float.Parse(decrypt(File.ReadAllText(Application.persistentDataPath + "/score_total_time")));
        }
        catch
        {
            try
            {
                return float.Parse(File.ReadAllText(Application.persistentDataPath + "/score_total_time"));
            }
            catch
            {
                return 0.0f;
            }
        }
    }

    /// <summary>
    /// Reads "score_total_levels" as plain text only. A missing file or text that is not a number
    /// gives 0.
    /// </summary>
    private float loadTotalTime_Game_2()
    {
        try
        {
            return float.Parse(File.ReadAllText(Application.persistentDataPath + "/score_total_levels"));
        }
        catch
        {
            return 0.0f;
        }
    }


    /// <summary>
    /// Each loadLvl_N passes a fixed scene name to showRawSimpleC. The name must match a scene that
    /// SceneManager.LoadScene can find, and while blockButton is set the call does nothing.
    /// </summary>
    public void loadLvl_1()
    {
        StartCoroutine(showRawSimpleC("Start_dribling_point_main_shoot_1"));
    }
    public void loadLvl_2()
    {
        StartCoroutine(showRawSimpleC("Start_dribling_point_main_shoot_2"));
    }
    public void loadLvl_3()
    {
        StartCoroutine(showRawSimpleC("Start_dribling_point_main_shoot_3"));

    }
    public void loadLvl_4()
    {
        StartCoroutine(showRawSimpleC("Start_dribling_point_main_shoot_4"));

    }
    public void loadLvl_5()
    {
        StartCoroutine(showRawSimpleC("Start_dribling_point_main_shoot_5"));

    }
    public void loadLvl_6()
    {
        StartCoroutine(showRawSimpleC("Start_dribling_point_main_shoot_6"));

    }
    public void loadLvl_7()
    {
        StartCoroutine(showRawSimpleC("Start_dribling_point_main_shoot_7"));

    }
    public void loadLvl_8()
    {
        StartCoroutine(showRawSimpleC("Start_dribling_point_main_shoot_8"));

    }
    public void loadLvl_9()
    {
        StartCoroutine(showRawSimpleC("Start_dribling_point_main_shoot_9"));

    }


    /// <summary>
    /// Same pattern as the loadLvl_N methods, for the second set of nine scenes.
    /// </summary>
    public void loadLvlGoal_1()
    {
        StartCoroutine(showRawSimpleC("Start_bullit_goalonly_1"));
    }
    public void loadLvlGoal_2()
    {
        StartCoroutine(showRawSimpleC("Start_bullit_goalonly_2"));
    }
    public void loadLvlGoal_3()
    {
        StartCoroutine(showRawSimpleC("Start_bullit_goalonly_3"));

    }
    public void loadLvlGoal_4()
    {
        StartCoroutine(showRawSimpleC("Start_bullit_goalonly_4"));

    }
    public void loadLvlGoal_5()
    {
        StartCoroutine(showRawSimpleC("Start_bullit_goalonly_5"));

    }
    public void loadLvlGoal_6()
    {
        StartCoroutine(showRawSimpleC("Start_bullit_goalonly_6"));

    }
    public void loadLvlGoal_7()
    {
        StartCoroutine(showRawSimpleC("Start_bullit_goalonly_7"));

    }
    public void loadLvlGoal_8()
    {
        StartCoroutine(showRawSimpleC("Start_bullit_goalonly_8"));

    }
    public void loadLvlGoal_9()
    {
        StartCoroutine(showRawSimpleC("Start_bullit_goalonly_9"));

    }

    // Use this for initialization
    void Start()
    {
        // init is a coroutine so it can wait frames before it looks up scene objects. No other
        // handler should run before it finishes, because they use fields it sets.
        StartCoroutine(init());
    }

    /// <summary>
    /// Loads the same scene as startGame_3.
    /// </summary>
    public void startBullit()
    {
        StartCoroutine(showRawSimpleC("Start_bullit_main"));

    }

    /// <summary>
    /// The order matters. Elements are scaled before their pulse curves are built, so a pulse uses
    /// the screen-adjusted size. The cover is shown last, and its coroutine reveals the main
    /// buttons only after two seconds.
    /// </summary>
    IEnumerator init()
    {
        //delay for 2 frames
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();


        #region interface
        // Reset here, then set again right away by hideRawSimpleC further down.
        blockButton = false;

        //enable used lvls
        enableLevels();

        #region lvls
        lvlsTransform = GameObject.Find("Lvls").GetComponent<Transform>();
        // A z scale of 0 is written here and for every element below.
        lvlsTransform.localScale = new Vector3(lvlsTransform.localScale.x * Screen.width / WIDTH, lvlsTransform.localScale.y * Screen.height / HEIGHT, 0);
        lvls_startPosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        lvls_endPosition = new Vector3(Screen.width / 2, Screen.height * 2, 0);
        // The panel starts parked above the screen, and showLvls drops it down to the centre.
        lvlsTransform.position = lvls_endPosition;

        // "Lvls_Goal" may be absent. GameObject.Find then returns null, GetComponent throws, the
        // catch swallows it, and lvlsTransformGoal stays null. backButton checks for that null.
        try
        {
            lvlsTransformGoal = GameObject.Find("Lvls_Goal").GetComponent<Transform>();
            lvlsTransformGoal.localScale = new Vector3(lvlsTransformGoal.localScale.x * Screen.width / WIDTH, lvlsTransformGoal.localScale.y * Screen.height / HEIGHT, 0);
            // These recompute the same values already set above.
            lvls_startPosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
            lvls_endPosition = new Vector3(Screen.width / 2, Screen.height * 2, 0);
            lvlsTransformGoal.position = lvls_endPosition;
        } catch
        {

        }

        #endregion

        //likes

        btSt = GameObject.Find("buttonPlay").transform;
        // Every element below follows the same steps: scale to the screen, set Start and End as
        // fractions of the screen size, and park at End.
        btSt.localScale = new Vector3(btSt.localScale.x * Screen.width / WIDTH, btSt.localScale.y * Screen.height / HEIGHT, 0);
        playBtnStart = new Vector3(Screen.width * 0.5f, Screen.height * 0.7f, 0);
        // The play button rests at 70% of the height and parks at 170%, above the top edge, so its
        // show slide moves downward.
        playBtnEnd = new Vector3(Screen.width * 0.5f, Screen.height * 1.7f, 0);
        btSt.position = playBtnEnd;

        btLi = GameObject.Find("buttonLike").transform;
        // The like button is enlarged by 1.2 before screen scaling. It rests at (0.7w, 0.3h) and
        // parks at -0.3h, below the bottom edge.
        btLi.localScale = new Vector3(btLi.localScale.x * 1.2f * Screen.width / WIDTH, btLi.localScale.y * 1.2f * Screen.height / HEIGHT, 0);
        likeBtnStart = new Vector3(Screen.width * 0.7f, Screen.height * 0.3f, 0);
        likeBtnEnd = new Vector3(Screen.width * 0.7f, -Screen.height * 0.3f, 0);
        btLi.position = likeBtnEnd;


        //game_1
        game_1 = GameObject.Find("Game_1_Button").transform;
        game_1.localScale = new Vector3(game_1.localScale.x * Screen.width / WIDTH, game_1.localScale.y * Screen.height / HEIGHT, 0);
        // The four game buttons form a 2x2 grid: x at 0.3 or 0.7 of the width, y at 0.9 or 0.5 of
        // the height. All of them park at 1.5 times the height.
        game_1_Start = new Vector3(Screen.width * 0.3f, Screen.height * 0.9f, 0);
        game_1_End = new Vector3(Screen.width * 0.3f, Screen.height * 1.5f, 0);
        game_1.position = game_1_End;

        //game_2
        game_2 = GameObject.Find("Game_2_Button").transform;
        game_2.localScale = new Vector3(game_2.localScale.x * Screen.width / WIDTH, game_2.localScale.y * Screen.height / HEIGHT, 0);
        game_2_Start = new Vector3(Screen.width * 0.3f, Screen.height * 0.5f, 0);
        game_2_End = new Vector3(Screen.width * 0.3f, Screen.height * 1.5f, 0);
        game_2.position = game_2_End;

        //game_3
        game_3 = GameObject.Find("Game_3_Button").transform;
        game_3.localScale = new Vector3(game_3.localScale.x * Screen.width / WIDTH, game_3.localScale.y * Screen.height / HEIGHT, 0);
        game_3_Start = new Vector3(Screen.width * 0.7f, Screen.height * 0.9f, 0);
        game_3_End = new Vector3(Screen.width * 0.7f, Screen.height * 1.5f, 0);
        game_3.position = game_3_End;

        //game_4
        game_4 = GameObject.Find("Game_4_Button").transform;
        game_4.localScale = new Vector3(game_4.localScale.x * Screen.width / WIDTH, game_4.localScale.y * Screen.height / HEIGHT, 0);
        game_4_Start = new Vector3(Screen.width * 0.7f, Screen.height * 0.5f, 0);
        game_4_End = new Vector3(Screen.width * 0.7f, Screen.height * 1.5f, 0);
        game_4.position = game_4_End;



        //game_1Score
        game_1Score = GameObject.Find("Game_1_Score").transform;
        game_1Score.localScale = new Vector3(game_1Score.localScale.x * Screen.width / WIDTH, game_1Score.localScale.y * Screen.height / HEIGHT, 0);
        game_1Score_Start = new Vector3(Screen.width * 0.3f, Screen.height * 0.82f, 0);
        // The score labels park at -1.5 times the height, below the screen, so their show slides
        // move upward. Their loop tests are the reverse of the game buttons' tests.
        game_1Score_End = new Vector3(Screen.width * 0.3f, -Screen.height * 1.5f, 0);
        game_1Score.position = game_1Score_End;
        // F0 rounds to a whole number, so a stored 42.7 is shown as "43".
        GameObject.Find("Game_1_Score").GetComponent<Text>().text = loadTotalTime_Game_1().ToString("F0");

        //game_2Score
        game_2Score = GameObject.Find("Game_2_Score").transform;
        game_2Score.localScale = new Vector3(game_2Score.localScale.x * Screen.width / WIDTH, game_2Score.localScale.y * Screen.height / HEIGHT, 0);
        game_2Score_Start = new Vector3(Screen.width * 0.7f, Screen.height * 0.2f, 0);
        game_2Score_End = new Vector3(Screen.width * 0.7f, -Screen.height * 1.5f, 0);
        game_2Score.position = game_2Score_End;
        GameObject.Find("Game_2_Score").GetComponent<Text>().text = loadTotalTime_Game_2().ToString("F0");

        //buttonBack
        buttonBack = GameObject.Find("buttonBack").transform;
        buttonBack.localScale = new Vector3(buttonBack.localScale.x * Screen.width / WIDTH, buttonBack.localScale.y * Screen.height / HEIGHT, 0);
        buttonBack_Start = new Vector3(Screen.width * 0.1f, Screen.height * 0.2f, 0);
        // The back button parks at -0.3 of the width, off the left edge, and slides right to 0.1
        // of the width.
        buttonBack_End = new Vector3(-Screen.width * 0.3f, Screen.height * 0.2f, 0);
        buttonBack.position = buttonBack_End;
        //buttonbacknextlevels
        buttonNextLvlsT.localScale = new Vector3(buttonNextLvlsT.localScale.x * Screen.width / WIDTH, buttonNextLvlsT.localScale.y * Screen.height / HEIGHT, 0);
        // The next button parks at 1.1 of the width, off the right edge, and slides left to 0.9 of
        // the width.
        buttonNextLvlsEnd = new Vector3(Screen.width * 1.1f, Screen.height * 0.2f, 0);
        buttonNextLvlsStart = new Vector3(Screen.width * 0.9f, Screen.height * 0.2f, 0);
        buttonNextLvlsT.position = buttonNextLvlsEnd;

        var anim = GameObject.Find("buttonPlay").GetComponent<Animation>();
        // A legacy clip built in code, so the object needs an Animation component. With PingPong
        // wrap the clip plays forward and then backward. Here x grows 3% while y shrinks 3% at the
        // one-second key, and both return at two seconds.
        AnimationClip clip = new AnimationClip();
        clip.legacy = true;
        clip.wrapMode = WrapMode.PingPong;
        AnimationCurve curve = new AnimationCurve(new Keyframe(0.0f, btSt.localScale.x), new Keyframe(1.0f, btSt.localScale.x * 1.03f), new Keyframe(2.0f, btSt.localScale.x));
        clip.SetCurve("", typeof(Transform), "localScale.x", curve);

        curve = new AnimationCurve(new Keyframe(0.0f, btSt.localScale.y), new Keyframe(1.0f, btSt.localScale.y * 0.97f), new Keyframe(2.0f, btSt.localScale.y));
        clip.SetCurve("", typeof(Transform), "localScale.y", curve);

        anim.AddClip(clip, "play");
        anim.Play("play");

        anim = GameObject.Find("buttonLike").GetComponent<Animation>();
        clip = new AnimationClip();
        clip.legacy = true;
        clip.wrapMode = WrapMode.PingPong;
        // Shorter pulse for the like button: peak at 0.6 s, back at 1.0 s, with x up 10% and y
        // down 2%.
        curve = new AnimationCurve(new Keyframe(0.0f, btLi.localScale.x), new Keyframe(0.6f, btLi.localScale.x * 1.1f), new Keyframe(1.0f, btLi.localScale.x));
        clip.SetCurve("", typeof(Transform), "localScale.x", curve);

        curve = new AnimationCurve(new Keyframe(0.0f, btLi.localScale.y), new Keyframe(0.6f, btLi.localScale.y * 0.98f), new Keyframe(1.0f, btLi.localScale.y));
        clip.SetCurve("", typeof(Transform), "localScale.y", curve);

        anim.AddClip(clip, "play");
        anim.Play("play");

        anim = GameObject.Find("buttonBack").GetComponent<Animation>();
        clip = new AnimationClip();
        clip.legacy = true;
        clip.wrapMode = WrapMode.PingPong;
        // The back button's pulse has the same timing, with x up 10% and y down 10%.
        curve = new AnimationCurve(new Keyframe(0.0f, buttonBack.localScale.x), new Keyframe(0.6f, buttonBack.localScale.x * 1.1f), new Keyframe(1.0f, buttonBack.localScale.x));
        clip.SetCurve("", typeof(Transform), "localScale.x", curve);

        curve = new AnimationCurve(new Keyframe(0.0f, buttonBack.localScale.y), new Keyframe(0.6f, buttonBack.localScale.y * 0.9f), new Keyframe(1.0f, buttonBack.localScale.y));
        clip.SetCurve("", typeof(Transform), "localScale.y", curve);

        anim.AddClip(clip, "play");
        anim.Play("play");

        anim = GameObject.Find("buttonNextLvls").GetComponent<Animation>();
        clip = new AnimationClip();
        clip.legacy = true;
        clip.wrapMode = WrapMode.PingPong;
        // The same pulse as the back button, on the transform assigned from outside.
        curve = new AnimationCurve(new Keyframe(0.0f, buttonNextLvlsT.localScale.x), new Keyframe(0.6f, buttonNextLvlsT.localScale.x * 1.1f), new Keyframe(1.0f, buttonNextLvlsT.localScale.x));
        clip.SetCurve("", typeof(Transform), "localScale.x", curve);

        curve = new AnimationCurve(new Keyframe(0.0f, buttonNextLvlsT.localScale.y), new Keyframe(0.6f, buttonNextLvlsT.localScale.y * 0.9f), new Keyframe(1.0f, buttonNextLvlsT.localScale.y));
        clip.SetCurve("", typeof(Transform), "localScale.y", curve);

        anim.AddClip(clip, "play");
        anim.Play("play");


        #endregion


        goalPosition = new Vector3(-26.84f, 0, 0);
        // The cover must exist under this name. It is centred and screen-scaled here, and
        // hideRawSimpleC then shows it for two seconds.
        slideObject = GameObject.Find("LoadLevel_1");
        slideObjectTransform = slideObject.transform;


        startRaw = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        slideObjectTransform.position = startRaw;
        targetScale = new Vector3(slideObjectTransform.localScale.x * Screen.width / WIDTH, slideObjectTransform.localScale.y * Screen.height / HEIGHT, 0);
        slideObjectTransform.localScale = targetScale;

        StartCoroutine(hideRawSimpleC());


        // File.Delete does not throw for a file that does not exist. Because of these three
        // deletes, any data kept in these files is gone after every visit to the menu.
        File.Delete(Application.persistentDataPath + "/bullitRound");
        File.Delete(Application.persistentDataPath + "/youScore");
        File.Delete(Application.persistentDataPath + "/cpuScore");
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Adds 0.1 every 0.1 seconds until the volume reaches 0.5. Starting from 0, this takes about
    /// half a second.
    /// </summary>
    public IEnumerator increaseVolumeC()
    {
        Debug.Log("LOG");
        // Needs an object named "Camera" with an AudioSource. Both volume coroutines look it up
        // again on each call.
        var audio = GameObject.Find("Camera").GetComponent<AudioSource>();

        while (audio.volume < 0.5f)
        {
            audio.volume += 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
    }

    public IEnumerator decreaseVolumeC()
    {
        Debug.Log("LOG");
        var audio = GameObject.Find("Camera").GetComponent<AudioSource>();
        // AudioSource clamps volume to the 0..1 range, so the last subtraction lands on 0 and the
        // loop ends.
        while (audio.volume > 0f)
        {
            audio.volume -= 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Tries the store app through a market: URI. The web page is opened only if OpenURL throws.
    /// </summary>
    public void goToJellyMarket()
    {
        string appPackageName = "com.telvalia.jellysmart";
        try
        {
            Application.OpenURL("market://details?id=" + appPackageName);
        }
        catch
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + appPackageName);
        }
    }

    /// <summary>
    /// Same as goToJellyMarket, for a different package id.
    /// </summary>
    public void wMarket()
    {
        string appPackageName = "com.telvalia.hockeygames";
        try
        {
            Application.OpenURL("market://details?id=" + appPackageName);
        }
        catch
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + appPackageName);
        }
    }

    /// <summary>
    /// Fades the music out, blocks further loads, shows the cover at full size, waits one second,
    /// then loads the scene. A second tap during that second, or during the two-second opening
    /// cover, ends at the blockButton check.
    /// </summary>
    private IEnumerator showRawSimpleC(string scene)
    {
        // A load already under way (or the opening cover) takes no second one.
        if (blockButton)
        {
            yield break;
        }
        StartCoroutine(decreaseVolumeC());
        blockButton = true;

        // Sets the scale again even though the cover may already be visible. After hideRawSimpleC
        // it is at zero scale, so this brings it back.
        slideObjectTransform.localScale = targetScale;
        yield return new WaitForSeconds(1);

        SceneManager.LoadScene(scene);

        blockButton = false;
    }

    /// <summary>
    /// Opening sequence: fade the music in, block loads, keep the cover up for two seconds, then
    /// shrink it to nothing, unblock, and slide in the main buttons through showAll.
    /// </summary>
    private IEnumerator hideRawSimpleC()
    {
        StartCoroutine(increaseVolumeC());
        blockButton = true;

        slideObjectTransform.localScale = targetScale;
        yield return new WaitForSeconds(2);

        slideObjectTransform.localScale = new Vector3(0, 0, 0);

        blockButton = false;

        showAll();
    }


    /// <summary>
    /// Loads its scene directly with no level panel. startGame_3 does the same.
    /// </summary>
    public void startGame_1()
    {
        StartCoroutine(showRawSimpleC("Start_dribling_point_main"));
    }

    public void startGame_3()
    {
        StartCoroutine(showRawSimpleC("Start_bullit_main"));
    }
    /// <summary>
    /// Enters state 2. The level panel drops in and the four game buttons leave. The score labels,
    /// back button and next button stay where they are.
    /// </summary>
    public void startGame_2()
    {
        interfacePosition = 2;

        showLvls();

        hideGame_1Button();
        hideGame_2Button();
        hideGame_3Button();
        hideGame_4Button();
    }
    /// <summary>
    /// Same as startGame_2, but with the goal panel. lvlsTransformGoal must have been found in
    /// init.
    /// </summary>
    public void startGame_4()
    {
        interfacePosition = 2;

        showLvlsGoal();

        hideGame_1Button();
        hideGame_2Button();
        hideGame_3Button();
        hideGame_4Button();
    }

    /// <summary>
    /// Each frame covers deltaTime*2 of the distance that remains. At 60 fps that is about 3.3% per
    /// frame, which gives an ease-out. The loop ends once y is within 0.1 pixel of the target. If
    /// the button is already at or below the target, the loop never runs.
    /// </summary>
    private IEnumerator showPlayButtonIE()
    {
        while (btSt.position.y > playBtnStart.y + 0.1f)
        {
            btSt.position = Vector3.Lerp(btSt.position, playBtnStart, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Mirror of the show slide: runs while the button is below its parked height.
    /// </summary>
    private IEnumerator hidePlayButtonIE()
    {
        while (btSt.position.y < playBtnEnd.y - 0.1f)
        {
            btSt.position = Vector3.Lerp(btSt.position, playBtnEnd, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// All show and hide wrappers follow this pattern: stop the element's current slide if there is
    /// one, then start the new one and keep its handle.
    /// </summary>
    public void showPlayButton()
    {
        if (playC != null)
        {
            StopCoroutine(playC);
        }
        playC = StartCoroutine(showPlayButtonIE());
    }
    public void hidePlayButton()
    {
        if (playC != null)
        {
            StopCoroutine(playC);
        }
        playC = StartCoroutine(hidePlayButtonIE());
    }

    /// <summary>
    /// Like the play slides, but tested on x: runs while btSe is to the right of settingsBtnStart.
    /// </summary>
    private IEnumerator showSettingsButtonIE()
    {
        while (btSe.position.x > settingsBtnStart.x + 0.1f)
        {
            btSe.position = Vector3.Lerp(btSe.position, settingsBtnStart, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Runs while btSe is to the left of settingsBtnEnd.
    /// </summary>
    private IEnumerator hideSettingButtonIE()
    {
        while (btSe.position.x < settingsBtnEnd.x - 0.1f)
        {
            btSe.position = Vector3.Lerp(btSe.position, settingsBtnEnd, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }
    public void showSettingsButton()
    {
        if (settingsC != null)
        {
            StopCoroutine(settingsC);
        }
        settingsC = StartCoroutine(showSettingsButtonIE());
    }
    public void hideSettingsButton()
    {
        if (settingsC != null)
        {
            StopCoroutine(settingsC);
        }
        settingsC = StartCoroutine(hideSettingButtonIE());
    }

    private IEnumerator showLikeButtonIE()
    {
        // The like button rises from below, so this loop runs while it is under its rest height.
        while (btLi.position.y < likeBtnStart.y - 0.1f)
        {
            btLi.position = Vector3.Lerp(btLi.position, likeBtnStart, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }
    private IEnumerator hideLikeButtonIE()
    {
        while (btLi.position.y > likeBtnEnd.y + 0.1f)
        {
            btLi.position = Vector3.Lerp(btLi.position, likeBtnEnd, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// True only when ".stars" exists and its whole text parses as an int. The parsed value itself
    /// is not used. A missing file or text that is not a number gives false.
    /// </summary>
    public bool isRated()
    {
        try
        {
            var stars = int.Parse(File.ReadAllText(Application.persistentDataPath + "/.stars"));
            return true;
        }
        catch
        {
            return false;
        }
    }
    /// <summary>
    /// When isRated is true, the like button is never slid in and stays parked below the screen.
    /// The Debug line reads the file a second time.
    /// </summary>
    public void showLikeButton()
    {

        Debug.Log("showLikeButton " + isRated());

        if (isRated())
        {
            return;
        }

        if (likeC != null)
        {
            StopCoroutine(likeC);
        }
        likeC = StartCoroutine(showLikeButtonIE());
    }

    public void hideLikeButton()
    {
        if (likeC != null)
        {
            StopCoroutine(likeC);
        }
        likeC = StartCoroutine(hideLikeButtonIE());
    }

    /// <summary>
    /// Enters state 1: the like and play buttons leave, and the game grid, both score labels, the
    /// back button and the next button come in.
    /// </summary>
    public void playButton()
    {
        interfacePosition = 1;
        hideLikeButton();
        hidePlayButton();
        showGame_1Button();
        showGame_3Button();
        showGame_4Button();
        showGame_2Button();
        showGame_1_Score();
        showGame_2_Score();
        showbuttonBack();
        showbuttonNextLvls();
    }
    /// <summary>
    /// State 1 goes back to 0: it undoes everything playButton did and then showAll brings the main
    /// buttons back. State 2 goes back to 1: both level panels are sent up and the grid returns. In
    /// state 0 nothing happens.
    /// </summary>
    public void backButton()
    {
        //1 - to main screen

        if (interfacePosition == 1)
        {
            interfacePosition = 0;
            hideGame_1Button();
            hideGame_2Button();
            hideGame_3Button();
            hideGame_4Button();
            hideGame_1_Score();
            hideGame_2_Score();
            hidebuttonBack();
            hidebuttonNextLvls();
            showAll();

        }//2 - from levels
        else if (interfacePosition == 2)
        {
            interfacePosition = 1;
            // Both panels are hidden whichever one was open. For a panel that is already parked
            // the loop condition is false, so its slide ends at once.
            hideLvls();
            if (lvlsTransformGoal != null)
            {
                hideLvlsGoal();
            }
            showGame_1Button();
            showGame_2Button();
            showGame_3Button();
            showGame_4Button();
        }

    }

    /// <summary>
    /// Used both at the end of the opening cover and when going back to the main state.
    /// showLikeButton can skip the like button.
    /// </summary>
    public void showAll()
    {
        showLikeButton();
        showPlayButton();
    }

    #region 1

    private IEnumerator showGame_1IE()
    {
        // The game buttons come down from 1.5 times the height, so this loop runs while a button
        // is above its rest point. The same holds for the other three buttons.
        while (game_1.position.y > game_1_Start.y + 0.1f)
        {
            game_1.position = Vector3.Lerp(game_1.position, game_1_Start, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    #endregion

    #region 3

    private IEnumerator showGame_3IE()
    {
        while (game_3.position.y > game_3_Start.y + 0.1f)
        {
            game_3.position = Vector3.Lerp(game_3.position, game_3_Start, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    #endregion

    #region 4

    private IEnumerator showGame_4IE()
    {
        while (game_4.position.y > game_4_Start.y + 0.1f)
        {
            game_4.position = Vector3.Lerp(game_4.position, game_4_Start, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    #endregion


    private IEnumerator hideGame_4IE()
    {
        while (game_4.position.y < game_4_End.y - 0.1f)
        {
            game_4.position = Vector3.Lerp(game_4.position, game_4_End, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator hideGame_1IE()
    {
        while (game_1.position.y < game_1_End.y - 0.1f)
        {
            game_1.position = Vector3.Lerp(game_1.position, game_1_End, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator hideGame_3IE()
    {
        while (game_3.position.y < game_3_End.y - 0.1f)
        {
            game_3.position = Vector3.Lerp(game_3.position, game_3_End, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    public void showGame_4Button()
    {
        if (game_4_C != null)
        {
            StopCoroutine(game_4_C);
        }
        game_4_C = StartCoroutine(showGame_4IE());
    }

    public void showGame_1Button()
    {
        if (game_1_C != null)
        {
            StopCoroutine(game_1_C);
        }
        game_1_C = StartCoroutine(showGame_1IE());
    }

    public void showGame_3Button()
    {
        if (game_3_C != null)
        {
            StopCoroutine(game_3_C);
        }
        game_3_C = StartCoroutine(showGame_3IE());
    }

    public void hideGame_4Button()
    {
        if (game_4_C != null)
        {
            StopCoroutine(game_4_C);
        }
        game_4_C = StartCoroutine(hideGame_4IE());
    }

    public void hideGame_3Button()
    {
        if (game_3_C != null)
        {
            StopCoroutine(game_3_C);
        }
        game_3_C = StartCoroutine(hideGame_3IE());
    }

    public void hideGame_1Button()
    {
        if (game_1_C != null)
        {
            StopCoroutine(game_1_C);
        }
        game_1_C = StartCoroutine(hideGame_1IE());
    }

    private IEnumerator showGame_1_ScoreIE()
    {
        // The score label rises from -1.5 times the height, so this loop runs while it is below
        // its rest point.
        while (game_1Score.position.y < game_1Score_Start.y - 0.1f)
        {
            game_1Score.position =
            Vector3.Lerp(game_1Score.position, game_1Score_Start, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator hideGame_1_ScoreIE()
    {
        while (game_1Score.position.y > game_1Score_End.y + 0.1f)
        {
            game_1Score.position =
            Vector3.Lerp(game_1Score.position, game_1Score_End, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    public void showGame_1_Score()
    {
        if (game_1ScoreC != null)
        {
            StopCoroutine(game_1ScoreC);
        }
        game_1ScoreC = StartCoroutine(showGame_1_ScoreIE());
    }

    public void hideGame_1_Score()
    {
        if (game_1ScoreC != null)
        {
            StopCoroutine(game_1ScoreC);
        }
        game_1ScoreC = StartCoroutine(hideGame_1_ScoreIE());
    }


    private IEnumerator showGame_2_ScoreIE()
    {
        // Same upward test as the first score label.
        while (game_2Score.position.y < game_2Score_Start.y - 0.1f)
        {
            game_2Score.position =
            Vector3.Lerp(game_2Score.position, game_2Score_Start, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator hideGame_2_ScoreIE()
    {
        while (game_2Score.position.y > game_2Score_End.y + 0.1f)
        {
            game_2Score.position =
            Vector3.Lerp(game_2Score.position, game_2Score_End, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    public void showGame_2_Score()
    {
        if (game_2ScoreC != null)
        {
            StopCoroutine(game_2ScoreC);
        }
        game_2ScoreC = StartCoroutine(showGame_2_ScoreIE());
    }

    public void hideGame_2_Score()
    {
        if (game_2ScoreC != null)
        {
            StopCoroutine(game_2ScoreC);
        }
        game_2ScoreC = StartCoroutine(hideGame_2_ScoreIE());
    }

    private IEnumerator showGame_2IE()
    {
        while (game_2.position.y > game_2_Start.y + 0.1f)
        {
            game_2.position = Vector3.Lerp(game_2.position, game_2_Start, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }


    private IEnumerator hideGame_2IE()
    {
        while (game_2.position.y < game_2_End.y - 0.1f)
        {
            game_2.position = Vector3.Lerp(game_2.position, game_2_End, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    public void showGame_2Button()
    {
        if (game_2_C != null)
        {
            StopCoroutine(game_2_C);
        }
        game_2_C = StartCoroutine(showGame_2IE());
    }

    public void hideGame_2Button()
    {
        if (game_2_C != null)
        {
            StopCoroutine(game_2_C);
        }
        game_2_C = StartCoroutine(hideGame_2IE());
    }

    private IEnumerator showbuttonBackIE()
    {
        // The back button moves right from off the left edge, so this loop runs while x is less
        // than its rest x.
        while (buttonBack.position.x < buttonBack_Start.x - 0.1f)
        {
            buttonBack.position = Vector3.Lerp(buttonBack.position, buttonBack_Start, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator hidebuttonBackIE()
    {
        while (buttonBack.position.x > buttonBack_End.x + 0.1f)
        {
            buttonBack.position = Vector3.Lerp(buttonBack.position, buttonBack_End, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    public void showbuttonBack()
    {
        if (buttonBackC != null)
        {
            StopCoroutine(buttonBackC);
        }
        buttonBackC = StartCoroutine(showbuttonBackIE());
    }

    public void hidebuttonBack()
    {
        if (buttonBackC != null)
        {
            StopCoroutine(buttonBackC);
        }
        buttonBackC = StartCoroutine(hidebuttonBackIE());
    }


    private IEnumerator showbuttonNextLvlsIE()
    {
        // The next button moves left from off the right edge, so this loop runs while x is greater
        // than its rest x.
        while (buttonNextLvlsT.position.x > buttonNextLvlsStart.x + 0.1f)
        {
            buttonNextLvlsT.position = Vector3.Lerp(buttonNextLvlsT.position, buttonNextLvlsStart, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator hidebuttonNextLvlsIE()
    {
        while (buttonNextLvlsT.position.x < buttonNextLvlsEnd.x - 0.1f)
        {
            buttonNextLvlsT.position = Vector3.Lerp(buttonNextLvlsT.position, buttonNextLvlsEnd, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    public void showbuttonNextLvls()
    {
        if (buttonNextLvlsC != null)
        {
            StopCoroutine(buttonNextLvlsC);
        }
        buttonNextLvlsC = StartCoroutine(showbuttonNextLvlsIE());
    }

    public void hidebuttonNextLvls()
    {
        if (buttonNextLvlsC != null)
        {
            StopCoroutine(buttonNextLvlsC);
        }
        buttonNextLvlsC = StartCoroutine(hidebuttonNextLvlsIE());
    }

    #region lvls

    private IEnumerator showLvls_IE()
    {
        // The panel drops from twice the screen height to the centre.
        while (lvlsTransform.position.y > lvls_startPosition.y + 0.1f)
        {
            lvlsTransform.position = Vector3.Lerp(lvlsTransform.position, lvls_startPosition, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    public void showLvls()
    {
        if (lvlsC != null)
        {
            StopCoroutine(lvlsC);
        }
        lvlsC = StartCoroutine(showLvls_IE());
    }


    private IEnumerator hideLvls_IE()
    {
        while (lvlsTransform.position.y < lvls_endPosition.y - 0.1f)
        {
            lvlsTransform.position = Vector3.Lerp(lvlsTransform.position, lvls_endPosition, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    public void hideLvls()
    {
        if (lvlsC != null)
        {
            StopCoroutine(lvlsC);
        }
        lvlsC = StartCoroutine(hideLvls_IE());
    }
    #endregion


    #region lvlsgoal

    private IEnumerator showLvlsGoal_IE()
    {
        // Uses the same shared rest and park points as the Lvls panel.
        while (lvlsTransformGoal.position.y > lvls_startPosition.y + 0.1f)
        {
            lvlsTransformGoal.position = Vector3.Lerp(lvlsTransformGoal.position, lvls_startPosition, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    public void showLvlsGoal()
    {
        if (lvlsGoalC != null)
        {
            StopCoroutine(lvlsGoalC);
        }
        lvlsGoalC = StartCoroutine(showLvlsGoal_IE());
    }


    private IEnumerator hideLvlsGoal_IE()
    {
        while (lvlsTransformGoal.position.y < lvls_endPosition.y - 0.1f)
        {
            lvlsTransformGoal.position = Vector3.Lerp(lvlsTransformGoal.position, lvls_endPosition, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    public void hideLvlsGoal()
    {
        if (lvlsGoalC != null)
        {
            StopCoroutine(lvlsGoalC);
        }
        lvlsGoalC = StartCoroutine(hideLvlsGoal_IE());
    }
    #endregion






    #region levelmanage
    /// <summary>
    /// Reads an int from "dll", treating a missing or unparsable file as 0, and unlocks entries 2
    /// through that value plus one, capped at 9. For example, a file holding 3 gives 4, so entries
    /// 2, 3 and 4 unlock. A file holding 0 gives 1, so the loop never runs. Entry 1 is never
    /// changed here.
    /// </summary>
    public void enableLevels()
    {
        int stored_levels;
        try
        {
            stored_levels = int.Parse(File.ReadAllText(Application.persistentDataPath + "/dll"));
        }
        catch
        {
            stored_levels = 0;
        }

        stored_levels++;
        for (int i = 2; i <= stored_levels; i++)
        {
            if (i > 9) break;
            // For each unlocked entry, Lvl_i gets its texture and has its Button enabled, Image_i
            // is hidden and Text_i is shown. All these names must be findable by GameObject.Find
            // when init runs.
            Texture img = Resources.Load(getRandomBackground(i)) as Texture;

            GameObject go = GameObject.Find("Lvl_" + i);
            go.GetComponent<RawImage>().texture = img;
            go.GetComponent<Button>().enabled = true;
            GameObject.Find("Image_" + i).GetComponent<Image>().enabled = false;
            GameObject.Find("Text_" + i).GetComponent<Text>().enabled = true;
        }

    }

    /// <summary>
    /// Ignores i and returns the same resource name for every level.
    /// </summary>
    string getRandomBackground(int i)
    {
        return "BlueEmpty";
    }

    #endregion





    /// <summary>
    /// Produces the format that decrypt and loadTotalTime_Game_1 read. For example, "42" becomes 4
    /// UTF-16 bytes. DES's default padding fills them to one 8-byte block, which comes out as 12
    /// Base64 characters.
    /// </summary>
    public string encrypt(string s)
    {
        // The text is encoded as UTF-16 bytes. decrypt must decode with the same encoding, or
        // the round trip returns garbage.
        Byte[] inputByteArray = System.Text.Encoding.Unicode.GetBytes(s);
        // DES uses the two 8-byte arrays as key and IV. The same pair must be used in decrypt
        // to read back what this writes. The Base64 output keeps the result storable as text.
        Byte[] outputByteArray = DES.Create().CreateEncryptor(desKey, desIV).TransformFinalBlock(inputByteArray, 0, inputByteArray.Length);
        return Convert.ToBase64String(outputByteArray);
    }

    public string decrypt(string s)
    {
        // Input that is not Base64, or not produced by encrypt with the same key and IV,
        // throws. loadTotalTime_Game_1 relies on that to fall back to plain text.
        Byte[] inputByteArray = Convert.FromBase64String(s);
        // Reverses encrypt. The 12 Base64 characters decode to 8 bytes, the padding is removed to
        // leave 4 bytes, and those bytes are decoded back to "42".
        Byte[] outputByteArray = DES.Create().CreateDecryptor(desKey, desIV).TransformFinalBlock(inputByteArray, 0, inputByteArray.Length);
        return System.Text.Encoding.Unicode.GetString(outputByteArray);
    }
}
