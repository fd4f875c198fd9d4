/*
 * Turns press-and-release gestures over one GUITexture into single click events, with a 40-frame
 * cooldown after each click. clicked keeps gesture state between calls, so it must be polled every
 * frame. It ignores input while Persistent's second camera is enabled.
 */
using UnityEngine;

public class Clickable : MonoBehaviour {

	GUITexture myTexture;
	bool initialised;
	
	int clickTimerMax = 40;
	
	int clickTimer;
	bool wasDownInside;
	
	int lastNumTouches;
	
	bool had_period_where_no_fingers_down;

	public void initialise(GUITexture inTexture) {
		myTexture = inTexture;
		initialised = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(initialised) {
			if(clickTimer > -1) {
				clickTimer--;
			}
		}
	}
	public bool anyFingersOver() {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			foreach(Touch touch in Input.touches) {
				if(myTexture.HitTest(touch.position)) {
					return true;
				}
			}
		}
		else {
			// On desktop this reports hover, not a press.
			return (myTexture.HitTest(Input.mousePosition));
		}

		return false;
	}

	public bool clicked() {
		if(Persistent.self.secondCamera.enabled)
			return false;

		// No click registers until a call finds nothing over the texture, so a press already held
		// when polling starts cannot fire.
		if(!had_period_where_no_fingers_down) {
			had_period_where_no_fingers_down = !anyFingersOver();
			return false;
		}

		if(clickTimer > -1) {
			wasDownInside = false;
			return false;
		}

		// On touch devices a click fires when a touch was over the texture and the touch count
		// then drops, whichever finger lifted.
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			bool noTouchOver = true;
			int numTouches = Input.touches.Length;
			foreach(Touch touch in Input.touches) {
				if(myTexture.HitTest(touch.position)) {
					noTouchOver = false;
				}
			}

			
			if(!noTouchOver) {
				wasDownInside = true;
			}

			if(wasDownInside ) {
				if(lastNumTouches > numTouches) {
					wasDownInside = false;

					lastNumTouches = numTouches;

					clickTimer = clickTimerMax;
					return true;

				}

			}
			if(noTouchOver) {
				wasDownInside = false;
			}

			lastNumTouches = numTouches;
			
			

		}
		else if(myTexture.HitTest(Input.mousePosition)) {
		
			// With a mouse, both press and release must happen over the texture; moving off it
			// clears the press.
			if(Input.GetMouseButtonDown(0)) {
				wasDownInside = true;
			}
			if(Input.GetMouseButtonUp(0)) {
				if(wasDownInside) {
					wasDownInside = false;
					clickTimer = clickTimerMax;
					return true;
				}
				wasDownInside = false;
			}
			
		}
		else {
			wasDownInside = false;
		}

		return false;
	}
}
