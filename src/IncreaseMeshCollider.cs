/*
 * Doubles the scale of the object's transform once at start, through its MeshCollider.
 */
using UnityEngine;

public class IncreaseMeshCollider : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		GetComponent<MeshCollider>().transform.localScale=	GetComponent<MeshCollider>().transform.localScale*2; 
	}

}
