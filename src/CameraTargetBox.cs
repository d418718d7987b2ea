/*
 * Eases the camera toward one point and turns it toward another; setMainPlayerRotation makes it
 * look near the followed point and cuts both rates to 0.3.
 */
using UnityEngine;

public class CameraTargetBox : MonoBehaviour {

    public Transform targetRotation;
    public Transform targetPosition;

    Transform iam;
    public Vector3 offsetPosition;
    public Vector3 offsetRotation;

    private float N = 1f;

    void Start () {
        iam = transform;
    }

    void Update () {
        // Each frame closes 2·N·deltaTime of the gap; at 60 fps with N = 1 that is about 3%.
        iam.position = Vector3.Lerp(iam.position, targetPosition.position + offsetPosition, Time.deltaTime * 2f * N);
        var goal = Quaternion.LookRotation((targetRotation.position + offsetRotation) - iam.position);
        iam.rotation = Quaternion.Lerp(iam.rotation, goal, Time.deltaTime * 4f * N);
    }

    public void setMainPlayerRotation () {
        offsetRotation = new Vector3(0f, -0.5f, 0.6f);
        targetRotation = targetPosition;
        N = 0.3f;
    }
}
