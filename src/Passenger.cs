using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a soldier on foot or a jeep through a list of waypoints until it reaches the last one and
/// counts as boarded.
/// </summary>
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
	private float magni;
	private float wheelRot;
	public float walkScale = 1f;
	public float animScale = 1.2f;
	/// <summary>
	/// Counted down in FixedUpdate; at -1 a jeep gives up on its waypoints and boards, so it cannot
	/// drive forever.
	/// </summary>
	private int error_timeout_timer = 600;

	/// <summary>
	/// The list is reversed in place, so the caller's list is changed too. An empty list throws on
	/// the first index.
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
	/// Normalises an angle to the range -180 to 180, e.g. 270 becomes -90 and -30 stays -30.
	/// </summary>
	private float fixDegrees (float iVal)
	{
		float num = iVal;
		while (num < 0f) {
			num += 360f;
		}
		while (num > 360f) {
			num -= 360f;
		}
		if (num > 180f) {
			num -= 360f;
		}
		return num;
	}

	/// <summary>
	/// Returns the turn sign (+1 or -1) and stores the angle gap in magni. The two wrap cases
	/// handle targets across the ±180 seam: from 170 to -170 it turns +1 with a gap of 20, not -1
	/// with 340.
	/// </summary>
	private float getDirection (float inCurrent, float inTarget)
	{
		this.magni = Mathf.Abs (inTarget - inCurrent);
		float result = 1f;
		if (inTarget < inCurrent) {
			result = -1f;
		}
		if (inCurrent > 90f && inTarget < -90f) {
			result = 1f;
			this.magni = Mathf.Abs (inTarget + 360f - inCurrent);
		}
		if (inCurrent < -90f && inTarget > 90f) {
			result = -1f;
			this.magni = Mathf.Abs (inTarget - 360f - inCurrent);
		}
		return result;
	}

	/// <summary>
	/// Each soldier that boards adds one missile; jeeps add none.
	/// </summary>
	public void forceBoarding ()
	{
		if (!this.isJeep) {
			Motorcycle_Controller.numMissiles++;
		}
		this.boarded = true;
		this.walking = false;
		if (base.rigidbody) {
			base.rigidbody.velocity = Vector3.zero;
		}
	}

	/// <summary>
	/// Called every frame while walking. Jeeps steer with rigidbody physics; soldiers move their
	/// transform directly.
	/// </summary>
	public void startWalking ()
	{
		if (this.isJeep) {
			if (!this.boarded) {
				this.wheelRot += Time.deltaTime * 10f;
				this.walking = true;
				// Heading to the target in degrees, measured from +Z towards +X in the same way as
				// eulerAngles.y.
				float num = Mathf.Atan2 (this.currentTarget.transform.position.x - base.rigidbody.transform.position.x, this.currentTarget.transform.position.z - base.rigidbody.transform.position.z) * 57.29578f;
				num = this.fixDegrees (num);
				float inCurrent = this.fixDegrees (base.transform.eulerAngles.y);
				float num2 = this.getDirection (inCurrent, num);
				// Turn rate grows with the angle gap, so the jeep turns hard when far off course
				// and eases as it lines up.
				base.rigidbody.angularVelocity = Quaternion.identity * (Vector3.up * num2 * Time.deltaTime * this.magni * 6f);
				base.rigidbody.velocity = base.rigidbody.transform.forward * (Time.deltaTime + 0.6f);
				GameObject[] array = this.wheelObjects;
				for (int i = 0; i < array.Length; i++) {
					GameObject gameObject = array [i];
					gameObject.transform.localEulerAngles += new Vector3 (this.wheelRot, 0f, 0f);
				}
				Vector3 vector = this.currentTarget.transform.position - base.transform.position;
				// Height is ignored, so a jeep counts as arrived when it is above or below the
				// waypoint.
				vector.Scale (new Vector3 (1f, 0f, 1f));
				if (vector.magnitude < 0.08f || this.error_timeout_timer == -1) {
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
			base.transform.LookAt (this.currentTarget.transform);
			// Only yaw is kept, so soldiers stay upright when a waypoint is higher or lower.
			base.transform.eulerAngles = new Vector3 (0f, base.transform.eulerAngles.y, 0f);
			Vector3 vector2 = this.currentTarget.transform.position - base.transform.position;
			float num3 = 1f;
			vector2 = new Vector3 (vector2.x, vector2.y * num3, vector2.z);
			base.transform.position += vector2.normalized * this.walkScale * Time.deltaTime * 0.3f;
			// The arrival check uses the distance before this frame's step, with a 0.02 threshold
			// that the step must be able to reach.
			if (vector2.magnitude < 0.02f) {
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
		// Records the height at the moment walking starts.
		this.startHeight = base.gameObject.transform.position.y;
	}

	public void idle ()
	{
		if (this.myAnim != null) {
			this.myAnim.Play ("idle");
		}
	}

	/// <summary>
	/// Outside a selected level, soldiers and jeeps are destroyed on their first Update instead of
	/// being registered.
	/// </summary>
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
		// Walking runs before the destroy check, so a flagged object still moves for one last
		// frame.
		if (this.walking) {
			this.startWalking ();
		}
		if (this.flagged) {
			UnityEngine.Object.Destroy (base.gameObject);
		}
	}

	private void FixedUpdate ()
	{
		if (this.error_timeout_timer > -1) {
			this.error_timeout_timer--;
		}
	}
}
