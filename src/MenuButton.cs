/*
 * Turns a GUITexture into a menu button whose role is picked by the public bool flags, so one
 * component serves every menu. Update counts down a lock timer, handles keyboard shortcuts once
 * unlocked, then asks clicked() whether a press and release happened over the texture. clicked()
 * only answers while the button's secondCamera flag matches whether the shared second camera is
 * enabled. It also waits until the pointer has been off the button once. A click runs every action
 * whose flag is set, in the order written, and relocks the button for twice the default frame
 * count.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {
    /// <summary>
    /// Frame countdown; the button is locked while this is above -1. Update lowers it by one each
    /// frame, so the starting 20 leaves it locked for about 21 frames after load.
    /// </summary>
    private int clickTimer = clickTimerDefault;
    private const int clickTimerDefault = 20;

    public bool secondCamera;
    public bool buttonActive;
    public bool restartButton;
    public bool menuButton;
    public bool nextButton;
    public bool yesEnjoyButton;
    public bool yesRateButton;
    public bool noRateButton;
    public bool fastButton;
    public bool analogueButton;
    public bool digitalButton;
    public bool restartIngame;
    public bool exitIngame;
    public bool submitButton;
    public bool highScoresButton;
    public bool adButton;
    public bool moreGamesButton;
    public bool briefButton;
    public bool preExit_AdButton;
    public bool preExit_ContinueButton;
    public bool preExit_ExitButton;
    public bool rateMeButton;
    bool wasDownInside;
    int lastNumTouches;
    public Vector3 startSize;
    /// <summary>
    /// Stays false until a frame where nothing is over the button, so a touch or hover already in
    /// place when the button appears cannot count as a click.
    /// </summary>
    bool had_period_where_no_fingers_down;
    public static string adURL = string.Empty;
    public static MenuButton currentAdvertButton;
    /// <summary>
    /// Counts restarts made through this instance only; a large ad is shown on every fifth one.
    /// </summary>
    int numResets;
    bool escWasDown;

    /// <summary>
    /// Locks the button again for clickTimerDefault frames; keyboard shortcuts and clicks are
    /// ignored until the countdown reaches -1.
    /// </summary>
    public void reLockButton() {
        clickTimer = clickTimerDefault;        
    }
    void Awake () {
        // An ad button records itself as the static current advert button and starts locked like a
        // fresh button.
        if (adButton) {
            currentAdvertButton = this;
            reLockButton();
        }
        startSize = transform.localScale;
    }
    /// <summary>
    /// On Android and iPhone this is true if any touch hits the texture. Elsewhere it is true if
    /// the mouse is over it, even with no mouse button held.
    /// </summary>
    bool anyFingersDown() {
        if (Application.platform == RuntimePlatform.Android
        || Application.platform == RuntimePlatform.IPhonePlayer) {
            foreach (Touch t in Input.touches) {
                if(GetComponent<GUITexture>().HitTest(t.position)) {
                    return true;
                }
            }
        } else {
            return GetComponent<GUITexture>().HitTest(Input.mousePosition);
        }
        return false;
    }
    bool clicked() {   
        // Buttons meant for the second camera only respond while it is enabled, and the rest only
        // while it is disabled. This keeps the back screen and the screens under it from taking
        // the same click.
        if (secondCamera && !Persistent.self.secondCamera.enabled) {
            return false;
        }
        if (!secondCamera && Persistent.self.secondCamera.enabled) {
            return false;
        }

        if (!had_period_where_no_fingers_down) {
            had_period_where_no_fingers_down = !anyFingersDown();
        } else {
            // While locked, a press is dropped rather than kept, so holding through the unlock
            // does not fire.
            if (clickTimer > -1) {
                wasDownInside = false;
                return false;
            }
            if ( Application.platform == RuntimePlatform.Android
                || Application.platform == RuntimePlatform.IPhonePlayer ) {
                bool noTouchOver = true;
                int numTouches = Input.touches.Length;
                foreach (Touch t in Input.touches) {
                    if(GetComponent<GUITexture>().HitTest(t.position)) {
                        noTouchOver = false;
                    }
                }
                if (!noTouchOver) {
                    wasDownInside = true;
                }
                // A release is a drop in the touch count after a touch was over the button. This
                // check runs before noTouchOver clears the flag. Example: frame one has one touch
                // over the button, so the flag is set and lastNumTouches is 1. On frame two the
                // finger lifts, the count is 0, and 1 > 0 fires the click.
                if (wasDownInside && lastNumTouches > numTouches) {
                    wasDownInside = false;
                    lastNumTouches = numTouches;
                    return true;
                }
                if (noTouchOver) {
                    wasDownInside = false;
                }
                lastNumTouches = numTouches;
            } else {
                // On desktop, a click needs both the mouse-down and the mouse-up over the texture.
                // Leaving the texture in between cancels it.
                if(GetComponent<GUITexture>().HitTest(Input.mousePosition)) {
                    if (Input.GetMouseButtonDown(0)) {
                        wasDownInside = true;
                    }
                    if(Input.GetMouseButtonUp(0)) {
                        if (wasDownInside) {
                            wasDownInside = false;
                            return true;
                        } else {
                            wasDownInside = false;
                        }
                    }
                } else {
                    wasDownInside = false;
                }
            }
            if (wasDownInside) {
                // Pressed buttons grow by 0.01 on each axis. Ad buttons are never set back to
                // startSize here, so they keep whatever scale they have.
                transform.localScale = startSize + new Vector3(.01f,.01f,.01f);
            } else {
              if (!adButton && !preExit_AdButton) {
                  transform.localScale = startSize;
              }  
            }
        
        } // end fingers down check

        return false;
    }
    void Update () {

        if (clickTimer > -1) {
            clickTimer--;
        }
        if (clickTimer == -1) {
            // Return or Space acts as a click for next, restart and brief buttons. The R key
            // restarts only on a button flagged restartIngame.
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space)) {
                if (nextButton) {
                    reLockButton();
                    doNextLevel();
                }
                if (restartButton) {
                    Menu_LevelSelect.restartLevel();
                    reLockButton();
                }
                if (briefButton) {
                    Menu_LevelSelect.loadFromBrief();
                    reLockButton();
                }
            }
            if (Input.GetKeyDown(KeyCode.R) && restartIngame) {
                Menu_LevelSelect.restartLevel();
            }
            // Escape acts on release and only if its press was seen while unlocked. A press used
            // to open the back screen therefore cannot also close it through the continue button.
            if (Input.GetKeyUp(KeyCode.Escape) && escWasDown) {
                escWasDown = false;
                if (preExit_ContinueButton) {
                    reLockButton();
                    Menu_Ingame.hideBackScreen();
                }
            }
            if (Input.GetKeyDown(KeyCode.Escape)) {
                escWasDown = true;
            }
        }

        if( clicked() ) {
            had_period_where_no_fingers_down = true;

            if (Persistent.self != null) SoundHandler.playClip(SoundHandler.self.clip_button);
            // Relocks for 40 frames after any click, double the startup lock.
            clickTimer = clickTimerDefault * 2;

            if (briefButton) {
                Menu_LevelSelect.loadFromBrief();
            }
            if (adButton) {
                GoogleAnalytics.Instance.LogEvent("IAS Clicks", AdvertButton.adURL, "", 0);
                Application.OpenURL (adURL);
            }
            if (rateMeButton) {
                StaticBits.RateMe();
            }
            if (restartButton || restartIngame) {
                Menu_LevelSelect.restartLevel();
                GoogleAnalytics.Instance.LogEvent("Level Restarts", "Restarted level " + Menu_LevelSelect.currentLevelID, "", 0);
                numResets++;
                // Fires on restarts 5, 10, 15 and so on for this instance.
                if (numResets >= 5 && numResets %5 == 0) {
                   AdHandler.showLargeAd();
                }
            }
            if (menuButton || exitIngame) {
                Menu_LevelSelect.show(false);
            }
            if (nextButton) {
                doNextLevel();
            }

            if (noRateButton) {
                doNextLevel ();
            }
            if (yesEnjoyButton) {
                Menu_Ingame.showRateScreen();
            }
            if (yesRateButton) {
                StaticBits.RateMe();
                Menu_LevelSelect.show(false);
            }



            if (moreGamesButton) {
                // When debugEnterCount is 4 and testing is off, this click turns testing on and
                // returns before logging or opening the more-games URL.
                if (!Persistent.testing && Persistent.self.debugEnterCount == 4) {
                    Persistent.testing = true;
                    return;
                }
                GoogleAnalytics.Instance.LogEvent("MoreGames Clicks", "Clicked during level " + Menu_LevelSelect.currentLevelID, "", 0);
                Application.OpenURL ( StaticBits.moreGamesURL );
            }
            if (preExit_AdButton) {
                if (GetComponent<PreBanner>()) {
                    GetComponent<PreBanner>().OnClick();
                }
                GoogleAnalytics.Instance.LogEvent("ExitMenu", "IAS Clicks", "Clicked during level " + Menu_LevelSelect.currentLevelID, 0);
            }
            if (preExit_ContinueButton) {
                Menu_Ingame.hideBackScreen();
            }
            if (preExit_ExitButton) {
                GoogleAnalytics.Instance.LogEvent("ExitMenu", "Game Quit", "Quit during level " + Menu_LevelSelect.currentLevelID, 0);
                Application.Quit();
            }

            if (Persistent.self != null && Menu_Intro.self != null) {
                if (digitalButton) {
                    if (!Persistent.testing) {
                        // The count goes up only from 0 or 2; any other value goes back to 0. From
                        // 0 it reaches 1, but a further digital or analogue click from 1 returns
                        // it to 0.
                        if (Persistent.self.debugEnterCount == 0 || Persistent.self.debugEnterCount == 2) {
                            Persistent.self.debugEnterCount ++;
                        } else {
                            Persistent.self.debugEnterCount = 0;
                        }
                    }
                    Persistent.analogue = false;
                    Menu_Intro.gogo();
                    if (Application.platform == RuntimePlatform.Android) {
                        NativeTools.doToast("Don't forget to rate the game if you enjoy it!");
                    }
                }

                if (analogueButton) {
                    if (!Persistent.testing) {
                        if (Persistent.self.debugEnterCount == 0 || Persistent.self.debugEnterCount == 2) {
                            Persistent.self.debugEnterCount ++;
                        } else {
                            Persistent.self.debugEnterCount = 0;
                        }
                    }

                    Persistent.analogue = true;
                    Menu_Intro.gogo();
                    if (Application.platform == RuntimePlatform.Android) {
                        NativeTools.doToast("Don't forget to rate the game if you enjoy it!");
                    }
                }
            }
        } //end if clicked

    } // end update
    void doNextLevel() {
        // Example: finishing level 12 or later for the first time, with neither the stored pref
        // nor the static flag set, shows the rate screen instead of advancing. Both flags are then
        // set, so the no-rate button's later call to this method advances. Level 20 returns to
        // level select instead of calling nextLevel.
        if (Menu_LevelSelect.currentLevelID >= 12 && PlayerPrefs.GetInt("shownRateScreen") != 1 && !Persistent.shownRateScreen) {
            PlayerPrefs.SetInt("shownRateScreen", 1);
            Persistent.shownRateScreen = true;
            Menu_Ingame.showRateScreen();            
        } else if (Menu_LevelSelect.currentLevelID != 20) {
            Menu_LevelSelect.nextLevel();
        } else {
            Menu_LevelSelect.show(false);
        }
    }
    //desktop rollovers
    void OnMouseEnter() {
        buttonActive = true;
    }
    void OnMouseExit() {
        buttonActive = false;
    }
}
