/*
 * Keeps one object that survives scene loads and owns the game's global flags, crash-reason codes
 * and HUD references. The first instance sets self and initialises adverts and pooling; any later
 * copy destroys itself. Every frame it eases Time.timeScale toward a target set by the hint pause
 * calls. It also shows and times out on-screen toasts, plays occasional chatter, and handles debug
 * keys, including a UI toggle that remembers what it hid.
 */
using System.Collections.Generic;
using UnityEngine;

public class Persistent : MonoBehaviour
{
	public Camera secondCamera;
	public GameObject radar_quad;
	public GameObject velo_quad;
	public GameObject altimeter_quad;
	public AudioSource hitSource;
	public GameObject introMenu;
	private static bool m_created;
	public static bool testing;
	public static bool disableHints;
	public static bool disableAds;
	public static bool disableIAS;
	public static bool lockCamera;
	public static bool isShowingInterstitial;
	public static Persistent self;
	public static bool shownRateScreen;
	public GUIText toast1;
	public GUIText toast2;
	public static int crash_reason;
	public static int CRASH_REASON_TOOCLOSE = 0;
	public static float original_fixed_time;
	public static float original_update_time;
	public Material material_select_lock;
	public Material material_select_one;
	public Material material_select_two;
	public Material material_select_full;
	public Material materials_select_blank;
	public GameObject worklight;
	public static int toastTimer = -1;
	public static int CRASH_REASON_CRASH = 1;
	public static int CRASH_REASON_ROUGH_LANDING = 2;
	public static int CRAASH_REASON_OUT_OF_MISSILES = 3;
	public static int CRAASH_REASON_OOB = 4;
	public int debugEnterCount;
	public static bool paused;
	/// <summary>
	/// Target time scale: 0 during a hint pause, 1 otherwise.
	/// </summary>
	private static float swooshTarg = 1f;
	/// <summary>
	/// Calls of checkEscapeKeyForExitScreen to skip after the back screen opens; -1 means none are
	/// being skipped.
	/// </summary>
	private static int ignoreEscapeCount = -1;
	private static bool hintPause;
	public bool allowFlashOverwrite = true;
	private static bool escWasDown;
	private int fixedFrameCount;
	public static bool analogue;
	public static bool isUIHidden;
	/// <summary>
	/// Objects hidden by disableUI, kept so the next toggle reactivates exactly those.
	/// </summary>
	public static List<GameObject> hiddenBits;

	private void Awake ()
	{
		if (!Persistent.m_created) {
			Persistent.m_created = true;
			Persistent.self = this;
			DontDestroyOnLoad (gameObject);
			AdHandler.init (false);
			PoolManager.init ();
			this.secondCamera.enabled = false;
			return;
		}
		Destroy (gameObject);
	}

	private void Start ()
	{
		this.introMenu.SetActive (true);
		this.secondCamera.enabled = false;
		if (this.worklight) {
			this.worklight.SetActive (false);
		}
	}

	private void OnApplicationFocus (bool focusStatus)
	{
		if (!focusStatus) {
			Persistent.paused = false;
			return;
		}
		Persistent.paused = true;
	}

	public static void doHintPause ()
	{
		Persistent.swooshTarg = 0f;
		SoundHandler.pauseAll ();
	}

	public static void undoHintPause ()
	{
		Persistent.swooshTarg = 1f;
		SoundHandler.unPauseAll ();
	}

	private void LateUpdate ()
	{
		if (Motorcycle_Controller.self != null && Motorcycle_Controller.self.paused) {
			return;
		}
		if (Time.timeScale != Persistent.swooshTarg) {
			// Closes a twentieth of the remaining gap each frame; from 1 toward 0 that gives 0.95,
			// 0.9025 and so on, snapping to 0 after about 59 frames once within 0.05.
			Time.timeScale += (Persistent.swooshTarg - Time.timeScale) / 20f;
			if (Mathf.Abs (Time.timeScale - Persistent.swooshTarg) < 0.05f) {
				Time.timeScale = Persistent.swooshTarg;
			}
		}
		// Unity runs no FixedUpdate at time scale 0, so these two are stepped by hand.
		if (Time.timeScale == 0f) {
			LevelScript.self.FixedUpdate ();
			BatteryIndicator.self.FixedUpdate ();
		}
		if (Menu_LevelSelect.self != null) {
			Menu_LevelSelect.self.tick ();
		}
	}

