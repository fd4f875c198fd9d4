/*
 * Flies a player aircraft through a level. Start places it at the level's start point and sets the
 * time limit; Update handles keys, latches crashes and sets engine pitch; FixedUpdate runs the
 * clock, the no-fly countdown, the HUD and the level-complete countdown, then doRotations. Much
 * state is static and reached through self, which Start assigns only when a level has been
 * selected. goodToGo combines the controllable, finished, crashed, timeout and playing flags and
 * gates most gameplay. doRotations derives altitude from downward raycasts, and from it ground and
 * water contact, landing checks, camera, gear, ramp and wheel swaps.
 */
using UnityEngine;
using System.Collections.Generic;

public class Motorcycle_Controller : MonoBehaviour
{
    /// <summary>
    /// Start reads this with Menu_LevelSelect.currentLevelID - 1, so level 1 gets 70 and level IDs
    /// must lie between 1 and 30, the array's length.
    /// </summary>
    public static float[] timeArray = new float[] { 70, 85, 90, 140, 150, 110, 50, 50, 210, 160, 60, 140, 50, 50, 100, 80, 80, 100, 140, 110, 
        500, 500, 500, 500, 500, 500, 500, 500, 500, 500 };
    /// <summary>
    /// A value of 0 or less also drops the "Time:" part of the HUD line built in FixedUpdate.
    /// </summary>
    public static float timeAllowed = 120f;
    /// <summary>
    /// Reset to timeAllowed in Start, then lowered in FixedUpdate and clamped so it never goes
    /// below 0.
    /// </summary>
    public static float timeLeft = 120f;

    public static float bikePos = 0;

    public GameObject projector;
    public Material groundMaterial, flightMaterial;
    public GameObject propellor1;
    public GameObject propellor2;
    public GameObject propellor3;
    public GameObject propellor4;
    public Rigidbody body;
    public WheelCollider wheel_front_left;
    public WheelCollider wheel_front_right;
    public WheelCollider wheel_rear_left;
    public WheelCollider wheel_rear_right;
    public WheelCollider waterWheel_front_left;
    public WheelCollider waterWheel_front_right;
    public WheelCollider waterWheel_rear_left;
    public WheelCollider waterWheel_rear_right;

    public GameObject[] flap_left;
    public GameObject[] flap_right;
    public GameObject[] flap_mid;
    /// <summary>
    /// Each flap, fold and ramp pair eases its actual value toward its target in doRotations: flaps
    /// by 1/20 of the gap per fixed step, folds and ramp by 1/15.
    /// </summary>
    float flap_targ = 0;
    float flap_actual = 0;
    public GameObject[] fold_left;
    public GameObject[] fold_right;
    public GameObject[] fold_mid;
    public GameObject[] raise_mid;
    public GameObject[] ramp_rear;
    float fold_targ = 0;
    float fold_actual = 0;
    float ramp_targ = 0;
    float ramp_actual = 0;


    /// <summary>
    /// Start sets this false, and FixedUpdate sets it back to true when it releases the rigidbody.
    /// It is also cleared when a crash is latched in Update.
    /// </summary>
    public static bool isControllable = true;
    public GameObject aileronL;
    public GameObject aileronR;
    public GameObject elevators;
    public GameObject elevators2;
    public GameObject rudder;
    /// <summary>
    /// Target and actual pairs: doRotations sets the targets each step and moves each actual value
    /// 1/10 of the way toward them. For example, a target of 20 from 0 gives 2, then 3.8.
    /// </summary>
    public float aileronLtarg;
    public float aileronRtarg;
    public float elevatorsTarg;
    public float rudderTarg;
    public float aileronLactual;
    public float aileronRactual;
    public float elevatorsActual;
    public float rudderActual;

    public GameObject camTargPos;
    public GameObject camTargPosDrop;
    public GameObject camTargPosUP;
    public GameObject camTargPosLeft;
    public GameObject camtargPosRight;

    public GameObject jetiTarget;

    /// <summary>
    /// dropMissile refuses to drop unless altitude is strictly greater than this.
    /// </summary>
    public static float minDropHeight = 2.5129602f;

    /// <summary>
    /// Written in doRotations as the body's local z velocity. It is static, so it can be read
    /// without an instance.
    /// </summary>
    public static float forwardSpeed = 0;
    /// <summary>
    /// Averaged ray distance below the rear wheels, set in doRotations. It is forced to 0 whenever
    /// onGround is true.
    /// </summary>
    public static float altitude = 0;
    RaycastHit hit;
    AudioSource audioSource;
    float pitch;
    AudioSource parachuteSource;
    AudioSource waterSource;
    AudioClip waterClip;
    /// <summary>
    /// Holds MeshVelo.discharging from the previous fixed step. dropMissile plays the parachute
    /// sound only when this was false.
    /// </summary>
    bool lastDischarging;

	[HideInInspector]
    public bool locked = true;
	
    /// <summary>
    /// Set only in Start's selected-level branch. getTargs, areTanksFull and
    /// distanceToNearestTarget read it without a null check, so they need that Start to have run.
    /// </summary>
    public static Motorcycle_Controller self;



    public GameObject trail1;
    public GameObject trail2;
    public GameObject waterTrail1, waterTrail2, waterTrailMiddle;


    /// <summary>
    /// Grows while onWater by forwardSpeed * deltaTime * 20 and is capped at fillMax. The T key
    /// sets it straight to fillMax.
    /// </summary>
    float fillValue;
    float fillMax = 1000;
    public GameObject targ1;
    public GameObject targ1_backwards, targ1_alt; //For jeep levels
    public GameObject targ2;
    public GameObject targ3;
    public GameObject targ4;


    /// <summary>
    /// missileTimer is -1 when a drop is allowed. After a drop it is set to 100, and FixedUpdate
    /// lowers it by one per step while goodToGo, so it reaches -1 again after 101 steps.
    /// </summary>
    public static float missileTimerMax = 100;
    public static float missileTimer = missileTimerMax;
    public static int numMissiles = 0;

    public MeshCollider rearCollider;
    public BoxCollider innerCollider;
    public GameObject dropTarg;
    /// <summary>
    /// Set when the start point is above y 12. The first five FixedUpdates then call
    /// Lever.self.StartHigh.
    /// </summary>
    bool skyStart = false;
    bool escWasDown = false;
    /// <summary>
    /// -1 means idle. inNoFlyZone sets it to 10, and FixedUpdate lowers it once every 100 fixed
    /// steps, so a crash follows after 11 ticks unless outNoFlyZone resets it.
    /// </summary>
    int noFlyTimer = -1;
    /// <summary>
    /// -1 means idle. Set to 51 when a low-altitude dip is detected, then counted down one per step
    /// to drive the warning sequence in doRotations.
    /// </summary>
    int low_alt_timer = -1;


