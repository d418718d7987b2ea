using UnityEngine;

public class CameraToMain : MonoBehaviour
{

    GameObject target;
    Transform targetTransform;
    public Vector3 offset;
    public Vector3 targetOffset;
    // Use this for initialization
    void Start()
    {
        target = GameObject.Find("MainBody");
        targetTransform = target.transform;
        offset = new Vector3(0, 1, 0);
        // Start overwrites any inspector values: offset becomes (0,1,0) and targetOffset becomes
        // zero.
        targetOffset = new Vector3(0f, 0f, 0f);

    }

    // Update is called once per frame
    void Update()
    {

    }
}
