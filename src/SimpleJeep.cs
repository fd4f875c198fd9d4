using System;
using UnityEngine;

/// <summary>
/// Spawns a "jeep" prefab from Resources with this object's parent, position and local rotation.
/// </summary>
public class SimpleJeep : MonoBehaviour
{
	public WheelCollider[] colliders;

	private void Start ()
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate (Resources.Load ("jeep", typeof(GameObject)));
		gameObject.transform.parent = base.transform.parent;
		gameObject.transform.position = base.gameObject.transform.position;
		gameObject.transform.localRotation = base.gameObject.transform.localRotation;
	}

	private void Update ()
	{
	}
}
