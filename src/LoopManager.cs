using UnityEngine;

/// <summary>
/// Holds the ring materials, reached through self by LoopScript.
/// </summary>
public class LoopManager : MonoBehaviour {
    public static LoopManager self;

    public Material mat_loop_enabled;
    public Material mat_loop_disabled;

	void Start () {
        self = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
