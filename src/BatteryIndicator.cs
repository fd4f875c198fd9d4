/*
 * Drives an on-screen HUD: a forward/reverse toggle, a soldier count or reload gauge, a
 * drop-height light, and timed or indefinite instruction text with one blinking arrow. The single
 * instance is reached through the static self set in Awake and Start, so every static method needs
 * the component to exist first. Update handles taps on the toggle and soldier icon, while
 * FixedUpdate refreshes the soldier display from Motorcycle_Controller statics and counts the
 * message down. flash, flashIndefinite and setText all pass through hideAll, which resets the
 * message, the arrow and the cached soldier values.
 */
using UnityEngine;

public class BatteryIndicator : MonoBehaviour {
	public static BatteryIndicator self;

	public GUITexture backPanel, indicator_on, indicator_off;
	public GUIText textBit1, textBit2;
	GameObject flashTarg;

	public GUITexture soldiers_0,soldiers_1,soldiers_2,soldiers_3,soldiers_4,soldiers_5;
	public GUITexture wait_0,wait_1,wait_2,wait_3,wait_4;

	public GameObject arrow_left, arrow_stick, arrow_switch, arrow_radar, arrow_altitude_monitor, arrow_soldier_drop;

	private Clickable clickReverse, clickSoldiers;
	static int flashSpeed = 20;
	/// <summary>
	/// Set to 1 while the soldier icon is held, then lowered by elapsed seconds and clamped at -1,
	/// so it stays above -1 for about two seconds after release.
	/// </summary>
	public static float finger_down_on_soldiers = -1;
	/// <summary>
	/// Message lifetime in FixedUpdate steps; textCount runs from this down to -1, so a timed
	/// message lasts 201 steps.
	/// </summary>
	static int textDuration = 200;
	int textCount = -1;
	/// <summary>
	/// Last text passed to setText; flash skips a call whose text equals it, and hideAll sets it to
	/// "..." so the same text can be shown again after a hide.
	/// </summary>
	static string lastString = string.Empty;
	int frameCount;

	float lastAltitude;
	int lastMissiles;
	public GUITexture drop_off, drop_on;
	float lastMissileTimerValue = -1;
	
	int fixedFrameCount;

	/// <summary>
	/// When true, FixedUpdate keeps blinking the arrow but stops counting textCount down, so the
	/// message stays until hideAll clears this flag.
	/// </summary>
	static bool indefinite;

	public static bool goingForward = true;
	
	public static bool waitingOnInstructorClick;

	void Awake() {
		self = this;
	}

	
	// Use this for initialization
	void Start () {
		self = this;
		clickReverse = gameObject.AddComponent<Clickable>();
		clickSoldiers = gameObject.AddComponent<Clickable>();
		clickReverse.initialise(indicator_on);
		clickSoldiers.initialise(soldiers_0);
	}
	
	
	public static void force_update() {
		if(self != null) {
			// Reapplies the stored direction, restoring the indicator after Update has forced it
			// to forward while airborne.
			setForward(goingForward);
		}
	}

	/// <summary>
	/// Only switches which indicator texture is active; it never changes goingForward.
	/// </summary>
	public static void setForward(bool isForward = true) {
		if(self != null) {
			self.indicator_on.gameObject.SetActive(isForward);
			self.indicator_off.gameObject.SetActive(!isForward);
		}
	}

	// Update is called once per frame
	void Update () {
		// On desktop anyFingersOver reports hover, so the mouse button test keeps hover alone from
		// counting as a press.
		if(clickSoldiers.anyFingersOver() && Input.GetMouseButton(0)) {
			finger_down_on_soldiers = 1;
		}

		if(finger_down_on_soldiers > -1) {
			finger_down_on_soldiers -= Time.deltaTime;
		}

		if(finger_down_on_soldiers < -1) {
			finger_down_on_soldiers = -1;
		}

		if(clickSoldiers.clicked() || Input.GetKeyDown(KeyCode.G)) {
			Motorcycle_Controller.attemptMissileDrop();
			SoundHandler.playClip(SoundHandler.self.clip_typewriter);
			waitingOnInstructorClick = false;
		}

		if(clickReverse.clicked()) {
			SoundHandler.playClip(SoundHandler.self.clip_typewriter);
			// Direction can only flip inside a ready level while on the ground; when safeToChange
			// fails, the tap only plays the sound.
			if(safeToChange()) {
				if(grounded()) {					
					goingForward = !goingForward;
					setForward(goingForward);
				}
				else {
					setText("Must be on water or land!");
				}
			}
		}

		// While airborne the indicator is forced to forward every frame, leaving goingForward
		// untouched.
		if(Menu_LevelSelect.currentLevelID > 0 && Motorcycle_Controller.goodToGo) {
			if(Motorcycle_Controller.self != null) {
				if(!Motorcycle_Controller.self.onGround) {
					setForward(true);

				}
			}
		}
	
		frameCount++;
	}

