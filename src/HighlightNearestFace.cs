using UnityEngine;
using ProBuilder2.Common;

/// <summary>
/// Moves this object along a Perlin path over a generated plane and colors the plane face nearest
/// to it blue.
/// </summary>
public class HighlightNearestFace : MonoBehaviour
{

    /// <summary>
    /// A cached version of this object we can perform math on.
    /// </summary>
    pb_Object target;

    public float travel = 50f;

    public float speed = 0.2f;

    /// <summary>
    /// Will hold a reference to the nearest face
    /// </summary>
    pb_Face nearest;
    void Start()
    {
        // Create a new plane pb_Object
        target = pb_ShapeGenerator.PlaneGenerator(travel, travel, 25, 25, Axis.Up, false);
        target.SetFaceMaterial(target.faces, pb_Constant.DefaultMaterial);
        target.transform.position = new Vector3(travel / 2, 0, travel / 2);
        target.ToMesh();
        target.Refresh();

        // Because the mesh has now been created, position the main camera over the mesh
        // so we can see what we've just created.
        Camera cam = Camera.main;
        cam.transform.position = new Vector3(25f, 40, 0);
        cam.transform.localRotation = Quaternion.Euler(new Vector3(65f, 0, 0));
    }

    void Update()
    {
        // Pass in a PerlinNoise value to make some movement in the sphere
        float i = Time.time * speed;
        // PerlinNoise stays roughly within 0..1, so x and z range about 0..travel. The +1 offset
        // keeps z from copying x.
        Vector3 nextPosition = new Vector3(Mathf.PerlinNoise(i, i) * travel, 2, Mathf.PerlinNoise(i + 1, i + 1) * travel);
        transform.position = nextPosition;

        // The object still moves without a target; only the highlight is skipped.
        if (target == null)
        {
            Debug.LogWarning("Missing the ProBuilder Mesh target!");
            return;
        }

        // Get this sphere in local coordinates
        var position = target.transform.InverseTransformPoint(transform.position);

        // set our last nearest face color back to normal
        if (nearest != null)
            target.SetFaceColor(nearest, Color.white);

        // grab some needed length info
        int count = target.faces.Length;
        // Any distance beats infinity, so the first face always wins the first test. Presetting
        // faces[0] needs at least one face.
        var min = float.PositiveInfinity;
        nearest = target.faces[0];
        for (int f = 0; f < count; f++)
        {
            float dist = Vector3.Distance(position, FaceCenter(target, target.faces[f]));

            // Strict less-than keeps the earlier face on ties.
            if (dist < min)
            {
                min = dist;
                nearest = target.faces[f];
            }
        }

        // give it some color so we can see it
        target.SetFaceColor(nearest, Color.blue);
        target.RefreshColors();
    }

    /// <summary>
    /// This just tells us where the face's origin is in local coordinates.
    /// </summary>
    Vector3 FaceCenter(pb_Object pb, pb_Face face)
    {
        // Vertices are in local space, matching the position converted in Update.
        Vector3[] v = pb.vertices;
        Vector3 avg = Vector3.zero;

        foreach (int i in face.distinctIndices)
        {
            avg.x += v[i].x;
            avg.y += v[i].y;
            avg.z += v[i].z;
        }

        float c = (float)face.distinctIndices.Length;
        avg.x /= c;
        avg.y /= c;
        avg.z /= c;
        return avg;
    }

}
