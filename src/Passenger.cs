/*
 * Moves a passenger, on foot or as a jeep, through a list of waypoints until it boards.
 * setWalkTargets starts the route, and Update then calls startWalking every frame while walking is
 * set. Reaching the last waypoint calls forceBoarding, which stops movement and makes hasBoarded
 * true. Instances are registered with LevelScript in Start, or destroyed on their first Update
 * when no level was selected.
 */
using System.Collections.Generic;
using UnityEngine;

public class Passenger : MonoBehaviour
{
	private bool walking;
	private bool boarded;
	public Animation myAnim;
	public float startHeight;
	public List<GameObject> walktargets;
	private GameObject currentTarget;
	private int currentTargetID;
	private GameObject lastTarget;
	public bool isJeep;
	public GameObject[] wheelObjects;
	private bool flagged;
	private float angleGap;
	private float wheelRot;
	public float walkScale = 1f;
	public float animScale = 1.2f;
	/// <summary>
	/// Physics steps left before a jeep gives up on its route; FixedUpdate counts it down to -1 and
	/// stops there.
	/// </summary>
	private int error_timeout_timer = 600;

	/// <summary>
	/// List.Reverse works in place, so the caller's list is reversed too. The list must hold at
	/// least one waypoint.
	/// </summary>
	public void setWalkTargets (List<GameObject> inTargets, bool reverse = false)
	{
		walktargets = inTargets;
		if (reverse) {
			walktargets.Reverse ();
		}
		currentTargetID = 0;
		currentTarget = walktargets [currentTargetID];
		walk ();
		startWalking ();
	}

	public bool hasBoarded {
		get {
			return boarded;
		}
	}

	private void clearBoardingFlag ()
	{
		boarded = false;
	}

	public void flagForDestruction ()
	{
		if (!flagged) {
			flagged = true;
		}
	}

	/// <summary>
	/// Wraps an angle into the range -180 to 180; for example 270 becomes -90, and -450 becomes 270
	/// and then -90.
	/// </summary>
	private float fixDegrees (float iVal)
	{
		float degrees = iVal;
		while (degrees < 0f) {
			degrees += 360f;
		}
		while (degrees > 360f) {
			degrees -= 360f;
		}
		if (degrees > 180f) {
			degrees -= 360f;
		}
		return degrees;
	}

	/// <summary>
	/// Returns the turn sign (+1 or -1) and stores the angle gap in angleGap. The two wrap cases
	/// handle targets across the ±180 seam: from 170 to -170 it turns +1 with a gap of 20, not -1
	/// with 340.
	/// </summary>
	private float getDirection (float inCurrent, float inTarget)
	{
		this.angleGap = Mathf.Abs (inTarget - inCurrent);
		float result = 1f;
		if (inTarget < inCurrent) {
			result = -1f;
		}
		if (inCurrent > 90f && inTarget < -90f) {
			result = 1f;
			this.angleGap = Mathf.Abs (inTarget + 360f - inCurrent);
		}
		if (inCurrent < -90f && inTarget > 90f) {
			result = -1f;
			this.angleGap = Mathf.Abs (inTarget - 360f - inCurrent);
		}
		return result;
	}

	public void forceBoarding ()
	{
		if (!this.isJeep) {
			// Non-jeep passengers add one to the controller's missile count when they board.
			Motorcycle_Controller.numMissiles++;
		}
		this.boarded = true;
		this.walking = false;
		if (rigidbody) {
			rigidbody.velocity = Vector3.zero;
		}
	}

	public void startWalking ()
	{
		if (this.isJeep) {
			if (!this.boarded) {
				this.wheelRot += Time.deltaTime * 10f;
				this.walking = true;
				// Heading to the waypoint on the ground plane, in degrees, where 0 faces +z and 90
				// faces +x.
				float targetHeading = Mathf.Atan2 (this.currentTarget.transform.position.x - rigidbody.transform.position.x, this.currentTarget.transform.position.z - rigidbody.transform.position.z) * Mathf.Rad2Deg;
				targetHeading = this.fixDegrees (targetHeading);
				float heading = this.fixDegrees (transform.eulerAngles.y);
				float turnSign = this.getDirection (heading, targetHeading);
				// Turn rate grows with the gap: a 20 degree gap in a 0.02 s frame gives 2.4 rad/s
				// about the up axis.
				rigidbody.angularVelocity = Quaternion.identity * (Vector3.up * turnSign * Time.deltaTime * this.angleGap * 6f);
				rigidbody.velocity = rigidbody.transform.forward * (Time.deltaTime + 0.6f);
				foreach (GameObject wheel in this.wheelObjects) {
					wheel.transform.localEulerAngles += new Vector3 (this.wheelRot, 0f, 0f);
				}
				Vector3 offset = this.currentTarget.transform.position - transform.position;
				// Height is zeroed so only horizontal distance counts toward arrival.
				offset.Scale (new Vector3 (1f, 0f, 1f));
				// Once the timeout reaches -1 the jeep boards wherever it is.
				if (offset.magnitude < 0.08f || this.error_timeout_timer == -1) {
					this.currentTargetID++;
					if (this.currentTargetID == this.walktargets.Count || this.error_timeout_timer == -1) {
						this.forceBoarding ();
					} else {
						this.currentTarget = this.walktargets [this.currentTargetID];
					}
				}
			}
		} else if (!this.boarded) {
			this.walking = true;
			transform.LookAt (this.currentTarget.transform);
			transform.eulerAngles = new Vector3 (0f, transform.eulerAngles.y, 0f);
			Vector3 offset = this.currentTarget.transform.position - transform.position;
			// Moves 0.3 units per second scaled by walkScale; arrival counts within 0.02 units.
			transform.position += offset.normalized * this.walkScale * Time.deltaTime * 0.3f;
			if (offset.magnitude < 0.02f) {
				this.currentTargetID++;
				if (this.currentTargetID == this.walktargets.Count) {
					this.forceBoarding ();
				} else {
					this.currentTarget = this.walktargets [this.currentTargetID];
				}
			}
		}
	}

	public void walk ()
	{
		if (this.myAnim != null) {
			this.myAnim.Play ("walk");
			this.myAnim ["walk"].speed = this.animScale;
		}
		this.startHeight = transform.position.y;
	}

	public void idle ()
	{
		if (this.myAnim != null) {
			this.myAnim.Play ("idle");
		}
	}

	private void Start ()
	{
		if (Menu_LevelSelect.has_selected_one_level) {
			LevelScript.registerPassenger (this);
		} else {
			this.flagged = true;
			if (Persistent.testing) {
				Debug.Log ("flagging test jeep/soldier");
			}
		}
	}

	private void Update ()
	{
		if (this.walking) {
			this.startWalking ();
		}
		if (this.flagged) {
			Destroy (gameObject);
		}
	}

	private void FixedUpdate ()
	{
		// Counting here ties the timeout to physics steps rather than rendered frames.
		if (this.error_timeout_timer > -1) {
			this.error_timeout_timer--;
		}
	}
}