    /// <summary>
    /// Enables whichever of the two tail colliders are assigned and freezes all rigidbody motion.
    /// unlockTail reverses both steps.
    /// </summary>
    public void lockTail()
    {
        if (rearCollider)
        {
            rearCollider.enabled = true;
        }
        if (innerCollider)
        {
            innerCollider.enabled = true;
        }

        body.constraints = RigidbodyConstraints.FreezeAll;
    }


    public void unlockTail()
    {
        if (rearCollider)
        {
            rearCollider.enabled = false;
        }
        if (innerCollider)
        {
            innerCollider.enabled = false;
        }
        body.constraints = RigidbodyConstraints.None;
    }

    /// <summary>
    /// Returns four objects in a fixed order. Slot 0 is the jeep target when isJeep is set,
    /// otherwise the backwards target when the plane is backwards, otherwise targ1. Unassigned
    /// fields appear as null entries.
    /// </summary>
    public static List<GameObject> getTargs(bool isJeep = false)
    {
        List<GameObject> toReturn = new List<GameObject>();
        if (isJeep)
        {
            toReturn.Add(Motorcycle_Controller.self.targ1_alt);
        }
        else if (LevelScript.planeIsBackwards)
        {
            toReturn.Add(Motorcycle_Controller.self.targ1_backwards);
        }
        else
        {
            toReturn.Add(Motorcycle_Controller.self.targ1);
        }            

        toReturn.Add(Motorcycle_Controller.self.targ2);
        toReturn.Add(Motorcycle_Controller.self.targ3);
        toReturn.Add(Motorcycle_Controller.self.targ4);
        return toReturn;
    }


    /// <summary>
    /// Start calls this so that crash, finish, timeout and missile counts left in the statics by a
    /// previous level do not carry over. timeLeft and missileTimer are set separately in Start.
    /// </summary>
    static void resetGameFlags()
    {
        crash = false;
        crashed = false;
        finished = false;
        doingTimeout = false;
        timeoutCount = -1;
        numMissiles = 0;
    }

    /// <summary>
    /// All five conditions must hold. Any crash, finish, running timeout, loss of control or
    /// leaving play stops the clock, the HUD, missile cooldown and the keyboard shortcuts.
    /// </summary>
    public static bool goodToGo
    {
        get
        {
            return Motorcycle_Controller.isControllable && !Motorcycle_Controller.hasFinished && !Motorcycle_Controller.hasCrashed && !Motorcycle_Controller.doingTimeout && Menu_LevelSelect.playing;
        }
    }

    public bool isGoodToGo()
    {
        return Motorcycle_Controller.goodToGo;
    }

    /// <summary>
    /// Acts only while goodToGo. Because doingTimeout is part of goodToGo, a later call does
    /// nothing once this one has set the flag. timeoutCount 100 starts the countdown that
    /// FixedUpdate turns into LevelComplete.
    /// </summary>
    public static void setTimeout()
    {
        if (Motorcycle_Controller.goodToGo)
        {
            if (Motorcycle_Controller.isDoingTimeout)
            {
                Debug.LogWarning("Repeat call to setTimeout()");
            }

            BatteryIndicator.flash("Level complete!");
            Motorcycle_Controller.doingTimeout = true;
            timeoutCount = 100;
            if (self)
            {
                self.forceUpdateCounter = true;
            }

        }
    }

    /// <summary>
    /// crash is raised by setCrashed at any time. crashed is the latched form that Update sets on
    /// the next frame, when it also takes away control.
    /// </summary>
    static bool crash = false, crashed = false, finished = false;
    public static void setCrashed()
    {
        crash = true;
    }

    static bool doingTimeout = false;
    static int timeoutCount = -1;
    public static void setFinished()
    {
        finished = true;
    }

    public static bool hasFinished
    {
        get
        {
            return finished;

        }
    }
    /// <summary>
    /// True as soon as setCrashed is called, before Update latches crashed.
    /// </summary>
    public static bool hasCrashed
    {
        get
        {
            return crash || crashed;
        }
    }

    public static bool isDoingTimeout
    {
        get
        {
            return doingTimeout;
        }
    }


    /// <summary>
    /// Ratio of tank contents to capacity, for example 250 / 1000 = 0.25. Returns 0 when no
    /// instance is registered.
    /// </summary>
    public static float fillFraction()
    {
        if (self != null)
        {
            return self.fillValue / self.fillMax;
        }
        return 0;
    }

    public static bool areTanksFull()
    {
        return (self.fillValue >= self.fillMax);
    }

    /// <summary>
    /// Zeroes the y component so that only horizontal distance counts. For example, an offset of
    /// (3, 5, 4) gives 5. Returns 1000000 when findClosest finds nothing.
    /// </summary>
    public static float distanceToNearestTarget()
    {
        Explodable ex = Explodable.findClosest(Motorcycle_Controller.self.body.gameObject, true);
        if (ex != null)
        {
            Vector3 v = ex.transform.position - Motorcycle_Controller.self.body.transform.position;
            v.Scale(new Vector3(1, 0, 1));
            return v.magnitude;
        }
        return 1000000;
    }


    /// <summary>
    /// Ignored when not goodToGo, so a crash or finish does not restart the countdown.
    /// </summary>
    public void inNoFlyZone()
    {
        if (isGoodToGo())
        {
            noFlyTimer = 10;
        }
    }

    /// <summary>
    /// Cancels any running countdown and shows a toast, but only while goodToGo.
    /// </summary>
    public void outNoFlyZone()
    {
        if (isGoodToGo())
        {
            noFlyTimer = -1;
            Persistent.Toast("Safe Zone");
        }
    }

