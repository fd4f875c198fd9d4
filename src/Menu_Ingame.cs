/*
 * Controls the in-game overlay panels: win, restart, brief, enjoy, rate and the back/exit screen.
 * They are reached through static methods on one persistent instance. The first instance survives
 * scene loads and any later copy destroys itself, so every static call goes through self. Most
 * panels are shown with clickGuard, and several methods switch HUD controls, adverts and cameras
 * off or on along with them.
 */
using UnityEngine;

public class Menu_Ingame : MonoBehaviour {
    public GameObject WinScreen;
    public GameObject WinScreenLastLevel;
    public GameObject RestartScreen;
    public GameObject MenuBackground;
    public GameObject enjoyScreen;
    public GameObject rateScreen;
    public GameObject clickGuard;
    public GameObject RestartScreenBasic;
    public GameObject briefScreen;
    public GameObject backScreen;
    public BriefReader briefReader;
    public static Menu_Ingame self;
    static bool created = false;
    public static bool shownOneBrief = false;

    /// <summary>
    /// Indexed by the stored medal value; showRestartScreen only ever writes 0 to 4.
    /// </summary>
    public static string[] medalNames = new string[] {
        "Bronze",
        "Silver",
        "Gold",
        "Platinum",
        "Awesome",
        "Cheater"
    };
    
