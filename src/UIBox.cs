/*
 * Drives the end-of-match screen and scene change. Start hides the result text and money label,
 * shows the LoadLevel_1 cover at its scene scale for one second and fades the camera music up. win
 * and lose show pulsing result text, and win also banks 15 money and counts the label up. Both
 * wait five seconds, then show the cover again, fade the music out, maybe show an interstitial and
 * load the menu scene. Money and the scene-load count persist as plain integers in files under
 * persistentDataPath.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIBox : MonoBehaviour {
    private Transform slideObjectTransform;
    private Vector3 targetScale;
    private GameObject result;
    public GameObject plusMoneyObj;
    private Text plusMoney;

    void Start () {

        plusMoney = plusMoneyObj.GetComponent<Text>();
        plusMoneyObj.SetActive(false);
        result = GameObject.Find("Result");
        result.SetActive(false);
        slideObjectTransform = GameObject.Find("LoadLevel_1").transform;
        // The scene scale is kept so the cover can be hidden at zero scale and restored later.
        targetScale = slideObjectTransform.localScale;
        StartCoroutine(hideRawSimpleC());
    }

    public int getMoney()
    {
        try
        {
            // A missing file or unparsable text returns 0, so the first win starts from zero.
            return int.Parse(System.IO.File.ReadAllText(Application.persistentDataPath + "/mv"));
        }
        catch
        {
            return 0;
        }
    }

    /// <summary>
    /// Reads, adds and writes back, returning the new total; with 30 stored, addMoney(15) writes
    /// and returns 45.
    /// </summary>
    public int addMoney(int money)
    {
       int ownMoney = getMoney();
       int newMoney = ownMoney + money;
       System.IO.File.WriteAllText(Application.persistentDataPath + "/mv", newMoney.ToString());
       return newMoney;
        
    }

    public void showPlusMoney(int money)
    {
        plusMoneyObj.SetActive(true);
        StartCoroutine(showPlusMoneyE(money));
    }

    IEnumerator showPlusMoneyE(int money)
    {
        float currentMoney = 0;
        // Each frame moves currentMoney a fraction deltaTime * 2 of the remaining gap. At 60 fps
        // and money 15, the first frame gives about 0.5. The loop stops once within 2 of the
        // target, and the exact value is written last. For money of 2 or less the loop never runs.
        while (currentMoney < (money - 2))
        {
            currentMoney = Mathf.Lerp(currentMoney, money, Time.deltaTime * 2);
            plusMoney.text = "+" + currentMoney.ToString("F0");
            yield return new WaitForEndOfFrame();
        }
        plusMoney.text = "+" + money.ToString("F0");
    }

    public void win()
    {
        showResult("You Win!");
        addMoney(15);
        showPlusMoney(15);
        StartCoroutine(loadMenu());
    }

    public void lose()
    {
        showResult("You Lose!");
        StartCoroutine(loadMenu());
    }

    IEnumerator loadMenu()
    {
           
        yield return new WaitForSeconds(5);
        StartCoroutine(showRawSimpleC("Start_dribling_point_menu_simple"));
    }

    public void showResult(string text)
    {
        result.SetActive(true);
        result.GetComponent<Text>().text = text;
        Animation anim = result.GetComponent<Animation>();
        // Builds a looping legacy clip from the current scale: x grows 20% and y shrinks 20% at
        // one second, and both return by two seconds.
        AnimationClip clip = new AnimationClip();
        clip.legacy = true;
        clip.wrapMode = WrapMode.Loop;
        Keyframe[] defaultKeys = {
            new Keyframe(0, result.transform.localScale.x),
            new Keyframe(1, result.transform.localScale.x * 1.2f),
            new Keyframe(2, result.transform.localScale.x)
        };

        AnimationCurve curve = new AnimationCurve(defaultKeys);
        clip.SetCurve("", typeof(Transform), "localScale.x", curve);

        defaultKeys = new[] {
            new Keyframe(0, result.transform.localScale.y),
            new Keyframe(1, result.transform.localScale.y * 0.8f),
            new Keyframe(2, result.transform.localScale.y)
        };
        curve = new AnimationCurve(defaultKeys);

        clip.SetCurve("", typeof(Transform), "localScale.y", curve);
        anim.AddClip(clip, "play");
        anim.Play("play");

    }

    IEnumerator hideRawSimpleC()
    {
        StartCoroutine(increaseVolumeC());
        slideObjectTransform.localScale = targetScale;
        // timeScale is reset before waiting because WaitForSeconds uses scaled time and would
        // never finish at 0.
        Time.timeScale = 1;
        yield return new WaitForSeconds(1);
        slideObjectTransform.localScale = Vector3.zero;
    }

    public IEnumerator increaseVolumeC()
    {
        AudioSource audio = GameObject.Find("Camera").GetComponent<AudioSource>();
        // Raises volume by 0.1 every 0.1 seconds until it reaches 0.5, about half a second from
        // silence.
        while (audio.volume < 0.5f)
        {
            audio.volume += 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator showRawSimpleC(string scene)
    {
        // Counts this scene load before the fade, so the ad check runs once per menu load.
        requestAd();
        StartCoroutine(decreaseVolumeC());
        Time.timeScale = 1;
        slideObjectTransform.localScale = targetScale;
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(scene);
    }

    public IEnumerator decreaseVolumeC()
    {
        AudioSource audio = GameObject.Find("Camera").GetComponent<AudioSource>();
        while (audio.volume > 0.0f)
        {
            audio.volume -= 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
    }

    void requestAd()
    {
        int times = saveSceneCount();
        Debug.LogWarning("saveSceneCount() return =" + times);
        // saveSceneCount returns 1 on the first call, so the interstitial shows on the 4th, 8th
        // and later loads.
        if (times % 4 == 0)
        {
            GameObject.Find("Camera").GetComponent<ShowAd>().ShowInterstitial();
        }
    }

    int saveSceneCount()
    {
        int count ;
        try
        {
            count = int.Parse(System.IO.File.ReadAllText(Application.persistentDataPath + "/adcount"));
        }
        catch
        {
            count = 0;
        }
        // Stores the incremented value, so each call advances the count by one even when no ad is
        // shown.
        System.IO.File.WriteAllText(Application.persistentDataPath + "/adcount", (count + 1).ToString());
        return count + 1;
    }

}