    /// <summary>
    /// Runs before the first Update. It places the parent at the start point, then either destroys
    /// the parent when no level is selected or freezes the body and sets up camera, timer and
    /// audio. self is assigned only in that second branch.
    /// </summary>
    void Start()
    {
        resetGameFlags();
        missileTimer = -1;
        if (StartPoint.self != null)
        {
            transform.parent.transform.position = StartPoint.self.transform.position;
            transform.parent.transform.rotation = StartPoint.self.transform.rotation;
            // A start point above y 12 begins with the engine already at full power, so the plane
            // does not drop on spawn.
            if (StartPoint.self.transform.position.y > 12)
            {
                engineTarg = 1;
                enginePercent = 1;
                skyStart = true;
            }
        }

        if (SoundHandler.self != null)
        {
            parachuteSource = gameObject.AddComponent<AudioSource>();
            parachuteSource.rolloffMode = AudioRolloffMode.Linear;
            parachuteSource.playOnAwake = false;
            parachuteSource.clip = SoundHandler.self.clip_parachute_open;

            waterSource = gameObject.AddComponent<AudioSource>();
            waterSource.rolloffMode = AudioRolloffMode.Linear;
            waterSource.playOnAwake = false;
            waterSource.clip = SoundHandler.self.clip_water_external;
        }



        trail1.gameObject.SetActive(false);
        trail2.gameObject.SetActive(false);




        bikePos = 0;



        if (!Menu_LevelSelect.has_selected_one_level)
        {
            Destroy(gameObject.transform.parent.gameObject);
        }
        else
        {
            // The body stays frozen and uncontrollable until FixedUpdate sees frameCount > 1.
            body.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
            Input.multiTouchEnabled = true;
            crash = false; crashed = false;
            isControllable = false;
            locked = true;
            // The time limit is picked by level ID, one-based, from timeArray.
            timeAllowed = timeArray[Menu_LevelSelect.currentLevelID - 1];
            timeLeft = timeAllowed;
            CameraFollow2D.self.camLookTarget = body.transform;
            CameraFollow2D.self.camPosTarget = camTargPos;
            // Snaps the camera straight to its targets instead of easing toward them.
            CameraFollow2D.instantUpdate();


            audioSource = body.GetComponent<AudioSource>();
            self = this;

        }
    }



    public float enginePercent = 0;
    public float engineTarg = 0;
    float pitchTarg = 0;
    float pitchPercent = 0;
    bool didRegister = false;
    int crashCounter = 0;
    int frameCount = 0;
    bool had_a_small_period_where_nothing_was_getting_touched = false;
    /// <summary>
    /// The first call only registers the bike with the level menu and returns, so crash handling
    /// and audio pitch start on the second frame. frameCount also starts counting from that second
    /// frame.
    /// </summary>
    void Update()
    {
        if (projector)
        {
            projector.transform.eulerAngles = new Vector3(90, body.transform.eulerAngles.y, 0);
        }

        if (isGoodToGo())
        {
            if (Input.GetKeyDown(KeyCode.T))
            {

                // T toggles the engine between 5 and 0.4474 and fills the tank. It works only
                // while goodToGo.
                if (enginePercent > 1)
                {
                    enginePercent = 0.4474f;
                }
                else
                {
                    enginePercent = 5;
                }
                fillValue = fillMax;

            }


            if (Input.GetKeyDown(KeyCode.Y))
            {
                // Y turns the body 180 degrees about its local y axis.
                body.transform.localEulerAngles += new Vector3(0, 180, 0);
            }
        }


        if (Persistent.testing)
        {


            // When Persistent.testing is set, holding the mouse on the MeshRadar collider sets
            // both engine values to 3.
            if (Input.GetMouseButton(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit = new RaycastHit();

                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider != null && MeshRadar.self != null && hit.collider == MeshRadar.self.collider)
                    {
                        enginePercent = 3.0f;
                        engineTarg = 3.0f;
                    }
                }
            }
        }

        if (!didRegister)
        {
            didRegister = true;
            Menu_LevelSelect.RegisterBikeDidLoad();
            return;
        }

        // Counts Update frames since the crash latched. After 30 frames, and once a frame with no
        // touches has been seen, pressing throttle restarts the level.
        if (crashed)
        {
            crashCounter++;
        }
        else
        {
            crashCounter = 0;
        }

        //Check for returning to main menu
		if(Menu_LevelSelect.playing && !Menu_LevelSelect.loading)
		{
        	Persistent.checkEscapeKeyForExitScreen();
		}

        if (crashCounter > 30)
        {
            if (Input.touchCount == 0)
            {
                had_a_small_period_where_nothing_was_getting_touched = true;
            }

            if (had_a_small_period_where_nothing_was_getting_touched)
            {
                if (ControlHandler.throttleDown)
                {
                    Menu_LevelSelect.restartLevel();
                }
            }
        }

        // Latches a crash from setCrashed exactly once: it drops the camera look target, logs the
        // event and removes control.
        if (isControllable && crash && !crashed)
        {
            CameraFollow2D.self.camLookTarget = null;
            GoogleAnalytics.Instance.LogEvent("Crashed", "Level " + Menu_LevelSelect.currentLevelID, string.Empty, 0);

            isControllable = false;

            crashed = true;
        }
        if (!goodToGo)
        {
            pitchTarg = 0;
        }
        else
        {
            if (onGround)
            {
                pitchTarg = enginePercent;
            }
            else
            {
                pitchTarg = enginePercent;
            }
        }
        // The engine sound pitch eases by 1/10 of the gap per frame. For example, a target of 1
        // from 0 gives 0.1, then 0.19.
        pitchPercent += (pitchTarg - pitchPercent) / 10;

