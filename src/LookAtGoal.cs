using UnityEngine;

public class LookAtGoal : MonoBehaviour
{
	Transform goal2Transform;
	float smooth;

	/// <summary>
	/// Only set to false here.
	/// </summary>
	public bool isFinish;
	// Use this for initialization
	void Start ()
	{
		isFinish=false;
		smooth=5;
		goal2Transform=GameObject.Find("Goal2").transform;
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
