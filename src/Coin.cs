/*
 * Bobs the object 0.05 units about its start position and spins it 120 degrees per second.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

Transform myTransform;
Vector3 startPos;

float tVal, bVal;

void Awake() {
	startPos = transform.localPosition;
	myTransform = transform;
}

void Update() {
	tVal += Time.deltaTime;
	
	bVal = Mathf.Sin(tVal*3) * 0.05f;
	
	myTransform.localPosition = startPos + new Vector3(0,bVal,0); 
	myTransform.localEulerAngles = new Vector3(-90,tVal*120,0);
}
}