	static bool safeToChange() {
		return Menu_LevelSelect.currentLevelID > 0 && Motorcycle_Controller.goodToGo;
	}

	/// <summary>
	/// Checks safeToChange first, so Motorcycle_Controller.self is only read inside a level;
	/// outside one this reports false.
	/// </summary>
	static bool grounded() {
		if(safeToChange()) {
			return Motorcycle_Controller.self.onGround;
		}
		return false;
	}

	/// <summary>
	/// Passing -1 hides every counter and timer texture; the caches are reset so the next
	/// updateSoldierCount redraws, unless the controller reports exactly timer -1 and zero
	/// soldiers.
	/// </summary>
	public void hideSoldierCount() {
		refreshSoldierCounters(-1);
		refreshSoldierTimers(-1);
		lastMissileTimerValue = -1;
		lastMissiles = 0;

	}

	public void refreshSoldierCounters(int inValue) {
		soldiers_0.gameObject.SetActive(inValue == 0);
		soldiers_1.gameObject.SetActive(inValue == 1);
		soldiers_2.gameObject.SetActive(inValue == 2);

		soldiers_3.gameObject.SetActive(inValue == 3);
		soldiers_4.gameObject.SetActive(inValue == 4);
		soldiers_5.gameObject.SetActive(inValue == 5);
	}

	public void refreshSoldierTimers(float inValue) {
		float pctVal = inValue / Motorcycle_Controller.missileTimerMax;
		// Maps the timer to fifths of its maximum, e.g. a timer at 0.5 of missileTimerMax gives
		// floor(2.5) = 2 and shows wait_2; the full value gives 5, shown like 4 by wait_0, and -1
		// with a positive maximum gives a negative part that hides all five.
		int whichPart = Mathf.FloorToInt(pctVal*5);
		wait_0.gameObject.SetActive(whichPart == 4 || whichPart == 5 );
		wait_1.gameObject.SetActive(whichPart == 3);
		wait_2.gameObject.SetActive(whichPart == 2);
		wait_3.gameObject.SetActive(whichPart == 1);
		wait_4.gameObject.SetActive(whichPart == 0);
	}
	
	public void updateSoldierCount() {
		// Redraws only when the timer or soldier count differs from the values cached at the end
		// of the previous call.
		bool doText = (Motorcycle_Controller.missileTimer != lastMissileTimerValue || !(Motorcycle_Controller.numMissiles == lastMissiles));

		if(lastAltitude != Motorcycle_Controller.altitude || doText) {
			// Exactly one of the two drop lights is active: on at or above minDropHeight, off
			// below it.
			drop_on.gameObject.SetActive(Motorcycle_Controller.altitude >= Motorcycle_Controller.minDropHeight);
			drop_off.gameObject.SetActive(Motorcycle_Controller.altitude < Motorcycle_Controller.minDropHeight);
		}


		if(doText && LevelScript.state != LevelScript.MODE_BRIEFING) {
			// A timer above -1 means reloading, so the gauge replaces the count; otherwise the
			// count is shown and the gauge hidden.
			if(Motorcycle_Controller.missileTimer > -1) {

				refreshSoldierCounters(-1);
				refreshSoldierTimers(Motorcycle_Controller.missileTimer);
			}
			else {
				refreshSoldierTimers(-1);
				refreshSoldierCounters(Motorcycle_Controller.numMissiles);
			}
		}

		lastMissileTimerValue = Motorcycle_Controller.missileTimer;
		lastMissiles = Motorcycle_Controller.numMissiles;
		lastAltitude = Motorcycle_Controller.altitude;
	}

	public void FixedUpdate () {
		if(Motorcycle_Controller.goodToGo) {
			updateSoldierCount();
		}
		if(textCount > -1) {
			if (flashTarg != null)
			{
				// With flashSpeed 20 the arrow texture is enabled for remainders 11 to 19 and
				// disabled for 0 to 10 of every 20 fixed steps; the object itself stays active in
				// both branches.
				if (fixedFrameCount % flashSpeed > flashSpeed/2 )
				{
					if ( !flashTarg.activeSelf )
						flashTarg.SetActive(true);
					if (flashTarg.guiTexture != null && flashTarg.guiTexture.enabled == false)
						flashTarg.guiTexture.enabled = true;
				}
				else
				{
					if ( !flashTarg.activeSelf )
						flashTarg.SetActive(true);
					if (flashTarg.guiTexture != null && flashTarg.guiTexture.enabled == true)
						flashTarg.guiTexture.enabled = false;
				}
			}

			if(!indefinite)
				textCount--;

			// When the countdown reaches -1 the message, arrow and flags are cleared, but the
			// soldier display is left as it is.
			if(textCount == -1) {
				hideAllInstruction();
			}
		}
		fixedFrameCount++;
	}

