/*
 * Runs a menu scene that sizes every panel, button and slide to the current screen, parks them off
 * screen, and then slides them in and out with coroutines when UI buttons call its public methods.
 * Each moving element has an on-screen point, an off-screen point and its own Coroutine field, and
 * each show or hide call stops that element's running coroutine before starting the next one, so
 * two lerps never drive one Transform at once. interfacePosition records which layer is up (0 play
 * and like buttons, 1 the four game buttons with scores, 2 a level panel), and backButton steps
 * back one layer from it. A separate run of 11 tutorial slides advances through nextButton. A
 * cover object plus volume fades wrap the scene's start and every scene load, and progress and
 * scores come from small files under Application.persistentDataPath.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;
using System.Text;
public class Turtorial : MonoBehaviour {

	/// <summary>
	/// Reference resolution that sizes are scaled against: each scale is multiplied by
	/// Screen.width/WIDTH or Screen.height/HEIGHT, and because the float scale is multiplied by the
	/// int first, no integer division occurs; on a 1280x720 screen x scales by 1280/1920 ≈ 0.667.
	/// </summary>
	int HEIGHT = 1080;
	int WIDTH = 1920;
	private Vector3 goalPosition;
	/// <summary>
	/// True while a cover transition runs; showRawSimpleC returns at once while it is set, so
	/// repeated taps cannot start a second scene load.
	/// </summary>
	private bool blockButton;
	/// <summary>
	/// Transform of the "LoadLevel_1" cover object; it is shown by setting its scale to targetScale
	/// and hidden by setting its scale to zero, never by moving it.
	/// </summary>
	private Transform slideObjectTransform;
	private GameObject slideObject;
	private Vector3 startRaw;
	private Vector3 targetScale;
	/// <summary>
	/// If isFirstStart reports a first run it requests the "Turtoeial" scene; a non-async LoadScene
	/// takes effect only after the current frame, so init still runs here in that frame.
	/// </summary>
	void Start () {
		if (isFirstStart ()) {
			SceneManager.LoadScene ("Turtoeial");
		}
		init ();
	}
		
	/// <summary>
	/// The result is shown by init with format "F0", so a stored 125.6 appears as "126".
	/// </summary>
	private float loadTotalTime_Game_1(){
		try{
			// The total-time file is first read as DES/Base64 text through decrypt. If
			// decoding or parsing throws, the raw text is parsed as a plain number instead, and 0
			// is returned if that also fails.
			return float.Parse(decrypt(File.ReadAllText (Application.persistentDataPath + "/score_total_time")));
		}catch(System.Exception e){
			try{
				return float.Parse(File.ReadAllText (Application.persistentDataPath + "/score_total_time"));
			}catch(System.Exception er){
				return 0;
			}
		}
	}
	/// <summary>
	/// Read as plain text with no decryption; a missing or non-numeric file gives 0.
	/// </summary>
	private float loadTotalTime_Game_2(){
		try{
			return float.Parse(File.ReadAllText (Application.persistentDataPath + "/score_total_levels"));
		}catch(System.Exception e){
			return 0;
		}
	}
	/// <summary>
	/// Key and IV for the DES calls in encrypt and decrypt. DES needs exactly 8 bytes for
	/// each. Files written with one pair can be read back only with the same pair.
	/// </summary>
	private byte[] desKey = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
	private byte[] desIV = { 0x08, 0x07, 0x06, 0x05, 0x04, 0x03, 0x02, 0x01 };
	/// <summary>
	/// Each loadLvl_N and loadLvlGoal_N handler passes one fixed scene name to showRawSimpleC, so
	/// the load waits for the cover and fade and is ignored while blockButton is set.
	/// </summary>
	public void loadLvl_1(){
		StartCoroutine (showRawSimpleC("Start_dribling_point_main_shoot_1"));
	}
	public void loadLvl_2(){
		StartCoroutine (showRawSimpleC("Start_dribling_point_main_shoot_2"));
	}
	public void loadLvl_3(){
		StartCoroutine (showRawSimpleC("Start_dribling_point_main_shoot_3"));
	}
	public void loadLvl_4(){
		StartCoroutine (showRawSimpleC("Start_dribling_point_main_shoot_4"));
	}
	public void loadLvl_5(){
		StartCoroutine (showRawSimpleC("Start_dribling_point_main_shoot_5"));
	}
	public void loadLvl_6(){
		StartCoroutine (showRawSimpleC("Start_dribling_point_main_shoot_6"));
	}
	public void loadLvl_7(){
		StartCoroutine (showRawSimpleC("Start_dribling_point_main_shoot_7"));
	}
	public void loadLvl_8(){
		StartCoroutine (showRawSimpleC("Start_dribling_point_main_shoot_8"));
	}
	public void loadLvl_9(){
		StartCoroutine (showRawSimpleC("Start_dribling_point_main_shoot_9"));
	}
	public void loadLvlGoal_1(){
		StartCoroutine (showRawSimpleC("Start_bullit_goalonly_1"));
	}
	public void loadLvlGoal_2(){
		StartCoroutine (showRawSimpleC("Start_bullit_goalonly_2"));
	}
	public void loadLvlGoal_3(){
		StartCoroutine (showRawSimpleC("Start_bullit_goalonly_3"));
	}
	public void loadLvlGoal_4(){
		StartCoroutine (showRawSimpleC("Start_bullit_goalonly_4"));
	}
	public void loadLvlGoal_5(){
		StartCoroutine (showRawSimpleC("Start_bullit_goalonly_5"));
	}
	public void loadLvlGoal_6(){
		StartCoroutine (showRawSimpleC("Start_bullit_goalonly_6"));
	}
	public void loadLvlGoal_7(){
		StartCoroutine (showRawSimpleC("Start_bullit_goalonly_7"));
	}
	public void loadLvlGoal_8(){
		StartCoroutine (showRawSimpleC("Start_bullit_goalonly_8"));
	}
	public void loadLvlGoal_9(){
		StartCoroutine (showRawSimpleC("Start_bullit_goalonly_9"));
	}
	public void startBullit(){
		StartCoroutine (showRawSimpleC("Start_bullit_main"));
	}
	/// <summary>
	/// Scales and parks every element, builds the pulse animations, shows the cover and then the
	/// first slide; the pulse curves are built from already-scaled sizes, so scaling has to come
	/// before them.
	/// </summary>
	private void init(){
		blockButton = false;
		enableLevels ();

		// Positions in this method are screen pixels, so on 1920x1080 the panel's on-screen point
		// is (960, 540) and its parked point (960, 2160), a full screen above the top edge.
		lvlsTransform = GameObject.Find ("Lvls").GetComponent<Transform> ();
		this.lvlsTransform.localScale = new Vector3 (this.lvlsTransform.localScale.x*Screen.width/WIDTH, this.lvlsTransform.localScale.y*Screen.height/HEIGHT,0);
		lvls_startPosition = new Vector3 (Screen.width / 2, Screen.height / 2, 0);
		lvls_endPosition = new Vector3 (Screen.width / 2, Screen.height * 2, 0);
		lvlsTransform.position = lvls_endPosition;

		// If "Lvls_Goal" is absent, GetComponent on the null Find result throws and the catch
		// leaves lvlsTransformGoal null, which backButton checks before hiding it; both panels
		// share the same two points.
		try{
			lvlsTransformGoal = GameObject.Find ("Lvls_Goal").GetComponent<Transform> ();
			this.lvlsTransformGoal.localScale = new Vector3 (this.lvlsTransformGoal.localScale.x*Screen.width/WIDTH, this.lvlsTransformGoal.localScale.y*Screen.height/HEIGHT,0);
			lvls_startPosition = new Vector3 (Screen.width / 2, Screen.height / 2, 0);
			lvls_endPosition = new Vector3 (Screen.width / 2, Screen.height * 2, 0);
			lvlsTransformGoal.position = lvls_endPosition;
		}catch{

		}

		btSt = GameObject.Find ("buttonPlay").transform;
		this.btSt.localScale = new Vector3 (this.btSt.localScale.x*Screen.width/WIDTH, this.btSt.localScale.y*Screen.height/HEIGHT,0);
		// Play rests at 70% of the height and parks at 170%, above the screen.
		playBtnStart = new Vector3 (Screen.width * 0.5f, Screen.height * 0.7f, 0);
		playBtnEnd = new Vector3 (Screen.width * 0.5f, Screen.height * 1.7f, 0);
		btSt.position = playBtnEnd;

		btLi = GameObject.Find ("buttonLike").transform;
		// The like button gets an extra 1.2 factor on top of the screen scaling.
		this.btLi.localScale = new Vector3 (this.btLi.localScale.x*1.2f*Screen.width/WIDTH, this.btLi.localScale.y*1.2f*Screen.height/HEIGHT,0);
		likeBtnStart = new Vector3 (Screen.width * 0.7f, Screen.height * 0.3f, 0);
		// Like parks below the screen at -30% height and rises to 30%.
		likeBtnEnd = new Vector3 (Screen.width * 0.7f, -Screen.height * 0.3f, 0);
		btLi.position = likeBtnEnd;

		game_1 = GameObject.Find ("Game_1_Button").transform;
		this.game_1.localScale = new Vector3 (this.game_1.localScale.x*Screen.width/WIDTH, this.game_1.localScale.y*Screen.height/HEIGHT,0);
		// The four game buttons form a 2x2 grid (columns at 30% and 70% width, rows at 90% and 50%
		// height), and all of them park at 150% height.
		game_1_Start = new Vector3 (Screen.width * 0.3f, Screen.height * 0.9f, 0);
		game_1_End = new Vector3 (Screen.width * 0.3f, Screen.height * 1.5f, 0);
		game_1.position = game_1_End;

		game_2 = GameObject.Find ("Game_2_Button").transform;
		this.game_2.localScale = new Vector3 (this.game_2.localScale.x*Screen.width/WIDTH, this.game_2.localScale.y*Screen.height/HEIGHT,0);
		game_2_Start = new Vector3 (Screen.width * 0.3f, Screen.height * 0.5f, 0);
		game_2_End = new Vector3 (Screen.width * 0.3f, Screen.height * 1.5f, 0);
		game_2.position = game_2_End;

		game_3 = GameObject.Find ("Game_3_Button").transform;
		this.game_3.localScale = new Vector3 (this.game_3.localScale.x*Screen.width/WIDTH, this.game_3.localScale.y*Screen.height/HEIGHT,0);
		game_3_Start = new Vector3 (Screen.width * 0.7f, Screen.height * 0.9f, 0);
		game_3_End = new Vector3 (Screen.width * 0.7f, Screen.height * 1.5f, 0);
		game_3.position = game_3_End;

		game_4 = GameObject.Find ("Game_4_Button").transform;
		this.game_4.localScale = new Vector3 (this.game_4.localScale.x*Screen.width/WIDTH, this.game_4.localScale.y*Screen.height/HEIGHT,0);
		game_4_Start = new Vector3 (Screen.width * 0.7f, Screen.height * 0.5f, 0);
		game_4_End = new Vector3 (Screen.width * 0.7f, Screen.height * 1.5f, 0);
		game_4.position = game_4_End;

		game_1Score = GameObject.Find ("Game_1_Score").transform;
		this.game_1Score.localScale = new Vector3 (this.game_1Score.localScale.x*Screen.width/WIDTH, this.game_1Score.localScale.y*Screen.height/HEIGHT,0);
		game_1Score_Start = new Vector3 (Screen.width * 0.3f, Screen.height * 0.82f, 0);
		// Score labels park below the screen at -150% height, so their show coroutines move
		// upward.
		game_1Score_End = new Vector3 (Screen.width * 0.3f, -Screen.height * 1.5f, 0);
		game_1Score.position = game_1Score_End;
		// The score text is set once here and not refreshed while the scene is open.
		GameObject.Find ("Game_1_Score").GetComponent<Text> ().text = loadTotalTime_Game_1 ().ToString("F0");

		// All 11 slides start parked at 150% width, off the right edge; showing centres one and
		// hiding moves it to -50%, off the left edge, so slides pass right to left. The loop
		// indexes slides[0..10], so the Inspector array must hold 11 Transforms.
		currentSlide = 1;
		slideStart = new Vector3 (Screen.width * 1.5f, Screen.height * 0.5f, 0);
		slideShow = new Vector3 (Screen.width * 0.5f, Screen.height * 0.5f, 0);
		slideEnd = new Vector3 (-Screen.width * 0.5f, Screen.height * 0.5f, 0);
		for (int i = 1; i <= 11; i++) {
			slides[i-1].localScale = new Vector3(slides[i-1].localScale.x * Screen.width / (WIDTH), slides[i-1].localScale.y * Screen.height / (HEIGHT), 0);
			slides [i-1].position = slideStart;
		}
		// The tutorial title is placed at 95% height and is never animated.
		Transform turText = GameObject.Find ("TurText").transform;
		turText.localScale = new Vector3(turText.localScale.x * Screen.width / (WIDTH), turText.localScale.y * Screen.height / (HEIGHT), 0);
		turText.position = new Vector3 (Screen.width * 0.5f, Screen.height*0.95f, 0);

		game_2Score = GameObject.Find ("Game_2_Score").transform;
		this.game_2Score.localScale = new Vector3 (this.game_2Score.localScale.x*Screen.width/WIDTH, this.game_2Score.localScale.y*Screen.height/HEIGHT,0);
		game_2Score_Start = new Vector3 (Screen.width * 0.7f, Screen.height * 0.2f, 0);
		game_2Score_End = new Vector3 (Screen.width * 0.7f, -Screen.height * 1.5f, 0);
		game_2Score.position = game_2Score_End;
		GameObject.Find ("Game_2_Score").GetComponent<Text> ().text = loadTotalTime_Game_2 ().ToString("F0");

		buttonBack = GameObject.Find ("buttonBack").transform;
		this.buttonBack.localScale = new Vector3 (this.buttonBack.localScale.x*Screen.width/WIDTH, this.buttonBack.localScale.y*Screen.height/HEIGHT,0);
		buttonBack_Start = new Vector3 (Screen.width * 0.9f, Screen.height * 0.2f, 0);
		buttonBack_End = new Vector3 (Screen.width * 1.3f, Screen.height * 0.2f, 0);
		buttonBack.position = buttonBack_End;
		// The next-levels button shows at 90% width and parks at 110%, off the right edge.
		buttonNextLvlsEnd = new Vector3 (Screen.width * 1.1f, Screen.height * 0.2f, 0);
		buttonNextLvlsStart = new Vector3 (Screen.width * 0.9f, Screen.height * 0.2f, 0);
		buttonNextLvlsT.position = buttonNextLvlsEnd;


		// Builds a looping legacy clip with a 2-second cycle: at 1 s width grows 3% and height
		// shrinks 3%, then both return. The keys use the scaled size, so the loop keeps the
		// screen-fitted size rather than resetting it.
		Animation anim = GameObject.Find ("buttonPlay").GetComponent<Animation>();

		AnimationClip clip_1 = new AnimationClip ();
		clip_1.legacy = true;
		clip_1.wrapMode = WrapMode.Loop;

		AnimationCurve curve = new AnimationCurve(new Keyframe (0, btSt.localScale.x), new Keyframe (1, btSt.localScale.x*1.03f), new Keyframe (2,btSt.localScale.x));
		clip_1.SetCurve("",typeof(Transform),"localScale.x",curve);

		curve = new AnimationCurve(new Keyframe (0, btSt.localScale.y), new Keyframe (1, btSt.localScale.y*0.97f), new Keyframe (2,btSt.localScale.y));
		clip_1.SetCurve("",typeof(Transform),"localScale.y",curve);

		anim.AddClip (clip_1, "play");
		anim.Play ("play");

		anim = GameObject.Find ("buttonLike").GetComponent<Animation>();

		clip_1 = new AnimationClip ();
		clip_1.legacy = true;
		clip_1.wrapMode = WrapMode.Loop;

		// The like pulse has a 1-second cycle peaking at 0.6 s, with width +10% and height -2%.
		curve = new AnimationCurve(new Keyframe (0, btLi.localScale.x), new Keyframe (0.6f, btLi.localScale.x*1.1f), new Keyframe (1,btLi.localScale.x));
		clip_1.SetCurve("",typeof(Transform),"localScale.x",curve);

		curve = new AnimationCurve(new Keyframe (0, btLi.localScale.y), new Keyframe (0.6f, btLi.localScale.y*0.98f), new Keyframe (1,btLi.localScale.y));
		clip_1.SetCurve("",typeof(Transform),"localScale.y",curve);

		anim.AddClip (clip_1, "play");
		anim.Play ("play");

		anim = GameObject.Find ("buttonBack").GetComponent<Animation>();

		clip_1 = new AnimationClip ();
		clip_1.legacy = true;
		clip_1.wrapMode = WrapMode.Loop;

		// The back pulse peaks at 0.6 s of a 1-second cycle, with width +10% and height -10%.
		curve = new AnimationCurve(new Keyframe (0, buttonBack.localScale.x), new Keyframe (0.6f, buttonBack.localScale.x*1.1f), new Keyframe (1,buttonBack.localScale.x));
		clip_1.SetCurve("",typeof(Transform),"localScale.x",curve);

		curve = new AnimationCurve(new Keyframe (0, buttonBack.localScale.y), new Keyframe (0.6f, buttonBack.localScale.y*0.9f), new Keyframe (1,buttonBack.localScale.y));
		clip_1.SetCurve("",typeof(Transform),"localScale.y",curve);

		anim.AddClip (clip_1, "play");
		anim.Play ("play");



		goalPosition = new Vector3 (-26.84f, 0f, 0f);
		// The cover starts centred at full scaled size; hideRawSimpleC keeps it up for 2 s and
		// then shrinks it to zero.
		slideObject = GameObject.Find("LoadLevel_1");
		slideObjectTransform = slideObject.transform;
		startRaw = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		slideObjectTransform.position = startRaw;
		targetScale = new Vector3(slideObjectTransform.localScale.x * Screen.width / WIDTH, slideObjectTransform.localScale.y * Screen.height / HEIGHT, 0);
		slideObjectTransform.localScale = targetScale;
		StartCoroutine (hideRawSimpleC ());
		// These three files are removed on every entry to the scene; File.Delete does not throw
		// when a file is already gone.
		File.Delete (Application.persistentDataPath + "/bullitRound");
		File.Delete (Application.persistentDataPath + "/youScore");
		File.Delete (Application.persistentDataPath + "/cpuScore");

		showSlide (currentSlide);
	}

	/// <summary>
	/// block is set here and cleared only when showSlideIE finishes, so taps during a slide change
	/// are dropped. After slide 11 currentSlide becomes 12, and the else branch loads the menu
	/// scene and leaves block set, so later taps do nothing.
	/// </summary>
	public void nextButton(){
		if (block)
			return;
		block = true;
		hideSlide (currentSlide);
		currentSlide++;
		if (currentSlide <= 11) {
			showSlide (currentSlide);
		} else {
			GetComponent<ShowAd> ().ShowInterstitial ();
			SceneManager.LoadScene ("Start_dribling_point_menu_simple");
		}
	}
	/// <summary>
	/// Slides are numbered 1..11 by the methods but stored 0..10; the coroutine array has one slot
	/// per slide, so a show and a hide of the same slide replace each other.
	/// </summary>
	public Transform[] slides = new Transform[11];
	private Coroutine[] coroutines = new Coroutine[11];
	private Vector3 slideStart;
	private Vector3 slideShow;
	private Vector3 slideEnd;
	private int currentSlide;
	private bool block;
	/// <summary>
	/// Takes a 1-based slide number; any earlier coroutine on that slide is stopped first.
	/// </summary>
	private void showSlide(int i){
		Debug.LogError ("showslide " + i);
		if (coroutines [i - 1] != null) {
			StopCoroutine (coroutines [i - 1]);
		}
		coroutines [i - 1] = StartCoroutine (showSlideIE (i));
	}
	private void hideSlide(int i){
		if (coroutines [i-1] != null) {
			StopCoroutine (coroutines [i-1]);
		}
		coroutines [i-1] = StartCoroutine (hideSlideIE (i));
	}
	/// <summary>
	/// Each frame moves the slide the fraction deltaTime*4 of the remaining gap (about 6.7% at 60
	/// fps; Lerp clamps the fraction at 1), and the loop stops within 0.2 pixels without snapping
	/// exactly onto slideShow.
	/// </summary>
	IEnumerator showSlideIE(int i){
		while (Vector3.Distance (slides [i - 1].position, slideShow) > 0.2f) {
			slides [i - 1].position = Vector3.Lerp (slides [i - 1].position, slideShow, Time.deltaTime*4f);
			yield return new WaitForEndOfFrame();
		}
		block = false;
	}
	/// <summary>
	/// Unlike the show coroutine this leaves block alone, so input unlocks only when the incoming
	/// slide has arrived.
	/// </summary>
	IEnumerator hideSlideIE(int i){
		while (Vector3.Distance (slides [i - 1].position, slideEnd) > 0.2f) {
			slides [i - 1].position = Vector3.Lerp (slides [i - 1].position, slideEnd, Time.deltaTime*4f);
			yield return new WaitForEndOfFrame();
		}
	}


	// Update is called once per frame
	void Update () {

	}
	/// <summary>
	/// Raises volume by 0.1 every 0.1 s until it reaches 0.5, so from silence it takes about 0.5 s;
	/// it works on the AudioSource found on "Camera".
	/// </summary>
	public IEnumerator increaseVolumeC(){
		Debug.Log("LOG");
		AudioSource audio = GameObject.Find("Camera").GetComponent<AudioSource>();
		while (audio.volume < 0.5f) {
			audio.volume += 0.1f;
			yield return new WaitForSeconds (0.1f);
		}
	}
	/// <summary>
	/// Lowers volume by 0.1 per 0.1 s; AudioSource clamps volume at 0, so the loop ends there.
	/// </summary>
	public IEnumerator decreaseVolumeC(){
		Debug.Log("LOG");
		AudioSource audio = GameObject.Find("Camera").GetComponent<AudioSource>();
		while (audio.volume > 0f) {
			audio.volume -= 0.1f;
			yield return new WaitForSeconds (0.1f);
		}
	}
	/// <summary>
	/// Opens the store listing through the market: scheme, and uses the https listing only if that
	/// first call throws.
	/// </summary>
	public void goToJellyMarket(){
		string g="com.telvalia.jellysmart";
		try{
			Application.OpenURL("market://details?id="+g);
		}catch{
			Application.OpenURL("https://play.google.com/store/apps/details?id="+g);
		}
	}
	public void wMarket(){
		string g="com.telvalia.hockeygames";
		try{
			Application.OpenURL("market://details?id="+g);
		}catch{
			Application.OpenURL("https://play.google.com/store/apps/details?id="+g);
		}
	}

	/// <summary>
	/// Assigned in the Inspector, unlike the other element Transforms, which init finds by name.
	/// </summary>
	public Transform buttonNextLvlsT;
	private Vector3 buttonNextLvlsStart;
	private Vector3 buttonNextLvlsEnd;
	private Coroutine buttonNextLvlsC;

	/// <summary>
	/// Each Coroutine field holds the running slide of one element so the next show or hide can
	/// stop it.
	/// </summary>
	private Coroutine playC;
	Transform btSt;
	Vector3 playBtnStart;
	Vector3 playBtnEnd;

	private Coroutine settingsC;
	Transform btSe;
	Vector3 settingsBtnStart;
	Vector3 settingsBtnEnd;

	private Coroutine likeC;
	Transform btLi;
	Vector3 likeBtnStart;
	Vector3 likeBtnEnd;

	private Coroutine game_1_C;
	private Coroutine game_2_C;
	private Coroutine game_1ScoreC;
	private Coroutine game_2ScoreC;
	private Coroutine buttonBackC;
	private Coroutine lvlsC;
	private Coroutine lvlsGoalC;
	Transform game_1;
	Transform game_2;
	Transform game_1Score;
	Transform game_2Score;
	Transform buttonBack;

	Vector3 game_1_Start;
	Vector3 game_1_End;

	Vector3 game_2_Start;
	Vector3 game_2_End;

	Vector3 game_1Score_Start;
	Vector3 game_1Score_End;

	Vector3 game_2Score_Start;
	Vector3 game_2Score_End;

	Vector3 buttonBack_Start;
	Vector3 buttonBack_End;

	Transform game_3;
	Vector3 game_3_Start;
	Vector3 game_3_End;

	Transform game_4;
	Vector3 game_4_Start;
	Vector3 game_4_End;
	private Coroutine game_3_C;
	private Coroutine game_4_C;

	Transform lvlsTransform;
	Transform lvlsTransformGoal;
	Vector3 lvls_startPosition;
	Vector3 lvls_endPosition;

	/// <summary>
	/// Fades the music out, shows the cover at full size, waits 1 s and loads the scene; the fade
	/// from 0.5 reaches 0 after about 0.5 s, before the load.
	/// </summary>
	IEnumerator showRawSimpleC(string scene){
		if (blockButton)
			yield break;
		StartCoroutine (decreaseVolumeC());
		blockButton = true;
		slideObjectTransform.localScale = targetScale;
		yield return new WaitForSeconds(1f);
		SceneManager.LoadScene (scene);
		blockButton = false;
	}
	/// <summary>
	/// Runs once from init: the cover stays up for 2 s while the music rises, then it is shrunk to
	/// zero, input unlocks and the back button slides in.
	/// </summary>
	IEnumerator hideRawSimpleC(){
		StartCoroutine (increaseVolumeC());
		blockButton = true;
		slideObjectTransform.localScale = targetScale;
		yield return new WaitForSeconds(2f);
		slideObjectTransform.localScale = Vector3.zero;
		blockButton = false;
		showbuttonBack ();

	}
	public void startGame_1(){
		StartCoroutine (showRawSimpleC("Start_dribling_point_main"));
	}
	public void startGame_3(){
		StartCoroutine (showRawSimpleC ("Start_bullit_main"));
	}
	/// <summary>
	/// Goes to layer 2: the level panel descends while all four game buttons go up; the score
	/// labels and back button stay where they are.
	/// </summary>
	public void startGame_2(){
		interfacePosition = 2;
		showLvls ();
		hideGame_1Button ();
		hideGame_2Button ();
		hideGame_3Button ();
		hideGame_4Button ();
	}
	/// <summary>
	/// Same as startGame_2 but with the goal level panel.
	/// </summary>
	public void startGame_4(){
		interfacePosition = 2;
		showLvlsGoal ();
		hideGame_1Button ();
		hideGame_2Button ();
		hideGame_3Button ();
		hideGame_4Button ();
	}
	/// <summary>
	/// The loop checks only y and ends 0.1 pixels above the target; if the button already sits
	/// below playBtnStart it ends at once.
	/// </summary>
	IEnumerator showPlayButtonIE(){
		while (btSt.position.y > playBtnStart.y + 0.1f) {
			btSt.position = Vector3.Lerp(btSt.position, playBtnStart, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	IEnumerator hidePlayButtonIE(){
		while (btSt.position.y < playBtnEnd.y - 0.1f) {
			btSt.position = Vector3.Lerp(btSt.position, playBtnEnd, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	public void showPlayButton(){
		if (playC != null) {
			StopCoroutine (playC);
		}
		playC = StartCoroutine (showPlayButtonIE ());
	}
	public void hidePlayButton(){
		if (playC != null) {
			StopCoroutine (playC);
		}
		playC = StartCoroutine (hidePlayButtonIE ());
	}
	/// <summary>
	/// Settings slides horizontally and uses only x to decide when to stop.
	/// </summary>
	IEnumerator showSettingsButtonIE(){
		while (btSe.position.x > settingsBtnStart.x + 0.1f) {
			btSe.position = Vector3.Lerp(btSe.position, settingsBtnStart, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	IEnumerator hideSettingButtonIE(){
		while (btSe.position.x < settingsBtnEnd.x - 0.1f) {
			btSe.position = Vector3.Lerp(btSe.position, settingsBtnEnd, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	public void showSettingsButton(){
		if (settingsC != null) {
			StopCoroutine (settingsC);
		}
		settingsC = StartCoroutine (showSettingsButtonIE ());
	}
	public void hideSettingsButton(){
		if (settingsC != null) {
			StopCoroutine (settingsC);
		}
		settingsC = StartCoroutine (hideSettingButtonIE ());
	}
	/// <summary>
	/// Like rises from below, so its loop runs while y is under the target.
	/// </summary>
	IEnumerator showLikeButtonIE(){
		while (btLi.position.y < likeBtnStart.y - 0.1f) {
			btLi.position = Vector3.Lerp(btLi.position, likeBtnStart, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	IEnumerator hideLikeButtonIE(){
		while (btLi.position.y > likeBtnEnd.y + 0.1f) {
			btLi.position = Vector3.Lerp(btLi.position, likeBtnEnd, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	/// <summary>
	/// Any integer in ".stars" counts as rated, whatever its value; a missing or non-integer file
	/// means not rated.
	/// </summary>
	public bool isRated(){
		try{
			int i = int.Parse(File.ReadAllText (Application.persistentDataPath + "/.stars"));
			return true;
		}catch{
			return false;
		}
	}
	/// <summary>
	/// Once rated, this never brings the like button back, though hideLikeButton still works.
	/// </summary>
	public void showLikeButton(){
		print ("showLikeButton " + isRated ());
		if (isRated()) {
			return;
		}
		if (likeC != null) {
			StopCoroutine (likeC);
		}
		likeC = StartCoroutine (showLikeButtonIE ());
	}
	public void hideLikeButton(){
		if (likeC != null) {
			StopCoroutine (likeC);
		}
		likeC = StartCoroutine (hideLikeButtonIE ());
	}

	/// <summary>
	/// Goes to layer 1 from layer 0 and brings in the game buttons, both score labels, the back
	/// button and the next-levels button.
	/// </summary>
	public void playButton(){
		interfacePosition = 1;
		hideLikeButton ();
		hidePlayButton ();
		showGame_1Button ();
		showGame_3Button ();
		showGame_4Button ();
		showGame_2Button ();
		showGame_1_Score ();
		showGame_2_Score ();
		showbuttonBack ();
		showbuttonNextLvls ();
	}
	/// <summary>
	/// Steps back one layer: 1 to 0 also hides the scores, back and next-levels buttons and
	/// restores play and like; 2 to 1 hides the level panels and brings the game buttons back. At
	/// layer 0 nothing happens.
	/// </summary>
	public void backButton(){
		if (interfacePosition == 1) {
			interfacePosition = 0;
			hideGame_1Button ();
			hideGame_2Button ();
			hideGame_3Button ();
			hideGame_4Button ();
			hideGame_1_Score ();
			hideGame_2_Score ();
			hidebuttonBack ();
			hidebuttonNextLvls ();
			showAll ();
		} else if (interfacePosition == 2) {
			interfacePosition = 1;
			hideLvls ();
			if (lvlsTransformGoal != null) {
				hideLvlsGoal ();
			}
			showGame_1Button ();
			showGame_2Button ();
			showGame_3Button ();
			showGame_4Button ();
		}
	}
	public void showAll(){
		showLikeButton ();
		showPlayButton ();
	}
	/// <summary>
	/// 0 is the default, so the scene starts on the play and like layer.
	/// </summary>
	private int interfacePosition;
	IEnumerator showGame_1IE(){
		while (game_1.position.y > game_1_Start.y + 0.1f) {
			game_1.position = Vector3.Lerp(game_1.position, game_1_Start, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	IEnumerator showGame_3IE(){
		while (game_3.position.y > game_3_Start.y + 0.1f) {
			game_3.position = Vector3.Lerp(game_3.position, game_3_Start, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	IEnumerator showGame_4IE(){
		while (game_4.position.y > game_4_Start.y + 0.1f) {
			game_4.position = Vector3.Lerp(game_4.position, game_4_Start, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	IEnumerator hideGame_4IE(){
		while (game_4.position.y < game_4_End.y - 0.1f) {
			game_4.position = Vector3.Lerp(game_4.position, game_4_End, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	IEnumerator hideGame_1IE(){
		while (game_1.position.y < game_1_End.y - 0.1f) {
			game_1.position = Vector3.Lerp(game_1.position, game_1_End, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	IEnumerator hideGame_3IE(){
		while (game_3.position.y < game_3_End.y - 0.1f) {
			game_3.position = Vector3.Lerp(game_3.position, game_3_End, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	public void showGame_4Button(){
		if (game_4_C != null) {
			StopCoroutine (game_4_C);
		}
		game_4_C = StartCoroutine (showGame_4IE ());
	}
	public void showGame_1Button(){
		if (game_1_C != null) {
			StopCoroutine (game_1_C);
		}
		game_1_C = StartCoroutine (showGame_1IE ());
	}
	public void showGame_3Button(){
		if (game_3_C != null) {
			StopCoroutine (game_3_C);
		}
		game_3_C = StartCoroutine (showGame_3IE ());
	}
	public void hideGame_4Button(){
		if (game_4_C != null) {
			StopCoroutine (game_4_C);
		}
		game_4_C = StartCoroutine (hideGame_4IE ());
	}
	public void hideGame_3Button(){
		if (game_3_C != null) {
			StopCoroutine (game_3_C);
		}
		game_3_C = StartCoroutine (hideGame_3IE ());
	}
	public void hideGame_1Button(){
		if (game_1_C != null) {
			StopCoroutine (game_1_C);
		}
		game_1_C = StartCoroutine (hideGame_1IE ());
	}
	/// <summary>
	/// Score labels come up from below, so show runs while y is under the target and hide while y
	/// is above the parked point.
	/// </summary>
	IEnumerator showGame_1_ScoreIE(){
		while (game_1Score.position.y < game_1Score_Start.y - 0.1f) {
			game_1Score.position = Vector3.Lerp(game_1Score.position, game_1Score_Start, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	IEnumerator hideGame_1_ScoreIE(){
		while (game_1Score.position.y > game_1Score_End.y + 0.1f) {
			game_1Score.position = Vector3.Lerp(game_1Score.position, game_1Score_End, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}

	public void showGame_1_Score(){
		if (game_1ScoreC != null) {
			StopCoroutine (game_1ScoreC);
		}
		game_1ScoreC = StartCoroutine (showGame_1_ScoreIE ());
	}
	public void hideGame_1_Score(){
		if (game_1ScoreC != null) {
			StopCoroutine (game_1ScoreC);
		}
		game_1ScoreC = StartCoroutine (hideGame_1_ScoreIE ());
	}

	IEnumerator showGame_2_ScoreIE(){
		while (game_2Score.position.y < game_2Score_Start.y - 0.1f) {
			game_2Score.position = Vector3.Lerp(game_2Score.position, game_2Score_Start, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	IEnumerator hideGame_2_ScoreIE(){
		while (game_2Score.position.y > game_2Score_End.y + 0.1f) {
			game_2Score.position = Vector3.Lerp(game_2Score.position, game_2Score_End, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}

	public void showGame_2_Score(){
		if (game_2ScoreC != null) {
			StopCoroutine (game_2ScoreC);
		}
		game_2ScoreC = StartCoroutine (showGame_2_ScoreIE ());
	}
	public void hideGame_2_Score(){
		if (game_2ScoreC != null) {
			StopCoroutine (game_2ScoreC);
		}
		game_2ScoreC = StartCoroutine (hideGame_2_ScoreIE ());
	}

	IEnumerator showGame_2IE(){
		while (game_2.position.y > game_2_Start.y + 0.1f) {
			game_2.position = Vector3.Lerp(game_2.position, game_2_Start, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	IEnumerator hideGame_2IE(){
		while (game_2.position.y < game_2_End.y - 0.1f) {
			game_2.position = Vector3.Lerp(game_2.position, game_2_End, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	public void showGame_2Button(){
		if (game_2_C != null) {
			StopCoroutine (game_2_C);
		}
		game_2_C = StartCoroutine (showGame_2IE ());
	}
	public void hideGame_2Button(){
		if (game_2_C != null) {
			StopCoroutine (game_2_C);
		}
		game_2_C = StartCoroutine (hideGame_2IE ());
	}
	/// <summary>
	/// Unlike the other show coroutines this stops on full 3D distance, so the button must come
	/// within 0.1 on every axis.
	/// </summary>
	IEnumerator showbuttonBackIE(){
		while (Vector3.Distance(buttonBack.position, buttonBack_Start) > 0.1f) {
			buttonBack.position = Vector3.Lerp(buttonBack.position, buttonBack_Start, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	/// <summary>
	/// Hiding checks only x, since the back button leaves to the right.
	/// </summary>
	IEnumerator hidebuttonBackIE(){
		while (buttonBack.position.x < buttonBack_End.x - 0.1f) {
			buttonBack.position = Vector3.Lerp(buttonBack.position, buttonBack_End, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	public void showbuttonBack(){
		if (buttonBackC != null) {
			StopCoroutine (buttonBackC);
		}
		buttonBackC = StartCoroutine (showbuttonBackIE ());
	}
	public void hidebuttonBack(){
		if (buttonBackC != null) {
			StopCoroutine (buttonBackC);
		}
		buttonBackC = StartCoroutine (hidebuttonBackIE ());
	}

	IEnumerator showbuttonNextLvlsIE(){
		// buttonNextLvlsT is assigned in the Inspector; its start and end points are set in init.
		while (buttonNextLvlsT.position.x > buttonNextLvlsStart.x + 0.1f) {
			buttonNextLvlsT.position = Vector3.Lerp(buttonNextLvlsT.position, buttonNextLvlsStart, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	/// <summary>
	/// Hides by moving right until x is within 0.1 of the parked point.
	/// </summary>
	IEnumerator hidebuttonNextLvlsIE(){
		while (buttonNextLvlsT.position.x < buttonNextLvlsEnd.x - 0.1f) {
			buttonNextLvlsT.position = Vector3.Lerp(buttonNextLvlsT.position, buttonNextLvlsEnd, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	public void showbuttonNextLvls(){
		if (buttonNextLvlsC != null) {
			StopCoroutine (buttonNextLvlsC);
		}
		buttonNextLvlsC = StartCoroutine (showbuttonNextLvlsIE ());
	}
	public void hidebuttonNextLvls(){
		if (buttonNextLvlsC != null) {
			StopCoroutine (buttonNextLvlsC);
		}
		buttonNextLvlsC = StartCoroutine (hidebuttonNextLvlsIE ());
	}

	/// <summary>
	/// The level panel comes down from twice the screen height and stops 0.1 above centre.
	/// </summary>
	IEnumerator showLvls_IE(){
		while (lvlsTransform.position.y > lvls_startPosition.y + 0.1f) {
			lvlsTransform.position = Vector3.Lerp(lvlsTransform.position, lvls_startPosition, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	public void showLvls(){
		if (lvlsC != null) {
			StopCoroutine (lvlsC);
		}
		lvlsC = StartCoroutine (showLvls_IE ());
	}
	IEnumerator hideLvls_IE(){
		while (lvlsTransform.position.y < lvls_endPosition.y - 0.1f) {
			lvlsTransform.position = Vector3.Lerp(lvlsTransform.position, lvls_endPosition, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	public void hideLvls(){
		if (lvlsC != null) {
			StopCoroutine (lvlsC);
		}
		lvlsC = StartCoroutine (hideLvls_IE ());
	}

	/// <summary>
	/// The goal panel uses the same two points as the level panel, so both appear in the same
	/// place.
	/// </summary>
	IEnumerator showLvlsGoal_IE(){
		while (lvlsTransformGoal.position.y > lvls_startPosition.y + 0.1f) {
			lvlsTransformGoal.position = Vector3.Lerp(lvlsTransformGoal.position, lvls_startPosition, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	public void showLvlsGoal(){
		if (lvlsGoalC != null) {
			StopCoroutine (lvlsGoalC);
		}
		lvlsGoalC = StartCoroutine (showLvlsGoal_IE ());
	}
	IEnumerator hideLvlsGoal_IE(){
		while (lvlsTransformGoal.position.y < lvls_endPosition.y - 0.1f) {
			lvlsTransformGoal.position = Vector3.Lerp(lvlsTransformGoal.position, lvls_endPosition, Time.deltaTime*2);
			yield return new WaitForEndOfFrame ();
		}
	}
	public void hideLvlsGoal(){
		if (lvlsGoalC != null) {
			StopCoroutine (lvlsGoalC);
		}
		lvlsGoalC = StartCoroutine (hideLvlsGoal_IE ());
	}


	/// <summary>
	/// "dll" holds the last completed level; levels 2 through that value plus 1 are unlocked,
	/// capped at 9. A file reading "3" unlocks 2, 3 and 4; a missing file gives last = 1, so the
	/// loop unlocks nothing. For each level the objects Lvl_i, Image_i and Text_i must exist, or
	/// Find returns null and the call throws.
	/// </summary>
	public void enableLevels(){
		int last;
		try{
			last = int.Parse(File.ReadAllText(Application.persistentDataPath + "/dll"));
		}catch{
			last = 0;
		}
		last++;
		for (int i = 2; i <= last; i++) {
			if (i > 9)
				break;
			Texture t = Resources.Load (getRandomBackground (i)) as Texture ;
			GameObject g = GameObject.Find ("Lvl_" + i);
			g.GetComponent<RawImage> ().texture = t;
			g.GetComponent<Button> ().enabled = true;
			GameObject.Find ("Image_" + i).GetComponent<Image> ().enabled = false;
			GameObject.Find ("Text_"+i).GetComponent<Text> ().enabled = true;
		}
	}
	/// <summary>
	/// Returns the same Resources path for every level, whatever i is.
	/// </summary>
	private string getRandomBackground(int i){
		return "BlueEmpty";
	}
	/// <summary>
	/// Turns the string into UTF-16 bytes, encrypts them with DES and returns Base64. decrypt
	/// must use the same encoding, key and IV to reverse it.
	/// </summary>
	public string encrypt(string s){
		byte[] arr = Encoding.Unicode.GetBytes (s);
		DES des = DES.Create ();
		byte[] cast = des.CreateEncryptor (desKey, desIV).TransformFinalBlock (arr, 0, arr.Length);
		return Convert.ToBase64String (cast);
	}
	/// <summary>
	/// Reverses encrypt; non-Base64 input throws FormatException and a wrong key or bad padding
	/// throws CryptographicException, and loadTotalTime_Game_1 relies on those throws to fall back
	/// to plain text.
	/// </summary>
	public string decrypt(string s){
		byte[] arr=Convert.FromBase64String (s);
		DES des = DES.Create ();
		byte[] cast = des.CreateDecryptor (desKey, desIV).TransformFinalBlock (arr, 0, arr.Length);
		return Encoding.Unicode.GetString (cast);
	}
	/// <summary>
	/// Any integer in "isMoneyFirst" means this is not a first start. A missing or non-integer file
	/// is overwritten with 777 and true is returned, so only the first read failure counts as a
	/// first start once the write succeeds.
	/// </summary>
	bool isFirstStart(){
		int last;
		try{
			last = int.Parse(File.ReadAllText(Application.persistentDataPath + "/isMoneyFirst"));
		}catch{
			last = 777;
			File.WriteAllText (Application.persistentDataPath + "/isMoneyFirst", last+"");
			return true;
		}
		return false;
	}
}
