/*
 * Collision trigger on the vehicle body that sorts contacts by tag. Hoops register contact and
 * out-of-bounds zones toggle the no-fly state, known harmless tags are ignored, and anything else
 * crashes the level when Motorcycle_Controller.goodToGo is set.
 */
using UnityEngine;

public class BodyTrigger : MonoBehaviour {
	public bool isFrontTrigger;
	public static BodyTrigger currentTrigger;
	int stayCount;
	int inTriggerCount;

	// Use this for initialization
	void Start () {
		currentTrigger = this;
		// Keeps the body trigger from reacting to its own parent's collider.
		if(transform.parent.collider != null)
			Physics.IgnoreCollision(collider,transform.parent.collider);
	}
	
	void OnTriggerStay(Collider obj) {
		// stayCount counts stay callbacks from all overlapping colliders together, so a hoop is
		// reported on every tenth callback overall, not every tenth per hoop.
		if(stayCount%10 == 0) {
			if(Motorcycle_Controller.goodToGo) {
				if(obj.gameObject.tag == "HoopTrigger") {
					obj.GetComponent<LoopScript>().planeContact();
				}
			}

			stayCount = 0;
		}
		stayCount++;

	}

	void OnTriggerExit(Collider obj) {
		if(obj.gameObject.tag == "LandingTrigger") {
		}
		else if(obj.gameObject.tag == "OOBTrigger") {
			inTriggerCount --;
			if(inTriggerCount == 0) {
				Motorcycle_Controller.self.outNoFlyZone();
			}

		}
	}
	void OnTriggerEnter(Collider obj) {
		string colliderTag = obj.gameObject.tag;
		if(colliderTag  == "Boarding_1" ||
		   colliderTag  == "Boarding_2" ||
		   colliderTag  == "Passenger"
		   ) {
		}
		else {
			if(obj.gameObject.tag == "LandingTrigger") {
			}
			else if(obj.gameObject.tag == "OOBTrigger") {
				// inTriggerCount counts overlapping out-of-bounds zones, so only the first entry
				// and the last exit change state; entering a second zone or leaving one of two
				// does nothing.
				if(inTriggerCount <= 0) {
					Motorcycle_Controller.self.inNoFlyZone();
				}
				inTriggerCount ++;
			}
			else if(obj.gameObject.tag == "IgnorePlane") {
			}
			else if(obj.gameObject.tag == "HoopTrigger") {
				if(Motorcycle_Controller.goodToGo) {
					obj.GetComponent<LoopScript>().planeContact();
				}

			}
			else if(obj.gameObject.tag == "StartTrigger") {
			}
			else if(obj.gameObject.tag == "Finish" && Motorcycle_Controller.goodToGo) {
			}
			else {
				Debug.Log("hit object:" + obj);

				if(Motorcycle_Controller.goodToGo) {
					doCrash();
				}
			}
		}
	}

	public void doCrash() {
		if(Motorcycle_Controller.goodToGo) {
			if(Persistent.crash_reason == Persistent.CRASH_REASON_TOOCLOSE) {
				Persistent.crash_reason = Persistent.CRASH_REASON_CRASH; //we didnt hit him, lower key crash
			}
			SoundHandler.playClip(SoundHandler.self.clip_crash);
			SoundHandler.playClip(SoundHandler.self.clip_crash_2);
			Menu_LevelSelect.LevelCrash();
		}
	}
}
