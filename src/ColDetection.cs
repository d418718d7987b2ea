/*
 * Scores hits between this object and any object whose name contains "puck_", and ends the run on
 * a solid collision. A trigger contact adds the current bonus to the stick's scoreMain and plays a
 * floating "+N" label. Repeated triggers within two seconds of the last one grow that bonus as a
 * combo. A collision stores the score to a file when it beats the stored one, sets stoping and
 * gameOver, and swaps the UI buttons. startTemp clears the stop and reruns Start to begin again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Collections;


public class ColDetection : MonoBehaviour
{
    UIControl uiControl;
    Vector3 startBonusPosition;
    Vector3 bonusOffset;
    GameObject Score_plus;
    GameObject Score_main;
    GameObject Lifes;
    Coroutine bonusCoroutine;
    Coroutine showBonusCoroutine;
    Transform Score_plusTransform;
    Vector3 Score_plusTransformStartScale;
    Vector3 Score_plusTransform_EndScale;
    Text Score_plusText;
    Text Score_mainText;
    Text LifesText;
    int level;
    /// <summary>
    /// True while a combo window is open; StopHit clears it two seconds after the latest trigger.
    /// </summary>
    bool hit;
    int hitCount;
    float paramForOffset_1;
    float paramForOffset_2;
    /// <summary>
    /// Once true, both the trigger and collision handlers ignore every contact until startTemp sets
    /// it back to false.
    /// </summary>
    public bool stoping;
    public GameObject detectionTarget;
    public Transform detectionTargetTransform;
    public float bonus;
    public float lifes;
    public float bonus_plus;
    Dribling_main drm;
    public bool gameOver;

    // Use this for initialization
    void Start()
    {
        uiControl = GameObject.Find("UIControl_Object").GetComponent<UIControl>();
        // Screen.height is an int, so this divides as integers: a 1080 px screen gives 54, the
        // distance the bonus label drifts down.
        paramForOffset_1 = Screen.height / 20;
        paramForOffset_2 = Screen.width / 80;
        drm = GameObject.Find("hockeystick").GetComponent<Dribling_main>();
        lifes = 3;
        hitCount = 1;
        Score_plus = GameObject.Find("Score_plus");
        Score_main = GameObject.Find("Score_main");
        Lifes = GameObject.Find("Lifes");
        Score_plusTransform = Score_plus.transform;
        // Scales the label with screen height: 480 px gives 0.5 on x and y, and 960 px gives 1.0.
        Score_plusTransformStartScale = new Vector3(10f * Screen.height / 480, 10f * Screen.height / 480, 0) * 0.05f;
        Score_plusTransform.localScale = Score_plusTransformStartScale;
        Score_plusText = Score_plus.GetComponent<Text>();
        Score_mainText = Score_main.GetComponent<Text>();
        LifesText = Lifes.GetComponent<Text>();
        // Shows the value stored by saveTotalTime, with no decimals, or 0 if nothing readable is
        // stored.
        LifesText.text = loadTotalTime().ToString("F0");
        level = 1;
        // With level 1 this is 2, the step each combo hit adds.
        bonus_plus = 2 * level;
        hit = false;
        // Puts the label near the top left; on a 1920x1080 screen this is (-672, 486).
        startBonusPosition = new Vector3(-Screen.width * 0.35f, Screen.height * 0.45f, 0);
        Debug.Log("showBonusstart " + startBonusPosition);
        bonusOffset = new Vector3(0, -paramForOffset_1, 0);
        bonus = 1;
    }

    void OnTriggerEnter(Collider other)
    {
        if (stoping == false)
        {
            if (other.gameObject.name.Contains("puck_"))
            {
                // With bonus_plus 2, the first hit scores 2, a second within two seconds scores 4
                // and a third scores 6, so the combo adds 12 in all.
                if (hit)
                {
                    hitCount = hitCount + 1;
                    bonus = bonus + bonus_plus;
                    // Stopping the running coroutines restarts the two-second window from this hit
                    // and replays the label from its start.
                    StopCoroutine(showBonusCoroutine);
                    StopCoroutine(bonusCoroutine);
                    bonusCoroutine = StartCoroutine(StopHit());
                    showBonusCoroutine = StartCoroutine(showBonus());
                }
                else
                {
                    bonus = bonus_plus;
                    hit = true;
                    bonusCoroutine = StartCoroutine(StopHit());
                    showBonusCoroutine = StartCoroutine(showBonus());
                }
            }
        }
    }

    IEnumerator showBonus()
    {
        Debug.Log("showBonus " + startBonusPosition);
        Score_plusText.enabled = true;
        Score_plusText.text = "+" + bonus.ToString("0");
        // Points are credited here, once per trigger, using the bonus value at the moment the
        // coroutine starts.
        drm.scoreMain = drm.scoreMain + bonus;
        Score_plusTransform.localPosition = startBonusPosition;
        Score_plusTransform.localScale = Score_plusTransformStartScale;
        // Runs until the label has moved down 99% of paramForOffset_1; the Lerp only approaches
        // its target, so the loop needs this margin to end.
        while (Mathf.Abs(startBonusPosition.y) - Mathf.Abs(Score_plusTransform.localPosition.y) < paramForOffset_1 * 0.99f)
        {
            // The step is fixedDeltaTime * 3 on every rendered frame; with a 0.02 fixed step that
            // is 0.06, and about 75 frames reach the 99% mark.
            Score_plusTransform.localPosition = Vector3.Lerp(Score_plusTransform.localPosition, startBonusPosition + bonusOffset, Time.fixedDeltaTime * 3f);
            Score_plusTransform.localScale = Vector3.Lerp(Score_plusTransform.localScale, Score_plusTransformStartScale * 0.9f, Time.fixedDeltaTime * 2f);
            yield return new WaitForEndOfFrame();
        }
        Score_plusText.enabled = false;
        Debug.Log("showBonus 2" + startBonusPosition);
    }

    /// <summary>
    /// Closes the combo window two seconds after it is started, so the next trigger begins again at
    /// bonus_plus.
    /// </summary>
    IEnumerator StopHit()
    {
        yield return new WaitForSeconds(2);
        hit = false;
        bonus = bonus_plus;
        hitCount = 1;
    }


    void OnCollisionEnter(Collision col)
    {
        if (stoping == false)
        {
            if (col.gameObject.name.Contains("puck_"))
            {
                // saveTotalTime writes this only if it exceeds the stored value.
                float currentTimeTotal = drm.scoreMain;
                saveTotalTime(currentTimeTotal);
                detectionTarget = col.gameObject;
                detectionTargetTransform = detectionTarget.transform;
                // Moves the camera under the "t-pose" object, so from now on it follows that
                // object's transform.
                GameObject.Find("Camera").transform.parent = GameObject.Find("t-pose").transform;
                stoping = true;
                gameOver = true;
                uiControl.showMenuButton();
                uiControl.showContinueButton();
                uiControl.hideResumeButton();
                uiControl.hidePauseButton();
                uiControl.hideCameraButton();
                uiControl.hideScoreMain();
            }
        }
    }

    IEnumerator stopGameSlow()
    {
        GameObject.Find("hockeystick").GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        while (Time.timeScale > 0.0001f)
        {
            Time.timeScale = Mathf.Lerp(Time.timeScale, 0f, 0.01f);
            yield return new WaitForEndOfFrame();
        }
        Time.timeScale = 0f;
    }

    public void startTemp()
    {
        stoping = false;
        // Restores the stick's usual constraints: no movement on Z and no rotation.
        GameObject.Find("hockeystick").GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        Time.timeScale = 1f;
        // Start resets lives, hitCount, bonus and hit, and reloads the stored value into the
        // label.
        Start();
    }

    IEnumerator bonusScore()
    {

        while (Time.timeScale > 0.0001f)
        {
            Time.timeScale = Mathf.Lerp(Time.timeScale, 0f, 0.01f);
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator currentTimeToTotalTime()
    {
        float timeNew = drm.scoreMain;
        float timeTotal = loadTotalTime();
        float timeFinal = timeNew + timeTotal;
        saveTotalTime(timeFinal);
        Debug.Log("WORK!");
        while (timeTotal < timeFinal - 0.9f)
        {
            timeTotal = Mathf.Lerp(timeTotal, timeFinal, 0.03f);
            timeNew = Mathf.Lerp(timeNew, 0, 0.3f);
            LifesText.text = timeTotal.ToString("F0");
            yield return new WaitForFixedUpdate();
        }
        LifesText.text = timeFinal.ToString("0");
    }

    /// <summary>
    /// Tries decrypt on the file text first, then the raw text. A missing file or bad text
    /// gives 0.
    /// </summary>
    float loadTotalTime()
    {
        try
        {
            return float.Parse(uiControl.decrypt(File.ReadAllText(Application.persistentDataPath + "/score_total_time")));

        }
        catch
        {
            try
            {
                return float.Parse(File.ReadAllText(Application.persistentDataPath + "/score_total_time"));

            }
            catch
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Reads the stored value the same way loadTotalTime does, decrypted first and then raw, with 0
    /// if both fail.
    /// </summary>
    void saveTotalTime(float TotalTime)
    {
        float savedTimeTotal = 0;
        try
        {
            savedTimeTotal = float.Parse(uiControl.decrypt(File.ReadAllText(Application.persistentDataPath + "/score_total_time")));

        }
        catch
        {
            try
            {
                savedTimeTotal = float.Parse(File.ReadAllText(Application.persistentDataPath + "/score_total_time"));

            }
            catch
            {
                savedTimeTotal = 0;
            }
        }
        // Only a higher score overwrites the file: with 40 stored, 37.6 leaves it alone and 52.3
        // writes "52", encrypted.
        if (TotalTime > savedTimeTotal)
            File.WriteAllText(Application.persistentDataPath + "/score_total_time", uiControl.encrypt(TotalTime.ToString("F0")));
    }
}