        // Within this class pitch only falls, by 2 per second, and is clamped to 0.5 to 1.8. From
        // its start value of 0 it therefore sits at 0.5, so the audio pitch is 0.5 + pitchPercent,
        // for example 1.5 at a steady engine of 1.
        pitch -= Time.deltaTime * 2;
        pitch = Mathf.Clamp(pitch, 0.5f, 1.8f);
        audioSource.pitch = pitch + pitchPercent;
        frameCount++;
    }


    public bool paused { get; set; }

    /// <summary>
    /// A timeScale of 0 stops FixedUpdate from running, and paused also skips most of its body.
    /// Each audio source is muted if it exists.
    /// </summary>
    public static void pause()
    {
        Time.timeScale = 0;
        if (self != null)
        {
            self.paused = true;
            self.audioSource.volume = 0;
            if (self.waterSource)
            {
                self.waterSource.volume = 0;
            }
            if (self.parachuteSource)
            {
                self.parachuteSource.volume = 0;
            }
        }
    }
    /// <summary>
    /// Restores timeScale 1 and full volume on the same sources that pause muted.
    /// </summary>
    public static void unpause()
    {
        Time.timeScale = 1;
        if (self != null)
        {
            self.paused = false;
            self.audioSource.volume = 1;
            if (self.waterSource)
            {
                self.waterSource.volume = 1;
            }
            if (self.parachuteSource)
            {
                self.parachuteSource.volume = 1;
            }
        }
    }

    /// <summary>
    /// Returns -1 when no instance is registered.
    /// </summary>
    public static int getFixedFrameCount()
    {
        if (self != null)
        {
            return self.fixedFrameCount;
        }
        return -1;
    }

    /// <summary>
    /// Example: 3 formats as "3", then gets ".0" to give "3.0". 0.5 formats as ".5", then gets "0"
    /// in front to give "0.5".
    /// </summary>
    static string formatTime(float inVal)
    {
        string toReturn = inVal.ToString("#.#");
        if (inVal < 0.1f)
        {
            toReturn = "0.0";
        }
        if (inVal < 1)
        {
            toReturn = "0" + toReturn;
        }
        if (toReturn.IndexOf(".") == -1)
        {
            toReturn = toReturn + ".0";
        }
        return toReturn;
    }

    /// <summary>
    /// Rounds to a whole number with Mathf.Round, for example 12.6 gives "13".
    /// </summary>
    static string formatRoundTime(float inVal)
    {
        return Mathf.Round(inVal).ToString("");
    }

    public static void attemptMissileDrop()
    {
        if (self != null)
        {
            self.dropMissile();

        }
    }

    bool lastThrottleDown = false;

    /// <summary>
    /// Checks cooldown, then height, then soldier count, and shows a toast for the first one that
    /// fails. The cooldown restarts even if the pool returns no object, and in that case
    /// numMissiles is kept.
    /// </summary>
    void dropMissile()
    {
        if (missileTimer == -1)
        {
            if (altitude > minDropHeight)
            {
                if (numMissiles > 0)
                {
                    GameObject newObj = PoolManager.make("missile");
                    if (newObj != null)
                    {
                        newObj.transform.position = dropTarg.transform.position;
                        // The spawned object takes the drop point's local rotation turned 90
                        // degrees about y.
                        newObj.transform.localEulerAngles = dropTarg.transform.localEulerAngles + new Vector3(0, 90, 0);
                        numMissiles--;
                    }

                    missileTimer = missileTimerMax;
                    
                    if (!lastDischarging)
                    {
                        parachuteSource.Play();
                    }
                }
                else
                {
                    Persistent.Toast("No soldiers left!");
                }
            }
            else
            {
                Persistent.Toast("Drop Height is too low!");
            }
        }
        else
        {
            Persistent.Toast("Wait...");
        }

    }

    int fixedFrameCount;
    bool forceUpdateCounter = false;
    bool hasShownLanding = false;

    /// <summary>
    /// Each step runs the sky start, the timeout countdown and, unless paused, the unlock, clock,
    /// no-fly, HUD, trail and physics steps. The last-state copies come last, and fixedFrameCount
    /// is incremented at the very end.
    /// </summary>
    void FixedUpdate()
    {
        if (skyStart && fixedFrameCount < 5)
        {
            if (Lever.self)
            {
                Lever.self.StartHigh();
            }

        }
        // 100 reaches -1 after 101 steps, and LevelComplete fires exactly once. The > -1 guard
        // then stops any further decrement.
        if(doingTimeout && timeoutCount > -1)
        {
            timeoutCount--;
            if(timeoutCount == -1)
            {
                Menu_LevelSelect.LevelComplete();
            }
        }

        if (!paused)
        {
            // frameCount > 1 means Update has run past its registration frame. Only then are the
            // constraints released and control handed over, and the engine audio plays only for a
            // selected level.
            if (locked && !isControllable && frameCount > 1)
            {
                locked = false;
                isControllable = true;

                body.rigidbody.constraints = RigidbodyConstraints.None;

                if (Menu_LevelSelect.has_selected_one_level)
                {
                    audioSource.Play();
                }


            }

            if (goodToGo)
            {
                // The clock runs down a fixed 0.025 per fixed step, not Time.fixedDeltaTime, and
                // is paused while pinching, boarding and finished. A timeAllowed of 0 or less
                // disables it.
                if (
                    LevelScript.state != LevelScript.STATE_PINCHING
                    && LevelScript.state != LevelScript.STATE_BOARDING
                    && LevelScript.state != LevelScript.STATE_FINISHED
                    && timeAllowed > 0
                    )
                {
                    timeLeft -= 0.025f;
                    if (timeLeft < 0)
                    {
                        timeLeft = 0;
                    }
                }

                // Fires when fixedFrameCount is a multiple of 100, so the first tick can come
                // immediately after entering the zone. The toast alternates between two texts on
                // even and odd counts.
                if (fixedFrameCount % 100 == 0 && noFlyTimer > -1)
                {

                    if (noFlyTimer % 2 == 0)
                    {
                        Persistent.Toast("Turn back! (" + noFlyTimer + ")");
                    }
                    else
                    {
                        Persistent.Toast("No fly zone! (" + noFlyTimer + ")");
                    }
                    noFlyTimer--;
                    if (noFlyTimer == -1)
                    {
                        Persistent.crash_reason = Persistent.CRAASH_REASON_OOB;
                        BodyTrigger.currentTrigger.doCrash();
                    }

                }

                // The cooldown counts only while goodToGo, so it pauses during crashes and
                // timeouts.
                if (missileTimer > -1)
                {
                    missileTimer--;
                }

                string toShow = string.Empty;
                // Rebuilds the HUD every 10th Update frame, using frameCount rather than
                // fixedFrameCount, or when setTimeout has forced it. The waypoint total is
                // LoopScript.highestId + 1.
                if (frameCount % 10 == 0 || forceUpdateCounter)
                {
                    forceUpdateCounter = false;
                    int totalWPs = LoopScript.highestId + 1;
                    int currentWP = LoopScript.currentId;
                    toShow = "Waypoints: " + currentWP + "/" + totalWPs + "\t ";
                    if (timeAllowed > 0)
                    {
                        toShow += "Time: " + formatRoundTime(timeLeft) + "s\n";
                    }
                    // Destroyed count is total minus remaining. A level with zero targets shows
                    // the landing instruction instead.
                    float numToBeDestroyed = (Explodable.getNumtargets() - Explodable.getRemainingTargets());
                    string targString = "";


                    if (Explodable.getNumtargets() > 0)
                    {
                        targString = "Targets: " + numToBeDestroyed + "/" + Explodable.getNumtargets() + "";
                    }
                    else
                    {
                        targString = "Land at the destination!";
                    }
                    toShow += targString;
                    iPhoneTextCS.setText(toShow);
                    string toShowSpeed = (forwardSpeed * 100).ToString("#.#");

                    if (forwardSpeed < 0.1f)
                    {
                        toShowSpeed = "0.0";
                    }
                    if (forwardSpeed < 1)
                    {
                        toShowSpeed = "0" + toShowSpeed;
                    }
                 
                    // When every target is destroyed, this starts the level-complete countdown
                    // without any other caller.
                    if (!isDoingTimeout && Explodable.getNumtargets() > 0 && Explodable.getRemainingTargets() == 0)
                    {
                        setTimeout();
                    }


                }

                if (frameCount % 10 == 0 && !hasShownLanding)
                {
                    if (iPhoneTextCS.self != null)
                    {
                        // Both labels receive the same string. toShow is filled above on the same
                        // frameCount test.
                        iPhoneTextCS.self.GetComponent<GUIText>().text = toShow;
                        iPhoneTextCS.self.subFont.GetComponent<GUIText>().text = toShow;
                    }
                }

                // Turns the trails off and on only on throttle edges, compared with the previous
                // step's value.
                if (lastThrottleDown && !ControlHandler.throttleDown)
                {
                    trail1.gameObject.SetActive(false);
                    trail2.gameObject.SetActive(false);
                }
                if (ControlHandler.throttleDown && !lastThrottleDown)
                {
                    trail1.gameObject.SetActive(true);
                    trail2.gameObject.SetActive(true);
                }
            }



            if (!crash)
            {
                dampenPlane();
                doRotations();
            }


            // Recorded only when not paused, so edges seen across a pause are compared against the
            // pre-pause value.
            lastThrottleDown = ControlHandler.throttleDown;
        }

        lastDischarging = MeshVelo.discharging;




        fixedFrameCount++;
    }


    bool lastOnGround;
    bool lastOnWater;
    bool lastOverWater;
    public bool onGround;
    public bool onWater;
    int timeOffGround;
    bool shownHint;
    bool shownHint2;
    bool shownHint3;
    float last_altitude;
    int last_state;
    bool overWater;
    bool has_been_high;
    float fallingSpeed;
    float lastFallingSpeed;
    bool foldingOut;
    bool foldingIn;
    bool lastFoldingIn;
    bool lastFoldingOut = true;
    /// <summary>
    /// maxSpeed caps the speed used for lift, forwardForce scales thrust, and maxFallingSpeed is
    /// the touchdown threshold compared with the previous step's local y velocity.
    /// </summary>
    float maxSpeed = 6f;
    float forwardForce = 600f;
    float maxFallingSpeed = 0.8f;

    /// <summary>
    /// Damping multiplies velocity every fixed step, so its effect compounds. For example, 0.94 per
    /// step leaves about 0.54 of the speed after 10 steps, and 0.95 leaves about 0.60.
    /// </summary>
    void dampenPlane()
    {
        if (crash)
        {
            body.angularVelocity *= 0.1f;
            body.velocity *= 0.1f;
        }
        else if (onGround && lastOnGround)
        {
            body.angularVelocity *= 0.8f;
            body.velocity *= 0.94f;
        }
        else
        {
            body.angularVelocity *= 0.8f;
            body.velocity *= 0.95f;
        }
    }

    /// <summary>
    /// Runs each non-crashed fixed step. It sets the engine target from controls, eases the engine,
    /// applies thrust, turning, pitching and self-levelling, adds lift, raycasts for altitude and
    /// contact, detects landings, picks the camera, animates gear and ramp, fills tanks and swaps
    /// wheels.
    /// </summary>
    void doRotations()
    {
        float horzPower = Mathf.Clamp(enginePercent * enginePercent * enginePercent * enginePercent, 0, 0.45f);
        horzPower = 0.45f;
        // With horzPower at 0.45 these give yawPower 0.23625, rollPower 0.05625 and pitchPower
        // 0.03375.
        float yawPower = 0.35f * horzPower * 1.5f;
        float rollPower = 0.25f * horzPower * 0.5f;
        float pitchPower = 0.15f * horzPower * 0.5f;

        aileronLtarg = 0;
        aileronRtarg = 0;
        rudderTarg = 0;
        elevatorsTarg = 0;

        float aileronDegrees = 40;
        float rudderDegrees = 20;
        float elevatorDegrees = 20;

        if (!hasFinished)
        {
            // On the ground, throttle gives 0.85 and brake overrides it with -0.4, and the result
            // is scaled by throttleAmount. For example, brake at amount 0.5 gives -0.2.
            if (onGround)
            {
                engineTarg = 0;
                if (ControlHandler.throttleDown)
                {
                    engineTarg = 0.85f;
                }
                if (ControlHandler.brakeDown)
                {
                    engineTarg = -0.4f;
                }
                engineTarg *= ControlHandler.throttleAmount;
            }
            else
            {
                // In the air the target spans 0.35 to 1 for throttleAmount 0 to 1. Brake fixes it
                // at 0.5.
                float newPercent = 0.65f * ControlHandler.throttleAmount;
                engineTarg = 0.35f + newPercent;
                if (ControlHandler.brakeDown)
                {
                    engineTarg = 0.5f;
                }
            }

        }
        else
        {
            if (!onGround)
            {
                engineTarg = 1;
            }
            else
            {
                engineTarg = 0;
            }
        }

        // A nonzero target is approached by 1/500 of the gap per step, so 0 toward 0.85 gives
        // 0.0017 on the first step. With a zero target the engine decays by 1/100 above 0.55 and
        // by 1/50 above 0.1, and otherwise snaps to 0, negative values included.
        if (engineTarg != 0)
        {
            enginePercent += (engineTarg - enginePercent) / 500;
        }
        else if (enginePercent > 0.55f)
        {
            if (engineTarg < enginePercent)
            {
                enginePercent += (engineTarg - enginePercent) / 100;
            }
            else
            {
                enginePercent += (engineTarg - enginePercent) / 400;
            }
        }
        else if (enginePercent > 0.1f)
        {
            enginePercent += (engineTarg - enginePercent) / 50;
        }
        else
        {
            enginePercent = 0;
        }

        {
            // Thrust is forward * fixedDeltaTime * 600 * enginePercent. For example, a 0.02 step
            // at engine 1 adds a force of 12.
            Vector3 thrust = body.transform.forward * Time.fixedDeltaTime * forwardForce * enginePercent * 1;
            body.AddForce(thrust);
        }

        if (ControlHandler.leftDown || ControlHandler.rightDown)
        {
            // direction is 1 for left and -1 for right. Left takes priority when both are held.
            int direction = ControlHandler.leftDown ? 1 : -1;
            if (!onGround)
            {
                // In the air the roll target is 12 degrees times |horzAmount|. Angular velocity is
                // pushed by a tenth of the error, and a small pitch and a yaw about world up are
                // added.
                float targ = 60f / 5f * direction * Mathf.Abs(ControlHandler.horzAmount);
                float actual = getRollDegrees();
                float diff = (targ - actual) / 10;
                body.angularVelocity += (Quaternion.identity) * (body.transform.forward * rollPower * diff);
                body.angularVelocity += (Quaternion.identity) * (body.transform.right * (-pitchPower * 0.1f) * ControlHandler.horzAmount * direction);
                body.angularVelocity += (Quaternion.identity) * (Vector3.up * (yawPower * 0.3f) * ControlHandler.horzAmount * -direction);
            }
            else
            {
                // On the ground, turning yaws about world up with a strength capped at engine 0.2.
                // The sign flips when the engine is in reverse, so steering mirrors while backing.
                float sign = 1;
                if (enginePercent < 0)
                {
                    sign = -1;
                }
                body.angularVelocity += (Quaternion.identity) * (sign * Vector3.up * 0.3f * -direction * Mathf.Clamp(Mathf.Abs(enginePercent), 0, 0.2f));
            }

            // The ailerons deflect oppositely for turns, using the 20-degree rudder angle.
            aileronLtarg = rudderDegrees * direction;
            aileronRtarg = rudderDegrees * -direction;
            rudderTarg = rudderDegrees * direction;
        }
        if (ControlHandler.upDown || ControlHandler.downDown)
        {
            int direction = ControlHandler.upDown ? 1 : -1;
            // The pitch target is 25 degrees times |vertAmount| and is corrected by a tenth of the
            // error. When a turn is also held, one aileron uses 40 degrees and the other uses 20.
            float targ = 25 * direction * Mathf.Abs(ControlHandler.vertAmount);
            float actual = getPitchDegrees();
            float diff = (targ - actual) / 10;
            body.angularVelocity += (Quaternion.identity) * (body.transform.right * pitchPower * diff);
            if (ControlHandler.leftDown)
            {
                aileronLtarg = aileronDegrees * -direction;
                aileronRtarg = elevatorDegrees * -direction;
            }
            else if (ControlHandler.rightDown)
            {
                aileronLtarg = elevatorDegrees * -direction;
                aileronRtarg = aileronDegrees * -direction;
            }
            else
            {
                aileronLtarg = aileronDegrees * -direction;
                aileronRtarg = aileronDegrees * -direction;
            }

            elevatorsTarg = elevatorDegrees * -direction;
        }

        aileronLactual += (aileronLtarg - aileronLactual) / 10;
        aileronRactual += (aileronRtarg - aileronRactual) / 10;
        rudderActual += (rudderTarg - rudderActual) / 10;
        elevatorsActual += (elevatorsTarg - elevatorsActual) / 10;

        if (aileronL) aileronL.transform.localEulerAngles = new Vector3(aileronLactual, 0, 0);
        if (aileronR) aileronR.transform.localEulerAngles = new Vector3(aileronRactual, 0, 0);
        if (rudder) rudder.transform.localEulerAngles = new Vector3(0, rudderActual, 0);
        if (elevators) elevators.transform.localEulerAngles = new Vector3(elevatorsActual, 0, 0);
        if (elevators2) elevators2.transform.localEulerAngles = new Vector3(elevatorsActual, 0, 0);

        float zRot = getRollDegrees();
        float xRot = getPitchDegrees();
        // Self-levelling runs only when no direction is held. Roll or pitch outside plus or minus
        // 2 degrees is pushed back in proportion to angle / 180, with a minimum magnitude of 0.1.
        // For example, 9 degrees gives 0.05, which is raised to 0.1, and 90 degrees gives 0.5.
        if (!ControlHandler.leftDown && !ControlHandler.rightDown && !ControlHandler.upDown && !ControlHandler.downDown)
        {
            if (zRot < -2 || zRot > 2)
            {
                float temp = zRot / 180f;
                if (temp < 0 && temp > -0.1f)
                {
                    temp = -0.1f;
                }
                if (temp > 0 && temp < 0.1f)
                {
                    temp = 0.1f;
                }
                body.angularVelocity += Quaternion.identity * (body.transform.forward * 1 * -temp);
            }

            if (xRot < -2 || xRot > 2)
            {
                float temp = xRot / 180f;
                if (temp < 0 && temp > -0.1f)
                {
                    temp = -0.1f;
                }
                if (temp > 0 && temp < 0.1f)
                {
                    temp = 0.1f;

                }
                body.angularVelocity += (Quaternion.identity) * (body.transform.right * 0.1f * -temp);
            }
        }

        // Local velocity separates forward speed (z) from vertical speed (y) in the plane's own
        // frame.
        Vector3 localVelocity = body.transform.InverseTransformDirection(body.velocity);
        forwardSpeed = localVelocity.z;
        fallingSpeed = localVelocity.y;

        float cappedSpeed = forwardSpeed;
        if (cappedSpeed > maxSpeed)
        {
            cappedSpeed = maxSpeed;
        }
        // Lift acceleration is min(speed, 6) / 6 * 9.8 * engine * 4.5, capped at 9.8. For example,
        // speed 1.2 at engine 0.5 gives 0.2 * 9.8 * 0.5 * 4.5 = 4.41, and speed 3 at the same
        // engine exceeds the cap and gives 9.8.
        float stengthRatio = cappedSpeed / maxSpeed;
        float forwardLiftForce = stengthRatio * 9.8f * enginePercent * 4.5f;
        if (forwardLiftForce > 9.8f)
            forwardLiftForce = 9.8f;
        // Lift is withheld only when the level is finished and the plane is on the ground.
        if (!hasFinished || !onGround)
        {
            body.AddForce(Vector3.up * forwardLiftForce, ForceMode.Acceleration);
        }
        if (propellor1)
        {
            // Each propeller turns enginePercent * 100 degrees per step about local z. Each one is
            // optional.
            propellor1.transform.localEulerAngles += new Vector3(0, 0, enginePercent * 100 + Random.value * 0.01f * Time.deltaTime);
        }
        if (propellor2)
        {
            propellor2.transform.localEulerAngles += new Vector3(0, 0, enginePercent * 100 + Random.value * 0.01f * Time.deltaTime);
        }
        if (propellor3)
        {
            propellor3.transform.localEulerAngles += new Vector3(0, 0, enginePercent * 100 + Random.value * 0.01f * Time.deltaTime);
        }
        if (propellor4)
        {
            propellor4.transform.localEulerAngles += new Vector3(0, 0, enginePercent * 100 + Random.value * 0.01f * Time.deltaTime);
        }

        // The two rear-wheel rays, each up to 140 long, are averaged, less 0.05, and clamped at 0.
        // A ray that misses adds 0 but still counts in the divide by 2, so two misses give
        // altitude 0 and count as ground. For example, hits of 1.0 and 1.2 give 1.05, which is
        // airborne.
        altitude = 0;
        // Restricts every raycast here to layers 4, 10 and 12.
        int layerMask = (1 << 4) | (1 << 10) | (1 << 12);
        onGround = false;
        overWater = false;
        onWater = false;
        if (Physics.Raycast(wheel_rear_right.transform.position, Vector3.up * -1, out hit, 140, layerMask))
        {
            altitude += hit.distance;
            if (hit.collider != null && hit.collider.tag == "Water")
            {
                overWater = true;
            }
        }

        if (Physics.Raycast(wheel_rear_left.transform.position, Vector3.up * -1, out hit, 140, layerMask))
        {
            altitude += hit.distance;
            if (hit.collider != null && hit.collider.tag == "Water")
            {
                overWater = true;
            }
        }
        altitude = (altitude / 2) - 0.05f;
        if (altitude < 0)
        {
            altitude = 0;
        }
        if (altitude < 0.44447f)
        {
            onGround = true;

        }
        if (onGround)
        {
            altitude = 0;
        }

        // When low and not yet over water, a second pair of rays from the water wheels, reaching
        // their collider half-height plus 130, looks for the Water tag.
        if (!overWater && altitude < 2)
        {
            if (Physics.Raycast(waterWheel_rear_left.transform.position, Vector3.up * -1, out hit, waterWheel_rear_left.collider.bounds.extents.y + 130, layerMask))
            {
                if (hit.collider != null && hit.collider.tag == "Water")
                {
                    overWater = true;
                }
            }

            if (Physics.Raycast(waterWheel_rear_right.transform.position, Vector3.up * -1, out hit, waterWheel_rear_right.collider.bounds.extents.y + 130, layerMask))
            {
                if (hit.collider != null && hit.collider.tag == "Water")
                {
                    overWater = true;
                }
            }
        }
 
        // Counting as on water needs the plane over water, in ground contact and with the engine
        // above 0.025. That drives the spray trails and tank filling.
        if (overWater && onGround && enginePercent > 0.025f)
        {
            onWater = true;
        }
        if (onWater)
        {
            waterTrail1.gameObject.SetActive(true);
            waterTrail2.gameObject.SetActive(true);
            waterTrailMiddle.gameObject.SetActive(true);
        }
        else
        {
            waterTrail1.gameObject.SetActive(false);
            waterTrail2.gameObject.SetActive(false);
            waterTrailMiddle.gameObject.SetActive(false);

        }

        // A touchdown edge on ground or water checks the previous step's local y velocity. Above
        // 0.8 it crashes through the current BodyTrigger, otherwise a ground touch plays the
        // contact sound.
        if ((onGround && !lastOnGround) || (onWater && !lastOnWater))
        {
            if (lastFallingSpeed > maxFallingSpeed)
            {
                if (BodyTrigger.currentTrigger != null)
                {
                    Persistent.crash_reason = Persistent.CRASH_REASON_ROUGH_LANDING;
                    BodyTrigger.currentTrigger.doCrash();
                }
            }
            else if (!onWater)
            {
                SoundHandler.playClip(SoundHandler.self.clip_touch);
            }
        }
        // Boarding and alighting use the side cameras, chosen by the direction the plane faces.
        // Otherwise the camera sits higher for the first 10 airborne steps, and moves to the drop
        // camera while the soldier control is held.
        if (LevelScript.state != LevelScript.STATE_BOARDING && LevelScript.state != LevelScript.STATE_ALIGHTING)
        {
            if (onGround || timeOffGround < 10)
            {
                CameraFollow2D.self.camPosTarget = camTargPosUP;
            }
            else
            {
                CameraFollow2D.self.camPosTarget = camTargPos;
            }
            if (BatteryIndicator.finger_down_on_soldiers > -1)
            {
                CameraFollow2D.self.camPosTarget = camTargPosDrop;
            }
        }
        else
        {
            if (!LevelScript.planeIsBackwards)
            {
                CameraFollow2D.self.camPosTarget = camTargPosLeft;
            }
            else
            {
                CameraFollow2D.self.camPosTarget = camtargPosRight;

            }
           
        }

        #region plane_anims
        // Above 1.47 altitude the gear folds to 90 with flaps at 0, and below that it reverses.
        // Mid flaps rotate twice as far, and raise_mid rises to 0.7 in step with the fold, for
        // example 0.35 at a fold of 45.
        fold_actual += (fold_targ - fold_actual) / 15;
        flap_actual += (flap_targ - flap_actual) / 20;
        ramp_actual += (ramp_targ - ramp_actual) / 15;
        if (altitude > 1.47f)
        {
            fold_targ = 90;
            flap_targ = 0;
            foldingIn = true;
            foldingOut = false;
        }
        else
        {
            fold_targ = 0;
            flap_targ = 90;
            foldingOut = true;
            foldingIn = false;
        }
        foreach (GameObject g in flap_left)
        {
            g.transform.localEulerAngles = new Vector3(0, 0, -flap_actual);
        }
        foreach (GameObject g in flap_right)
        {
            g.transform.localEulerAngles = new Vector3(0, 0, flap_actual);
        }
        foreach (GameObject g in flap_mid)
        {
            g.transform.localEulerAngles = new Vector3(flap_actual * 2, 0, 0);
        }
        foreach (GameObject g in fold_left)
        {
            g.transform.localEulerAngles = new Vector3(0, 0, fold_actual);
        }
        foreach (GameObject g in fold_right)
        {
            g.transform.localEulerAngles = new Vector3(0, 0, -fold_actual);
        }
        foreach (GameObject g in fold_mid)
        {
            g.transform.localEulerAngles = new Vector3(fold_actual, 0, 0);
        }
        foreach (GameObject g in raise_mid)
        {
            g.transform.localPosition = new Vector3(0, 0.7f * (fold_actual / 90f), 0);
        }
        foreach (GameObject g in ramp_rear)
        {
            g.transform.localEulerAngles = new Vector3(ramp_actual, 0, 0);
        }
        #endregion


        // The gear sounds fire only on the step the fold direction changes. lastFoldingOut starts
        // true, so a low start plays nothing.
        if (foldingIn && !lastFoldingIn)
        {
            SoundHandler.playClip(SoundHandler.self.clip_gear_up, true, 0.5f);
        }
        if (foldingOut && !lastFoldingOut)
        {
            SoundHandler.playClip(SoundHandler.self.clip_gear_down, true, 0.5f);
        }
        // The ramp reacts only when LevelScript.state changes. Boarding and alighting open it to
        // -54, and flight and finished close it.
        if (last_state != LevelScript.state)
        {
            if (LevelScript.state == LevelScript.STATE_BOARDING)
            {
                ramp_targ = -54;
                SoundHandler.playClip(SoundHandler.self.clip_gear_up, true, 0.5f);
            }
            if (LevelScript.state == LevelScript.STATE_FLIGHT)
            {
                ramp_targ = 0;
                SoundHandler.playClip(SoundHandler.self.clip_gear_down, true, 0.5f);
            }
            if (LevelScript.state == LevelScript.STATE_ALIGHTING)
            {
                ramp_targ = -54;
                SoundHandler.playClip(SoundHandler.self.clip_gear_up, true, 0.5f);
            }
            if (LevelScript.state == LevelScript.STATE_FINISHED)
            {
                ramp_targ = 0;
                SoundHandler.playClip(SoundHandler.self.clip_gear_down, true, 0.5f);
            }
        }
        lastFoldingIn = foldingIn;
        lastFoldingOut = foldingOut;

        // Arms once altitude has exceeded 2.5. After 200 fixed steps, an airborne drop from at
        // least 2 to below 2 starts a countdown from 51. The warning fires at 50, 30 and 10 and is
        // cleared at 40, 20 and 0.
        if (!hasFinished && !hasCrashed)
        {
            if (low_alt_timer > -1)
            {
                low_alt_timer--;

                if (low_alt_timer == 50 || low_alt_timer == 30 || low_alt_timer == 10)
                {
                    Persistent.Toast("Low Altitude!");
                    SoundHandler.playClip(SoundHandler.self.clip_stall, true);
                }
                if (low_alt_timer == 40 || low_alt_timer == 20 || low_alt_timer == 0)
                {
                    Persistent.Toast(" ");
                    SoundHandler.playClip(SoundHandler.self.clip_stall, false);
                }
            }
            else
            {
                if (altitude > 2.5)
                {
                    has_been_high = true;
                }
                if (has_been_high && altitude < 2 && last_altitude >= 2 && !onGround && fixedFrameCount > 200)
                {
                    low_alt_timer = 51;
                }
            }

            
    
        }
        if (onWater)
        {
            // Inside FixedUpdate Time.deltaTime equals the fixed step. For example, speed 5 with a
            // 0.02 step adds 2 per step, so 500 steps fill 1000.
            fillValue += forwardSpeed * Time.deltaTime * 20;
            if (fillValue > fillMax)
            {
                fillValue = fillMax;
            }
        }

        if (!onGround)
        {
            // Counted in fixed steps and read by the camera choice above.
            timeOffGround++;
        }
        else
        {
            timeOffGround = 0;
        }

        // On the step the plane moves over water, the water wheel colliders replace the land
        // wheels, and the reverse happens on leaving water. Each wheel is null-checked.
        if (overWater && !lastOverWater)
        {
            if (waterWheel_front_left != null)
            {
                waterWheel_front_left.gameObject.SetActive(true);
            }
            if (waterWheel_front_right != null)
            {
                waterWheel_front_right.gameObject.SetActive(true);
            }
            if (waterWheel_rear_left != null)
            {
                waterWheel_rear_left.gameObject.SetActive(true);
            }
            if (waterWheel_rear_right != null)
            {
                waterWheel_rear_right.gameObject.SetActive(true);
            }
            if (wheel_front_left != null)
            {
                wheel_front_left.gameObject.SetActive(false);
            }
            if (wheel_front_right != null)
            {
                wheel_front_right.gameObject.SetActive(false);
            }
            if (wheel_rear_left != null)
            {
                wheel_rear_left.gameObject.SetActive(false);
            }
            if (wheel_rear_right != null)
            {
                wheel_rear_right.gameObject.SetActive(false);
            }
        }
        if (!overWater && lastOverWater)
        {
            if (waterWheel_front_left != null)
            {
                waterWheel_front_left.gameObject.SetActive(false);
            }
            if (waterWheel_front_right != null)
            {
                waterWheel_front_right.gameObject.SetActive(false);
            }
            if (waterWheel_rear_left != null)
            {
                waterWheel_rear_left.gameObject.SetActive(false);
            }
            if (waterWheel_rear_right != null)
            {
                waterWheel_rear_right.gameObject.SetActive(false);
            }
            if (wheel_front_left != null)
            {
                wheel_front_left.gameObject.SetActive(true);
            }
            if (wheel_front_right != null)
            {
                wheel_front_right.gameObject.SetActive(true);
            }
            if (wheel_rear_left != null)
            {
                wheel_rear_left.gameObject.SetActive(true);
            }
            if (wheel_rear_right != null)
            {
                wheel_rear_right.gameObject.SetActive(true);
            }
        }


        // These copies must come after every edge test above, because landing, wheel swap, ramp
        // and low-altitude checks compare against the previous step's values.
        lastOverWater = overWater;
        lastOnGround = onGround;
        lastFallingSpeed = fallingSpeed;
        lastOnWater = onWater;
        last_state = LevelScript.state;
        last_altitude = altitude;
    }

    /// <summary>
    /// Maps an angle into the range -180 to 180 inclusive. For example, 350 gives -10, -30 stays
    /// -30 and 360 gives 0.
    /// </summary>
    float fixDegrees(float iVal)
    {
        float toReturn = iVal;
        while (toReturn < 0)
        {
            toReturn += 360;
        }
        while (toReturn > 360)
        {
            toReturn -= 360;
        }

        if (toReturn > 180)
        {
            toReturn -= 360;
        }
        return toReturn;
    }
    /// <summary>
    /// Passes when pitch is within 25 degrees times |vertAmount|, so with vertAmount 0 it is always
    /// false.
    /// </summary>
    public bool validPitch()
    {
        float xRot = fixDegrees(body.transform.localEulerAngles.x);
        return (Mathf.Abs(xRot) < 25 * Mathf.Abs(ControlHandler.vertAmount));
    }
    /// <summary>
    /// fixDegrees never returns more than 180 in magnitude, so this is false only at exactly 180.
    /// </summary>
    public bool validYaw()
    {
        float yRot = fixDegrees(body.transform.localEulerAngles.y);

        return Mathf.Abs(yRot) < 180;
    }
    /// <summary>
    /// Passes when roll is within 12 degrees either side.
    /// </summary>
    public bool validRoll()
    {
        float zRot = fixDegrees(body.transform.localEulerAngles.z);
        return Mathf.Abs(zRot) < 12;
    }

    /// <summary>
    /// These read the body's local Euler angles through fixDegrees, so results lie in the range
    /// -180 to 180.
    /// </summary>
    public float getYawDegrees()
    {
        return fixDegrees(body.transform.localEulerAngles.y);
    }
    public float getRollDegrees()
    {
        return fixDegrees(body.transform.localEulerAngles.z);
    }
    public float getPitchDegrees()
    {
        return fixDegrees(body.transform.localEulerAngles.x);
    }
}
