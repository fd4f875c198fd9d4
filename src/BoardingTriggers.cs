/*
 * Registers tagged pickup and exit zones with LevelScript. On a detector trigger, it keeps
 * LevelScript's in-area flags in step with overlaps of those zones, and it also toggles each
 * zone's beacon objects.
 */
using UnityEngine;

public class BoardingTriggers : MonoBehaviour {
	public bool isDetectorTrigger;
	public GameObject[] beacons;

	
	
	// Use this for initialization
	void Start () {
		// The last started object with each tag takes the static slot; the detector logs when it
		// meets a different one.
		if(gameObject.tag == "Boarding_1") {
			LevelScript.pickupTrigger = gameObject;
		}
		if(gameObject.tag == "Boarding_2") {
			LevelScript.exitTrigger = gameObject;
		}
	}

	public void clearBeacons() {
		foreach(GameObject go in beacons) {
			go.SetActive(false);
		}
		// Hiding the beacons also takes this zone off the radar.
		MeshRadar.removeTarget(gameObject);
	}

	public void showBeacons() {
		foreach(GameObject go in beacons) {
			go.SetActive(true);
		}
	}

	void OnTriggerExit(Collider obj) {
		if(isDetectorTrigger) {
			if(obj.gameObject.tag == "Boarding_1") {
				LevelScript.inPickupArea = false;
			}
			if(obj.gameObject.tag == "Boarding_2") {
				LevelScript.inExitArea = false;
			}
		}
	}

	void OnTriggerEnter(Collider obj) {
		if(isDetectorTrigger) {
			if(obj.gameObject.tag == "Boarding_1") {
				LevelScript.inPickupArea = true;
				if(LevelScript.pickupTrigger != obj.gameObject) {
					Debug.Log("duplicate pickup trigger");
				}
			}
			if(obj.gameObject.tag == "Boarding_2") {
				LevelScript.inExitArea = true;
				if(LevelScript.exitTrigger != obj.gameObject) {
					Debug.Log("duplicate exit trigger");
				}
			}
		}
	}
}
