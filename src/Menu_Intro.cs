/*
 * Runs the intro screen. Each frame it aims the shared follow camera at this screen's targets. It
 * brings in adverts: the house advert once its downloads finish, and the top-right banner once.
 * gogo() leaves for level select and resets the advert flags so they are requested again if the
 * intro returns.
 */
using UnityEngine;

public class Menu_Intro : MonoBehaviour {
	// Use this for initialization
	public GameObject levelSelect;
    public GameObject moreGamesButton;
	void Start () {
        self = this; //for robustness
        gameObject.SetActive(true);
        // Testing mode wipes the stored rate-screen, medal and best-distance values every time the
        // intro starts.
        if (Persistent.testing) {
            PlayerPrefs.SetInt("shownRateScreen", 0);
            PlayerPrefs.SetInt("medal", 0);
            PlayerPrefs.SetFloat("best", 0f);
            PlayerPrefs.Save();
        }
	}
    public static Menu_Intro self = null;
	public GameObject followObj;
    public GameObject lookObj;
    static bool addedIAS;
    static bool addedAdmob;
    int framesSinceIAS = -1;
    int frameCount;
    int fixedFrameCount;
    bool escWasDown;
    void FixedUpdate() {
        fixedFrameCount++; 
    }
    void Update () {
        if (self != null && CameraFollow2D.self != null) {
            if (lookObj != null) {
                CameraFollow2D.self.camLookTarget = self.lookObj.transform;
            }
            if (followObj != null) {
                CameraFollow2D.self.camPosTarget = self.followObj;
            }
        }

        if (Persistent.self != null) {
            if (!Persistent.disableIAS ) {
                if (!addedIAS && IASConnect.has_downloaded_adverts) {
                    addedIAS = IASConnect.simpleAdvert ( true );
                    if (addedIAS) {
                        // After the house advert is added, the advert button is refreshed every
                        // frame for about 20 frames and then shown.
                        framesSinceIAS = 20;
                        if (AdvertButton.self != null)
                            AdvertButton.self.forceUpdate ();
                    }
                }
            }
            if (!Persistent.disableAds) {
                if (!addedAdmob) {
                    addedAdmob = true;
                    AdHandler.showTopRightAdvert ( true, false );
                }
            }


            if (addedIAS && framesSinceIAS > -1) {
                framesSinceIAS--;
                if (AdvertButton.self != null)
                    AdvertButton.self.forceUpdate();
                if (framesSinceIAS == -1) {
                    AdvertButton.show();
                }
            }
        }
        // Runs every frame, even when Persistent.self is null.
        Persistent.checkEscapeKeyForExitScreen();

        frameCount++;
    }
    
    /// <summary>
    /// Static entry used by the digital and analogue buttons. It does nothing if no intro has
    /// started yet.
    /// </summary>
    public static void gogo() {
        if (self != null) {
            self.gogogo();
        }
    }
    void gogogo() {
        levelSelect.SetActive(true);
        Menu_LevelSelect.show(false);
        this.gameObject.SetActive(false);
        AdvertButton.hide();

        // Clearing these flags makes the next Update after the intro is shown again request both
        // adverts anew.
        addedIAS = false;
        addedAdmob =false;        
        frameCount = 0;
        framesSinceIAS = -1;
    }
}
