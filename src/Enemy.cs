/*
 * Runs nine puck lanes that keep relaunching pucks from fixed points at x = -21. Start looks up
 * the score text, nine scene renderers and three shooter animators, spawns nine pucks from a
 * resource prefab and starts one endless coroutine per lane. Each lane waits a delay worked out
 * from its random x velocity and Speed, triggers its shooter's "shoot" unless it is already in
 * HP_shooting, hides its renderer, resets and relaunches the puck, then starts showNewPuck to show
 * it again with a particle burst. Lanes 1–3, 4–6 and 7–9 share the left, middle and right shooter
 * animators, and every lane reads the Speed field that only lane 1 rewrites from the score.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using UnityEngine.UI;

public class Enemy : MonoBehaviour {

	private GameObject ps1, ps2, ps3, ps4, ps5, ps6, ps7, ps8, ps9;
	/// <summary>
	/// Renderers of the scene objects puck_simple_1 to puck_simple_9; lane N hides mrN at each
	/// launch and showNewPuck enables it again.
	/// </summary>
	private MeshRenderer mr1, mr2, mr3, mr4, mr5, mr6, mr7, mr8, mr9;
	
	
	/// <summary>
	/// Pucks spawned in Start, one per lane; each lane coroutine moves its puck back to its start
	/// point and sets its Rigidbody motion.
	/// </summary>
	private GameObject puck_1;
	private GameObject puck_2;
	private GameObject puck_3;
	private GameObject puck_4;
	private GameObject puck_5;
	private GameObject puck_6;
	private GameObject puck_7;
	private GameObject puck_8;
	private GameObject puck_9;
	
	
	private Transform puck_1_Transform;
	private Transform puck_2_Transform;
	private Transform puck_3_Transform;
	private Transform puck_4_Transform;
	private Transform puck_5_Transform;
	private Transform puck_6_Transform;
	private Transform puck_7_Transform;
	private Transform puck_8_Transform;
	private Transform puck_9_Transform;
	
	private bool isFirstRound = true;
	
	/// <summary>
	/// Base factor of every lane's delay; the delay (before lane 1's +2) scales linearly with it,
	/// so 0.04 would double each wait.
	/// </summary>
	private float timeNextPuck = 0.02f;
	
	
	/// <summary>
	/// Current launch vector of each lane; its x both moves the puck and divides the lane's delay,
	/// so a larger x gives a shorter wait.
	/// </summary>
	Vector3 vectorLine_1;
	Vector3 vectorLine_2;
	Vector3 vectorLine_3;
	Vector3 vectorLine_4;
	Vector3 vectorLine_5;
	Vector3 vectorLine_6;
	Vector3 vectorLine_7;
	Vector3 vectorLine_8;
	Vector3 vectorLine_9;
	/// <summary>
	/// Launch points, all at x = -21, y = 0, spaced 0.175 apart in z from -0.7 to 0.7; lane N's
	/// puck and burst effect both use startPosition_N.
	/// </summary>
	Vector3 startPosition_1;
	Vector3 startPosition_2;
	Vector3 startPosition_3;
	Vector3 startPosition_4;
	Vector3 startPosition_5;
	Vector3 startPosition_6;
	Vector3 startPosition_7;
	Vector3 startPosition_8;
Vector3 startPosition_9;
	/// <summary>
	/// Divides every lane's delay and scales the launch force. Only lane 1 rewrites it, so lanes 2
	/// to 9 use whatever value lane 1 last wrote.
	/// </summary>
	int Speed;
	GameObject enemy_1, enemy_2, enemy_3;
	Animator enemy_1_Animator, enemy_2_Animator, enemy_3_Animator;
	
	float timeN;
	/// <summary>
	/// Speed at score 0; lane 1 adds half the score to it.
	/// </summary>
	int speedStart;
	
	Text scoreText_main;
	
	void Start () {
		
		// Lane 1 is started first and recomputes Speed from the score before its first yield, so
		// lanes 2 to 9 already see that value on their first delay.
		Speed = 80;
		speedStart = 80;
		
		// Used in every lane's wait and reveal delay.
		timeN = 100;
		
		// GameObject.Find only returns active objects and gives null otherwise, after which
		// GetComponent throws; Score_main, the nine puck_simple_N objects and the three shooters
		// must be active when Start runs.
		scoreText_main = GameObject.Find("Score_main").GetComponent<Text>();
		
		// Looked up before any puck is spawned, so these renderers belong to objects already in
		// the scene, not to the puck_N copies made below.
		mr1 = GameObject.Find("puck_simple_1").GetComponent<MeshRenderer>();
		mr2 = GameObject.Find("puck_simple_2").GetComponent<MeshRenderer>();
		mr3 = GameObject.Find("puck_simple_3").GetComponent<MeshRenderer>();
		mr4 = GameObject.Find("puck_simple_4").GetComponent<MeshRenderer>();
		mr5 = GameObject.Find("puck_simple_5").GetComponent<MeshRenderer>();
		mr6 = GameObject.Find("puck_simple_6").GetComponent<MeshRenderer>();
		mr7 = GameObject.Find("puck_simple_7").GetComponent<MeshRenderer>();
		mr8 = GameObject.Find("puck_simple_8").GetComponent<MeshRenderer>();
		mr9 = GameObject.Find("puck_simple_9").GetComponent<MeshRenderer>();
		
		enemy_1 = GameObject.Find("shooting_left");
		enemy_1_Animator = enemy_1.GetComponent<Animator>();
		enemy_2 = GameObject.Find("shooting_middle");
		enemy_2_Animator = enemy_2.GetComponent<Animator>();
		enemy_3 = GameObject.Find("shooting_right");
		enemy_3_Animator = enemy_3.GetComponent<Animator>();
		
		// Resources.Load reads puck_simple from a Resources folder; the as cast gives null if the
		// asset is not a GameObject, and setting name would then throw.
		puck_1 = Instantiate(Resources.Load("puck_simple")) as GameObject; puck_1.name = "puck_1";
		puck_1_Transform = puck_1.transform;
		
		puck_2 = Instantiate(Resources.Load("puck_simple")) as GameObject; puck_2.name = "puck_2";
		puck_2_Transform = puck_2.transform;
		
		puck_3 = Instantiate(Resources.Load("puck_simple")) as GameObject; puck_3.name = "puck_3";
		puck_3_Transform = puck_3.transform;
		
		puck_4 = Instantiate(Resources.Load("puck_simple")) as GameObject; puck_4.name = "puck_4";
		puck_4_Transform = puck_4.transform;
		
		puck_5 = Instantiate(Resources.Load("puck_simple")) as GameObject; puck_5.name = "puck_5";
		puck_5_Transform = puck_5.transform;
		
		puck_6 = Instantiate(Resources.Load("puck_simple")) as GameObject; puck_6.name = "puck_6";
		puck_6_Transform = puck_6.transform;
		
		puck_7 = Instantiate(Resources.Load("puck_simple")) as GameObject; puck_7.name = "puck_7";
		puck_7_Transform = puck_7.transform;
		
		puck_8 = Instantiate(Resources.Load("puck_simple")) as GameObject; puck_8.name = "puck_8";
		puck_8_Transform = puck_8.transform;
		puck_9 = Instantiate(Resources.Load("puck_simple")) as GameObject; puck_9.name = "puck_9";
		puck_9_Transform = puck_9.transform;
		
		// The spawned pucks have no parent, so these local positions equal world positions,
		// matching the burst effects placed at the same values in world space.
		startPosition_1 = new Vector3(-21, 0, -0.7f);
		startPosition_2 = new Vector3(-21, 0, -0.525f);
		startPosition_3 = new Vector3(-21, 0, -0.35f);
		startPosition_4 = new Vector3(-21, 0, -0.175f);
		startPosition_5 = new Vector3(-21, 0, 0);
		startPosition_6 = new Vector3(-21, 0, 0.175f);
		startPosition_7 = new Vector3(-21, 0, 0.35f);
		startPosition_8 = new Vector3(-21, 0, 0.525f);
		startPosition_9 = new Vector3(-21, 0, 0.7f);

		// The first vector is drawn before the coroutine starts because its first delay divides by
		// vectorLine_N.x; Start sets no velocity, so the puck gets motion from this class only at
		// its first relaunch.
		vectorLine_1 = getRandomSpeed();
		puck_1_Transform.localPosition = startPosition_1;
		StartCoroutine(newPuck_1());
		
		vectorLine_2 = getRandomSpeed();
		puck_2_Transform.localPosition = startPosition_2;
		StartCoroutine(newPuck_2());
		
		vectorLine_3 = getRandomSpeed();
		puck_3_Transform.localPosition = startPosition_3;
		StartCoroutine(newPuck_3());
		
		vectorLine_4 = getRandomSpeed();
		puck_4_Transform.localPosition = startPosition_4;
		StartCoroutine(newPuck_4());
		
		vectorLine_5 = getRandomSpeed();
		puck_5_Transform.localPosition = startPosition_5;
		StartCoroutine(newPuck_5());
		
		vectorLine_6 = getRandomSpeed();
		puck_6_Transform.localPosition = startPosition_6;
		StartCoroutine(newPuck_6());
		
		vectorLine_7 = getRandomSpeed();
		puck_7_Transform.localPosition = startPosition_7;
		StartCoroutine(newPuck_7());
		
		vectorLine_8 = getRandomSpeed();
		puck_8_Transform.localPosition = startPosition_8;
		StartCoroutine(newPuck_8());
		
		vectorLine_9 = getRandomSpeed();
		puck_9_Transform.localPosition = startPosition_9;
		StartCoroutine(newPuck_9());
	}
	
	void FixedUpdate () {
		
	}
	
	IEnumerator newPuck_1()
	{
		// One burst effect per lane, spawned at the lane's start point and reused for every
		// relaunch.
		Object boomPrefab = Resources.Load("boom_2");
		GameObject boom = (GameObject) Instantiate(boomPrefab, startPosition_1, Quaternion.identity);
		ParticleSystem boomParticles = boom.GetComponent<ParticleSystem>();
		while(true)
		{
			// Integer division: score 9 gives 84, score 10 gives 85. A score text that is not a
			// plain integer makes int.Parse throw, ending this coroutine and with it lane 1 and
			// every later Speed update.
			Speed = speedStart+ int.Parse(scoreText_main.text)/2;
			// Evaluated left to right as 0.02 * 2 / x * 100 / Speed + 2. At Speed 80, x = 0.01
			// gives 5 + 2 = 7 s and x = 0.02 gives 2.5 + 2 = 4.5 s; a higher Speed shrinks only
			// the first term, so this lane never waits 2 s or less.
			float time = timeNextPuck * 2 / vectorLine_1.x * timeN/Speed + 2;
			yield return new WaitForSeconds( time);
			// Checks layer 0 of the left shooter shared with lanes 2 and 3; if it is already in
			// HP_shooting, no trigger is set and the 0.4 s wait is skipped, so the launch follows
			// at once.
			if(!enemy_1_Animator.GetCurrentAnimatorStateInfo(0).IsName("HP_shooting"))
			{
				enemy_1_Animator.SetTrigger("shoot");
				yield return new WaitForSeconds( 0.4f);
			}
			// Hidden before the teleport so the jump back to the start point is not seen.
			mr1.enabled = false;
			
			puck_1_Transform.localPosition = startPosition_1;		
			vectorLine_1 = getRandomSpeed();
			// Setting velocity replaces whatever motion the puck had; AddForce then adds vector *
			// Speed (x from 0.8 to 1.6 at Speed 80) in the default Force mode.
			puck_1.GetComponent<Rigidbody>().velocity = vectorLine_1;
			puck_1.GetComponent<Rigidbody>().AddForce(vectorLine_1 * Speed);
			time = timeNextPuck * 2 / vectorLine_1.x * timeN/Speed + 2;
			
			// The puck reappears with its burst 0.5 s before the next wait runs out: `time` is
			// taken again from the vectorLine drawn above, which that wait uses.
			StartCoroutine(showNewPuck(mr1, boomParticles, time - 0.5f));
		}
	}
	
	IEnumerator newPuck_2()
	{
		Object boomPrefab = Resources.Load("boom_2");
		GameObject boom = (GameObject) Instantiate(boomPrefab, startPosition_2, Quaternion.identity);
		ParticleSystem boomParticles = boom.GetComponent<ParticleSystem>();
		while(true)
		{
			// This lane's time has no +2. At Speed 80, x = 0.01 gives 5 s and x = 0.02 gives 2.5 s.
			float time = timeNextPuck * 2 / vectorLine_2.x * timeN/Speed;
			
			// Speed is not recomputed in this lane; it reads the value lane 1 last wrote.
			yield return new WaitForSeconds(time);
			if(!enemy_1_Animator.GetCurrentAnimatorStateInfo(0).IsName("HP_shooting"))
			{
				enemy_1_Animator.SetTrigger("shoot");
				yield return new WaitForSeconds( 0.4f);
			}
			mr2.enabled = false;
			
			puck_2_Transform.localPosition = startPosition_2;		
			vectorLine_2 = getRandomSpeed();
			puck_2.GetComponent<Rigidbody>().velocity = vectorLine_2;
			puck_2.GetComponent<Rigidbody>().AddForce(vectorLine_2 * Speed);
			time = timeNextPuck * 2 / vectorLine_2.x * timeN/Speed;


			
			// At Speed 400 (score 640) and x = 0.02, time is 0.5, so the reveal delay drops to 0
			// and goes negative above that.
			StartCoroutine(showNewPuck(mr2, boomParticles, time - 0.5f));

		}
	}
	
	IEnumerator newPuck_3()
	{
		Object boomPrefab = Resources.Load("boom_2");
		GameObject boom = (GameObject) Instantiate(boomPrefab, startPosition_3, Quaternion.identity);
		ParticleSystem boomParticles = boom.GetComponent<ParticleSystem>();
		while(true)
		{
			float time = timeNextPuck * 2 / vectorLine_3.x * timeN/Speed;
			
			yield return new WaitForSeconds(time);
			if(!enemy_1_Animator.GetCurrentAnimatorStateInfo(0).IsName("HP_shooting"))
			{
				enemy_1_Animator.SetTrigger("shoot");
				yield return new WaitForSeconds( 0.4f);
			}
			mr3.enabled = false;
			
			puck_3_Transform.localPosition = startPosition_3;		
			vectorLine_3 = getRandomSpeed();
			puck_3.GetComponent<Rigidbody>().velocity = vectorLine_3;
			puck_3.GetComponent<Rigidbody>().AddForce(vectorLine_3 * Speed);
			time = timeNextPuck * 2 / vectorLine_3.x * timeN/Speed;

			
			StartCoroutine(showNewPuck(mr3, boomParticles, time - 0.5f));

		}
	}
	
	
	IEnumerator newPuck_4()
	{
		Object boomPrefab = Resources.Load("boom_2");
		GameObject boom = (GameObject) Instantiate(boomPrefab, startPosition_4, Quaternion.identity);
		ParticleSystem boomParticles = boom.GetComponent<ParticleSystem>();
		while(true)
		{
			float time = timeNextPuck * 2 / vectorLine_4.x * timeN/Speed;
			yield return new WaitForSeconds(time);
			// Lanes 4 to 6 share the middle shooter's animator for this check.
			if(!enemy_2_Animator.GetCurrentAnimatorStateInfo(0).IsName("HP_shooting"))
			{
				enemy_2_Animator.SetTrigger("shoot");
				yield return new WaitForSeconds( 0.4f);
			}
			mr4.enabled = false;
			
			puck_4_Transform.localPosition = startPosition_4;		
			vectorLine_4 = getRandomSpeed();
			puck_4.GetComponent<Rigidbody>().velocity = vectorLine_4;
			puck_4.GetComponent<Rigidbody>().AddForce(vectorLine_4 * Speed);
			time = timeNextPuck * 2 / vectorLine_4.x * timeN/Speed;

			
			StartCoroutine(showNewPuck(mr4, boomParticles, time - 0.5f));

		}
	}
	
	IEnumerator newPuck_5()
	{
		Object boomPrefab = Resources.Load("boom_2");
		GameObject boom = (GameObject) Instantiate(boomPrefab, startPosition_5, Quaternion.identity);
		ParticleSystem boomParticles = boom.GetComponent<ParticleSystem>();
		while(true)
		{
			float time = timeNextPuck * 2 / vectorLine_5.x * timeN/Speed;
			
			yield return new WaitForSeconds(time);
			if(!enemy_2_Animator.GetCurrentAnimatorStateInfo(0).IsName("HP_shooting"))
			{
				enemy_2_Animator.SetTrigger("shoot");
				yield return new WaitForSeconds( 0.4f);
			}
			mr5.enabled = false;
			
			puck_5_Transform.localPosition = startPosition_5;		
			vectorLine_5 = getRandomSpeed();
			puck_5.GetComponent<Rigidbody>().velocity = vectorLine_5;
			puck_5.GetComponent<Rigidbody>().AddForce(vectorLine_5 * Speed);
			time = timeNextPuck * 2 / vectorLine_5.x * timeN/Speed;

			
			StartCoroutine(showNewPuck(mr5, boomParticles, time - 0.5f));

		}
	}
	
	IEnumerator newPuck_6()
	{
		Object boomPrefab = Resources.Load("boom_2");
		GameObject boom = (GameObject) Instantiate(boomPrefab, startPosition_6, Quaternion.identity);
		ParticleSystem boomParticles = boom.GetComponent<ParticleSystem>();
		while(true)
		{
			float time = timeNextPuck * 2 / vectorLine_6.x * timeN/Speed;
			yield return new WaitForSeconds(time);
			if(!enemy_2_Animator.GetCurrentAnimatorStateInfo(0).IsName("HP_shooting"))
			{
				enemy_2_Animator.SetTrigger("shoot");
				yield return new WaitForSeconds( 0.4f);
			}
			mr6.enabled = false;
			
			puck_6_Transform.localPosition = startPosition_6;		
			vectorLine_6 = getRandomSpeed();
			puck_6.GetComponent<Rigidbody>().velocity = vectorLine_6;
			puck_6.GetComponent<Rigidbody>().AddForce(vectorLine_6 * Speed);
			time = timeNextPuck * 2 / vectorLine_6.x * timeN/Speed;
			
			
			StartCoroutine(showNewPuck(mr6, boomParticles, time - 0.5f));

		}
	}
	
	IEnumerator newPuck_7()
	{
		Object boomPrefab = Resources.Load("boom_2");
		GameObject boom = (GameObject) Instantiate(boomPrefab, startPosition_7, Quaternion.identity);
		ParticleSystem boomParticles = boom.GetComponent<ParticleSystem>();
		while(true)
		{
			float time = timeNextPuck * 2 / vectorLine_7.x * timeN/Speed;
			yield return new WaitForSeconds(time);
			// Lanes 7 to 9 share the right shooter's animator for this check.
			if(!enemy_3_Animator.GetCurrentAnimatorStateInfo(0).IsName("HP_shooting"))
			{
				enemy_3_Animator.SetTrigger("shoot");
				yield return new WaitForSeconds( 0.4f);
			}
			mr7.enabled = false;
			
			puck_7_Transform.localPosition = startPosition_7;		
			vectorLine_7 = getRandomSpeed();
			puck_7.GetComponent<Rigidbody>().velocity = vectorLine_7;
			puck_7.GetComponent<Rigidbody>().AddForce(vectorLine_7 * Speed);
			time = timeNextPuck * 2 / vectorLine_7.x * timeN/Speed;

			
			StartCoroutine(showNewPuck(mr7, boomParticles, time - 0.5f));

		}
	}
	
	IEnumerator newPuck_8()
	{
		Object boomPrefab = Resources.Load("boom_2");
		GameObject boom = (GameObject) Instantiate(boomPrefab, startPosition_8, Quaternion.identity);
		ParticleSystem boomParticles = boom.GetComponent<ParticleSystem>();
		while(true)
		{
			float time = timeNextPuck * 2 / vectorLine_8.x * timeN/Speed;
			
			yield return new WaitForSeconds(time);
			if(!enemy_3_Animator.GetCurrentAnimatorStateInfo(0).IsName("HP_shooting"))
			{
				enemy_3_Animator.SetTrigger("shoot");
				yield return new WaitForSeconds( 0.4f);
			}
			mr8.enabled = false;
			
			puck_8_Transform.localPosition = startPosition_8;		
			vectorLine_8 = getRandomSpeed();
			puck_8.GetComponent<Rigidbody>().velocity = vectorLine_8;
			puck_8.GetComponent<Rigidbody>().AddForce(vectorLine_8 * Speed);
			time = timeNextPuck * 2 / vectorLine_8.x * timeN/Speed;

			
			StartCoroutine(showNewPuck(mr8, boomParticles, time - 0.5f));

		}
	}
	
	IEnumerator newPuck_9()
	{
		Object boomPrefab = Resources.Load("boom_2");
		GameObject boom = (GameObject) Instantiate(boomPrefab, startPosition_9, Quaternion.identity);
		ParticleSystem boomParticles = boom.GetComponent<ParticleSystem>();
		while(true)
		{
			float time = timeNextPuck * 2 / vectorLine_9.x * timeN/Speed;
			
			yield return new WaitForSeconds(time);
			if(!enemy_3_Animator.GetCurrentAnimatorStateInfo(0).IsName("HP_shooting"))
			{
				enemy_3_Animator.SetTrigger("shoot");
				yield return new WaitForSeconds( 0.4f);
			}
			mr9.enabled = false;
			
			puck_9_Transform.localPosition = startPosition_9;		
			vectorLine_9 = getRandomSpeed();
			puck_9.GetComponent<Rigidbody>().velocity = vectorLine_9;
			puck_9.GetComponent<Rigidbody>().AddForce(vectorLine_9 * Speed);
			time = timeNextPuck * 2 / vectorLine_9.x * timeN/Speed;
			
			StartCoroutine(showNewPuck(mr9, boomParticles, time - 0.5f));

		}
	}
	
	/// <summary>
	/// Returns a vector along +x only, with x drawn between 0.01 and 0.02 by the float
	/// Random.Range. x must stay above zero, since every lane divides its delay by it and x = 0
	/// would make the wait infinite.
	/// </summary>
	private Vector3 getRandomSpeed()
	{
		return new Vector3(Random.Range(0.01f, 0.02f), 0, 0);
	}
	
	/// <summary>
	/// Runs beside the lane loop, so the lane's next wait starts at once; after time seconds it
	/// plays the burst at the lane's start point and shows the renderer the lane hid at launch.
	/// </summary>
	IEnumerator showNewPuck(MeshRenderer mr, ParticleSystem boomParticles, float time)
	{
		yield return new WaitForSeconds( time );
		boomParticles.Play();
		mr.enabled = true;
		
	}




}
