/*
 * Drives a level as a static state machine stepped in FixedUpdate. The plane starts, is pulled
 * into line with the pickup trigger, and waits while registered passengers board. It then flies to
 * the exit and finishes, or pinches to the exit trigger and walks the passengers back out. Trigger
 * flags, the passenger list and the hint flags are static, so other scripts set inPickupArea,
 * inExitArea and registerPassenger before the step reads them, and clearMe must reset everything
 * between levels because statics outlive a scene. The state blocks are separate ifs checked in
 * ascending state order, so a transition made by one block is acted on by the next block in the
 * same physics step. Tutorial hints for particular level IDs sit on top, each driven by a pair of
 * shown/hidden flags.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LevelScript : MonoBehaviour {

    /// <summary>
    /// State codes held in state; FixedUpdate tests them in ascending order, so moving to a higher
    /// code is processed later in the same step.
    /// </summary>
    public const int STATE_STARTING = 0;
    public const int STATE_PINCHING = 1;
    public const int STATE_BOARDING = 2;
    public const int STATE_FLIGHT = 3;
    public const int STATE_PINCHING2 = 4;
    public const int STATE_ALIGHTING =5;
    public const int STATE_FINISHED =6;
    public const int MODE_BRIEFING = 7;
    /// <summary>
    /// Set in Start to the scene's instance; every other field here is static and outlives it.
    /// </summary>
    public static LevelScript self;
    public static int state = STATE_STARTING;

    /// <summary>
    /// Written by trigger code outside this file; the last* copies are snapshotted at the end of
    /// each FixedUpdate so a step can detect leaving an area, as the level 1 overshoot hint does
    /// with !inPickupArea &amp;&amp; lastInPickupArea.
    /// </summary>
    public static bool inPickupArea = false;
    public static bool lastInPickupArea = false;
    public static bool inExitArea = false;
    public static bool lastInExitArea = false;

    /// <summary>
    /// Targets for pinchTowardsTrigger; their BoardingTriggers component shows or clears the
    /// beacons.
    /// </summary>
    public static GameObject pickupTrigger = null;
    public static GameObject exitTrigger = null;
    public static bool start_timer_immediately = false;

    /// <summary>
    /// Passengers registered for the level; numPassengers counts them separately and is the figure
    /// boarding and alighting compare against.
    /// </summary>
    public static List<Passenger> passengers = new List<Passenger>();
	/// <summary>
	/// Publishes this instance through self and tells Menu_LevelSelect the level has loaded.
	/// </summary>
	void Start () {
        self = this;
        Menu_LevelSelect.RegisterLevelDidLoad();
	}

    /// <summary>
    /// Adds a passenger and bumps numPassengers; a repeated registration or a null list is only
    /// logged and changes nothing.
    /// </summary>
    public static void registerPassenger(Passenger inPassenger)
    {

        if (passengers != null)
        {
            if (!passengers.Contains(inPassenger))
            {
                passengers.Add(inPassenger);
                numPassengers++;
            }
            else
                Debug.Log("trying to add passenger twice");
        }
        else
            Debug.Log("null passenger list");
    }

    /// <summary>
    /// shown_* records that a hint was flashed, hidden_* that the player did the action that
    /// dismisses it, so each hint appears and clears once; the throttle pair is reused across
    /// states and reset on entering boarding and flight.
    /// </summary>
    private static bool shown_hint_throttle = false;
    private static bool hidden_hint_throttle = false;
    private static bool shown_hint_speed = false;
    private static bool hidden_hint_speed = false;
    private static bool shown_hint_takeoff = false;
    private static bool hidden_hint_takeoff = false;
    private static bool shown_hint_waypoint = false;
    private static bool shown_hint_reverse = false;
    private static bool hidden_hint_reverse = false;
    private static bool shown_hint_reduce = false;
    private static bool hidden_hint_reduce = false;
    private static bool shown_hint_drop = false;
    private static bool hidden_hint_drop = false;
    private static bool was_in_trigger_area = false;

    /// <summary>
    /// FixedUpdate calls since clearMe; the starting-state hints wait until it passes 60.
    /// </summary>
    private static int script_frame_count = 0;
    /// <summary>
    /// Armed by a drop attempt below minDropHeight near a target; triggers a one-off radar hint
    /// once height is regained.
    /// </summary>
    private static bool should_show_altitude_after_failed_drop = false;
    public static int numPassengers = 0;
    /// <summary>
    /// Rebuilt from zero in each boarding and alighting step; during alighting it counts passengers
    /// that have walked clear, not boarded ones.
    /// </summary>
    public static int passengersBoarded = 0;

    /// <summary>
    /// Set by pinchTowardsTrigger when the plane is being aligned tail-first; alighting uses it to
    /// turn and mirror passengers.
    /// </summary>
    public static bool planeIsBackwards = false;

	/// <summary>
	/// States other than flight gate their work on this flag, so pinching, boarding and alighting
	/// stall while Motorcycle_Controller.goodToGo is false.
	/// </summary>
	private static bool validState() {
	    return Motorcycle_Controller.goodToGo;
    }

    /// <summary>
    /// Wraps an angle into -180..180 by adding or subtracting whole turns, e.g. 350 becomes -10 and
    /// -190 becomes 170.
    /// </summary>
    private float normalisedRotation(float inRotation)
    {
        float retVal = inRotation;

        while (retVal < -180)
            retVal += 360;
        while (retVal > 180)
            retVal -= 360;
        return retVal;
    }
    /// <summary>
    /// Pulls the plane toward a trigger on each call: a yaw push turns it to the trigger's heading
    /// or its reverse, whichever is nearer, and a force draws it to a point 0.15 units along the
    /// trigger's forward axis, behind the trigger when backwards. Returns true only when the
    /// heading is within 1 degree (forward) or 2 degrees of reverse (backward) and the plane is
    /// within 0.25 units of that point.
    /// </summary>
    public bool pinchTowardsTrigger(GameObject inTrigger, Rigidbody planeBody)
    {
        float targRotY = normalisedRotation(inTrigger.transform.eulerAngles.y);
        float planeRotY = normalisedRotation(planeBody.transform.eulerAngles.y);
        // Signed heading error wrapped to the short way round: plane 10 and trigger 350
        // (normalised to -10) give 20, not -340.
        float myDif = normalisedRotation(planeRotY - targRotY);

        float dif = 0;
        bool goingForwards = true;
        float alignTarg = targRotY;
        // Errors over 90 degrees mean facing away, so the reverse heading is the goal: myDif 170
        // gives dif 170-180 = -10, negated to 10, turning on toward 180; myDif -170 leaves dif at
        // -10.
        if (Mathf.Abs(myDif) > 90)
        {
            goingForwards = false;
            dif = Mathf.Abs(myDif) - 180;
            if (myDif > 0)
                dif *= -1;
        }
        else
        {
            goingForwards = true;
            // Forward case steers against the error, e.g. myDif 20 gives dif -20.
            dif = -1 * myDif;
        }

        planeIsBackwards = !goingForwards;

        // Degrees of error scaled by 0.01 are added to angular velocity on every call, so the turn
        // rate builds up across steps instead of being set; Quaternion.identity leaves the up
        // vector unchanged.
        planeBody.angularVelocity += Quaternion.identity * Vector3.up * (dif * 0.01f);

        bool isAligned = false;
        if (goingForwards)
            isAligned = Mathf.Abs(myDif) < 1;

        if (!goingForwards)
            isAligned = Mathf.Abs(myDif) > 178;

        Vector3 targPos = inTrigger.transform.position;
        if (goingForwards)
            targPos += inTrigger.transform.forward*(0.15f);
        else
            targPos += inTrigger.transform.forward * (-0.15f);

        Vector3 forceVec = targPos - planeBody.transform.position;
        // Force grows linearly with the offset: 1 unit away gives 1.9, or 7.8 in all when hints
        // are disabled because of the extra 5.9 below.
        planeBody.AddForce(forceVec * 1.9f);

        if (Persistent.disableHints)
        {
            planeBody.AddForce(forceVec * 5.9f);
        }
        // The 0.25 threshold applies to the unscaled offset, so the plane must face correctly and
        // sit within 0.25 units of the aim point.
        return isAligned && forceVec.magnitude < 0.25f;
    }

    /// <summary>
    /// Puts every static back to its starting value so the next level begins in STATE_STARTING with
    /// no hints shown, no passengers and zero counts; needed because statics persist across scene
    /// loads.
    /// </summary>
    public static void clearMe()
    {
        state = STATE_STARTING;
        inPickupArea = false;
        lastInPickupArea = false;
        inExitArea = false;
        lastInExitArea = false;
        passengers = new List<Passenger>();

        shown_hint_throttle = false;
        hidden_hint_throttle = false;
        shown_hint_speed = false;
        hidden_hint_speed = false;
        shown_hint_takeoff = false;
        hidden_hint_takeoff = false;
        shown_hint_waypoint = false;
        shown_hint_reverse = false;
        hidden_hint_reverse = false;
        shown_hint_reduce = false;
        hidden_hint_reduce = false;
        shown_hint_drop = false;
        hidden_hint_drop = false;
        was_in_trigger_area = false;

        script_frame_count = 0;
        should_show_altitude_after_failed_drop = false;
        start_timer_immediately = false;

        numPassengers = 0;
        passengersBoarded = 0;
        if (passengers != null)
        {
            // Walks from the end so RemoveAt does not shift entries not yet visited; null entries
            // are removed without Destroy.
            for (int i = passengers.Count - 1; i >= 0; i--)
            {
                if (passengers[i] != null)
                    Destroy(passengers[i]);
                passengers.RemoveAt(i);
            }
        }

        pinchCount = 0;
    }
    /// <summary>
    /// Steps spent in STATE_BOARDING; the skip input is accepted only after more than 20 of them,
    /// and only clearMe resets it.
    /// </summary>
    private static int pinchCount = 0;

    /// <summary>
    /// Advances the level by one physics step; because each state block is its own if,
    /// starting-to-pinching, pinching-to-boarding and boarding-to-flight transitions are handled by
    /// the following block in the same step.
    /// </summary>
    public void FixedUpdate()
    {
        if (state == STATE_STARTING)
        {
            // Holding B places the plane 1 unit above the pickup trigger.
            if (Input.GetKey(KeyCode.B))
            {
                Motorcycle_Controller.self.body.transform.position = pickupTrigger.transform.position + new Vector3(0, 1, 0);
            }

            if (validState())
            {
                // With no registered passengers the level goes to flight, but the rest of this
                // block still runs, so stopping in the pickup area in the same step can still set
                // pinching.
                if (numPassengers == 0)
                {
                    state = STATE_FLIGHT;
                }
            
                float velMag = Motorcycle_Controller.self.body.velocity.magnitude;
                // Stopped means a speed under 1 unit per second.
                bool isStopped = velMag < 1;
                bool startedPinching = false;
                                        
                if (inPickupArea)
                {
                    // With hints disabled, merely being in the pickup area is enough.
                    if (isStopped || Persistent.disableHints)
                    {
                        BatteryIndicator.hideAllInstruction();
                        pickupTrigger.GetComponent<BoardingTriggers>().clearBeacons();
                        state = STATE_PINCHING;
                        startedPinching = true;

                        if (Menu_LevelSelect.currentLevelID == 3)
                        {
                            BatteryIndicator.hideAllInstruction();
                        }
                    }
                }
            
                // startedPinching keeps the starting-state hints from flashing in the step that
                // began pinching.
                if (!startedPinching && Persistent.self.allowFlashOverwrite)
                {
                    // Level 2: after 60 steps the radar hint shows, and the first stick or
                    // throttle input above 0.1 hides it and switches straight to flight.
                    if (Menu_LevelSelect.currentLevelID == 2 && !Persistent.disableHints)
                    {
                        if (!shown_hint_throttle)
                        {
                            if (script_frame_count > 60)
                            {
                                shown_hint_throttle = true;
                                BatteryIndicator.flashIndefinite("Follow the radar to the landing zone.", false, false, false, true, false, false);
                            }
                        }
                        else
                        {
                            if (!hidden_hint_throttle)
                            {
                                if (ControlHandler.throttleAmount > 0.1f || ControlHandler.vertAmount > 0.1f || ControlHandler.horzAmount > 0.1f)
                                {
                                    hidden_hint_throttle = true;
                                    BatteryIndicator.hideAllInstruction();
                                    state = STATE_FLIGHT;
                                }
                            }
                        }
                    }
                
                    // Level 3 has no shown/hidden gating, so this flash is issued on every step
                    // after the 60th until pinching begins.
                    if (Menu_LevelSelect.currentLevelID == 3 && !Persistent.disableHints)
                    {
                        if (script_frame_count > 60)
                        {
                            shown_hint_throttle = true;
                            BatteryIndicator.flash("Stop in the pickup zone ahead.", false, false, false, false, false, false);
                        }
                    }

                    // Level 6 uses the level 2 show-then-hide pattern but stays in the starting
                    // state.
                    if (Menu_LevelSelect.currentLevelID == 6 && !Persistent.disableHints)
                    {
                        if (!shown_hint_throttle)
                        {
                            if (script_frame_count > 60)
                            {
                                shown_hint_throttle = true;
                                BatteryIndicator.flashIndefinite("Find pickup area on radar (Green Dot)", false, false, false, true, false, false);
                            }
                        }
                        else
                        {
                            if (!hidden_hint_throttle)
                            {
                                if (ControlHandler.throttleAmount > 0.1f || ControlHandler.vertAmount > 0.1f || ControlHandler.horzAmount > 0.1f)
                                {
                                    hidden_hint_throttle = true;
                                    BatteryIndicator.hideAllInstruction();
                                }
                            }
                        }
                    }
                
                    // Level 1: the throttle hint clears only once throttle passes 0.55.
                    if (Menu_LevelSelect.currentLevelID == 1 && !Persistent.disableHints)
                    {
                        if (!shown_hint_throttle)
                        {
                            if (script_frame_count > 60)
                            {
                                shown_hint_throttle = true;
                                BatteryIndicator.flashIndefinite("Throttle up to the boarding area.", true, false, false, false, false, false);
                            }
                        }
                        else
                        {
                            if (!hidden_hint_throttle)
                            {
                                if (ControlHandler.throttleAmount > 0.55f)
                                {
                                    hidden_hint_throttle = true;
                                    BatteryIndicator.hideAllInstruction();
                                }
                            }
                        }

                        if (!shown_hint_speed)
                        {
                            // Leaving the pickup area this step while on water or ground counts as
                            // overshooting; the throttle hints are marked done so they do not
                            // return.
                            if (!inPickupArea && lastInPickupArea)
                            {
                                if (Motorcycle_Controller.self.onWater || Motorcycle_Controller.self.onGround)
                                {
                                    shown_hint_speed = true;
                                    shown_hint_throttle = true;
                                    hidden_hint_throttle = true;
                                    BatteryIndicator.flashIndefinite("Reverse if you overshoot", false, false, true, false, false, false);
                                }
                            }
                        }
                        else
                        {
                            if (!hidden_hint_speed)
                            {
                                // && binds tighter than ||, so this hides when stopped inside the
                                // area, or when moving backward or braking anywhere.
                                if (inPickupArea && isStopped || (!BatteryIndicator.goingForward || ControlHandler.brakeDown))
                                {
                                    hidden_hint_speed = true;
                                    BatteryIndicator.hideAllInstruction();
                                }
                            }
                        }
                    }
                }
            }
        }


        // Joysticks are zeroed on every step while the plane is pulled into the pickup slot.
        if (state == STATE_PINCHING && validState())
        {
            ControlHandler.resetJoysticks();
            bool isAligned = pinchTowardsTrigger(pickupTrigger, Motorcycle_Controller.self.body);

            if (isAligned)
            {
                if (Persistent.self.allowFlashOverwrite)
                {
                    if (Menu_LevelSelect.currentLevelID == 1)
                    {
                        // The hasViewedLevel1 preference limits the boarding message to the first
                        // aligned pinch on level 1; later ones show the skip prompt.
                        if (PlayerPrefs.GetInt("hasViewedLevel1", 0) == 0)
                        {
                            BatteryIndicator.flash("Passengers are boarding...");
                            PlayerPrefs.SetInt("hasViewedLevel1", 1);
                        }
                        else
                        {
                            BatteryIndicator.flash("Wiggle to skip...", false, true, false, false, false, false);
                        }
                    }

                    if (Menu_LevelSelect.currentLevelID == 3)
                    {
                        BatteryIndicator.flash("Wiggle to skip...", false, true, false, false, false, false);
                    }
                }
                // Once aligned, the tail is locked and each passenger walks to the targets
                // Motorcycle_Controller gives for its isJeep value; the throttle flags are cleared
                // so the flight hints can reuse them.
                state = STATE_BOARDING;
                Motorcycle_Controller.self.lockTail();
                foreach (Passenger p in passengers)
                {
                    p.setWalkTargets(Motorcycle_Controller.getTargs(p.isJeep), false);
                    p.startWalking();
                }

                shown_hint_throttle = false;
                hidden_hint_throttle = false;
            }
        }

        if (state == STATE_BOARDING && validState())
        {
            // Joysticks are held at zero here only while level 1's hasViewedLevel1 preference is
            // still 0.
            if (Menu_LevelSelect.currentLevelID == 1 && PlayerPrefs.GetInt("hasViewedLevel1", 0) == 0)
            {
                ControlHandler.resetJoysticks();
            }
            // Keeps pulling toward the slot so the plane holds position while passengers walk.
            pinchTowardsTrigger(pickupTrigger, Motorcycle_Controller.self.body);
            passengersBoarded = 0;
            if (passengersBoarded < numPassengers)
            {
                foreach (Passenger p in passengers)
                {
                    if (p.hasBoarded)
                        passengersBoarded++;
                }

                pinchCount++;
                // Skipping is possible on levels above 1, or on level 1 once hasViewedLevel1 is
                // set, and only after more than 20 boarding steps.
                if (Menu_LevelSelect.currentLevelID > 1 || PlayerPrefs.GetInt("hasViewedLevel1", 0) != 0)
                {
                    if (pinchCount > 20)
                    {
                        if (ControlHandler.throttleAmount > 0.1f || ControlHandler.horzAmount > 0.1f || ControlHandler.vertAmount > 0.1f)
                        {

                            // Input above 0.1 skips the walk: the count is forced complete,
                            // numMissiles goes to 0 and every passenger is forced aboard, so the
                            // check below moves to flight this same step.
                            passengersBoarded = numPassengers;

                            Motorcycle_Controller.numMissiles = 0;

                            foreach (Passenger p in passengers)
                            {
                                p.forceBoarding();
                            }
                            BatteryIndicator.hideAllInstruction();
                        }
                    }
                }

                // All aboard: back to flight with the tail unlocked, passengers parented to the
                // plane body and flagged for destruction, exit beacons shown when an exit trigger
                // exists, and the forward indicator refreshed.
                if (passengersBoarded == numPassengers)
                {
                    state = STATE_FLIGHT;
                    Motorcycle_Controller.self.unlockTail();

                    foreach (Passenger p in passengers)
                    {
                        p.transform.parent = Motorcycle_Controller.self.body.transform;
                        p.flagForDestruction();
                    }
                    if (exitTrigger)
                    {
                        exitTrigger.GetComponent<BoardingTriggers>().showBeacons();
                    }

                    shown_hint_throttle = false;
                    hidden_hint_throttle = false;

                    BatteryIndicator.goingForward = true;
                    BatteryIndicator.force_update();
                }
            }
        }

        if (state == STATE_FLIGHT)
        {
            // Holding B moves the plane onto the exit trigger.
            if (Input.GetKey(KeyCode.B))
            {
                Motorcycle_Controller.self.body.transform.position = exitTrigger.transform.position;
            }

            
            float velMag = Motorcycle_Controller.self.body.velocity.magnitude;
            bool isStopped = velMag < 1;
            bool reachedExit = false;

            // Stopping in the exit area, or just being in it with hints disabled, finishes the
            // level and reports completion; reachedExit suppresses the hints below in that step.
            if (inExitArea)
            {
                if (isStopped || Persistent.disableHints)
                {
                    BatteryIndicator.hideAllInstruction();
                    exitTrigger.GetComponent<BoardingTriggers>().clearBeacons();
                    state = STATE_FINISHED;
                    Menu_LevelSelect.LevelComplete();
                    reachedExit = true;
                }
            }
            
            // Level 1 flight tutorial in sequence: max throttle, cleared above 0.8; then, once
            // engine output exceeds 0.45, the take-off hint, cleared by pulling back past -0.4 or
            // the down key.
            if (!reachedExit && Menu_LevelSelect.currentLevelID == 1)
            {
                if (Persistent.self.allowFlashOverwrite && !Persistent.disableHints)
                {
                    if (!shown_hint_throttle)
                    {
                        shown_hint_throttle = true;
                        BatteryIndicator.flashIndefinite("Throttle up to max speed!", true, false, false, false, false, false);
                    }
                    else
                    {
                        if (!hidden_hint_throttle)
                        {
                            if (ControlHandler.throttleAmount > 0.8f)
                            {
                                hidden_hint_throttle = true;
                                BatteryIndicator.hideAllInstruction();
                            }
                        }
                    }

                    if (hidden_hint_throttle)
                    {
                        if (!shown_hint_takeoff)
                        {
                            if (Motorcycle_Controller.self.enginePercent > 0.45f)
                            {
                                shown_hint_takeoff = true;
                                BatteryIndicator.flashIndefinite("Pull back the flight stick to take off!", false, true, false, false, false, false);
                            }
                        }
                        else
                        {
                            if (!hidden_hint_takeoff)
                            {
                                if (ControlHandler.vertAmount < -0.4f || ControlHandler.downDown)
                                {
                                    hidden_hint_takeoff = true;
                                    BatteryIndicator.hideAllInstruction();
                                }
                            }
                        }
                    }

                    if (!shown_hint_waypoint)
                    {
                        // Climbing above altitude 2 marks take-off done even if its hint never
                        // appeared, and flashes the waypoint reminder once.
                        if (Motorcycle_Controller.altitude > 2)
                        {
                            shown_hint_takeoff = true;
                            hidden_hint_takeoff = true;
                            shown_hint_waypoint = true;
                            BatteryIndicator.flash("Hit every waypoint for full score!");
                        }
                    }

                    if (!shown_hint_reduce)
                    {
                        // Shown once LoopScript.currentId reaches 6 with throttle above 0.2;
                        // cleared when throttle drops to 0.2 or less.
                        if (LoopScript.currentId == 6 && ControlHandler.throttleAmount > 0.2f)
                        {
                            shown_hint_reduce = true;
                            BatteryIndicator.flashIndefinite("Start reducing speed!", true, false, false, false, false, false);
                        }
                    }
                    else
                    {
                        if (!hidden_hint_reduce)
                        {
                            if (ControlHandler.throttleAmount <= 0.2f)
                            {
                                hidden_hint_reduce = true;
                                BatteryIndicator.hideAllInstruction();
                            }
                        }
                    }

                    bool is_at_decent_height = Motorcycle_Controller.altitude >= Motorcycle_Controller.minDropHeight;

                    // One-off follow-up to a too-low drop attempt, shown once height is back at
                    // minDropHeight.
                    if (is_at_decent_height && should_show_altitude_after_failed_drop)
                    {
                        should_show_altitude_after_failed_drop = false;
                        BatteryIndicator.flash("Use radar to find the drop point!", false, false, false, true, false, false);
                    }

                    // Within 3 units of the nearest target: high enough shows the tap hint and
                    // waits until waitingOnInstructorClick is cleared elsewhere; too low repeats
                    // the height warning every step and arms the follow-up above.
                    if (Motorcycle_Controller.distanceToNearestTarget() < 3)
                    {
                        if (is_at_decent_height)
                        {
                            if (!shown_hint_drop)
                            {
                                shown_hint_drop = true;
                                BatteryIndicator.flashIndefinite("Tap to drop a soldier", false, false, false, false, false, true);
                                BatteryIndicator.waitingOnInstructorClick = true;
                            }
                            else
                            {
                                if (!hidden_hint_drop)
                                {
                                    if (!BatteryIndicator.waitingOnInstructorClick)
                                    {
                                        hidden_hint_drop = true;
                                        BatteryIndicator.hideAllInstruction();
                                    }
                                }
                            }
                        }
                        else
                        {
                            BatteryIndicator.flash("Gain height before dropping soldiers!", false, false, false, false, true, false);
                            should_show_altitude_after_failed_drop = true;
                        }
                    }
                }
            }
            else if (!reachedExit)
            {

                if (Menu_LevelSelect.currentLevelID == 2)
                {
                if (Persistent.self.allowFlashOverwrite)
                 {
                    if (!shown_hint_reverse)
                    {
                        // Level 2 overshoot hint: appears when moving inside the exit area or
                        // already reversing, and clears once the plane goes backward.
                        if ((inExitArea && !isStopped) || !BatteryIndicator.goingForward)
                        {
                            shown_hint_reverse = true;
                            BatteryIndicator.flashIndefinite("Reverse if you overshoot!", false, false, true, false, false, false);
                        }
                    }
                    else
                    {
                        if (!hidden_hint_reverse)
                        {
                            if (!BatteryIndicator.goingForward)
                            {
                                hidden_hint_reverse = true;
                                BatteryIndicator.hideAllInstruction();
                            }
                        }
                    }

                    // Same speed-reduction hint as level 1, keyed to LoopScript.currentId reaching
                    // 6.
                    if (!shown_hint_reduce)
                    {
                        if (LoopScript.currentId == 6 && ControlHandler.throttleAmount > 0.2f)
                        {
                            shown_hint_reduce = true;
                            BatteryIndicator.flashIndefinite("Start reducing speed!", true, false, false, false, false, false);
                        }
                    }
                    else
                    {
                        if (!hidden_hint_reduce)
                        {
                            if (ControlHandler.throttleAmount <= 0.2f)
                            {
                                hidden_hint_reduce = true;
                                BatteryIndicator.hideAllInstruction();
                            }
                        }
                    }
                    }
                }
            }
        }

        // Second pinch, toward the exit trigger; once aligned, passengers are re-enabled and set
        // walking out.
        if (state == STATE_PINCHING2 && validState())
        {
            ControlHandler.resetJoysticks();
            bool isAligned = pinchTowardsTrigger(exitTrigger, Motorcycle_Controller.self.body);

            if (isAligned)
            {
                state = STATE_ALIGHTING;
                foreach (Passenger p in passengers)
                {
                    // A tail-first alignment turns each passenger 180 degrees and negates its
                    // local x, e.g. 0.3 becomes -0.3, placing it on the opposite side of the
                    // plane's local x axis.
                    if (planeIsBackwards)
                    {
                        Debug.Log("the plane is backwards (exit)");
                        p.transform.localEulerAngles += new Vector3(0, 180, 0);
                        p.transform.localPosition = new Vector3(p.transform.localPosition.x * -1, p.transform.localPosition.y, p.transform.localPosition.z);
                    }
                    p.gameObject.SetActive(true);
                    p.walk();
                }
            }
        }

        // Alighting moves passengers directly rather than through physics; horizontal distance to
        // jetiTarget picks each passenger's step.
        if (state == STATE_ALIGHTING && validState())
        {
            ControlHandler.resetJoysticks();
            pinchTowardsTrigger(exitTrigger, Motorcycle_Controller.self.body);
            passengersBoarded = 0;
            if (passengersBoarded < numPassengers)
            {
                foreach (Passenger p in passengers)
                {
                    Vector3 dif = Motorcycle_Controller.self.jetiTarget.transform.position - p.transform.position;
                    dif = new Vector3(dif.x, 0, dif.z);
                    float mag = dif.magnitude;

                    // With hints disabled the distance is treated as 3, so every passenger counts
                    // as clear at once.
                    if (Persistent.disableHints)
                    {
                        mag = 3;
                    }
                    // Within 0.25 units: sink 0.003 per step while above the target's height and
                    // walk forward 0.003; within 1: walk 0.003 scaled by walkScale; at 1 or more:
                    // idle and count as clear.
                    if (mag < 0.25f)
                    {
                        if (p.transform.position.y > Motorcycle_Controller.self.jetiTarget.transform.position.y)
                        {
                            p.transform.position -= new Vector3(0, 0.003f, 0);
                        }
                        p.transform.position += p.transform.forward * 0.003f;
                    }
                    else if (mag < 1)
                    {
                        p.transform.position += p.transform.forward * 0.003f * p.walkScale;
                    }
                    else
                    {
                        p.idle();
                        passengersBoarded++;

                    }
                }

                // All passengers clear: finish, and start the controller's timeout unless one is
                // already running.
                if (passengersBoarded == numPassengers)
                {
                    state = STATE_FINISHED;

                    if (!Motorcycle_Controller.isDoingTimeout)
                    {
                        Motorcycle_Controller.setTimeout();
                    }
                }
            }
        }
        // The counter and last-area snapshots are taken at the very end, so next step's edge
        // checks compare against this step.
        script_frame_count++;

        lastInPickupArea = inPickupArea;
        lastInExitArea = inExitArea;
    }

}
