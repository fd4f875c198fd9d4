// The prefabs that fly or drive: the plane "plane_707" with every field that Motorcycle_Controller,
// BodyTrigger and the detector BoardingTriggers read, the parachute soldier "missile" and the "jeep".
using UnityEngine;

/// <summary>
/// Each builder makes a fresh object tree with no parent; Program registers them under the
/// Resources names "plane_707", "missile" and "jeep".
/// </summary>
static class Plane
{
	/// <summary>
	/// A rig holding the controller and the body; the body rests on its wheels at y 0.4 above the
	/// rig, which Motorcycle_Controller moves to the level's StartPoint.
	/// </summary>
	public static GameObject Build()
	{
		GameObject rig = Make.Obj("plane_707", null, Vector3.zero);
		// The controller sits on its own child of the rig, beside the body rather than on it, and
		// everything built below is handed to it through its fields.
		Motorcycle_Controller plane = Make.Obj("controller", rig, Vector3.zero).AddComponent<Motorcycle_Controller>();
		GameObject body = Make.Mesh("body", rig, new Vector3(0, 0.4f, 0), "plane");
		// The Rigidbody goes on the body, so physics moves the body and, with it, every wheel,
		// trigger and target point parented to it below.
		plane.body = body.AddComponent<Rigidbody>();
		AudioSource engine = body.AddComponent<AudioSource>();
		engine.clip = Make.Clip("engine");
		// With playOnAwake off, the engine clip stays silent when the prefab is created until
		// something calls Play.
		engine.playOnAwake = false;

		// The four land wheels and the four floats share the same corners, x ±0.4 and z ±0.5. Only
		// the land set starts active, and switching which set is active changes what the body
		// stands on without moving it.
		plane.wheel_front_left = Wheel("wheel_front_left", body, -0.4f, 0.5f, true);
		plane.wheel_front_right = Wheel("wheel_front_right", body, 0.4f, 0.5f, true);
		plane.wheel_rear_left = Wheel("wheel_rear_left", body, -0.4f, -0.5f, true);
		plane.wheel_rear_right = Wheel("wheel_rear_right", body, 0.4f, -0.5f, true);
		plane.waterWheel_front_left = Wheel("float_front_left", body, -0.4f, 0.5f, false);
		plane.waterWheel_front_right = Wheel("float_front_right", body, 0.4f, 0.5f, false);
		plane.waterWheel_rear_left = Wheel("float_rear_left", body, -0.4f, -0.5f, false);
		plane.waterWheel_rear_right = Wheel("float_rear_right", body, 0.4f, -0.5f, false);

		// This trigger box is 1 wide, 0.4 tall and 2 long, lifted 0.1 within the body, and it is
		// flagged as the front trigger.
		GameObject hit = Make.Obj("bodytrigger", body, new Vector3(0, 0.1f, 0));
		Make.Box(hit, new Vector3(1, 0.4f, 2), true);
		hit.AddComponent<BodyTrigger>().isFrontTrigger = true;
		// The level's boarding zones carry a BoardingTriggers too; this small one at the body's
		// centre is told apart from them by isDetectorTrigger.
		GameObject detector = Make.Obj("detector", body, Vector3.zero);
		Make.Box(detector, new Vector3(0.5f, 0.5f, 0.5f), true);
		detector.AddComponent<BoardingTriggers>().isDetectorTrigger = true;

		GameObject rear = Make.Obj("rear", body, new Vector3(0, 0.1f, -0.8f));
		plane.rearCollider = rear.AddComponent<MeshCollider>();
		// Both extra colliders start disabled, so at first the body touches the ground only
		// through its wheels.
		plane.rearCollider.enabled = false;
		plane.innerCollider = Make.Box(Make.Obj("inner", body, new Vector3(0, 0.1f, 0)), new Vector3(0.5f, 0.2f, 0.5f));
		plane.innerCollider.enabled = false;

		// These empty objects give the controller points that follow the body: targ1 is 1.2
		// behind, targ1_backwards mirrors it 1.2 ahead, and targ1_alt is farther back at 1.5.
		plane.targ1 = Make.Obj("targ1", body, new Vector3(0, -0.3f, -1.2f));
		plane.targ1_backwards = Make.Obj("targ1_backwards", body, new Vector3(0, -0.3f, 1.2f));
		plane.targ1_alt = Make.Obj("targ1_alt", body, new Vector3(0, -0.3f, -1.5f));
		plane.targ2 = Make.Obj("targ2", body, new Vector3(0, -0.2f, -0.6f));
		plane.targ3 = Make.Obj("targ3", body, new Vector3(0, -0.2f, 0));
		plane.targ4 = Make.Obj("targ4", body, new Vector3(0, -0.2f, 0.4f));
		// The camera points are 3 behind and 1 up, 1 behind and 2 up for the drop, 3 behind and
		// 1.5 up, and 3 to either side at height 1.
		plane.camTargPos = Make.Obj("cam", body, new Vector3(0, 1, -3));
		plane.camTargPosDrop = Make.Obj("cam_drop", body, new Vector3(0, 2, -1));
		plane.camTargPosUP = Make.Obj("cam_up", body, new Vector3(0, 1.5f, -3));
		plane.camTargPosLeft = Make.Obj("cam_left", body, new Vector3(-3, 1, 0));
		plane.camtargPosRight = Make.Obj("cam_right", body, new Vector3(3, 1, 0));
		plane.jetiTarget = Make.Obj("jetty", body, new Vector3(2, -0.4f, 0));
		plane.dropTarg = Make.Obj("drop", body, new Vector3(0, -0.5f, 0));
		// The trails sit at ±1 sideways and 0.5 back; the spray points sit at the floats' x of
		// ±0.4 and in the middle, 0.3 below the body.
		plane.trail1 = Make.Obj("trail_left", body, new Vector3(-1, 0, -0.5f));
		plane.trail2 = Make.Obj("trail_right", body, new Vector3(1, 0, -0.5f));
		plane.waterTrail1 = Make.Obj("spray_left", body, new Vector3(-0.4f, -0.3f, 0));
		plane.waterTrail2 = Make.Obj("spray_right", body, new Vector3(0.4f, -0.3f, 0));
		plane.waterTrailMiddle = Make.Obj("spray_middle", body, new Vector3(0, -0.3f, 0));
		return rig;
	}

