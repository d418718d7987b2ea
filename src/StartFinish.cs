/*
 * When something first collides with this object, it slides the side sliders and the shot panel on
 * screen after a second, shows the arrow, and starts the "pre_shot" animations. Shortly after, it
 * slows the body, audio, staff and puck. From then on, Update eases the camera toward a point
 * offset from Goal2. Later, calling shot() plays the "shot" animations, and 2.5 s after that the
 * puck is detached and pushed toward the arrow by physics. Start must run first, since every
 * method uses the objects it finds by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartFinish : MonoBehaviour {
    /// <summary>
    /// Set only by minPause and never cleared, so the camera keeps turning once it starts.
    /// </summary>
    bool turnCamera;
    GameObject goal2, body, camera, puck, arrow, staff;
    float distance;
    GameObject slider_L, slider_R, shot_UI;

    // Start is called before the first frame update
    void Start() {
        distance = -10f;
        slider_L = GameObject.Find("Slider_L");
        slider_R = GameObject.Find("Slider_R");
        shot_UI = GameObject.Find("Shot_UI");
        puck = GameObject.Find("puck");
        arrow = GameObject.Find("arrow");
        staff = GameObject.Find("Staff");
        // The panels start 100 px past the left, right and top edges. Screen.height / 2 is integer
        // division, so a height of 1081 gives 540.
        slider_L.transform.position = new Vector3(-100f, Screen.height / 2, 0f);
        slider_R.transform.position = new Vector3(Screen.width + 100, Screen.height / 2, 0f);
        shot_UI.transform.position = new Vector3(Screen.width / 2, Screen.height + 100, 0f);
        goal2 = GameObject.Find("Goal2");
        turnCamera = false;
        body = GameObject.Find("MainBody");
        camera = GameObject.Find("MainCamera");
    }

    // Update is called once per frame
    void Update() {
        if (turnCamera) {
            Quaternion targetRotation;
            targetRotation = Quaternion.LookRotation(goal2.transform.position + new Vector3(-20f, -10f, 0f) - camera.transform.position);
            // Time.deltaTime / 2 is about 0.008 at 60 fps, so the camera closes under 1% of the
            // angle each frame and eases in rather than snapping.
            camera.transform.rotation = Quaternion.Slerp(camera.transform.rotation, targetRotation, Time.deltaTime / 2);
        }
    }

    void OnCollisionEnter(Collision col) {
        StartCoroutine(showAttr());
        StartCoroutine(showShot());
        // Disabling the collider at once stops later contacts from restarting these coroutines.
        GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(minPause());
    }

    IEnumerator showAttr() {
        yield return new WaitForSeconds(1.0f);
        Vector3 targetPosition_L = new Vector3(Screen.width / 8, Screen.height / 2, 0f);
        Vector3 targetPosition_R = new Vector3(Screen.width - Screen.width / 8, Screen.height / 2, 0f);
        // Each step closes 10% of the remaining gap, so 0.9^50 ≈ 0.005 of it is left: a 200 px gap
        // ends about 1 px short.
        for (int j = 0; j < 50; j++) {
            slider_L.transform.position = Vector3.Lerp(slider_L.transform.position, targetPosition_L, 0.1f);
            slider_R.transform.position = Vector3.Lerp(slider_R.transform.position, targetPosition_R, 0.1f);
            // Each step resumes on a later frame, so the slide spans at least 50 frames.
            yield return new WaitForSeconds(0.001f);
        }
    }

    IEnumerator showSlider_L() {
        yield return new WaitForSeconds(1.0f);
        Vector3 targetPosition = new Vector3(Screen.width / 8, Screen.height / 2, 0f);
        for (int i = 0; i < 50; i++) {
            slider_L.transform.position = Vector3.Lerp(slider_L.transform.position, targetPosition, 0.1f);
            yield return new WaitForSeconds(0.001f);
        }
    }

    IEnumerator showShot() {
        yield return new WaitForSeconds(1.0f);
        Vector3 targetPosition = new Vector3(Screen.width / 2, Screen.height * 0.9f, 0f);
        for (int i = 0; i < 50; i++) {
            shot_UI.transform.position = Vector3.Lerp(shot_UI.transform.position, targetPosition, 0.1f);
            yield return new WaitForSeconds(0.001f);
        }
    }

    IEnumerator showSlider_R() {
        yield return new WaitForSeconds(1.0f);
        Vector3 targetPosition = new Vector3(Screen.width - Screen.width / 8, Screen.height / 2, 0f);
        for (int i = 0; i < 50; i++) {
            slider_R.transform.position = Vector3.Lerp(slider_R.transform.position, targetPosition, 0.1f);
            yield return new WaitForSeconds(0.001f);
        }
    }

    IEnumerator minPause() {
        yield return new WaitForSeconds(0.1f);
        turnCamera = true;
        Destroy(this.gameObject.GetComponent<BoxCollider>());
        GameObject arrow;
        arrow = GameObject.Find("arrow");
        arrow.GetComponent<MeshRenderer>().enabled = true;
        staff.GetComponent<Animator>().SetBool("pre_shot", true);
        puck.GetComponent<Animator>().SetBool("pre_shot", true);
        yield return new WaitForSeconds(0.83f);
        body.GetComponent<MainDance>().speed = 0.005f;
        body.GetComponent<AudioSource>().pitch = 0.2f;
        staff.GetComponent<Animator>().speed = 0.05f;
        puck.GetComponent<Animator>().speed = 0.5f;
        // Disabling the camera's Animator stops it from writing to the camera.
        camera.GetComponent<Animator>().enabled = false;
    }

    public AnimationClip GetAnimationClip(Animator _animator, string name) {
        // Unity's bool test also treats a destroyed Animator as missing. The loop returns the
        // first clip with a matching name, or null.
        if (!_animator) {
            return null;
        }
        foreach (AnimationClip clip in _animator.runtimeAnimatorController.animationClips) {
            if (clip.name == name) {
                return clip;
            }
        }
        return null;
    }

    IEnumerator shotCorut() {
        staff.GetComponent<Animator>().SetBool("shot", true);
        puck.GetComponent<Animator>().SetBool("shot", true);

        yield return new WaitForSeconds(2.5f);
        puck.GetComponent<Animator>().enabled = false;
        // The Rigidbody check means repeated shots launch the puck only once.
        if (puck.GetComponent<Rigidbody>() == null) {
            body.GetComponent<BoxCollider>().enabled = false;
            arrow.GetComponent<MeshRenderer>().enabled = false;
            // Unparenting the puck lets it move freely in world space.
            puck.transform.parent = null;

            // A MeshCollider must be convex to sit on a non-kinematic Rigidbody.
            puck.AddComponent<MeshCollider>().convex = true;
            // ForceMode.Force acts for one physics step: at mass 1 and a 0.02 s step, the puck
            // gets about 30 units/s toward the arrow.
            puck.AddComponent<Rigidbody>().AddForce((arrow.transform.position - puck.transform.position).normalized * 1500);
            puck.GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
        }
    }

    /// <summary>
    /// No shot is taken once the shot timer has run out; a shot taken stops the timer as a click
    /// on the arrow does.
    /// </summary>
    public void shot() {
        // Each true result from click() starts a new shot coroutine.
        if (GameObject.Find("Arrow").GetComponent<RotateArrow>().click()) {
            StartCoroutine(shotCorut());
        }
    }
}
