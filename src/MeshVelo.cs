/*
 * Keeps the speedometer gauge fixed on the left of the screen and turns its needle with forward
 * speed while the second camera is off and the vehicle is ready.
 */
using UnityEngine;

public class MeshVelo : MonoBehaviour {

	public GameObject needleHolder;
	public Camera MainCamera;

	public static MeshVelo self = null;

	void Start () {self = this;}

	public static void setPos(){
		if(self != null && self.MainCamera != null){
			self.transform.position = self.MainCamera.ScreenToWorldPoint(new Vector3(Screen.width*0.0955f,Screen.height*0.666f,0.666f));
		}
	}

	private bool isPointOverTank(float inX,float inY){

		float trueX = inX/Screen.width;
		float trueY = inY/Screen.height;
		return(trueX < 0.2f && trueY > 0.5f && trueY < 0.8f);

	}

	public static bool discharging = false;
	public void FixedUpdate(){
	}
	
	// Update is called once per frame
	void Update () {
		if(Persistent.self != null && Persistent.self.secondCamera != null && Persistent.self.secondCamera.enabled == false && Motorcycle_Controller.goodToGo == true){
			setPos();
			if(needleHolder != null){
				float rawSpeed = Motorcycle_Controller.forwardSpeed;
				// A speed of 7 maps to 1 and then to a full 300 degrees, so 3.5 gives 150.
				// Negative speeds stop at 0.
				float needleDegrees = (rawSpeed*100f)/700f;//just a scalar
				needleDegrees *= 300f;//transform it to DEGREES
				if(needleDegrees < 0){needleDegrees = 0;}
				// The angle is negated, so higher speeds turn the needle the other way round the z
				// axis.
				needleHolder.transform.localEulerAngles = new Vector3(0,0,-needleDegrees);
			}
		}
	}
}
