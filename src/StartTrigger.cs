/*
 * A component whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class StartTrigger : MonoBehaviour
{
	private void Start ()
	{
	}

	private void Update ()
	{
	}
}
