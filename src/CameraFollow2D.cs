/*
 * Moves the camera after the vehicle each LateUpdate. In oldMode, the default, it smooths toward
 * camPosTarget and looks at camLookTarget; otherwise it chases a point on a circle around the
 * target and turns toward it. Static orbitOffset, chaseDistance and camChaseHeight shape the
 * chase, and checkOrbit turns horizontal drags into orbitOffset. The single instance lives in the
 * static self, which instantUpdate and setCamPos use to snap the camera.
 */
using UnityEngine;


[RequireComponent(typeof(Camera))]
public class CameraFollow2D : MonoBehaviour {

	public Transform camLookTarget;
	public GameObject camPosTarget;
	public static CameraFollow2D self;

	[HideInInspector]
	public bool oldMode = true;
	
	public static Vector3 startPos;
	public static Vector3 startAngle;

	static float targX;
	static float targY;
	static float targZ;
	static float followX;
	static float followY;
	static float followZ;
	
	public static int orbitAutoResetCountdown=-1;
	
	public static float orbitOffset;
	public static bool autoResetCam;
	
	public static float chaseDistance = 3;
	public static float camChaseHeight;
	
	float lerpYaw;
	float lerpPitch;
	
	bool mouseDown;
	bool lastMouseDown;
	
	int drag_lifted_countdown = -1;
	
	float lastX;
	float lastDelta;

	/// <summary>
	/// Clearing self lets a later camera's Start register without the duplicate error.
	/// </summary>
	public static void cleanup() {
		if(self != null) {
			self = null;
		}
	}

	public bool isTracking() {
		return (camLookTarget != null) && Menu_LevelSelect.playing && Motorcycle_Controller.goodToGo;
	}

	public bool isFollowing() {
		return Motorcycle_Controller.goodToGo ;
	}

	
	// Use this for initialization
	void Start () {
		startPos = transform.position;
		
		startAngle = transform.localEulerAngles;
		
		if(self != null) {
			Debug.LogError("Don't dupe CameraFollow2D - " + name);
		}
		self = this;
	}


	void LateUpdate () {
		if(oldMode) {
			oldUpdate();
		}
		else {
			if(isFollowing()) {
				doChase();
			}
			if(isTracking()) {
				orbitOffset = 0;
				doTracking();
			}
		}

	}

	public void oldUpdate() {
		if(camLookTarget != null && camPosTarget != null && Menu_LevelSelect.playing) {
			
			// Each frame covers a fraction deltaTime*3.6 of the remaining gap, about 0.06 at 60
			// frames per second, so the camera eases in exponentially.
			float speed = Time.deltaTime * 3.6f;
			
			targX = camPosTarget.transform.position.x;
			targY = camPosTarget.transform.position.y;
			targZ = camPosTarget.transform.position.z;
			
			followX += (targX - followX)*speed;
			followY += (targY - followY)*speed;
			followZ += (targZ - followZ)*speed;
			// The smoothed height never goes below -7.
			if(followY < -7) {
				followY = -7;
			}
			if(targY < -7) {
				targY = -7;
			}
			transform.position = new Vector3(
				followX,
				followY,
				followZ
				);
		
			
			transform.LookAt( camLookTarget );
		}
	}


