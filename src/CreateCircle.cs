using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreateCircle : MonoBehaviour {

    void Start () {
        StartCoroutine (generate ());
    }

    /// <summary>
    /// The zero wait defers building to a later frame. This creates 360 cubes at radius 1000 around
    /// the origin, one a degree, each facing the centre, then lowers the whole ring by 1000.
    /// </summary>
    IEnumerator generate () {
        yield return new WaitForSeconds (0f);
        var cubeMain = GameObject.CreatePrimitive (PrimitiveType.Cube);
        for (int i = 0; i < 360; i++) {

            var cube = GameObject.CreatePrimitive (PrimitiveType.Cube);
            cube.transform.position = new Vector3 (Mathf.Cos (i * Mathf.Deg2Rad), Mathf.Sin (i * Mathf.Deg2Rad), 0f) * 1000f;
            cube.transform.rotation = Quaternion.LookRotation (cubeMain.transform.position - cube.transform.position);
            cube.transform.localScale *= 5f;
            cube.transform.parent = cubeMain.transform;
        }
        cubeMain.transform.position = new Vector3 (cubeMain.transform.position.x, cubeMain.transform.position.y - 1000f, cubeMain.transform.position.z);
    }

    void Update () {

    }
}