	static WheelCollider Wheel(string name, GameObject body, float x, float z, bool active)
	{
		// With the wheel 0.3 below the body's centre and a radius of 0.1, its bottom sits 0.4
		// below the body. That matches the body's 0.4 lift, so the wheels touch y 0 of the rig
		// before any suspension travel.
		GameObject go = Make.Obj(name, body, new Vector3(x, -0.3f, z));
		WheelCollider wheel = go.AddComponent<WheelCollider>();
		wheel.radius = 0.1f;
		go.SetActive(active);
		return wheel;
	}

	public static GameObject Missile()
	{
		GameObject go = Make.Mesh("missile", null, Vector3.zero, "soldier");
		go.tag = "IgnorePlane";
		// With gravity off, the physics engine does not pull the missile down by itself.
		go.AddComponent<Rigidbody>().useGravity = false;
		Make.Box(go, new Vector3(0.3f, 0.3f, 0.3f));
		Missile missile = go.AddComponent<Missile>();
		missile.parachute = Make.Mesh("parachute", go, new Vector3(0, 0.5f, 0), "parachute");
		missile.boomClip = Make.Clip("boom");
		return go;
	}

	public static GameObject Jeep()
	{
		GameObject go = Make.Mesh("jeep", null, Vector3.zero, "jeep");
		// The jeep carries the same Passenger tag and component as the level's soldier, and isJeep
		// tells the two apart.
		go.tag = "Passenger";
		go.AddComponent<Rigidbody>();
		Make.Box(go, new Vector3(0.6f, 0.4f, 1));
		Passenger jeep = go.AddComponent<Passenger>();
		jeep.isJeep = true;
		jeep.wheelObjects = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			// i % 2 picks the side and integer i / 2 picks the end. For example, i = 0 gives
			// (-0.3, -0.1, -0.4) and i = 3 gives (0.3, -0.1, 0.4).
			jeep.wheelObjects[i] = Make.Obj("jeep_wheel_" + i, go, new Vector3(i % 2 * 0.6f - 0.3f, -0.1f, i / 2 * 0.8f - 0.4f));
		}
		return go;
	}
}
