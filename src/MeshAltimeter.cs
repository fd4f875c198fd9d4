/*
 * Keeps the altimeter gauge fixed on screen and turns its needle to the vehicle's altitude,
 * checking every fifth frame while the second camera is off and the vehicle is ready.
 */
using UnityEngine;

public class MeshAltimeter : MonoBehaviour {

	public static MeshAltimeter self;
	public GameObject needleHolder;

	public Camera MainCamera;

	// Use this for initialization
	void Start () {self = this;}

	public static void setPos(){
		if(self != null && self.MainCamera != null){
			self.transform.position = self.MainCamera.ScreenToWorldPoint(new Vector3(Screen.width * -1,Screen.height*0.666f,0.666f));
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.frameCount%5 != 0){return;}
		if(Persistent.self != null && Persistent.self.secondCamera != null && Persistent.self.secondCamera.enabled == false && Motorcycle_Controller.goodToGo == true){
			setPos();
			if(needleHolder != null){
				// The needle turns 4 degrees per unit of altitude and is capped at 300 above.
				// Altitude 10 gives -40, and altitude -100 would give 400, cut to 300.
				float a = Motorcycle_Controller.altitude*-4;
				if(a > 300){a = 300;}
				needleHolder.transform.localEulerAngles = new Vector3(0,0,a);
			}
		}
	}
}
