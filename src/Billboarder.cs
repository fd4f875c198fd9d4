using UnityEngine;

public class Billboarder : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Turns this object to face the main camera each frame; it does nothing when there is no
		// main camera.
		if(Camera.main != null) {
			transform.LookAt(Camera.main.transform,Vector3.up);
		}
	}
}
