// One builder for every level prefab "lev_1" to "lev_20", laid out along +z: start, three rings on
// the take-off run, the pickup zone with a soldier and a jeep, a strip of water, the target, the
// exit zone and, past it, the no-fly zone; with a coin, a billboard and a boat beside the run.
// Levels 1 and 2 go on past the pickup zone to ring 6, which their "Start reducing speed!" hint
// waits for, along the climb out; their target and exit zone stand past the last ring.
using UnityEngine;

static class Level
{
	public static GameObject Build(int n)
	{
		GameObject root = Make.Obj("lev_" + n, null, Vector3.zero);
		root.AddComponent<LevelScript>();
		Ground("ground", root, 90, 220, "Untagged", 10);
		// The water lies on the ground as a trigger a hair above it: the wheels roll on one level
		// surface, and their rays down find the water first.
		BoxCollider water = Ground("water", root, 41, 10, "Water", 4);
		water.isTrigger = true;
		water.center = new Vector3(0, 0.01f, 0);

		Make.Mesh("start", root, Vector3.zero, "start_marker").AddComponent<StartPoint>();
		GameObject startTrigger = Make.Obj("starttrigger", root, new Vector3(0, 1, 0));
		startTrigger.tag = "StartTrigger";
		startTrigger.AddComponent<StartTrigger>();
		Make.Box(startTrigger, new Vector3(4, 2, 4), true);

		bool climbOut = n <= 2;
		Vector3[] climb = { new Vector3(0, 2.5f, 50), new Vector3(0, 5, 60), new Vector3(0, 6, 70), new Vector3(0, 6, 84) };
		int last = climbOut ? 6 : 2;
		for (int id = 0; id <= last; id++) {
			GameObject ring = Make.Obj("ring_" + id, root, id < 3 ? new Vector3(0, 1.5f, 8 + 6 * id) : climb[id - 3]);
			ring.tag = "HoopTrigger";
			Make.Box(ring, new Vector3(4, 3, 0.5f), true);
			LoopScript loop = ring.AddComponent<LoopScript>();
			loop.id = id;
			loop.isLast = id == last;
			loop.innerRing = Make.Mesh("inner", ring, Vector3.zero, "ring_inner");
			Make.Mesh("arrow", loop.innerRing, Vector3.zero, "ring_arrow");
			loop.outerRing = Make.Mesh("outer", ring, Vector3.zero, "ring_outer");
		}

		Zone("pickup_zone", root, 30, "Boarding_1");
		Passenger soldier = Make.Mesh("soldier", root, new Vector3(3, 0, 30), "soldier").AddComponent<Passenger>();
		soldier.gameObject.tag = "Passenger";
		soldier.myAnim = soldier.gameObject.AddComponent<Animation>();
		Make.Obj("jeepspawn", root, new Vector3(-3, 0.2f, 30)).AddComponent<SimpleJeep>();

		// On level 5 the target stands on the take-off run, so taxiing on runs into it.
		GameObject target = Make.Mesh("target", root, new Vector3(n == 5 ? 0 : 2, 0.5f, climbOut ? 100 : 60), "target");
		Make.Box(target, Vector3.one);
		target.AddComponent<Explodable>().isTarget = true;

		Zone("exit_zone", root, climbOut ? 115 : 90, "Boarding_2");
		GameObject noFly = Make.Obj("nofly", root, new Vector3(0, 5, 160));
		noFly.tag = "OOBTrigger";
		Make.Box(noFly, new Vector3(60, 20, 20), true);

		Make.Mesh("coin", root, new Vector3(-6, 1, 15), "coin").AddComponent<Coin>();
		Make.Mesh("sign", root, new Vector3(-8, 2, 25), "sign").AddComponent<Billboarder>();
		Make.Mesh("boat", root, new Vector3(-20, 0, 41), "boat").AddComponent<Mover_Forwards>();
		return root;
	}

	/// <summary>
	/// A solid slab 60 wide whose top is at y 0, from z - length/2 to z + length/2.
	/// </summary>
	static BoxCollider Ground(string name, GameObject root, float z, float length, string tag, int layer)
	{
		GameObject go = Make.Mesh(name, root, new Vector3(0, -0.5f, z), name);
		go.tag = tag;
		go.layer = layer;
		return Make.Box(go, new Vector3(60, 1, length));
	}

	/// <summary>
	/// A boarding zone centred at the height of the resting plane's body, with two beacons; the zone
	/// itself is the beacon on the radar.
	/// </summary>
	static void Zone(string name, GameObject root, float z, string tag)
	{
		GameObject zone = Make.Obj(name, root, new Vector3(0, 0.4f, z));
		zone.tag = tag;
		Make.Box(zone, new Vector3(6, 3, 6), true);
		zone.AddComponent<LoopScript>().isBeacon = true;
		BoardingTriggers triggers = zone.AddComponent<BoardingTriggers>();
		triggers.beacons = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			triggers.beacons[i] = Make.Mesh(name + "_beacon_" + i, zone, new Vector3(i * 6 - 3, -0.4f, 0), "beacon");
		}
	}
}
