using UnityEngine;

/// <summary>
/// Moves the object along its own forward axis by a fixed step every frame.
/// </summary>
public class Mover_Forwards : MonoBehaviour 
{
	
	public float forwardSpeed=0.01f;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The step is per frame, not scaled by Time.deltaTime, so speed depends on frame rate.
		transform.position+=transform.forward*forwardSpeed;
	}
}