    /// <summary>
    /// Deactivates every panel and the click guard. It does nothing before an instance exists, but
    /// each panel field must be assigned once it does.
    /// </summary>
    public static void clearMe() {
        if (self != null) {
            self.WinScreen.SetActive(false);
            self.WinScreenLastLevel.SetActive(false);
            self.RestartScreen.SetActive(false);
            self.MenuBackground.SetActive(false);
            self.enjoyScreen.SetActive(false);
            self.rateScreen.SetActive(false);
            self.clickGuard.SetActive(false);
            self.RestartScreenBasic.SetActive(false);
            self.briefScreen.SetActive(false);
            self.backScreen.SetActive(false);
        }
    }
	void Awake () {
        if (!created) {
            DontDestroyOnLoad ( gameObject );
            created = true;
            self = this;

            if (clickGuard != null) {
                // Sizes the guard to the screen resolution at the moment of first Awake.
                clickGuard.GetComponent<GUITexture>().pixelInset = new Rect( 
                0, 
                0, 
                Screen.width, 
                Screen.height );
            }
        } else {
            Destroy ( gameObject );
        }
	}
    public static void showBriefScreen(int inLevel) {
        //reset. Can be called after exiting menu, then reentering
        //without switching levels
        BriefReader.self = self.briefReader;
		// Sets BriefReader.self first so values load into this menu's reader after leaving and
		// re-entering the menu.
		BriefReader.setValuesForLevel( inLevel );
		Persistent.self.disableUI();
		
        self.clickGuard.SetActive(true);
        self.briefScreen.SetActive(true);
        // The static flag means a large ad comes with only the first brief of the run.
        if (!shownOneBrief) {
            shownOneBrief = true;
            AdHandler.showLargeAd();
        }
	}
    public static void showEnjoyScreen() {
        Persistent.self.disableUI();
        self.enjoyScreen.SetActive(true);
        self.clickGuard.SetActive(true);
        
	}
    public static void showRateScreen() {
        // Hides every other panel, text and control before showing the rate screen, so it is shown
        // alone with the click guard.
        clearMe();
        iPhoneTextCS.clearMe();
        ControlHandler.hideControls();
        
        AdHandler.hideAdverts();
        self.rateScreen.SetActive(true);
        self.clickGuard.SetActive(true);
        AdvertButton.hide();
    }
    public static void showLevelPassed() {
        

        Winimation.leftWing = true;
        Winimation.rightWing = true;
        string s = "Full completion!";
        if (Motorcycle_Controller.timeLeft <= 0f) {
            s = "Penalty: Late arrival!";
            Winimation.leftWing = false;
        }
        // Checked after the late-arrival case, so going off course overrides that text when both
        // apply. Each penalty only clears its own wing.
        if (!LoopScript.did_get_all_loops) {
            s = "Penalty: Went off course!";
            Winimation.rightWing = false;
        }
        Winimation.shouldReset = true;
		self.winText1.text = s;
		self.winText2.text = s;

        if (Menu_LevelSelect.currentLevelID != 20) {
            self.WinScreen.SetActive(true);
        } else {
            self.WinScreenLastLevel.SetActive(true);
        }
    }
    public static void showBackScreen( int nextScreen = 0 ) {
        // Moves input to the second camera, which makes buttons flagged secondCamera the only ones
        // that respond.
        CameraFollow2D.self.GetComponent<Camera>().enabled = false;
        Persistent.self.secondCamera.enabled = true;

        if (Menu_LevelSelect.playing) Motorcycle_Controller.pause();
        self.backScreen.SetActive(true);

        AdHandler.hideAdverts();
        GoogleAnalytics.Instance.LogScreen("Exit Screen");
        GoogleAnalytics.Instance.LogEvent("ExitMenu", "Opened", "Level " + Menu_LevelSelect.currentLevelID, 0);
    }
    public static void hideBackScreen() {
        Persistent.self.secondCamera.enabled = false;
        CameraFollow2D.self.GetComponent<Camera>().enabled = true;

        // Reverses showBackScreen in the opposite order. It unpauses only if a level is playing,
        // matching the pause condition.
        if (Menu_LevelSelect.playing)  Motorcycle_Controller.unpause();
        self.backScreen.SetActive(false);
        GoogleAnalytics.Instance.LogEvent("ExitMenu", "Menu Closed", "Level " + Menu_LevelSelect.currentLevelID, 0);        
    }
    public static void showRestartScreenBasic() {
        string s = "Crashed!";
        // Later checks overwrite earlier ones, so if several matched, the last one listed would
        // decide the text.
        if (Persistent.crash_reason == Persistent.CRASH_REASON_ROUGH_LANDING) {
            s = "Crash Landing!";
        } 
        if (Persistent.crash_reason == Persistent.CRASH_REASON_TOOCLOSE) {
            s = "Blew yourself up!";
        }
        if (Persistent.crash_reason == Persistent.CRAASH_REASON_OUT_OF_MISSILES) {
            s = "Didn't get every target!";
        }
        if (Persistent.crash_reason == Persistent.CRAASH_REASON_OOB) {
            s = "Out of bounds!";
        }

        self.restartText1.text = s;
        self.restartText2.text = s;

        ControlHandler.hideBottomControls();
        self.RestartScreenBasic.SetActive(true);
    }
    public static void showRestartScreen() {
        self.RestartScreen.SetActive(true);
        // The position is floored, so 150.7 shows and compares as 150.
        float pos = Mathf.Floor( Motorcycle_Controller.bikePos );
        float distances = PlayerPrefs.GetFloat("best", 0f);
        int myMedal = PlayerPrefs.GetInt("medal", 0);
        // The medal is recomputed only on a new best, from the best distance. Example: a best of
        // 90 replaced by 150 passes the 20, 40 and 100 thresholds and stores 3, shown as
        // "Platinum". A run that is not a record shows the stored medal and best.
        if (pos > distances) {
            distances = pos;
            // record
            float recordNumber = 20f;
            PlayerPrefs.SetFloat("best", distances);
            if (distances > recordNumber) {
                myMedal = 1;
            }
            recordNumber = 40f;
            if (distances > recordNumber) {
                myMedal = 2;
            }
            recordNumber = 100f;
            if (distances > recordNumber) {
                myMedal = 3;
            }
            recordNumber = 200f;
            if (distances > recordNumber) {
                myMedal = 4;
            }
            PlayerPrefs.SetInt("medal", myMedal);
        }
        string result = "Medal: " + medalNames[myMedal];
        self.medalText1.text = result;
        self.medalText2.text = result;
        
        result = distances + "m";
        self.bestScore1.text = result;
        self.bestScore2.text = result;
        
        result = pos + "m";
        self.myScore1.text = result;
        self.myScore2.text = result;
    }

    public GUIText medalText1;
    public GUIText medalText2;
    public GUIText bestScore1;
    public GUIText bestScore2;
    public GUIText myScore1;
    public GUIText myScore2;
    public GUIText restartText1;
    public GUIText restartText2;
    public GUIText winText1;
    public GUIText winText2;
}
