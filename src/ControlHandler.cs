using UnityEngine;

/// <summary>
/// Flight controls, read every frame: the arrow keys and the on-screen stick steer, W and S move
/// the throttle lever, X or the on-screen brake brakes. The plane reads the statics, which also
/// exist before and without an instance.
/// </summary>
public class ControlHandler : MonoBehaviour {
	public static ControlHandler self;
	public GUITexture stick;
	public GUITexture lever;
	public GUITexture brake;

	public static bool throttleDown;
	public static bool brakeDown;
	public static bool leftDown;
	public static bool rightDown;
	public static bool upDown;
	public static bool downDown;
	/// <summary>
	/// The lever, 0 to 1, shared by the keys and the on-screen lever.
	/// </summary>
	public static float throttleAmount;
	/// <summary>
	/// Sideways deflection, 0 to 1; leftDown or rightDown gives the side.
	/// </summary>
	public static float horzAmount;
	/// <summary>
	/// Pushed up is positive, pulled back negative, -1 to 1.
	/// </summary>
	public static float vertAmount;

	/// <summary>
	/// Lever travel a frame while W or S is held: about a second end to end. It is counted in
	/// frames, not seconds, so the lever still moves while a hint pause holds time at 0.
	/// </summary>
	static float leverStep = 1f / 60f;
	/// <summary>
	/// Part of the stick's half-size around its centre that gives no deflection.
	/// </summary>
	static float deadZone = 0.2f;

	void Awake(){self = this;}

	void Update(){
		resetJoysticks();
		if(Input.GetKey(KeyCode.LeftArrow)){leftDown = true;horzAmount = 1;}
		else if(Input.GetKey(KeyCode.RightArrow)){rightDown = true;horzAmount = 1;}
		if(Input.GetKey(KeyCode.UpArrow)){upDown = true;vertAmount = 1;}
		else if(Input.GetKey(KeyCode.DownArrow)){downDown = true;vertAmount = -1;}

		// The on-screen stick deflects toward the pointer, measured from its centre in half-sizes.
		Vector3 point;
		if(pressOn(stick, out point)){
			Rect inset = stick.pixelInset;
			float x = (point.x - stick.transform.position.x * Screen.width - inset.x) / (inset.width / 2) - 1;
			float y = (point.y - stick.transform.position.y * Screen.height - inset.y) / (inset.height / 2) - 1;
			x = Mathf.Clamp(x, -1f, 1f);
			y = Mathf.Clamp(y, -1f, 1f);
			if(Mathf.Abs(x) > deadZone){
				leftDown = x < 0;
				rightDown = x > 0;
				horzAmount = Persistent.analogue ? Mathf.Abs(x) : 1;
			}
			if(Mathf.Abs(y) > deadZone){
				upDown = y > 0;
				downDown = y < 0;
				vertAmount = Persistent.analogue ? y : (y > 0 ? 1 : -1);
			}
		}

		if(Input.GetKey(KeyCode.W)){throttleAmount = Mathf.Clamp(throttleAmount + leverStep, 0f, 1f);}
		if(Input.GetKey(KeyCode.S)){throttleAmount = Mathf.Clamp(throttleAmount - leverStep, 0f, 1f);}
		// The throttle counts as pressed while W is held or the lever is touched, as the restart after
		// a crash and the trails read it.
		throttleDown = Input.GetKey(KeyCode.W) || pressOn(lever, out point);
		// The reverse switch counts as the brake, so on the ground the engine runs backwards.
		brakeDown = Input.GetKey(KeyCode.X) || pressOn(brake, out point) || !BatteryIndicator.goingForward;
	}

	/// <summary>
	/// True while a touch (on a phone) or the held mouse is over the shown texture; point is where.
	/// </summary>
	public static bool pressOn(GUITexture tex, out Vector3 point){
		point = Input.mousePosition;
		if(tex == null || !tex.gameObject.activeInHierarchy){return false;}
		if(Persistent.isMobile()){
			foreach(Touch touch in Input.touches){
				if(tex.HitTest(touch.position)){
					point = touch.position;
					return true;
				}
			}
			return false;
		}
		return Input.GetMouseButton(0) && tex.HitTest(point);
	}

	/// <summary>
	/// Centres the stick; the lever keeps its place.
	/// </summary>
	public static void resetJoysticks(){
		leftDown = false;
		rightDown = false;
		upDown = false;
		downDown = false;
		horzAmount = 0;
		vertAmount = 0;
	}

	public static void showControls(){
		setShown(true);
	}

	/// <summary>
	/// Also hides the cockpit panel, which ends the hint pause that ClearLevel begins.
	/// </summary>
	public static void hideControls(){
		setShown(false);
		if(BatteryIndicator.self != null){
			BatteryIndicator.hideAll();
		}
	}

	public static void hideBottomControls(){
		setShown(false);
	}

	public static void clearMe(){
		setShown(false);
	}

	/// <summary>
	/// The reverse switch goes with the controls, shown the way the plane is going.
	/// </summary>
	static void setShown(bool shown){
		if(self != null){
			self.stick.gameObject.SetActive(shown);
			self.lever.gameObject.SetActive(shown);
			self.brake.gameObject.SetActive(shown);
		}
		if(shown){
			BatteryIndicator.force_update();
		}else if(BatteryIndicator.self != null){
			BatteryIndicator.self.indicator_on.gameObject.SetActive(false);
			BatteryIndicator.self.indicator_off.gameObject.SetActive(false);
		}
	}
}