	public void checkOrbit() {
		mouseDown = Input.GetMouseButton(0);

		// Presses in the lower half of the screen are not treated as drags.
		if(Input.mousePosition.y < Screen.height * 0.5f ||
		   Input.mousePosition.y > Screen.height * 65f
		    ) {
			mouseDown = false;
		}

		if(!mouseDown && drag_lifted_countdown > -1)
			drag_lifted_countdown--;
		
		// A release recenters only when drag_lifted_countdown is already -1, meaning a tap with no
		// large drag since the countdown ran out; after a drag it needs five released frames to
		// expire.
		if(!mouseDown && lastMouseDown && drag_lifted_countdown == -1) {
			orbitOffset = 0;
		}
		if(mouseDown && lastMouseDown) {
			float delta = Input.mousePosition.x - lastX;
			lastDelta = delta;
			
			// Moves of 4 pixels or less per frame are ignored. Larger ones turn the view by -0.5
			// degrees per pixel, e.g. 10 pixels right gives -5, and restart both countdowns.
			if(Mathf.Abs(delta) > 4) {
				orbitOffset +=(delta*-0.5f);
	
				orbitAutoResetCountdown = 50;
				
				drag_lifted_countdown = 4;
			}
		}
		if(mouseDown) {
			lastX = Input.mousePosition.x;
		}
		lastMouseDown = mouseDown;
	}

	public void doTracking() {
		Vector3 tracking = transform.position;
		Vector3 tracked = camLookTarget.position;
		Vector3 direction = tracking - tracked;

		float yaw = (Mathf.Atan2(direction.z, direction.x) * Mathf.Rad2Deg * -1 )-  90;
		float pitch = (Mathf.Atan2(direction.y, new Vector2(direction.x, direction.z).magnitude) * Mathf.Rad2Deg);

		// Keeps the target yaw within 180 degrees of lerpYaw so the turn goes the short way, e.g.
		// 350 against 10 becomes -10.
		if(yaw - lerpYaw > 180) {
			yaw -= 360;
		}
		if(yaw - lerpYaw < -180) {
			yaw += 360;
		}
		
		lerpYaw +=(yaw - lerpYaw)*Time.deltaTime*2;
		lerpPitch +=(pitch - lerpPitch)*Time.deltaTime*2;

		lerpYaw = yaw;

		transform.localEulerAngles =  new Vector3(lerpPitch,lerpYaw,0);
	}

	public void doChase() {
		if(camLookTarget != null) {
			// After 50 chase frames without a new drag, the offset returns to 0, but only when
			// autoResetCam is set.
			if(orbitAutoResetCountdown > -1) {
				orbitAutoResetCountdown--;
				if(orbitAutoResetCountdown == -1) {
					if(autoResetCam) {
						orbitOffset = 0;
					}
					orbitAutoResetCountdown = -1;
				}
			}

			Vector3 target = camPosTarget.transform.position;

			float rot = -camPosTarget.transform.eulerAngles.y - 90 + orbitOffset;

			// Places the camera chaseDistance from the target at angle rot; with a target yaw of 0
			// and no offset, rot is -90, giving (0, camChaseHeight, -chaseDistance).
			Vector3 difference = new Vector3(Mathf.Cos(rot*Mathf.Deg2Rad)*chaseDistance,camChaseHeight,Mathf.Sin(rot*Mathf.Deg2Rad)*chaseDistance);
			
			Vector3 endTarg = target + difference ;

			transform.position += (endTarg - transform.position) * 3.5f * Time.deltaTime;
		}
	}

	/// <summary>
	/// Jumps straight to 10 units behind camPosTarget along its forward axis, skipping the
	/// smoothing.
	/// </summary>
	public static void instantUpdate() {
		if(self != null) {
			if(self.camPosTarget != null) {
				self.transform.position = 
					self.camPosTarget.transform.position + (self.camPosTarget.transform.forward*-10)
						;
				}
			
			if(self.camLookTarget != null) {
				self.transform.LookAt(self.camLookTarget.transform);
			}

		}
	}
	
	/// <summary>
	/// Seeds the follow values with the start position so oldUpdate does not ease in from a stale
	/// place; it does nothing outside oldMode.
	/// </summary>
	public static void setCamPos() {
		if(self != null && self.oldMode) {
			self.gameObject.transform.position = startPos;
			self.gameObject.transform.localEulerAngles
				= startAngle;
			
			targX = startPos.x;
			targY = startPos.y;
			targZ = startPos.z;
			followX = targX;
			followY = targY;
			followZ = targZ;
		}
	}
}
