// Scene 1: the cameras, the managers, the HUD and cockpit, the controls and every menu screen with
// its texts and buttons, fields bound as the scripts read them.
using UnityEngine;

static class Scene
{
	public static void Build()
	{
		// The tag lets Camera.main find this camera, which Program.Click uses to aim at world
		// objects.
		GameObject mainCamera = Make.Obj("Main Camera", null, new Vector3(0, 0, -10));
		mainCamera.tag = "MainCamera";
		Camera cam = mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<CameraFollow2D>();
		// The back camera is handed to Persistent as secondCamera at the end of Build.
		Camera backCamera = Make.Obj("Back Camera", null, new Vector3(0, 0, -10)).AddComponent<Camera>();

		SoundHandler sound = Make.Obj("sound", null, Vector3.zero).AddComponent<SoundHandler>();
		sound.chatterClips = new AudioClip[] { Make.Clip("chatter_1"), Make.Clip("chatter_2") };
		sound.clip_crash = Make.Clip("crash");
		sound.clip_crash_2 = Make.Clip("crash_2");
		sound.clip_button = Make.Clip("button");
		sound.clip_typewriter = Make.Clip("typewriter");
		sound.clip_gear_up = Make.Clip("gear_up");
		sound.clip_gear_down = Make.Clip("gear_down");
		sound.clip_stall = Make.Clip("stall");
		sound.clip_touch = Make.Clip("touch");
		sound.clip_pop = Make.Clip("pop");
		sound.clip_water_external = Make.Clip("water");
		sound.clip_parachute_open = Make.Clip("parachute_open");
		Make.Obj("pool", null, Vector3.zero).AddComponent<PoolManager>();
		// The two loop materials are for rings that are enabled and rings that are disabled.
		LoopManager loops = Make.Obj("loops", null, Vector3.zero).AddComponent<LoopManager>();
		loops.mat_loop_enabled = Make.Mat("loop_enabled");
		loops.mat_loop_disabled = Make.Mat("loop_disabled");

		// The radar, speed gauge and altimeter each get the main camera, and Persistent receives
		// all three objects at the end.
		MeshRadar radar = Make.Mesh("radar", null, Vector3.zero, "radar").AddComponent<MeshRadar>();
		// The testing-mode click raycasts for the radar; the plane passes through it.
		Make.Box(radar.gameObject, new Vector3(0.1f, 0.1f, 0.01f), true);
		radar.gameObject.tag = "IgnorePlane";
		radar.MainCamera = cam;
		radar.mat_yellow = Make.Mat("dot_yellow");
		radar.mat_green = Make.Mat("dot_green");
		radar.mat_white = Make.Mat("dot_white");
		radar.mat_red = Make.Mat("dot_red");
		radar.mat_grey = Make.Mat("dot_grey");
		MeshVelo velo = Make.Mesh("speed", null, Vector3.zero, "speed_gauge").AddComponent<MeshVelo>();
		velo.MainCamera = cam;
		velo.needleHolder = Make.Mesh("speed_needle", velo.gameObject, Vector3.zero, "needle");
		MeshAltimeter altimeter = Make.Mesh("altitude", null, Vector3.zero, "altitude_gauge").AddComponent<MeshAltimeter>();
		altimeter.MainCamera = cam;
		altimeter.needleHolder = Make.Mesh("altitude_needle", altimeter.gameObject, Vector3.zero, "needle");

		iPhoneTextCS hud = Make.Text("hud", null, 0.5f, 0.95f).gameObject.AddComponent<iPhoneTextCS>();
		// As a child of the HUD, the shadow's position is an offset, so it sits at (0.502, 0.948),
		// 0.002 to the right of and below the text.
		hud.subFont = Make.Text("hud_shadow", hud.gameObject, 0.002f, -0.002f).gameObject;

		ControlHandler controls = Make.Obj("controls", null, Vector3.zero).AddComponent<ControlHandler>();
		controls.stick = Make.Tex("stick", controls.gameObject, 0.12f, 0.2f, 120, 120);
		controls.lever = Make.Tex("lever", controls.gameObject, 0.93f, 0.25f, 60, 160);
		controls.lever.gameObject.AddComponent<Lever>();
		controls.brake = Make.Tex("brake", controls.gameObject, 0.6f, 0.1f, 80, 60);
		controls.gameObject.AddComponent<mobileControlsCS>();
		// This hides the stick, lever and brake, so they appear only when
		// ControlHandler.showControls activates them.
		foreach (Transform t in controls.transform) {
			t.gameObject.SetActive(false);
		}

		Cockpit();

		GameObject intro = Make.Obj("intro", null, Vector3.zero);
		Menu_Intro menuIntro = intro.AddComponent<Menu_Intro>();
		Make.Text("title", intro, 0.5f, 0.8f, "Seaplane Missions").gameObject.AddComponent<SubText>();
		// Each lambda sets the one MenuButton flag that marks what the button does. Only the
		// more-games button is kept, and the level select reuses its texture below.
		Make.Button("digital", intro, 0.35f, 0.5f, b => b.digitalButton = true);
		Make.Button("analogue", intro, 0.65f, 0.5f, b => b.analogueButton = true);
		menuIntro.moreGamesButton = Make.Button("moregames", intro, 0.35f, 0.3f, b => b.moreGamesButton = true).gameObject;
		Make.Button("rateme", intro, 0.65f, 0.3f, b => b.rateMeButton = true);

		GameObject select = Make.Obj("levelselect", null, Vector3.zero);
		Menu_LevelSelect levelSelect = select.AddComponent<Menu_LevelSelect>();
		for (int n = 1; n <= 20; n++) {
			// The tiles form a five-wide grid named "1" to "20". For example, n = 1 is at (-4, 2),
			// n = 5 at (4, 2), n = 6 at (-4, 0.5) and n = 20 at (4, -2.5). The box also gives
			// Program.Click a bounds centre to aim at.
			Make.Box(Make.Mesh(n.ToString(), select, new Vector3(-4 + 2 * ((n - 1) % 5), 2 - 1.5f * ((n - 1) / 5), 0), "select_blank"), new Vector3(1.2f, 1, 0.2f));
		}
		Make.Box(Make.Mesh("undo", select, new Vector3(-6, -3.5f, 0), "undo"), new Vector3(1.2f, 1, 0.2f));
		// The loading texture has no parent and starts hidden.
		levelSelect.loadingScreen = Make.Tex("loading", null, 0.5f, 0.5f, 200, 60).gameObject;
		levelSelect.loadingScreen.SetActive(false);
		levelSelect.phoneText = hud;
		levelSelect.moreGamesButton = menuIntro.moreGamesButton.guiTexture;
		levelSelect.mobControls = controls.GetComponent<mobileControlsCS>();
		// The intro holds the level-select object, which starts hidden.
		menuIntro.levelSelect = select;
		select.SetActive(false);

		Ingame();

		// Persistent is built last, once every object its fields point to exists.
		Persistent persistent = Make.Obj("persistent", null, Vector3.zero).AddComponent<Persistent>();
		persistent.secondCamera = backCamera;
		persistent.radar_quad = radar.gameObject;
		persistent.velo_quad = velo.gameObject;
		persistent.altimeter_quad = altimeter.gameObject;
		// The hit sound plays from an AudioSource on Persistent's own object.
		persistent.hitSource = persistent.gameObject.AddComponent<AudioSource>();
		persistent.introMenu = intro;
		// The toast and its shadow are offset by 0.002 and 0.002, and both start hidden.
		persistent.toast1 = Make.Text("toast", null, 0.5f, 0.6f);
		persistent.toast2 = Make.Text("toast_shadow", null, 0.502f, 0.598f);
		persistent.toast1.gameObject.SetActive(false);
		persistent.toast2.gameObject.SetActive(false);
		// These are the materials for the level-select tiles, including the blank one the tiles
		// start with.
		persistent.material_select_lock = Make.Mat("select_lock");
		persistent.material_select_one = Make.Mat("select_one");
		persistent.material_select_two = Make.Mat("select_two");
		persistent.material_select_full = Make.Mat("select_full");
		persistent.materials_select_blank = Make.Mat("select_blank");
	}

