/*
 * Adds one to the stored numLoads preference on wake, then on the first LateUpdate loads scene
 * index 1, only once.
 */
using UnityEngine;

public class LoadingScript : MonoBehaviour {
    private bool calledLoad;

    void Awake()
    {
        int numLoads = PlayerPrefs.GetInt("numLoads", 0);
        numLoads++;
        PlayerPrefs.SetInt("numLoads", numLoads);
    }
	void LateUpdate () {
        if (!calledLoad)
        {
            calledLoad = true;
            Application.LoadLevel(1);
        }
	}
}