	public static void setText(string inString) {
		// Clears the previous message first, so outside a ready level this only hides text and
		// shows nothing new.
		hideAllInstruction();
		if(Motorcycle_Controller.goodToGo) {

		lastString = inString;
		self.textCount = textDuration;
		self.textBit1.text = inString; 
		self.textBit2.text = inString;
		self.textBit1.gameObject.SetActive(true);
		self.textBit2.gameObject.SetActive(true);
		self.backPanel.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// With topOnly the soldier and drop textures stay visible; a full hide clears them too.
	/// </summary>
	public static void hideAll(bool topOnly = false) {
		lastString = "...";
		indefinite = false;
		self.textBit1.text = string.Empty;
		self.textBit2.text = string.Empty;
		self.textBit1.gameObject.SetActive(false);
		self.textBit2.gameObject.SetActive(false);
		self.backPanel.gameObject.SetActive(false);
		if(self.flashTarg != null) {
			self.flashTarg.gameObject.SetActive(false);
			self.flashTarg = null;
		}
		
		self.lastMissiles = 0;
		self.lastMissileTimerValue = -1;

		// Ends a pause begun by flashIndefinite; it runs on every hide, timed messages included.
		Persistent.undoHintPause();
		if(!topOnly) {
			self.hideSoldierCount();
			self.drop_on.gameObject.SetActive(false);
			self.drop_off.gameObject.SetActive(false);
		}
	}

	public static void hideAllInstruction() {
		hideAll(true);
		Persistent.self.allowFlashOverwrite = true;
	}

	public static void flashIndefinite(string inString,bool leftArrow = false,
	                                   bool stickArrow = false, bool switchArrow = false,
	                                   bool radarArrow = false,
	                                                                  bool altitude_monitor_arrow = false,
	                                                                  bool soldier_drop_arrow = false) {

		flash(inString,leftArrow,stickArrow,switchArrow,radarArrow,altitude_monitor_arrow,soldier_drop_arrow);
		// Set after flash because flash reaches setText, whose hideAll resets indefinite to false.
		indefinite = true;
		Persistent.doHintPause();
	}

	public static void flashIndefiniteNoPause(string inString,bool leftArrow = false,
	                                   bool stickArrow = false, bool switchArrow = false,
	                                   bool radarArrow = false,
	                                                                  bool altitude_monitor_arrow = false,
	                                                                  bool soldier_drop_arrow = false) {

		flash(inString,leftArrow,stickArrow,switchArrow,radarArrow,altitude_monitor_arrow,soldier_drop_arrow);
		indefinite = true;

	}

	/// <summary>
	/// Repeating the current text does nothing, so calling this every frame does not restart the
	/// countdown or the arrow.
	/// </summary>
	public static void flash(string inString,bool leftArrow = false,
	                                   bool stickArrow = false, bool switchArrow = false,
	                                   bool radarArrow = false,
	                                                                  bool altitude_monitor_arrow = false,
	                                                                  bool soldier_drop_arrow = false) {
		if(inString != lastString) {
			BatteryIndicator.setText(inString);
			// Each flashArrow call hides the previous target, so when several flags are true only
			// the last one in this order stays shown, e.g. left and radar together leave the radar
			// arrow.
			BatteryIndicator.flashArrow(null);

			if(leftArrow) {
				BatteryIndicator.flashArrow(self.arrow_left);
			}
			if(stickArrow) {
				BatteryIndicator.flashArrow(self.arrow_stick);
			}
			if(switchArrow) {
				BatteryIndicator.flashArrow(self.arrow_switch);
			}
			if(radarArrow) {
				BatteryIndicator.flashArrow(self.arrow_radar);
			}
			if(altitude_monitor_arrow) {
				BatteryIndicator.flashArrow(self.arrow_altitude_monitor);
			}
			if(soldier_drop_arrow) {
				BatteryIndicator.flashArrow(self.arrow_soldier_drop);
			}
		}
	}

	/// <summary>
	/// Only one arrow is tracked; passing null hides the current one without showing another.
	/// </summary>
	public static void flashArrow(GameObject go) {
		if(self.flashTarg != null) {
			self.flashTarg.gameObject.SetActive(false);
		}
		self.flashTarg = go;
		if(go != null) {
			go.gameObject.SetActive(true);
		}


	}

}
