/*
 * Moves the object back and forth along world z between leftLimit and rightLimit, keeping its x
 * and y. Each frame it eases toward the current limit and turns around once it gets within 0.1 of
 * it.
 */
using UnityEngine;

public class DanceSaucer : MonoBehaviour
{
    public float leftLimit;
    public float rightLimit;
    private bool left;
    private Vector3 lLimit;
    private Vector3 rLimit;
    private Transform mytransform;
    
    // Start is called before the first frame update
    void Start()
    {
        left = true;
        mytransform = transform;
        lLimit = new Vector3(mytransform.position.x, mytransform.position.y, leftLimit);
        rLimit = new Vector3(mytransform.position.x, mytransform.position.y, rightLimit);
    }

    // Update is called once per frame
    void Update()
    {
        if (left)
        {
            // The eased move covers only a fraction of the gap each frame and never lands exactly
            // on the limit, so this 0.1 tolerance is what reverses direction.
            if ( Mathf.Abs(mytransform.position.z - leftLimit) < 0.1f)
            {
                left = false;
            }
            mytransform.position = Vector3.Lerp(mytransform.position, new Vector3(mytransform.position.x, mytransform.position.y, leftLimit),  Time.deltaTime * 2);
        }
        else {
            if ( Mathf.Abs(mytransform.position.z - rightLimit) < 0.1f)
            {
                left = true;
            }
            mytransform.position = Vector3.Lerp(mytransform.position, new Vector3(mytransform.position.x, mytransform.position.y,rightLimit),  Time.deltaTime * 2);
        }
    }
}
