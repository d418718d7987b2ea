/*
 * At start, finds the puck by name and gives it as the target to the CpuTeam component of
 * whichever of the three players is nearest. isControlPuck is never changed from false, so this
 * always happens.
 */
using UnityEngine;

public class TeamCpuContr : MonoBehaviour {
	public GameObject player_1;
	public GameObject player_2;
	public GameObject player_3;
	private Transform p1;
	private Transform p2;
	private Transform p3;
	private Transform puck;

	private Transform targetRun;

	private bool isControlPuck = false;

	void Start () {
		puck = GameObject.Find("puck").transform;
		p1 = player_1.transform;
		p2 = player_2.transform;
		p3 = player_3.transform;
		if (!isControlPuck) {
			GameObject go = getMainCpu ();
			go.GetComponent<CpuTeam> ().setTarget (puck);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// The comparisons are strict, so ties fall through to player_3. For example, with p1 and p2
	/// both at 3 and p3 at 5, both checks fail and the farther player_3 is returned.
	/// </summary>
	GameObject getMainCpu()
	{
		if(Vector3.Distance(puck.position, p1.position) < Vector3.Distance(puck.position, p2.transform.position) &&
			Vector3.Distance(puck.position, p1.position) < Vector3.Distance(puck.position, p3.transform.position)){
			return player_1;
		}

		if(Vector3.Distance(puck.position, p2.position) < Vector3.Distance(puck.position, p1.transform.position) && 
			Vector3.Distance(puck.position, p2.position) < Vector3.Distance(puck.position, p3.transform.position)){
			return player_2;
		}
		return player_3;

		}

		}
