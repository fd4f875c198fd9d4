/*
 * Runs the level select screen and the life of a level. Up to 20 buttons named "1" to "20" get a
 * material from their stored badge count, and clicks or touches on them open a brief screen. From
 * there, loadFromBrief starts a countdown that tick drains before the level and bike prefabs are
 * built. Play begins only after both prefabs report back through RegisterLevelDidLoad and
 * RegisterBikeDidLoad, in either order. LevelComplete and LevelCrash end the run and write
 * progress to PlayerPrefs, and all of these steps share the static flags playing, loading and
 * currentLevelID.
 */
using UnityEngine;

public class Menu_LevelSelect : MonoBehaviour {
	public GameObject loadingScreen;
	public mobileControlsCS mobControls;
	public iPhoneTextCS phoneText;
	
	public GUITexture moreGamesButton;

	/// <summary>
	/// Set in Awake; every static method here reaches the scene objects through it, so it must
	/// exist before any of them run.
	/// </summary>
	public static Menu_LevelSelect self;
	public static bool playing = false;
	public static bool loading = false;
	/// <summary>
	/// Stays at -1 while idle; LoadLevel sets it to 5 and tick counts it back down to -1.
	/// </summary>
	private static int loadingCounter = -1;
	public static bool has_selected_one_level = false;
	/// <summary>
	/// Name of the Resources prefab built as the player's vehicle on each load.
	/// </summary>
	public static string bikeString = "plane_707";
	/// <summary>
	/// Set by show so that the next Update, which needs Camera.main, redraws the buttons.
	/// </summary>
	private static bool needsRefresh = false;
	private int frameCount = 0;

	void Start () {
	}

	void Awake(){self = this;}

	private void refresh(){
		needsRefresh = false;
		// A missing key reads as 0, so on a first run level 1 is unlocked.
		if(PlayerPrefs.GetInt("levelMax") == 0){
			PlayerPrefs.SetInt("levelMax",1);//force the unlock of level 1
			PlayerPrefs.SetInt("badges_1",1);//also make sure there is an entry for the badges.. won't be used, as level is auto-complete, but still
		}


		// Button objects are found by name, so button n must be named exactly n.ToString(); a
		// number with no matching object is skipped.
		for(int n = 1; n <= 20; n++){
			if(GameObject.Find(n.ToString())){
				int badges = PlayerPrefs.GetInt("badges_"+n.ToString(),0);
				// Only buttons with at least one badge can be hit by the raycast in Update, unless
				// testing is on.
				GameObject.Find(n.ToString()).collider.enabled = badges > 0 || Persistent.testing;

				Renderer r = GameObject.Find(n.ToString()).renderer;
				r.enabled = true;
				// Badge 1 means unlocked but unrated, and 2 to 4 match the star counts written by
				// LevelComplete; 0 or anything above 4 shows the lock.
				switch(badges){
				default:r.material = Persistent.self.material_select_lock;break;
				case 1:r.material = Persistent.self.materials_select_blank;break;
				case 2:r.material = Persistent.self.material_select_one;break;
				case 3:r.material = Persistent.self.material_select_two;break;
				case 4:r.material = Persistent.self.material_select_full;break;
				}
			}
		}
		if(Persistent.testing == true){
			for(int n = 1; n <= 20; n++){
				((MeshRenderer)GameObject.Find(n.ToString()).GetComponent(typeof(MeshRenderer))).enabled = false;
			}
		}
	}

	void FixedUpdate(){
		if(playing == true){
			// levelFrameCount counts physics steps of the current run only and is reset in
			// ClearLevel.
			levelFrameCount++;
		}
		frameCount++;
	}
	void Update(){
		if(!Camera.main){return;}

		// The refresh is deferred to here because show can run when no camera is active yet.
		if(needsRefresh)this.refresh();
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

		// F4 only turns testing on; nothing here turns it off again.
		if(Input.GetKeyDown(KeyCode.F4) && !Persistent.testing){
			Persistent.testing = true;
			this.refresh();
		}

		RaycastHit hit;
		// Only hit objects that carry a MeshRenderer count, so buttons hidden in testing mode keep
		// their colliders but must have the renderer component.
		if(Physics.Raycast(ray, out hit) && Input.GetMouseButtonDown(0) && hit.collider != null && hit.collider.gameObject.GetComponent(typeof(MeshRenderer)) != null){
			if(hit.collider.gameObject.name == "undo"){
				if(Persistent.testing == false){
					// The counter climbs only from 1 to 2 or from 3 to 4, and any other value
					// falls back to 0. A press at 2, for example, resets it.
					if(Persistent.self.debugEnterCount == 1 || Persistent.self.debugEnterCount == 3){Persistent.self.debugEnterCount++;}
					else{Persistent.self.debugEnterCount = 0;}
				}
				showIntro();
			}else if(hit.collider != null){
				// Any other hit object's name is read as its level number, such as "7" for level
				// 7.
				int level = int.Parse(hit.collider.gameObject.name);
				LoadLevel(level,true);
			}
		}
		foreach(Touch touch in Input.touches){
			if(touch.phase == TouchPhase.Began){
				ray = Camera.main.ScreenPointToRay(touch.position);
				RaycastHit touchHit;
				// "undo" is left to the mouse branch, which a touch also drives.
				if(Physics.Raycast(ray, out touchHit) && touchHit.collider != null && touchHit.collider.gameObject.name != "undo"){
					int level = int.Parse(touchHit.collider.gameObject.name);
					LoadLevel(level,true);
				}
			}
		}

		// Escape is checked only on the bare menu, not while a level loads or runs.
		if(loading == false && playing == false){
			Persistent.checkEscapeKeyForExitScreen();
		}
	}


