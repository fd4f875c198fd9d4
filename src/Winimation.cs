using UnityEngine;

/// <summary>
/// The win screen's medal: leftWing and rightWing say which wings show, and shouldReset asks it to
/// apply them.
/// </summary>
public class Winimation : MonoBehaviour {
	public static bool leftWing = true;
	public static bool rightWing = true;
	public static bool shouldReset;
	public GameObject leftWingObject;
	public GameObject rightWingObject;

	void Update(){
		if(shouldReset){
			leftWingObject.SetActive(leftWing);
			rightWingObject.SetActive(rightWing);
			shouldReset = false;
		}
	}
}
