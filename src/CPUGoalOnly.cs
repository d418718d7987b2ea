/*
 * Runs a scripted series of puck shots, then settles the round's result. Start caches the sounds,
 * the puck's starting pose and the animator, then starts shootC. For each point in p, shootC waits
 * the time_p entry at the same index, plays the shot animation and fires the puck at that point.
 * It spawns a fresh puck at the saved pose after every shot but the last. After the last shot, if
 * checkForWin is set, checkGoalAfter reads st.goal four seconds later to show a loss or a win and
 * set resultLevel, which buttonPopup uses to pick the next scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CPUGoalOnly : MonoBehaviour {

    public bool checkForWin;
    bool resultLevel;
    public Text resultText;
    public Text titleText;
    public UIControl ui;

    public ParticleSystem boom;

    public Transform[] p;
    public float[] time_p;
    AudioSource winA, loseA;
    Transform mainTarget;
    Transform iam;
    Animator animator;
    Text score;
    public StaticValues st;
    string shoot = "shoot", win = "win", lose = "lose";
    Transform puckTransform;
    public GameObject puck;

    Vector3 startPuckPosition;
    Quaternion startPuckRotation;
    bool nineLvl;


    void Start () {
        // True for any scene whose name contains the digit 9 anywhere; such levels aim each shot
        // at a random point of p instead of the next one.
        nineLvl = SceneManager.GetActiveScene ().name.Contains ("9");
        // The object needs at least three AudioSources: index 1 is the loss sound and index 2 the
        // win sound.
        loseA = GetComponents<AudioSource> ()[1];
        winA = GetComponents<AudioSource> ()[2];
        puckTransform = puck.transform;
        startPuckPosition = puckTransform.position;
        startPuckRotation = puckTransform.rotation;
        iam = transform;
        animator = GetComponent<Animator> ();
        int id = UnityEngine.Random.Range (0, 5);
        StartCoroutine (shootC ());
    }

    void showLose () {
        Debug.LogError ("LOSE");
        resultText.text = "try again";
        titleText.text = "you lose!";
        titleText.color = Color.red;
        loseA.Play ();
    }

    void showWin () {
        ui.addMoney (20);
        ui.showPlusMoney (20);
        Debug.LogError ("WIN");
        resultText.text = "next level";
        titleText.text = "you win!";
        winA.Play ();
        ui.saveLastLevelGoal ();
    }

    IEnumerator checkGoalAfter (float sec) {
        yield return new WaitForSeconds (sec);
        if (st.goal) {
            resultLevel = false;
            showLose ();
        } else {
            resultLevel = true;
            showWin ();
        }
        ui.enableNextRound ();
    }

    IEnumerator shootC () {
        for (int i = 0; i < p.Length; i++) {
            yield return new WaitForSeconds (time_p[i]);
            animator.SetTrigger (shoot);
            yield return new WaitForSeconds (0.71f);
            puckTransform.parent = null;
            puck.GetComponent<MeshCollider> ().enabled = true;
            puck.GetComponent<Rigidbody> ().useGravity = true;
            Vector3 fullDst;
            if (nineLvl) {
                fullDst = p[UnityEngine.Random.Range (0, p.Length)].position - puckTransform.position;
            } else {
                fullDst = p[i].position - puckTransform.position;
            }
            puckTransform.rotation = Quaternion.LookRotation (fullDst);
            // The height is tripled after the facing is set, to loft the shot; e.g. a gap of (0,
            // 1, 10) becomes (0, 3, 10), giving an impulse of (0, 4.5, 15) below.
            fullDst = new Vector3 (fullDst.x, fullDst.y * 3f, fullDst.z);
            puck.GetComponent<Rigidbody> ().AddForce (fullDst * 1.5f, ForceMode.Impulse);
            puck.GetComponent<Rigidbody> ().AddTorque (fullDst, ForceMode.Impulse);
            puck.GetComponent<Rigidbody> ().centerOfMass += new Vector3 (0f, -0.04f, 0f);
            GetComponent<AudioSource> ().Play ();
            if (i + 1 < p.Length) {
                boom.Play ();
                // The fired puck keeps flying on its own; puck and puckTransform now refer to a
                // new copy of the Resources "puck" asset at the starting pose.
                var new_puck = Instantiate (Resources.Load ("puck")) as GameObject;
                new_puck.transform.position = startPuckPosition;
                new_puck.transform.rotation = startPuckRotation;
                puck = new_puck;
                puckTransform = puck.transform;
                continue;
            }
            if (checkForWin) {
                StartCoroutine (checkGoalAfter (4f));
            }
        }
    }

    public void buttonPopup () {
        if (resultLevel) {
            ui.loadNextGoalLvl ();
        } else {
            ui.changeScene ();
        }
    }
}
