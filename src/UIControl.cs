/*
 * Drives the on-screen controls of a Unity game scene. After waiting two frames, init finds each
 * UI object by name, scales it from Screen.height against a 480-pixel base, parks it off screen
 * and slides the needed ones in. The scene name picks the mode: a name containing "shoot" clears
 * dribling and sets up the shot controls, the power bar and a 15-second countdown, while other
 * names get the camera button, the score label and the score panel. Most elements keep one stored
 * Coroutine shared by their show and hide methods, so a new slide stops the old one before it
 * starts. Pausing sets Time.timeScale to 0, and each scene load here passes through
 * showRawSimpleC, while scores, level progress, coins and a scene counter live as small text files
 * under Application.persistentDataPath.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The _startPosition and _endPosition names mean different things for different elements. For the
/// continue, menu, next-level and shoot buttons, the start is off screen and the end is visible.
/// For the pause, resume, score, lives, camera, score-panel, scroll and power elements, the start
/// is the visible spot and the end is off screen.
/// </summary>
public class UIControl : MonoBehaviour
{
    private int currentLvl;

    /// <summary>
    /// Set from the scene name in init. pauseFunc, resumeFunc, init and hideRawSimpleC read it to
    /// decide which controls exist in this scene.
    /// </summary>
    public bool dribling;
    public bool pause;
    public bool isShowingPowerScroll;
    public bool stopReact;
    public bool nextLevelPermission;

    /// <summary>
    /// Reference resolution for the loading image: init multiplies its authored scale by
    /// Screen.width / WIDTH and Screen.height / HEIGHT.
    /// </summary>
    private int HEIGHT = 1080;
    private int WIDTH  = 1920;

    private GameObject slideObject;
    private Transform slideObjectTransform;

    private GameObject continueButton;
    private Transform continueButtonTransform;
    /// <summary>
    /// Public, but init assigns both from the screen size, so values set in the Inspector are
    /// replaced at startup.
    /// </summary>
    public Vector3 continueButton_startPosition;
    public Vector3 continueButton_endPosition;

    private GameObject menuButton;
    private Transform menuButtonTransform;
    Vector3 menuButton_startPosition;
    Vector3 menuButton_endPosition;

    private GameObject panelScore;
    private Transform panelScoreTransform;
    Vector3 panelScore_startPosition;
    Vector3 panelScore_endPosition;

    private GameObject pauseButton;
    private Transform pauseButtonTransform;
    Vector3 pauseButton_startPosition;
    Vector3 pauseButton_endPosition;

    private GameObject resumeButton;
    private Transform resumeButtonTransform;
    Vector3 resumeButton_startPosition;
    Vector3 resumeButton_endPosition;

    private GameObject ScoreMain;
    private Transform ScoreMainTransform;
    Vector3 ScoreMain_startPosition;
    Vector3 ScoreMain_EndPosition;

    private GameObject ScorePlus;
    private Transform ScorePlusTransform;
    /// <summary>
    /// Also assigned in init, so an Inspector value here is replaced as well.
    /// </summary>
    public Vector3 ScorePlus_startPosition;

    private GameObject Lifes;
    private Transform LifesTransform;
    Vector3 Lifes_startPosition;
    Vector3 Lifes_EndPosition;

    /// <summary>
    /// Lives label spot used by showTimeOut in shoot scenes, on the left instead of the right.
    /// </summary>
    Vector3 Lifes_startPositionShoot;

    private GameObject CameraForLifes;
    private Transform PuckForLifesTransform;
    Vector3 PuckForLifes_startPosition;
    Vector3 PuckForLifes_EndPosition;

    private GameObject CameraButton;
    private Transform CameraButtonTransform;
    Vector3 CameraButton_startPosition;
    Vector3 CameraButton_endPosition;
    private Transform nextLevelTransform;

    private  Vector3 nextLevel_startPosition;
    private  Vector3 nextLevel_endPosition;
    private GameObject LeftScroll;
    private GameObject RightScroll;
    private Transform LeftScrollTransform;
    private Transform RightScrollTransform;
    Vector3 LeftScrollStartPosition;
    Vector3 RightScrollStartPosition;
    Vector3 RightScrollEndPosition;
    Vector3 LeftScrollEndPosition;
  
    private GameObject ShootButton;
    private Transform ShootButtonTransform;
    Vector3 ShootButton_startPosition;
    Vector3 ShootButton_EndPosition;
   

    private Scene scene; 

    private GameObject PowerScroll;
    private Transform PowerScrollTransform;
    Vector3 PowerScroll_startPosition;
    Vector3 PowerScroll_EndPosition;

    private GameObject PowerButton;
    private Transform PowerButtonTransform;

    /// <summary>
    /// Loading-image scale, computed once in init. Setting it shows the image; hideRawSimpleC later
    /// sets the scale to zero to hide it.
    /// </summary>
    Vector3 targetScale;
    Vector3 endPositionRaw;
    Vector3 startRaw;

    /// <summary>
    /// The same key and IV arrays feed both encrypt and decrypt. Text written under one pair reads
    /// back only under that pair, so changing them would make an existing score file unreadable,
    /// and LoadTotalTime would then return 0.
    /// </summary>
    private byte[] desKey = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
    private byte[] desIV = new byte[] { 8, 7, 6, 5, 4, 3, 2, 1 };


    /// <summary>
    /// One handle per element. Each show or hide method stops the stored coroutine before starting
    /// its own, so a show and a hide of the same element don't pull its transform toward two
    /// targets at once.
    /// </summary>
    Coroutine pauseButtonC;
    Coroutine continueButtonC;
    Coroutine menuButtonC;
    Coroutine resumeButtonC;
    Coroutine cameraButtonC;
    Coroutine shootButtonC;
    Coroutine lsC;
    Coroutine rsC;
    Coroutine nextLevelC;
    Coroutine PowerC;
    Coroutine panelScoreC;
    /// <summary>
    /// Assigned only when dribling is false. pauseFunc's &amp;&amp; test reads it only in that
    /// case, and hideRawSimpleC and showTimeOut touch it only in shoot scenes, so it can stay null
    /// in dribbling scenes.
    /// </summary>
    RotateArrow rotateArrow;

    /// <summary>
    /// Reset to false in init. randomPowerValue keeps swinging the power bar until this becomes
    /// true.
    /// </summary>
    public bool shoot;
    private float speedLoadingImage;
    /// <summary>
    /// The power button and PowerAddForce sit Screen.height / 20 above the power bar's two spots.
    /// That is integer division: 54 at a height of 1080.
    /// </summary>
    Vector3 powerButtonStart;
    Vector3 powerButtonEnd;
    private Transform powerAddForce;

    /// <summary>
    /// Pauses by stopping scaled time and swapping the pause button for the continue, menu and
    /// resume buttons; in shoot scenes it also pulls the shot controls off screen.
    /// </summary>
    public void pauseFunc()
    {
        // In a shoot scene, once rotateArrow reports alreadyClick the call does nothing and no
        // pause menu appears.
        if (!dribling&&rotateArrow.alreadyClick)
        {
            return;
        }
        // A second call while already paused does nothing, so the slide coroutines are not
        // restarted.
        if (!pause)
        {
            pause = true;
            // At timeScale 0, Time.deltaTime and WaitForSeconds stop, but WaitForEndOfFrame still
            // resumes. The button slides started below therefore keep moving.
            Time.timeScale = 0.0f;
            showContinueButton();
            showMenuButton();
            hidePauseButton();
            if (!dribling)
            {
                hideShootButton();
                LeftScrollHide();
                RightScrollHide();
                hidePowerScroll();
            }
            showResumeButton();
            // Bullit scenes must have an active object named ButtonsSaver. Every Button under it
            // is made non-interactable here, and resumeFunc turns them back on.
            if (SceneManager.GetActiveScene().name.Contains("bullit"))
            {
                Button[] buttons = GameObject.Find("ButtonsSaver").GetComponentsInChildren<Button>();
                for(int i = 0; i < buttons.Length; ++i)
                {
                    buttons[i].interactable = false;
                }
            }                      
        }
    }

    /// <summary>
    /// Reverses pauseFunc. In shoot scenes it restores whichever shot stage was on screen: the
    /// power bar if isShowingPowerScroll is set, otherwise the shoot button and the two scrolls.
    /// </summary>
    public void resumeFunc()
    {
       
        if (pause)
        {
            pause = false;
            // Scaled time restarts here, so WaitForSeconds waits, deltaTime-based moves and fixed
            // updates all continue from where they stopped.
            Time.timeScale = 1.0f;
            hideContinueButton();
            hideMenuButton();
            showPauseButton();
            hideResumeButton();
            if (!dribling)
            {
                // Runs on each resume in shoot scenes, so a next-level button that was sliding in
                // moves back out.
                hideNextLevelButton();
                if (!isShowingPowerScroll)
                {
                    showShootButton();
                    LeftScrollStart();
                    RightScrollStart();
                }
                else
                {
                    showPowerScroll();
                }
            }
            if (SceneManager.GetActiveScene().name.Contains("bullit"))
            {
                Button[] buttons = GameObject.Find("ButtonsSaver").GetComponentsInChildren<Button>();
                for (int i = 0; i < buttons.Length; ++i)
                {
                    buttons[i].interactable = true;
                }
            }
        }
    }

    /// <summary>
    /// Undoes enablePanelScore's layout: the panel rises out of view and the menu and continue
    /// buttons come back.
    /// </summary>
    public void closePanelScore()
    {
        panelScoreHide();
        showMenuButton();
        showContinueButton();
    }

    /// <summary>
    /// Fills the score panel with this round's score and the higher of it and the stored best, then
    /// hands that best to the Table component.
    /// </summary>
    public void enablePanelScore()
    {
        hideContinueButton();
        hideMenuButton();

        // Score_main's text must be a plain integer, or int.Parse throws after the buttons have
        // started hiding but before the panel appears.
        int score = int.Parse(ScoreMain.GetComponent<Text>().text);
        // Returns 0 when the score file is missing or unreadable, so the first round's score
        // becomes the best.
        int totalScore = LoadTotalTime();

        panelScoreShow();
        GameObject.Find("current_score").GetComponent<Text>().text = score + string.Empty;
        ScoreMain.SetActive(false);

        // Example: a score of 120 against a stored 90 shows and saves 120; a score of 60 against
        // 90 keeps 90.
        if (score > totalScore)
        {
            totalScore = score;
        }
        GameObject.Find("best_score").GetComponent<Text>().text = totalScore + string.Empty;
        GameObject.Find("you_s").GetComponent<Text>().text = totalScore + string.Empty;
        // Writing the best score is left to the Table component on the object named Camera; this
        // class only reads the file.
        GameObject.Find("Camera").GetComponent<Table>().saveScore(totalScore);

        
    }

    void Start()
    {
        // init runs as a coroutine so it can wait frames before looking anything up.
        StartCoroutine(init());
    }

    IEnumerator init()
    {
        // Until these two frames pass, every transform field is null, so show, hide or pause calls
        // made earlier would throw.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        speedLoadingImage = 0.3f;

        // Time.timeScale is global and survives scene loads, so it is set back to 1 here.
        Time.timeScale = 1.0f;
        shoot = false;
        scene = SceneManager.GetActiveScene();
        // The mode comes only from the scene name: "shoot" anywhere in it selects shooting, and
        // every other name gets dribling true.
        if (scene.name.Contains("shoot"))
        {
            dribling = false;
        }
        else
        {
            dribling = true;
        }

        continueButton = GameObject.Find("ContinueButton");
        continueButtonTransform = continueButton.transform;
        // Screen.height / 5 is integer division. At 1920x1080 the button starts at (-1920, 216)
        // and slides to (0, 216).
        continueButton_startPosition = new Vector3(-Screen.width, Screen.height / 5, 0);
        continueButton_endPosition = new Vector3(0, Screen.height / 5, 0);
        continueButtonTransform.localPosition = continueButton_startPosition;
        // Sizes follow screen height against a 480-pixel base. At a height of 1080 the factor is
        // 0.4 × 1080 / 480 = 0.9 times the authored scale.
        continueButtonTransform.localScale = new Vector3(continueButtonTransform.localScale.x * 0.4f * Screen.height / 480, continueButtonTransform.localScale.y * 0.4f * Screen.height / 480, 0);

        menuButton = GameObject.Find("MenuButton");
        menuButtonTransform = menuButton.transform;
        
        menuButton_startPosition = new Vector3(Screen.width, -Screen.height / 5, 0);
        menuButton_endPosition = new Vector3(0, -Screen.height / 5, 0);
        menuButtonTransform.localPosition = menuButton_startPosition;
        menuButtonTransform.localScale = new Vector3(menuButtonTransform.localScale.x * 0.4f * Screen.height / 480, menuButtonTransform.localScale.y * 0.4f * Screen.height / 480, 0);

        // Each mode has only one of these two objects: shoot scenes use NextLevelButton and
        // dribbling scenes use Panel_score. The other object's field stays null, so its show and
        // hide methods fit only its own mode.
        if (!dribling)
        {
            nextLevelTransform = GameObject.Find("NextLevelButton").transform;
            nextLevelTransform.localScale = new Vector3(nextLevelTransform.localScale.x * 0.4f * Screen.height / 480, nextLevelTransform.localScale.y * 0.4f * Screen.height / 480, 0);

            nextLevel_endPosition = new Vector3(Screen.width / 8, Screen.height / 5, 0);
            nextLevel_startPosition = new Vector3( Screen.width, Screen.height /5, 0);

            nextLevelTransform.localPosition = nextLevel_startPosition;
            
            
        }
        else
        {
            panelScore = GameObject.Find("Panel_score");
            panelScoreTransform = panelScore.transform;
            panelScoreTransform.localScale = new Vector3(panelScoreTransform.localScale.x * 0.4f * Screen.height / 480, panelScoreTransform.localScale.y * 0.4f * Screen.height / 480, 0);

            // The panel uses world position, not localPosition. It waits at twice the screen
            // height, above the view, and panelScoreShow brings it down to Screen.height / 1.2,
            // which is 900 at a height of 1080.
            panelScore_startPosition = new Vector3(Screen.width / 2, Screen.height / 1.2f);
            panelScore_endPosition = new Vector3(Screen.width / 2, Screen.height * 2);
            panelScoreTransform.position = panelScore_endPosition;
        }

        ScoreMain = GameObject.Find("Score_main");
        ScoreMainTransform = ScoreMain.transform;
        // Starts hidden at -Screen.width. showScoreMain moves it to -Screen.width / 2.5, which is
        // -768 at a width of 1920.
        ScoreMain_EndPosition = new Vector3(-Screen.width, Screen.height / 2.5f, 0);
        ScoreMain_startPosition = new Vector3(-Screen.width / 2.5f, Screen.height / 2.5f, 0);
        ScoreMainTransform.localPosition = ScoreMain_EndPosition;
        // Unlike the buttons, this scale ignores the authored scale and is set outright: 0.5 ×
        // 1080 / 480 = 1.125 at a height of 1080.
        ScoreMainTransform.localScale = new Vector3(0.5f * Screen.height / 480, 0.5f * Screen.height / 480, 0.5f * Screen.height / 480);

        ScorePlus = GameObject.Find("Score_plus");
        ScorePlusTransform = ScorePlus.transform;
        ScorePlus_startPosition = new Vector3(-Screen.width * 0.35f, Screen.height * 0.45f);
        // The label stays at this spot; showPlusMoneyC changes only its text.
        ScorePlusTransform.localPosition = ScorePlus_startPosition;
        ScorePlusTransform.localScale = new Vector3(0.1f * Screen.height / 480, 0.1f * Screen.height / 480, 0.1f * Screen.height / 480);

        Lifes = GameObject.Find("Lifes");
        LifesTransform = Lifes.transform;
        // Waits at +Screen.width. showLifes targets width / 2.8 (about 686 at 1920), while the
        // shoot-scene spot, -Screen.width / 3 (integer division, -640 at 1920), is used by
        // showTimeOut.
        Lifes_EndPosition = new Vector3(Screen.width, Screen.height / 2.5f, 0);
        Lifes_startPosition = new Vector3(Screen.width / 2.8f, Screen.height / 2.5f, 0);
        Lifes_startPositionShoot = new Vector3(-Screen.width / 3, Screen.height / 2.5f, 0);
        LifesTransform.localPosition = Lifes_EndPosition;
        LifesTransform.localScale = new Vector3(0.5f * Screen.height / 480, 0.5f * Screen.height / 480, 0.5f * Screen.height / 480);

        pauseButton = GameObject.Find("PauseButton");
        pauseButtonTransform = pauseButton.transform;
        pauseButtonTransform.localScale = new Vector3(pauseButtonTransform.localScale.x * 0.2f * Screen.height / 480, pauseButtonTransform.localScale.y * 0.2f * Screen.height / 480, 0);
        // Pause and resume share one visible spot, 89% across and 90% up in world coordinates.
        // Both hide at 1.5 times the height, above the screen.
        pauseButton_startPosition = new Vector3(Screen.width * 0.89f, Screen.height * 0.9f, 0);
        pauseButton_endPosition = new Vector3(Screen.width * 0.89f, Screen.height * 1.5f, 0);
        pauseButtonTransform.position = pauseButton_endPosition;
        

        resumeButton = GameObject.Find("ResumeButton");
        resumeButtonTransform = resumeButton.transform;
        resumeButtonTransform.localScale = new Vector3(resumeButtonTransform.localScale.x * 0.2f * Screen.height / 480, resumeButtonTransform.localScale.y * 0.2f * Screen.height / 480, 0);

        resumeButton_startPosition = new Vector3(Screen.width * 0.89f, Screen.height * 0.9f, 0);
        resumeButton_endPosition = new Vector3(Screen.width * 0.9f, Screen.height * 1.5f, 0);
        resumeButtonTransform.position = resumeButton_endPosition;

        CameraButton = GameObject.Find("CameraButton");
        
        CameraButtonTransform = CameraButton.transform;

        // Hides at twice the width to the right. Its visible spot is width / 2.55 across and
        // height / 4.5 up, in local coordinates.
        CameraButton_endPosition = new Vector3(Screen.width * 2, Screen.height / 4f, 0);
        CameraButton_startPosition = new Vector3(Screen.width / 2.55f, Screen.height / 4.5f, 0);
        CameraButtonTransform.localPosition = CameraButton_endPosition;
        CameraButtonTransform.localScale = new Vector3(CameraButtonTransform.localScale.x * 0.85f * Screen.height / 480, CameraButtonTransform.localScale.y * 0.85f * Screen.height / 480, 0);

        // Dribbling scenes reveal their controls here; shoot scenes wait until hideRawSimpleC
        // removes the loading image.
        if (dribling)
        {
            

            showCameraButton();
            StartCoroutine(showScoreMain());
            showPauseButton();
        }

        if (!dribling)
        {
            // GameObject.Find returns only active objects, so Arrow, ShootButton, the two handles
            // and the power objects must be active when this runs.
            rotateArrow = GameObject.Find("Arrow").GetComponent<RotateArrow>();
            ShootButton = GameObject.Find("ShootButton");
            
           
            ShootButtonTransform = ShootButton.transform;
            ShootButton_EndPosition = new Vector3(Screen.width * 0.89f, Screen.height * 0.73f, 0);
            ShootButton_startPosition = new Vector3(Screen.width * 2.5f, Screen.height * 0.73f, 0);
            ShootButtonTransform.position = ShootButton_startPosition;
            ShootButtonTransform.localScale = new Vector3(ShootButtonTransform.localScale.x * 0.2f * Screen.height/480, ShootButtonTransform.localScale.y * 0.2f * Screen.height / 480, 0);

            GameObject handle = GameObject.Find("HandleLeft");
            Animation anim = handle.GetComponent<Animation>();
            Transform tr = handle.transform;

            // Builds a looping legacy clip at runtime. It scales HandleLeft's x and y up by 10%
            // and back over one second, starting from the scale the handle has now. The Animation
            // component plays only legacy clips.
            AnimationClip clip = new AnimationClip();
            clip.legacy = true;
            clip.wrapMode = WrapMode.Loop;

            AnimationCurve curve;
            
            curve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, tr.localScale.x), new Keyframe(0.5f, tr.localScale.x * 1.1f), new Keyframe(1f, tr.localScale.x) });
            clip.SetCurve("", typeof(Transform), "localScale.x", curve);

            curve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, tr.localScale.y), new Keyframe(0.5f, tr.localScale.y * 1.1f), new Keyframe(1f, tr.localScale.y) });
            clip.SetCurve("", typeof(Transform), "localScale.y", curve);

            anim.AddClip(clip, "play");
            anim.Play("play");


            handle = GameObject.Find("HandleRight");
            anim = handle.GetComponent<Animation>();
            tr = handle.transform;

            clip = new AnimationClip();
            clip.legacy = true;
            clip.wrapMode = WrapMode.Loop;

            
            // HandleRight gets the same one-second pulse, but at 5%.
            curve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, tr.localScale.x), new Keyframe(0.5f, tr.localScale.x * 1.05f), new Keyframe(1f, tr.localScale.x) });
            clip.SetCurve("", typeof(Transform), "localScale.x", curve);

            curve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, tr.localScale.y), new Keyframe(0.5f, tr.localScale.y * 1.05f), new Keyframe(1f, tr.localScale.y) });
            clip.SetCurve("", typeof(Transform), "localScale.y", curve);

            anim.AddClip(clip, "play");
            anim.Play("play");
            

            PowerScroll = GameObject.Find("PowerScroll");
            PowerScrollTransform = PowerScroll.transform;
            // The power bar hides at twice the width and shows at 90% across, both at mid-height,
            // in world coordinates.
            PowerScroll_EndPosition = new Vector3(Screen.width * 2, Screen.height / 2, 0);
            PowerScroll_startPosition = new Vector3(Screen.width * 0.9f, Screen.height / 2, 0);
            PowerScrollTransform.position = PowerScroll_EndPosition;
            PowerScrollTransform.localScale = new Vector3(PowerScrollTransform.localScale.x * 0.5f * Screen.height/480, PowerScrollTransform.localScale.y * 0.5f * Screen.height / 480, 0);

            PowerButton = GameObject.Find("PowerWrap");
            PowerButtonTransform = PowerButton.transform;
            powerButtonEnd = PowerScroll_EndPosition + new Vector3(0, Screen.height / 20, 0);
            powerButtonStart = PowerScroll_startPosition + new Vector3(0, Screen.height / 20, 0);
            PowerButtonTransform.position = powerButtonEnd;
            PowerButtonTransform.localScale = new Vector3(PowerButtonTransform.localScale.x * 0.3f * Screen.height / 480, PowerButtonTransform.localScale.y * 0.4f * Screen.height / 480, 0);

            powerAddForce = GameObject.Find("PowerAddForce").transform;
            // Starts on the power button's hidden spot and moves with the button in
            // showPowerScrollC and hidePowerScrollC.
            powerAddForce.position = powerButtonEnd;
            powerAddForce.localScale = new Vector3(powerAddForce.localScale.x * 0.3f * Screen.height / 480, powerAddForce.localScale.y * 0.4f * Screen.height / 480, 0);

            LeftScroll = GameObject.Find("LeftScroll");
            RightScroll = GameObject.Find("RightScroll");

            LeftScrollTransform = LeftScroll.transform;
            RightScrollTransform = RightScroll.transform;
            // The scrolls hide one full width to each side and show at width / 3.5 from the
            // centre: ±548.6 at a width of 1920.
            LeftScrollEndPosition = new Vector3(-Screen.width, 0, 0);
            RightScrollEndPosition = new Vector3(Screen.width, 0, 0);
            LeftScrollStartPosition = new Vector3(-Screen.width / 3.5f, 0, 0);
            RightScrollStartPosition = new Vector3(Screen.width / 3.5f, 0, 0);
            LeftScrollTransform.localPosition = LeftScrollEndPosition;
            RightScrollTransform.localPosition = RightScrollEndPosition;
            LeftScrollTransform.localScale = new Vector3(LeftScrollTransform.localScale.x * 0.5f * Screen.height / 480, LeftScrollTransform.localScale.y * 0.5f * Screen.height / 480, 0);
            RightScrollTransform.localScale = new Vector3(RightScrollTransform.localScale.x * 0.5f * Screen.height / 480, RightScrollTransform.localScale.y * 0.5f * Screen.height / 480, 0);
            // Each scroll starts at a random value between 0 and 1, both ends included.
            LeftScroll.GetComponent<Scrollbar>().value = Random.Range(0f, 1f);
            RightScroll.GetComponent<Scrollbar>().value = Random.Range(0f, 1f);
        }

        slideObject = GameObject.Find("LoadLevel_1");
        slideObjectTransform = slideObject.transform;
        // Scales the loading image from the 1920x1080 reference; at 1280x720 both factors are 2/3.
        // The image stays full size while a scene opens, until hideRawSimpleC shrinks it to zero.
        targetScale = new Vector3(slideObjectTransform.localScale.x * Screen.width / WIDTH, slideObjectTransform.localScale.y * Screen.height / HEIGHT, 0);
        slideObjectTransform.localScale = targetScale;
        StartCoroutine(hideRawSimpleC());

        // Bullit scenes add the NextRound banner, parked at twice the width and deactivated until
        // showNextRound runs.
        if (SceneManager.GetActiveScene().name.Contains("bullit"))
        {
            nextRStart = new Vector3(Screen.width * 0.8f, Screen.height * 0.2f,0);
            nextREnd = new Vector3(Screen.width * 2, Screen.height * 0.2f, 0);

            // Set after showScoreMain has started. That loop reads this field every frame, so the
            // label settles at this lower spot (height / 2.8 instead of height / 2.5).
            ScoreMain_startPosition = new Vector3(-Screen.width / 2.5f, Screen.height / 2.8f, 0);

            nextRound = GameObject.Find("NextRound");
            nextRound.transform.localScale = new Vector3(nextRound.transform.localScale.x * 0.3f * Screen.height / 480, nextRound.transform.localScale.y * 0.3f * Screen.height / 480, 0);
            nextRound.transform.position = nextREnd;
            nextRound.SetActive(false);
        }

    }


    /// <summary>
    /// The scene name must be "Start_bullit_goalonly_" followed by an integer, or int.Parse throws.
    /// The next level is that integer plus one; after level 9, the last, the menu opens.
    /// </summary>
    public void loadNextGoalLvl()
    {
        int level = int.Parse(SceneManager.GetActiveScene().name.Replace("Start_bullit_goalonly_", string.Empty));
        level++;
        // Example: Start_bullit_goalonly_4 loads Start_bullit_goalonly_5, and
        // Start_bullit_goalonly_9 loads the menu scene.
        StartCoroutine(showRawSimpleC(level > 9 ? "Start_dribling_point_menu_simple" : "Start_bullit_goalonly_" + level));
    }

    public void enableNextRound()
    {
        StartCoroutine(showNextRound());
    }

    /// <summary>
    /// Turns the banner into a retry: a click reloads the scene through changeScene, and both texts
    /// change before the 3-second wait starts.
    /// </summary>
    public void enableTryAgainRound()
    {
        // Activated first because the GameObject.Find two lines below finds only active objects.
        nextRound.SetActive(true);
        nextRound.GetComponent<Button>().onClick.AddListener(changeScene);
        GameObject.Find("NextRound").GetComponentInChildren<Text>().text = "TRY AGAIN";
        GameObject.Find("Message").GetComponentInChildren<Text>().text = "YOU LOSE!";
        StartCoroutine(showNextRound());
    }

    /// <summary>
    /// Moves the banner's slide to the centre, from 1.5 widths to half the width. It also enlarges
    /// the banner by 0.6 × height / 480 of its current scale (1.35 at a height of 1080), on top of
    /// the factor init already applied.
    /// </summary>
    public void enableCongratulations()
    {
        
        nextRStart = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
        nextREnd = new Vector3(Screen.width * 1.5f, Screen.height * 0.5f, 0);
        nextRound.transform.position = nextREnd;
        nextRound.transform.localScale = new Vector3(nextRound.transform.localScale.x * 0.6f * Screen.height / 480, nextRound.transform.localScale.y * 0.6f * Screen.height / 480, 0);
        StartCoroutine(showNextRound());
    }


    private Vector3 nextRStart;
    private Vector3 nextREnd;
    public GameObject nextRound;
    /// <summary>
    /// Eases the banner toward nextRStart by deltaTime × 2 of the gap each frame, about 3% at 60
    /// fps, and stops within 0.1 units.
    /// </summary>
    IEnumerator offsetNextRound()
    {

        while (Vector3.Distance(nextRound.transform.position, nextRStart) > 0.1f)
        {
            nextRound.transform.position = Vector3.Lerp(nextRound.transform.position, nextRStart, Time.deltaTime * 2f);
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator showNextRound()
    {
        
        // WaitForSeconds uses scaled time, so pausing during these 3 seconds holds the banner back
        // until resume.
        yield return new WaitForSeconds(3);
        nextRound.SetActive(true);
        StartCoroutine(offsetNextRound());
    }


    void Update()
    {
        

    }

    public void showContinueButton()
    {
        // The handle is null on the first call, so there is nothing to stop yet.
        if (continueButtonC != null)
        {
            StopCoroutine(continueButtonC);
        }
        continueButtonC = StartCoroutine(showContinueButton_IE());
    }

    public void hideContinueButton()
    {
        if (continueButtonC != null)
        {
            StopCoroutine(continueButtonC);
        }
        continueButtonC = StartCoroutine(hideContinueButton_IE());
    }

    
    /// <summary>
    /// Shoot scenes only; nextLevelTransform is null in dribbling scenes.
    /// </summary>
    public void showNextLevelButton()
    {
        if (nextLevelC != null)
        {
            StopCoroutine(nextLevelC);
        }
        nextLevelC = StartCoroutine(showNextLevelButton_IE());
    }

    public void hideNextLevelButton()
    {
        if (nextLevelC != null)
        {
            StopCoroutine(nextLevelC);
        }
        nextLevelC = StartCoroutine(hideNextLevelButton_IE());
    }
    

    /// <summary>
    /// Moves 10% of the remaining gap each frame, whatever the frame time, so it also runs at
    /// timeScale 0. From x 1920 toward 240 (width / 8 at 1920), the first frame lands at 1752.
    /// </summary>
    public IEnumerator showNextLevelButton_IE()
    {
        while (nextLevelTransform.localPosition.x - nextLevel_endPosition.x > 0.01f)
        {
            nextLevelTransform.localPosition = Vector3.Lerp(nextLevelTransform.localPosition, nextLevel_endPosition, 0.1f);
            yield return new WaitForEndOfFrame();
        }
    }
    public IEnumerator hideNextLevelButton_IE()
    {
        while (nextLevelTransform.position.x > nextLevel_startPosition.x + 0.01f)
        {
            nextLevelTransform.localPosition = Vector3.Lerp(nextLevelTransform.localPosition, nextLevel_startPosition, 0.1f);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Comes in from the left and ends within 0.01 of the end x. At a width of 1920 it steps -1920,
    /// -1728, -1555.2 and so on.
    /// </summary>
    public IEnumerator showContinueButton_IE()
    {
        while (continueButton_endPosition.x - continueButtonTransform.localPosition.x > 0.01f)
        {
            continueButtonTransform.localPosition = Vector3.Lerp(continueButtonTransform.localPosition, continueButton_endPosition, 0.1f);
            yield return new WaitForEndOfFrame();
        }

        
    }

    /// <summary>
    /// Lerps back toward the hidden start by 10% of the gap each frame.
    /// </summary>
    public IEnumerator hideContinueButton_IE()
    {
        while (continueButtonTransform.position.x > continueButton_startPosition.x + 0.01f)
        {
            continueButtonTransform.localPosition = Vector3.Lerp(continueButtonTransform.localPosition, continueButton_startPosition, 0.1f);
            yield return new WaitForEndOfFrame();
        }

    }

    /// <summary>
    /// Time.fixedDeltaTime is a setting that timeScale doesn't change, so this slide still moves
    /// while paused. With a 0.02 s step, each frame covers 6% of the gap.
    /// </summary>
    public IEnumerator showPauseButton_IE()
    {
        while (pauseButtonTransform.position.y > pauseButton_startPosition.y + 0.01f)
        {
            pauseButtonTransform.position = Vector3.Lerp(pauseButtonTransform.position, pauseButton_startPosition, Time.fixedDeltaTime*3);
            yield return new WaitForEndOfFrame();
        }
    }

    public void showPauseButton()
    {
        if (pauseButtonC != null)
        {
            StopCoroutine(pauseButtonC);
        }
        pauseButtonC = StartCoroutine(showPauseButton_IE());
        
    }

    /// <summary>
    /// Hides upward and loops while the button is still below 1.5 times the height.
    /// </summary>
    public IEnumerator hidePauseButton_IE()
    {
        while (pauseButtonTransform.position.y < pauseButton_endPosition.y - 0.01f)
        {
            pauseButtonTransform.position = Vector3.Lerp(pauseButtonTransform.position, pauseButton_endPosition, Time.fixedDeltaTime*3);
            yield return new WaitForEndOfFrame();
        }
    }

    public void hidePauseButton()
    {
        if (pauseButtonC != null)
        {
            StopCoroutine(pauseButtonC);
        }
        
        pauseButtonC = StartCoroutine(hidePauseButton_IE());
    }

    public void showMenuButton()
    {
        if (menuButtonC != null)
        {
            StopCoroutine(menuButtonC);
        }
        menuButtonC = StartCoroutine(showMenuButton_IE());
    }

    /// <summary>
    /// Within this class, only pauseFunc calls this.
    /// </summary>
    void showResumeButton()
    {
        if (resumeButtonC != null)
        {
            StopCoroutine(resumeButtonC);
        }
        resumeButtonC = StartCoroutine(showResumeButton_IE());
    }

    public IEnumerator showResumeButton_IE()
    {
        while (resumeButtonTransform.position.y > resumeButton_startPosition.y + 0.01f)
        {
            resumeButtonTransform.position = Vector3.Lerp(resumeButtonTransform.position, resumeButton_startPosition, Time.fixedDeltaTime * 3);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Dribbling scenes only, because panelScoreTransform is null in shoot scenes.
    /// </summary>
    public void panelScoreShow()
    {
        if (panelScoreC != null)
        {
            StopCoroutine(panelScoreC);
        }
        panelScoreC = StartCoroutine(panelScoreShowIE());
    }

    /// <summary>
    /// Moves down by fixedDeltaTime × 1.5 of the gap each frame (3% at a 0.02 s step), half the
    /// rate of the hide below.
    /// </summary>
    IEnumerator panelScoreShowIE()
    {
        while (panelScoreTransform.position.y > panelScore_startPosition.y + 0.01f)
        {
            panelScoreTransform.position = Vector3.Lerp(panelScoreTransform.position, panelScore_startPosition, Time.fixedDeltaTime * 1.5f);
            yield return new WaitForEndOfFrame();
        }
    }

    public void panelScoreHide()
    {
        if (panelScoreC != null)
        {
            StopCoroutine(panelScoreC);
        }
        panelScoreC = StartCoroutine(panelScoreHideIE());
    }

    IEnumerator panelScoreHideIE()
    {
        while (panelScoreTransform.position.y < panelScore_endPosition.y - 0.01f)
        {
            panelScoreTransform.position = Vector3.Lerp(panelScoreTransform.position, panelScore_endPosition, Time.fixedDeltaTime * 3);
            yield return new WaitForEndOfFrame();
        }

    }

    public void hideResumeButton()
    {
        if (resumeButtonC != null)
        {
            StopCoroutine(resumeButtonC);
        }
        resumeButtonC = StartCoroutine(hideResumeButton_IE());
    }
    public IEnumerator hideResumeButton_IE()
    {
        while (resumeButtonTransform.position.y < resumeButton_endPosition.y - 0.01f)
        {
            resumeButtonTransform.position = Vector3.Lerp(resumeButtonTransform.position, resumeButton_endPosition, Time.fixedDeltaTime * 3);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// The menu button comes in from the right, so the loop runs while its x is still greater than
    /// the end.
    /// </summary>
    public IEnumerator showMenuButton_IE()
    {
        while (menuButtonTransform.localPosition.x > menuButton_endPosition.x + 0.01f)
        {
            menuButtonTransform.localPosition = Vector3.Lerp(menuButtonTransform.localPosition, menuButton_endPosition, 0.1f);
            yield return new WaitForEndOfFrame();
        }
    }

    public void hideMenuButton()
    {
        if (menuButtonC != null)
        {
            StopCoroutine(menuButtonC);
        }
        menuButtonC = StartCoroutine(hideMenuButton_IE());
    }
    public IEnumerator hideMenuButton_IE()
    {
        // Returns to +Screen.width on the right, the mirror of the continue button's exit to the
        // left.
        while (menuButtonTransform.localPosition.x < menuButton_startPosition.x - 0.01f)
        {
            menuButtonTransform.localPosition = Vector3.Lerp(menuButtonTransform.localPosition, menuButton_startPosition, 0.1f);
            yield return new WaitForEndOfFrame();
        }
    }

    public void LeftScrollStart()
    {
        if (lsC != null)
        {
            StopCoroutine(lsC);
        }
        lsC = StartCoroutine(LeftScrollStart_IE());
    }

    /// <summary>
    /// The left scroll comes in from -width, so this runs while its x is below the shown x;
    /// RightScrollStart_IE mirrors it from the right.
    /// </summary>
    public IEnumerator LeftScrollStart_IE()
    {
        while (LeftScrollStartPosition.x - LeftScrollTransform.localPosition.x > 0.01f) 
        {
            LeftScrollTransform.localPosition = Vector3.Lerp(LeftScrollTransform.localPosition, LeftScrollStartPosition, 0.1f);
            yield return new WaitForEndOfFrame();
        }
    }

    public void RightScrollStart()
    {
        if (rsC != null)
        {
            StopCoroutine(rsC);
        }
        rsC = StartCoroutine(RightScrollStart_IE());
    }
    public IEnumerator RightScrollStart_IE()
    {
        while (RightScrollTransform.localPosition.x - RightScrollStartPosition.x > 0.01f)
        {
            RightScrollTransform.localPosition = Vector3.Lerp(RightScrollTransform.localPosition, RightScrollStartPosition, 0.1f);
            yield return new WaitForEndOfFrame();
        }
    }

    public void LeftScrollHide()
    {
        if (lsC != null)
        {
            StopCoroutine(lsC);
        }
        lsC = StartCoroutine(LeftScrollHide_IE());
    }

    public IEnumerator LeftScrollHide_IE()
    {
        // Runs while the scroll is still right of -width and moves 10% of the gap each frame.
        while (LeftScrollTransform.localPosition.x - LeftScrollEndPosition.x > 0.01f)
        {
            LeftScrollTransform.localPosition = Vector3.Lerp(LeftScrollTransform.localPosition, LeftScrollEndPosition, 0.1f);
            yield return new WaitForEndOfFrame();
        }
    }

    public void RightScrollHide()
    {
        if (rsC != null)
        {
            StopCoroutine(rsC);
        }
        rsC = StartCoroutine(RightScrollHide_IE());
    }
    public IEnumerator RightScrollHide_IE()
    {
        while (RightScrollEndPosition.x - RightScrollTransform.localPosition.x > 0.01f)
        {
            RightScrollTransform.localPosition = Vector3.Lerp(RightScrollTransform.localPosition, RightScrollEndPosition, 0.1f);
            yield return new WaitForEndOfFrame();
        }
    }

    public void showCameraButton()
    {
        if (cameraButtonC != null)
        {
            StopCoroutine(cameraButtonC);
        }
        cameraButtonC = StartCoroutine(showCameraButton_IE());
    }

    /// <summary>
    /// Moves 10% of the gap each frame toward the visible spot, starting from twice the width.
    /// </summary>
    public IEnumerator showCameraButton_IE()
    {
        while (CameraButtonTransform.position.x > CameraButton_startPosition.x + 0.01f)
        {
            CameraButtonTransform.localPosition = Vector3.Lerp(CameraButtonTransform.localPosition, CameraButton_startPosition, 0.1f);
            yield return new WaitForEndOfFrame();
        }
    }
    public void hideCameraButton()
    {
        if (cameraButtonC != null)
        {
            StopCoroutine(cameraButtonC);
        }
        cameraButtonC = StartCoroutine(hideCameraButton_IE());
    }
    public IEnumerator hideCameraButton_IE()
    {
        while (CameraButtonTransform.position.x < CameraButton_endPosition.x - 0.01f)
        {
            // Time.deltaTime / 2 of the gap per frame (under 1% at 60 fps) makes this hide far
            // slower than the show. It stands still while timeScale is 0.
            CameraButtonTransform.localPosition = Vector3.Lerp(CameraButtonTransform.localPosition, CameraButton_endPosition, Time.deltaTime / 2);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Started directly by init rather than through a stored handle.
    /// </summary>
    public IEnumerator showScoreMain()
    {
        while (ScoreMain_startPosition.x - ScoreMainTransform.localPosition.x > 0.01f)
        {
            ScoreMainTransform.localPosition = Vector3.Lerp(ScoreMainTransform.localPosition, ScoreMain_startPosition, 0.1f);
            yield return new WaitForEndOfFrame();
        }
    }

    public void hideScoreMain()
    {
        StartCoroutine(hideScoreMain_IE());
    }

    IEnumerator hideScoreMain_IE()
    {
        // The end position is -Screen.width, left of the label, so the slide runs while the label
        // is still right of it.
        while (ScoreMainTransform.localPosition.x - ScoreMain_EndPosition.x > 0.01f)
        {
            ScoreMainTransform.localPosition = Vector3.Lerp(ScoreMainTransform.localPosition, ScoreMain_EndPosition, 0.1f);
            yield return new WaitForEndOfFrame();
        }
    }

    public IEnumerator showLifes()
    {
        // Moves Lifes left from its hidden spot at +width toward Lifes_startPosition.
        while (LifesTransform.localPosition.x - Lifes_startPosition.x > 0.01f)
        {
            LifesTransform.localPosition = Vector3.Lerp(LifesTransform.localPosition, Lifes_startPosition, 0.1f);
            yield return new WaitForEndOfFrame();
        }
    }

    public IEnumerator showShootButton_IE()
    {
        // Works in world coordinates from the right. At a width of 1920 the button goes from x
        // 4800 toward about 1709.
        while (ShootButtonTransform.position.x > ShootButton_EndPosition.x + 0.01f)
        {
            ShootButtonTransform.position = Vector3.Lerp(ShootButtonTransform.position, ShootButton_EndPosition, 0.1f);
            yield return new WaitForEndOfFrame();
        }
    }

    public void showShootButton()
    {
        if (shootButtonC != null)
        {
            StopCoroutine(shootButtonC);
        }
        shootButtonC = StartCoroutine(showShootButton_IE());
    }

    public IEnumerator nextLevelButton_IE()
    {
        while (ShootButtonTransform.position.x > ShootButton_EndPosition.x + 0.01f)
        {
            ShootButtonTransform.position = Vector3.Lerp(ShootButtonTransform.position, ShootButton_EndPosition, 0.1f);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Moves the shoot button into view, the same way showShootButton does, and shares shootButtonC
    /// with it.
    /// </summary>
    public void nextLevelButton()
    {
        if (shootButtonC != null)
        {
            StopCoroutine(shootButtonC);
        }
        shootButtonC = StartCoroutine(nextLevelButton_IE());
    }

    public IEnumerator hideShootButton_IE()
    {
        while (ShootButtonTransform.position.x < ShootButton_startPosition.x - 0.01f)
        {
            ShootButtonTransform.position = Vector3.Lerp(ShootButtonTransform.position, ShootButton_startPosition, 0.1f);
            yield return new WaitForEndOfFrame();
        }
    }

    private void hideShootButton()
    {
        if (shootButtonC != null)
        {
            StopCoroutine(shootButtonC);
        }
        shootButtonC = StartCoroutine(hideShootButton_IE());
    }

    /// <summary>
    /// Stops a running show first. randomPowerValue runs as a separate coroutine, so it keeps
    /// changing the bar's value while the bar is hidden.
    /// </summary>
    public void hidePowerScroll()
    {
        if (PowerC != null)
        {
            StopCoroutine(PowerC);
        }
        PowerC = StartCoroutine(hidePowerScrollC());
    }
    public IEnumerator showPuckForLifes()
    {
        while (PuckForLifesTransform.localPosition.x - PuckForLifes_startPosition.x > 0.01f)
        {
            PuckForLifesTransform.localPosition = Vector3.Lerp(PuckForLifesTransform.localPosition, PuckForLifes_startPosition, 0.1f);
            yield return new WaitForEndOfFrame();
        }
    }


    /// <summary>
    /// Moves the bar, its button and PowerAddForce together by fixedDeltaTime × 6 of the gap each
    /// frame (12% at a 0.02 s step). It ends when the bar's x is within 0.01 of the shown spot. The
    /// flag set first is what resumeFunc checks.
    /// </summary>
    public IEnumerator showPowerScrollC()
    {
        isShowingPowerScroll = true;
        while (Mathf.Abs(PowerScrollTransform.position.x - PowerScroll_startPosition.x) > 0.01f)
        {
            PowerButtonTransform.position = Vector3.Lerp(PowerButtonTransform.position, powerButtonStart, Time.fixedDeltaTime * 6);
            PowerScrollTransform.position = Vector3.Lerp(PowerScrollTransform.position, PowerScroll_startPosition, Time.fixedDeltaTime * 6);
            powerAddForce.position = Vector3.Lerp(powerAddForce.position, powerButtonStart, Time.fixedDeltaTime * 6);
            yield return new WaitForEndOfFrame();
        }
    }
    public IEnumerator hidePowerScrollC()
    {
        // fixedDeltaTime / 6 is 36 times slower than the show: about 0.33% of the gap each frame
        // at a 0.02 s step.
        while (Mathf.Abs(PowerScroll_EndPosition.x - PowerScrollTransform.position.x) > 0.01f)
        {
            PowerButtonTransform.position = Vector3.Lerp(PowerButtonTransform.position, powerButtonEnd, Time.fixedDeltaTime / 6);
            PowerScrollTransform.position = Vector3.Lerp(PowerScrollTransform.position, PowerScroll_EndPosition, Time.fixedDeltaTime / 6);
            powerAddForce.position = Vector3.Lerp(powerAddForce.position, powerButtonEnd, Time.fixedDeltaTime / 6);
            yield return new WaitForEndOfFrame();
        }
    }


    /// <summary>
    /// Raises the Camera object's AudioSource by 0.1 every 0.1 s of scaled time until it reaches
    /// 0.5, about five steps from silence. hideRawSimpleC starts it as a scene opens.
    /// </summary>
    public IEnumerator increaseVolumeC()
    {
        Debug.Log("LOG");
        AudioSource audio = GameObject.Find("Camera").GetComponent<AudioSource>();
        while (audio.volume < 0.5f)
        {
            audio.volume += 0.1f;
            yield return new WaitForSeconds(0.1f);
        }

    }

    /// <summary>
    /// Lowers the volume by 0.1 every 0.1 s while it is above 0. showRawSimpleC loads the next
    /// scene after 0.5 s, which allows about five steps down from 0.5.
    /// </summary>
    public IEnumerator decreaseVolumeC()
    {
        Debug.Log("LOG");
        AudioSource audio = GameObject.Find("Camera").GetComponent<AudioSource>();
        while (audio.volume > 0)
        {
            audio.volume -= 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Swings the power bar's value between 0 and 1 until shoot is set.
    /// </summary>
    public IEnumerator randomPowerValue()
    {

        Scrollbar sb = PowerScroll.GetComponent<Scrollbar>();
        float where = 1;
        while (!shoot)
        {
            
            // Mathf.SmoothStep with t = 0.2 moves the value 10.4% of the remaining gap each tick,
            // since 0.2² × (3 − 2 × 0.2) = 0.104. From 0 toward 1, the first tick gives 0.104.
            sb.value = Mathf.SmoothStep(sb.value, where, 0.2f);
            // Past 0.99 the target flips to 0, and below 0.01 it flips back to 1, so the value
            // bounces between the ends instead of creeping toward one of them.
            if (sb.value > 0.99f)
            {
                where = 0;
            }
            else if (sb.value < 0.01f)
            {
                where = 1;
            }
            // Waits one frame's deltaTime of scaled time, so the swing freezes while paused.
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    public void showPowerScroll()
    {
        if (PowerC != null)
        {
            StopCoroutine(PowerC);
        }
        // The swing starts with the first showing; a resume brings the bar back to it.
        if (!isShowingPowerScroll)
        {
            StartCoroutine(randomPowerValue());
        }
        PowerC = StartCoroutine(showPowerScrollC());
        LeftScrollHide();
        RightScrollHide();
        hideShootButton();
    }

    /// <summary>
    /// Switches between Start_bullit_goal_main and Start_bullit_main. Any other scene reloads
    /// itself, which is how the try-again banner restarts a round.
    /// </summary>
    public void changeScene()
    {
        if (SceneManager.GetActiveScene().name.Equals("Start_bullit_goal_main"))
        {
            StartCoroutine(showRawSimpleC("Start_bullit_main"));
        }
        else if (SceneManager.GetActiveScene().name.Equals("Start_bullit_main"))
        {
            StartCoroutine(showRawSimpleC("Start_bullit_goal_main"));
        }
        else
        {
            StartCoroutine(showRawSimpleC(SceneManager.GetActiveScene().name));
        }
        
    }

    /// <summary>
    /// Example: Start_dribling_point_main_shoot_3 loads Start_dribling_point_main_shoot_4. Any name
    /// containing "_9" goes to the menu; other names must be the prefix followed by an integer, or
    /// int.Parse throws.
    /// </summary>
    public void nextLevel()
    {
        string next = string.Empty;
        string now = SceneManager.GetActiveScene().name;
        if (now.Contains("_9"))
        {
            next = "Start_dribling_point_menu_simple";
        }
        else
        {
            next = "Start_dribling_point_main_shoot_" + (int.Parse(now.Replace("Start_dribling_point_main_shoot_", string.Empty)) + 1);   
        }
        StartCoroutine(showRawSimpleC(next));
    }

    /// <summary>
    /// Counts each scene change in the adcount file. On every fourth count (4, 8, 12 and so on) it
    /// calls ShowRewardVideoAd on the Camera object's ShowAd component. A missing file makes the
    /// first count 1.
    /// </summary>
    void requestAd()
    {
        int count = saveSceneCount();
        if(count % 4 == 0)
        {
            GameObject.Find("Camera").GetComponent<ShowAd>().ShowRewardVideoAd();
        }
    }
    public void goToMenu()
    {
        StartCoroutine(showRawSimpleC("Start_dribling_point_menu_simple"));
    }
    

    /// <summary>
    /// The shared exit for each scene load in this class: it counts the change for ads, starts the
    /// fade-out, shows the loading image and loads after half a second.
    /// </summary>
    IEnumerator showRawSimpleC(string scene)
    {
        requestAd();
        StartCoroutine(decreaseVolumeC());
        // timeScale must be restored before the wait. WaitForSeconds uses scaled time, so a call
        // made from the pause menu would otherwise never reach LoadScene.
        Time.timeScale = 1.0f;
        slideObjectTransform.localScale = targetScale;
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(scene);
    }

    IEnumerator hideRawSimpleC()
    {
        StartCoroutine(increaseVolumeC());
        slideObjectTransform.localScale = targetScale;
        Time.timeScale = 1.0f;
        // The loading image stays up for one second of scaled time.
        yield return new WaitForSeconds(1f);
        slideObjectTransform.localScale = Vector3.zero;
        // Shoot scenes reveal their controls only now and start the countdown; dribbling scenes
        // already did this in init.
        if (!dribling)
        {
            rotateArrow.positionChange();
            showPauseButton();
            showShootButton();
            LeftScrollStart();
            RightScrollStart();
            StartCoroutine(showTimeOut());
        }
    }

    /// <summary>
    /// Slides the Lifes label to its shoot-scene spot, then counts 15 seconds down on it with one
    /// decimal.
    /// </summary>
    public IEnumerator showTimeOut()
    {
        float totalTime = 15.0f;
        Text lifeText = Lifes.GetComponent<Text>();
        lifeText.text = totalTime.ToString("F1");

        while (LifesTransform.localPosition.x - Lifes_startPositionShoot.x > 0.01f)
        {
            LifesTransform.localPosition = Vector3.Lerp(LifesTransform.localPosition, Lifes_startPositionShoot, 0.1f);
            yield return new WaitForEndOfFrame();
        }


        // Counts in fixed steps, each subtracting Time.fixedDeltaTime; at 0.02 s that is 750
        // steps. It halts while timeScale is 0, because no fixed updates run then.
        while (totalTime > 0.0f)
        {
            lifeText.text = totalTime.ToString("F1");
            // An arrow click ends the coroutine at once, leaving the last value shown and skipping
            // the time-out steps below.
            if (rotateArrow.alreadyClick)
            {
                yield break;
            }
            totalTime -= Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }

        // Time ran out: stopReact is raised and the shot controls are swapped for the menu and
        // continue buttons.
        stopReact = true;
        lifeText.text = 0.ToString("F1");
        showMenuButton();
        showContinueButton();
        LeftScrollHide();
        RightScrollHide();
        hidePowerScroll();
        hideShootButton();
        hidePauseButton();
    }
    
   

    /// <summary>
    /// Reads the best score from score_total_time, first as encrypt output and then as a plain
    /// integer. It returns 0 when both fail or the file is missing. Example: a plain "250" is not
    /// valid Base64, so decrypt throws and the second parse returns 250.
    /// </summary>
    int LoadTotalTime()
    {
        try
        {
            return int.Parse(decrypt(File.ReadAllText(Application.persistentDataPath + "/score_total_time")));
        }
        catch
        {
            try
            {
                return int.Parse(File.ReadAllText(Application.persistentDataPath + "/score_total_time"));
            }
            catch
            {
                return 0;
            }
        }
        
    }

    /// <summary>
    /// The float form of LoadTotalTime. The decrypted text may hold a fraction, but the plain-text
    /// fallback accepts only an integer.
    /// </summary>
    float loadTotalTime()
    {
        try
        {
            return float.Parse(decrypt(File.ReadAllText(Application.persistentDataPath + "/score_total_time")));
        }
        catch
        {
            try
            {
                return int.Parse(File.ReadAllText(Application.persistentDataPath + "/score_total_time"));
            }
            catch
            {
                return 0.0f;
            }
        }
    }

    /// <summary>
    /// Increments the counter file and returns the new value. A missing or non-numeric file counts
    /// as 0, so the first call writes and returns 1.
    /// </summary>
    int saveSceneCount()
    {
        int count;
        try
        {
            count = int.Parse(File.ReadAllText(Application.persistentDataPath + "/adcount"));
        }
        catch
        {
            count = 0;
        }
        File.WriteAllText(Application.persistentDataPath + "/adcount", (count + 1).ToString());
        return count + 1;
    }

    /// <summary>
    /// Stores the highest dribbling level reached in dll and only ever raises it. Example: with 5
    /// stored, level 3 leaves 5 and level 7 writes 7. The scene name must be the prefix followed by
    /// an integer.
    /// </summary>
    public void saveLastLevel()
    {
        int lastLevel;
        try
        {
            lastLevel = int.Parse(File.ReadAllText(Application.persistentDataPath + "/dll"));
        }
        catch
        {
            lastLevel = 0;
        }

        int currentLevel = int.Parse(SceneManager.GetActiveScene().name.Replace("Start_dribling_point_main_shoot_", string.Empty));

        if (lastLevel < currentLevel)
        {
            File.WriteAllText(Application.persistentDataPath + "/dll", currentLevel + string.Empty);
        }
    }

    /// <summary>
    /// saveLastLevel's rule for the goal-keeping levels: only raises the level stored in "dllg".
    /// The current scene must be "Start_bullit_goalonly_" followed by an integer.
    /// </summary>
    public void saveLastLevelGoal()
    {
        int lastLevel;
        try
        {
            lastLevel = int.Parse(File.ReadAllText(Application.persistentDataPath + "/dllg"));
        }
        catch
        {
            lastLevel = 0;
        }

        int currentLevel = int.Parse(SceneManager.GetActiveScene().name.Replace("Start_bullit_goalonly_", string.Empty));

        if (lastLevel < currentLevel)
        {
            File.WriteAllText(Application.persistentDataPath + "/dllg", currentLevel + string.Empty);
        }
    }

    /// <summary>
    /// Adds to the coin total in the "mv" file that UIBox keeps and returns the new total. A
    /// missing or unreadable file counts as 0 coins.
    /// </summary>
    public int addMoney(int money)
    {
        int ownMoney;
        try
        {
            ownMoney = int.Parse(File.ReadAllText(Application.persistentDataPath + "/mv"));
        }
        catch
        {
            ownMoney = 0;
        }
        // The file is written before returning, so the stored total and the returned value match.
        File.WriteAllText(Application.persistentDataPath + "/mv", (ownMoney + money).ToString());
        return ownMoney + money;
    }

    /// <summary>
    /// Shows "+money" counting up on the Score_plus label, as UIBox does on its label. It stores
    /// nothing.
    /// </summary>
    public void showPlusMoney(int money)
    {
        StartCoroutine(showPlusMoneyC(money));
    }

    /// <summary>
    /// Counts from 0 toward money by deltaTime × 2 of the gap each frame; at 60 fps and money 100,
    /// the first frame shows +3. A Lerp only approaches its target, so the loop stops within 2 and
    /// the exact amount is written last. Amounts of 2 or less skip the loop.
    /// </summary>
    IEnumerator showPlusMoneyC(int money)
    {
        Text plusMoney = ScorePlus.GetComponent<Text>();
        plusMoney.enabled = true;
        float currentMoney = 0;
        while (currentMoney < (money - 2))
        {
            currentMoney = Mathf.Lerp(currentMoney, money, Time.deltaTime * 2);
            plusMoney.text = "+" + currentMoney.ToString("F0");
            yield return new WaitForEndOfFrame();
        }
        plusMoney.text = "+" + money.ToString("F0");
    }

    public void imageResizeIn(string str)
    {
    }


    /// <summary>
    /// Encodes the text as UTF-16, encrypts it with DES using desKey and desIV (8 bytes each, as
    /// DES requires), and returns Base64. decrypt must use the same encoding and arrays to reverse
    /// it.
    /// </summary>
    public string encrypt(string s)
    {
        byte[] inputData = Encoding.Unicode.GetBytes(s);
        DES des = DES.Create();

        byte[] result = des.CreateEncryptor(desKey, desIV).TransformFinalBlock(inputData, 0, inputData.Length);

        return System.Convert.ToBase64String(result);
    }


    /// <summary>
    /// Reverses encrypt. Non-Base64 input throws FormatException, and data not made with the same
    /// key, IV and DES settings normally throws CryptographicException. LoadTotalTime catches
    /// either and falls back to plain text.
    /// </summary>
    public string decrypt(string s)
    {

        byte[] inputData = System.Convert.FromBase64String(s);

        DES des = DES.Create();

        byte[] result = des.CreateDecryptor(desKey, desIV).TransformFinalBlock(inputData, 0, inputData.Length);

        return Encoding.Unicode.GetString(result);
    }


}
