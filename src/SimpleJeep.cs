/*
 * Spawns the jeep prefab from Resources on start, placed under this object's parent with its
 * position and local rotation.
 */
using UnityEngine;

public class SimpleJeep : MonoBehaviour
{
	public WheelCollider[] colliders;

	private void Start ()
	{
		GameObject jeep = (GameObject)Instantiate (Resources.Load ("jeep", typeof(GameObject)));
		jeep.transform.parent = transform.parent;
		jeep.transform.position = transform.position;
		jeep.transform.localRotation = transform.localRotation;
	}

	private void Update ()
	{
	}
}
