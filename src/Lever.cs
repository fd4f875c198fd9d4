using UnityEngine;

/// <summary>
/// The on-screen throttle lever. Dragging on it sets ControlHandler.throttleAmount by the
/// pointer's height across the texture: 0 at the bottom edge, 1 at the top.
/// </summary>
public class Lever : MonoBehaviour {
	public static Lever self;

	void Awake(){self = this;}

	void Update(){
		Vector3 point;
		GUITexture tex = GetComponent<GUITexture>();
		if(ControlHandler.pressOn(tex, out point)){
			float bottom = transform.position.y * Screen.height + tex.pixelInset.y;
			ControlHandler.throttleAmount = Mathf.Clamp((point.y - bottom) / tex.pixelInset.height, 0f, 1f);
		}
	}

	public void StartHigh(){
		ControlHandler.throttleAmount = 1;
	}
}