	/// <summary>
	/// The cockpit panel: hint texts and arrows, the reverse switch, soldier count, drop timer and
	/// drop-height lights; all hidden until a level shows them.
	/// </summary>
	static void Cockpit()
	{
		GameObject go = Make.Obj("cockpit", null, Vector3.zero);
		BatteryIndicator b = go.AddComponent<BatteryIndicator>();
		// The panel and the hint share one spot, with the hint's shadow offset 0.002 right and
		// down.
		b.backPanel = Make.Tex("panel", go, 0.5f, 0.75f, 400, 60);
		b.textBit1 = Make.Text("hint", go, 0.5f, 0.75f);
		b.textBit2 = Make.Text("hint_shadow", go, 0.502f, 0.748f);
		// The forward and reverse textures stack on the same spot.
		b.indicator_on = Make.Tex("forward", go, 0.75f, 0.1f, 60, 60);
		b.indicator_off = Make.Tex("reverse", go, 0.75f, 0.1f, 60, 60);
		// Six soldier textures share one spot and go into fields soldiers_0 to soldiers_5.
		GUITexture[] soldiers = new GUITexture[6];
		for (int i = 0; i < 6; i++) {
			soldiers[i] = Make.Tex("soldiers_" + i, go, 0.9f, 0.5f, 60, 60);
		}
		b.soldiers_0 = soldiers[0]; b.soldiers_1 = soldiers[1]; b.soldiers_2 = soldiers[2];
		b.soldiers_3 = soldiers[3]; b.soldiers_4 = soldiers[4]; b.soldiers_5 = soldiers[5];
		// Likewise, five wait textures share one spot and go into wait_0 to wait_4.
		GUITexture[] wait = new GUITexture[5];
		for (int i = 0; i < 5; i++) {
			wait[i] = Make.Tex("wait_" + i, go, 0.9f, 0.5f, 60, 60);
		}
		b.wait_0 = wait[0]; b.wait_1 = wait[1]; b.wait_2 = wait[2]; b.wait_3 = wait[3]; b.wait_4 = wait[4];
		b.drop_on = Make.Tex("drop_on", go, 0.9f, 0.62f, 40, 20);
		b.drop_off = Make.Tex("drop_off", go, 0.9f, 0.62f, 40, 20);
		// Each arrow sits near what it points at: the lever arrow, held in arrow_left, is near the
		// lever at (0.93, 0.25); the stick arrow is above the stick; and the switch arrow is above
		// the reverse switch.
		b.arrow_left = Make.Tex("arrow_lever", go, 0.85f, 0.3f, 40, 40).gameObject;
		b.arrow_stick = Make.Tex("arrow_stick", go, 0.2f, 0.35f, 40, 40).gameObject;
		b.arrow_switch = Make.Tex("arrow_switch", go, 0.75f, 0.2f, 40, 40).gameObject;
		b.arrow_radar = Make.Tex("arrow_radar", go, 0.85f, 0.8f, 40, 40).gameObject;
		b.arrow_altitude_monitor = Make.Tex("arrow_altitude", go, 0.15f, 0.8f, 40, 40).gameObject;
		b.arrow_soldier_drop = Make.Tex("arrow_drop", go, 0.9f, 0.4f, 40, 40).gameObject;
		// Only the children are hidden; the cockpit object keeps BatteryIndicator active.
		foreach (Transform t in go.transform) {
			t.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The in-level screens under Menu_Ingame, each hidden until shown.
	/// </summary>
	static void Ingame()
	{
		GameObject go = Make.Obj("ingame", null, Vector3.zero);
		Menu_Ingame m = go.AddComponent<Menu_Ingame>();

		// The win screen has a text with its shadow, two wings animated by Winimation, and "next"
		// and "menu" buttons.
		m.WinScreen = Make.Obj("win", go, Vector3.zero);
		m.winText1 = Make.Text("win_text", m.WinScreen, 0.5f, 0.6f);
		m.winText2 = Make.Text("win_text_shadow", m.WinScreen, 0.502f, 0.598f);
		Winimation medal = m.WinScreen.AddComponent<Winimation>();
		medal.leftWingObject = Make.Tex("left_wing", m.WinScreen, 0.4f, 0.75f, 60, 40).gameObject;
		medal.rightWingObject = Make.Tex("right_wing", m.WinScreen, 0.6f, 0.75f, 60, 40).gameObject;
		Make.Button("next", m.WinScreen, 0.6f, 0.35f, b => b.nextButton = true);
		Make.Button("menu", m.WinScreen, 0.4f, 0.35f, b => b.menuButton = true);

		// The win screen for the last level has a fixed text and only a "next" button.
		m.WinScreenLastLevel = Make.Obj("win_last", go, Vector3.zero);
		Make.Text("last_text", m.WinScreenLastLevel, 0.5f, 0.6f, "Every mission flown!");
		Make.Button("last_next", m.WinScreenLastLevel, 0.5f, 0.35f, b => b.nextButton = true);

		m.RestartScreenBasic = Make.Obj("crash", go, Vector3.zero);
		m.restartText1 = Make.Text("crash_text", m.RestartScreenBasic, 0.5f, 0.6f);
		m.restartText2 = Make.Text("crash_text_shadow", m.RestartScreenBasic, 0.502f, 0.598f);
		// The retry button sets both restartButton and restartIngame.
		Make.Button("retry", m.RestartScreenBasic, 0.6f, 0.35f, b => { b.restartButton = true; b.restartIngame = true; });
		Make.Button("crash_menu", m.RestartScreenBasic, 0.4f, 0.35f, b => b.menuButton = true);

		m.briefScreen = Make.Obj("brief", go, Vector3.zero);
		m.briefReader = m.briefScreen.AddComponent<BriefReader>();
		m.briefReader.titleFont = Make.Text("brief_title", m.briefScreen, 0.5f, 0.85f);
		m.briefReader.titleFontb = Make.Text("brief_title_shadow", m.briefScreen, 0.502f, 0.848f);
		m.briefReader.contentFont = Make.Text("brief_text", m.briefScreen, 0.05f, 0.7f);
		m.briefReader.contentFontb = Make.Text("brief_text_shadow", m.briefScreen, 0.052f, 0.698f);
		// The arrays hold 21 entries so that level n indexes them directly from 1 to 20; entry 0
		// stays null.
		m.briefReader.t_src = new string[21];
		m.briefReader.d_src = new string[21];
		for (int n = 1; n <= 20; n++) {
			m.briefReader.t_src[n] = "Sortie " + n;
			m.briefReader.d_src[n] = "Taxi through the three waypoints, stop in the pickup zone to take the soldier and the jeep on board, drop a soldier on the target from a safe height and land at the exit zone.";
		}
		Make.Button("go", m.briefScreen, 0.5f, 0.2f, b => b.briefButton = true);

		m.backScreen = Make.Obj("back", go, Vector3.zero);
		// Every button on the back screen sets secondCamera, and the ad button also gets a
		// PreBanner.
		Make.Button("continue", m.backScreen, 0.6f, 0.4f, b => { b.secondCamera = true; b.preExit_ContinueButton = true; });
		Make.Button("exit", m.backScreen, 0.4f, 0.4f, b => { b.secondCamera = true; b.preExit_ExitButton = true; });
		MenuButton ad = Make.Button("exit_ad", m.backScreen, 0.5f, 0.25f, b => { b.secondCamera = true; b.preExit_AdButton = true; });
		ad.gameObject.AddComponent<PreBanner>();

		m.rateScreen = Make.Obj("rate", go, Vector3.zero);
		Make.Button("yes_enjoy", m.rateScreen, 0.3f, 0.4f, b => b.yesEnjoyButton = true);
		Make.Button("yes_rate", m.rateScreen, 0.5f, 0.4f, b => b.yesRateButton = true);
		Make.Button("no_rate", m.rateScreen, 0.7f, 0.4f, b => b.noRateButton = true);

		// The restart screen, the menu background and the enjoy screen are left empty.
		m.RestartScreen = Make.Obj("restart", go, Vector3.zero);
		m.MenuBackground = Make.Obj("menu_background", go, Vector3.zero);
		m.enjoyScreen = Make.Obj("enjoy", go, Vector3.zero);
		// The click guard is a 120 by 40 texture centred at screen fraction (0, 0).
		m.clickGuard = Make.Tex("guard", go, 0, 0).gameObject;
		// Each screen is hidden, while the ingame object itself stays active with Menu_Ingame.
		foreach (Transform t in go.transform) {
			t.gameObject.SetActive(false);
		}
	}
}
