using UnityEngine;

public class Coin : MonoBehaviour {

/// <summary>
/// The object's own transform.
/// </summary>
Transform myChild;
Vector3 startPos;

float tVal, bVal;

void Awake() {
	startPos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
	myChild = transform;
}

void Update() {
	tVal += Time.deltaTime;
	
	// Bobs 0.05 units at 3 rad/s and spins 120 degrees a second, lying -90 degrees on X.
	bVal = Mathf.Sin(tVal*3) * 0.05f;
	
	myChild.localPosition = startPos + new Vector3(0,bVal,0); 
	myChild.localEulerAngles = new Vector3(-90,tVal*120,0);
}
}