	public static void showIntro(){
		ClearLevel();
		LoopScript.reset();
		self.gameObject.SetActive(false);
		AdvertButton.hide();
		AdvertButton.hide();
		if(MenuButton.currentAdvertButton != null){
			MenuButton.currentAdvertButton.reLockButton();
		}
		Menu_Intro.self.gameObject.SetActive(true);
	}

	public static void ClearLevel(bool reloadingSameLevel = false){


		Persistent.isUIHidden = false;
		Persistent.doHintPause();
		ControlHandler.resetJoysticks();


		reloadingSameLevel = false;
		ControlHandler.throttleDown = false;
		Persistent.crash_reason = Persistent.CRASH_REASON_TOOCLOSE;
		Persistent.self.radar_quad.SetActive(false);
		Persistent.self.velo_quad.SetActive(false);
		Persistent.self.altimeter_quad.SetActive(false);
		if(bikeInstance != null){Destroy(bikeInstance);bike_has_loaded = false;}
		// Because reloadingSameLevel is set false just above, an existing level instance is
		// destroyed here, and its loaded flag is reset so RegisterLevelDidLoad must fire again.
		if(reloadingSameLevel == false && levelInstance != null){Destroy(levelInstance);level_has_loaded = false;}
		BatteryIndicator.flashArrow(null);
		Persistent.Toast(string.Empty);
		MeshRadar.clearTargets();
		Fire.clearList();
		if(reloadingSameLevel == false){
			// currentLevelID is back to 0 after this, so in continueLoadingLevel the check against
			// inLevel passes for every level number other than 0.
			currentLevelID = 0;
		}
		LevelScript.clearMe();
		Menu_Ingame.clearMe();
		ControlHandler.hideControls();
		iPhoneTextCS.clearMe();
		playing = false;
		levelFrameCount = 0;
		Wrapper.cleanup();
		Explodable.restoreObjects();
		Missile.clearList();
		BatteryIndicator.finger_down_on_soldiers = -1;
		AdvertButton.hide();
		LoopScript.reset();
	}
	public static void nextLevel(){
		if(!Persistent.disableAds){
			AdHandler.showLargeAd();
		}
		// Goes through the brief screen like a menu choice.
		LoadLevel(currentLevelID + 1,true);
	}

	public static void restartLevel(){
		// Skips the brief and goes straight to the loading countdown.
		LoadLevel(currentLevelID);
	}

	/// <summary>
	/// Each call takes one off the counter. Starting at 5, the sixth call brings it to -1 and
	/// builds the level.
	/// </summary>
	public void tick(){
		if(loadingCounter > -1){
			loadingCounter--;
			if(loadingCounter == -1){
				continueLoadingLevel(levelCache);				
			}
		}
	}

	private static int briefCache = -1;
	/// <summary>
	/// With showBrief, the level is only kept in briefCache for loadFromBrief. Without it, the
	/// loading screen shows and the countdown starts.
	/// </summary>
	public static void LoadLevel(int inLevel,bool showBrief = false){
		if(showBrief){
			briefCache = inLevel;
			self.gameObject.SetActive(false);
			Menu_Ingame.showBriefScreen(inLevel);
		}
		else{
			// Missiles check this flag before they act.
			has_selected_one_level = true;
			self.loadingScreen.SetActive(true);
			loading = true;
			levelCache = inLevel;
			loadingCounter = 5;
			AdvertButton.hide();
			LoopScript.reset();
		}
	}

	public static void loadFromBrief(){
		ClearLevel();
		LoadLevel(briefCache);
	}
	private static int levelCache = -1;
	
	private static void continueLoadingLevel(int inLevel){
		ClearLevel();
		self.gameObject.SetActive(false);
		levelCache = -1;
		string levelString = "lev_"+inLevel.ToString();	
		// Resource names follow "lev_" plus the number, so level 3 loads "lev_3".
		if(currentLevelID != inLevel)levelInstance = (GameObject)Instantiate(Resources.Load(levelString, typeof(GameObject)));
		bikeInstance = (GameObject)Instantiate(Resources.Load(bikeString, typeof(GameObject)));
		currentLevelID = inLevel;
		// Kept so that LevelComplete and LevelCrash know whether to show the advert button.
		adDidLoad = IASConnect.simpleAdvert(false);
		self.gameObject.SetActive(false);
	}