	public static void checkEscapeKeyForExitScreen ()
	{
		if (Persistent.ignoreEscapeCount > -1) {
			Persistent.ignoreEscapeCount--;
		}
		// Listens only while the second camera is off. The back screen opens only on a release
		// that follows a seen press, and further presses are then ignored for 10 calls.
		if (Persistent.ignoreEscapeCount == -1 && Persistent.self != null && Persistent.self.secondCamera != null && !Persistent.self.secondCamera.enabled) {
			if (Input.GetKeyUp (KeyCode.Escape)) {
				if (Persistent.escWasDown) {
					Persistent.ignoreEscapeCount = 10;
					Persistent.escWasDown = false;
					Menu_Ingame.showBackScreen (0);
				}
				Persistent.escWasDown = false;
			}
			if (Input.GetKeyDown (KeyCode.Escape)) {
				Persistent.escWasDown = true;
			}
		}
	}

	public static bool isMobile ()
	{
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public static void Toast (string inString)
	{
		if (Persistent.self != null) {
			Persistent.self.toast1.text = inString;
			Persistent.self.toast2.text = inString;
			Persistent.self.toast1.gameObject.SetActive (true);
			Persistent.self.toast2.gameObject.SetActive (true);
			// Toasts stay up for 80 fixed steps; FixedUpdate hides both texts when the count
			// reaches -1.
			Persistent.toastTimer = 80;
		}
	}

	private void FixedUpdate ()
	{
		if (Persistent.toastTimer > -1) {
			Persistent.toastTimer--;
			if (Persistent.toastTimer == -1) {
				Persistent.self.toast1.gameObject.SetActive (false);
				Persistent.self.toast2.gameObject.SetActive (false);
			}
		}
		// Chatter plays at step 10 and then at each multiple of 800 with an 80% chance, only in
		// play or on the level select screen; the step count stops while the second camera is
		// enabled.
		if ((this.fixedFrameCount % 800 == 0 && this.fixedFrameCount != 0 && Random.value > 0.2f && this.fixedFrameCount > 2) || this.fixedFrameCount == 10) {
			if (Menu_LevelSelect.playing || (Menu_LevelSelect.self != null && Menu_LevelSelect.self.gameObject.activeSelf)) {
				SoundHandler.playChatter ();
			}
		}
		if (!this.secondCamera.enabled) {
			this.fixedFrameCount++;
		}
	}

	private void Update ()
	{
		// F7 toggles the HUD, F8 toggles camera lock, F9 wipes all saved PlayerPrefs, F6 turns on
		// testing.
		if (Input.GetKeyDown (KeyCode.F7)) {
			this.disableUI ();
		}
		if (Input.GetKeyDown (KeyCode.F8)) {
			Persistent.lockCamera = !Persistent.lockCamera;
			Debug.Log ("ANALOGUE " + Persistent.analogue);
		}
		if (Input.GetKeyDown (KeyCode.F9)) {
			PlayerPrefs.DeleteAll ();
		}
		if (Input.GetKeyDown (KeyCode.F6)) {
			Persistent.testing = true;
		}
	}

	public void disableUI ()
	{
		if (Persistent.isUIHidden) {
			foreach (GameObject go in Persistent.hiddenBits) {
				go.SetActive (true);
			}
			ControlHandler.showControls ();
		} else {
			// A fresh list on each hide, so stale entries from an earlier hide are dropped.
			Persistent.hiddenBits = new List<GameObject> ();
			Persistent.hideItem (Persistent.self.radar_quad);
			Persistent.hideItem (Persistent.self.velo_quad);
			Persistent.hideItem (Persistent.self.altimeter_quad);
			Persistent.hideItem (GameObject.Find ("menu_instruction"));
			if (Menu_LevelSelect.self != null) {
				Persistent.hideItem (Menu_LevelSelect.self.moreGamesButton.gameObject);
			}
			if (iPhoneTextCS.self != null) {
				Persistent.hideItem (iPhoneTextCS.self.gameObject);
			}
			ControlHandler.clearMe ();
			AdvertButton.hide ();
			Menu_Ingame.clearMe ();
			AdHandler.hideAdverts ();
		}
		Persistent.isUIHidden = !Persistent.isUIHidden;
	}

	/// <summary>
	/// Skips nulls, such as when GameObject.Find finds no menu_instruction object.
	/// </summary>
	private static void hideItem (GameObject go)
	{
		if (go != null) {
			Persistent.hiddenBits.Add (go);
			go.SetActive (false);
		}
	}
}
