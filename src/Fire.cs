/*
 * Each Fire adds itself to a shared static list at Start, and clearList destroys every listed fire
 * still alive and starts an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Fire : MonoBehaviour {
	static List<Fire> fireList = new List<Fire>();

	void Start(){
		fireList.Add(this);
	}

	public static void clearList(){
		foreach(Fire f in fireList){
			if(f != null){
				Destroy(f.gameObject);
			}
		}
		fireList = new List<Fire>();
	}
}