	public static void show(bool goStraightToIntro = false){
		if(Persistent.self != null && Persistent.disableAds==false){
			AdHandler.hideAdverts();
			AdHandler.showTopRightAdvert(true,false);
		}

		AdvertButton.hide();
		ClearLevel();
		CameraFollow2D.self.oldMode = true;
		CameraFollow2D.setCamPos();
		// No redraw happens here; the flag hands the work to the next Update.
		needsRefresh = true;
		if(self != null){
			self.gameObject.SetActive(true);
		}
	}

	//Count loaded things, and start the level once level AND bike are both loaded
	public static void RegisterBikeDidLoad(){bike_has_loaded = true;if(bike_has_loaded == true && level_has_loaded == true){LoadingComplete();}}
	/// <summary>
	/// The flags are cleared only when ClearLevel destroys the instances, so each load needs both
	/// calls again.
	/// </summary>
	public static void RegisterLevelDidLoad(){level_has_loaded = true;if(bike_has_loaded == true && level_has_loaded == true){LoadingComplete();}}
	private static void LoadingComplete(){
		CameraFollow2D.self.oldMode = false;
		ControlHandler.showControls();
		BatteryIndicator.goingForward = true;
		BatteryIndicator.force_update();
		self.loadingScreen.SetActive(false);
		self.phoneText.gameObject.SetActive(true);
		iPhoneTextCS.setText(string.Empty);

		if(Persistent.disableAds==false)AdHandler.hideAdverts();

		Persistent.toastTimer = 1;
		// numPlays counts every level start and is stored across sessions.
		int numPlays = PlayerPrefs.GetInt("numPlays",0);
		numPlays++;
		PlayerPrefs.SetInt("numPlays",numPlays);
		playing = true;
		loading = false;
		Persistent.self.radar_quad.SetActive(true);
		Persistent.self.velo_quad.SetActive(true);
		Persistent.self.altimeter_quad.SetActive(true);
	}

	public static void LevelComplete(){
		playing = false;
		Motorcycle_Controller.setFinished();
		Motorcycle_Controller.isControllable = false;
		// levelMax only rises, and only by finishing the highest unlocked level. With levelMax 3,
		// finishing level 3 makes it 4, while finishing level 2 leaves it at 3. At 20 it stops.
		if(PlayerPrefs.GetInt("levelMax") <= currentLevelID && PlayerPrefs.GetInt("levelMax") != 20){
			PlayerPrefs.SetInt("levelMax",currentLevelID+1);
		}
		ControlHandler.hideBottomControls();
		Menu_Ingame.showLevelPassed();
		if(adDidLoad){AdvertButton.show();}
		GoogleAnalytics.Instance.LogEvent ("Level Passed", "Level " + currentLevelID, "", 0);
		iPhoneTextCS.self.gameObject.SetActive(false);
		showMiddleAdmob();
		MeshRadar.setPos();
		MeshVelo.setPos();
		MeshAltimeter.setPos();
		Persistent.self.radar_quad.SetActive(false);
		Persistent.self.velo_quad.SetActive(false);
		Persistent.self.altimeter_quad.SetActive(false);
		
		// Stars run from 2 to 4: the base is 2, plus one for all loops and one for time left. A
		// stored rating is only ever raised.
		int stars = 2;
		if(LoopScript.did_get_all_loops == true){stars++;}
		if(Motorcycle_Controller.timeLeft > 0){stars++;}
		if(stars > PlayerPrefs.GetInt("badges_"+currentLevelID)){PlayerPrefs.SetInt("badges_"+currentLevelID,stars);}
		// Badge 1 marks the next level as unlocked but unrated; a rating it already has is kept.
		if(PlayerPrefs.GetInt("badges_"+(currentLevelID+1).ToString()) < 1){PlayerPrefs.SetInt("badges_"+(currentLevelID+1).ToString(),1);}
	}

	public static void LevelCrash(){
		playing = false;
		Motorcycle_Controller.setCrashed();
		Menu_Ingame.showRestartScreenBasic();
		if(adDidLoad){AdvertButton.show();}
		GoogleAnalytics.Instance.LogEvent ("Level Failed", "Level " + currentLevelID, "", 0);
		// The third argument reports how far the ring counter got before the crash.
		GoogleAnalytics.Instance.LogEvent ("Failed rings collected", "Level " + currentLevelID, "Collected " + LoopScript.currentId, 0);
		iPhoneTextCS.self.gameObject.SetActive(false);
		showMiddleAdmob();
		Persistent.self.radar_quad.SetActive(false);
		Persistent.self.velo_quad.SetActive(false);
		Persistent.self.altimeter_quad.SetActive(false);
	}

	public static void showMiddleAdmob(){
		if(Persistent.self != null && Persistent.disableAds==false){
			AdHandler.hideAdverts();
			AdHandler.showTopRightAdvert(true,false);
		}
	}

	private static GameObject bikeInstance;
	private static GameObject levelInstance;
	public static int currentLevelID = 0;

	/// <summary>
	/// Counted in FixedUpdate only while playing is true.
	/// </summary>
	public static int levelFrameCount = 0;


	private static bool level_has_loaded = false;
	private static bool bike_has_loaded = false;//lets us queue AFTER things have loaded
	private static bool adDidLoad = false;
}
