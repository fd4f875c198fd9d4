/*
 * Registers the scene's start point in self from Awake and hides its mesh on Start.
 */
using UnityEngine;

public class StartPoint : MonoBehaviour
{
	public static StartPoint self = null;
	private void Awake ()
	{
		StartPoint.self = this;
	}

	private void Start ()
	{
		StartPoint.self = this;
		GetComponent<MeshRenderer> ().enabled = false;
	}

	private void Update ()
	{
	}
}
