/*
 * Pools instances of a fixed set of Resources prefabs, keyed by name, so they can be reused
 * instead of reloaded. init creates the holder object and calls makePools, which fills one list
 * per name with poolMax inactive copies parked under it. make hands out an object from the
 * matching list or instantiates a fresh one. killGameObject, called directly or deferred through
 * unMake and Update, parks an object again or destroys it. Names are normalised by stripping the
 * pool suffixes and "(Clone)", so any copy maps back to its list.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
	public static GameObject poolHolder;
	public static bool disableMe = false;
	/// <summary>
	/// Parallel to pooledObjects: the list at index i of pooledObjects holds copies of
	/// pooledNames[i].
	/// </summary>
	public static List<string> pooledNames = null;
	/// <summary>
	/// Objects queued by unMake; each Update returns or destroys them and then empties the list.
	/// </summary>
	private static List<GameObject> waitingList = new List<GameObject>();
	public static bool useCache = true;
	public static List<List<GameObject>> pooledObjects = new List<List<GameObject>>();
	public static int poolMax = 15;
	public static GameObject foop;

	private void Start ()
	{
	}

	public static void unMake (GameObject inObject)
	{
		// The Contains check keeps an object from being queued twice before the next Update.
		if (!PoolManager.waitingList.Contains (inObject)) {
			PoolManager.waitingList.Add (inObject);
		}
	}

	private void Update ()
	{
		foreach (GameObject current in PoolManager.waitingList) {
			if (current != null) {
				PoolManager.killGameObject (current, false);
			}
		}
		for (int i = PoolManager.waitingList.Count - 1; i > -1; i--) {
			PoolManager.waitingList.RemoveAt (i);
		}
	}

	public static void init ()
	{
		if (!PoolManager.disableMe) {
			if (PoolManager.poolHolder == null) {
				PoolManager.poolHolder = new GameObject ();
				PoolManager.poolHolder.transform.localPosition = new Vector3 (0f, 0f, 0f);
				PoolManager.poolHolder.name = "OUTILS_1POOL_HOLDER";
				PoolManager.makePools ();
				return;
			}
		} else {
			Debug.Log ("Pool Manager is disabled");
		}
	}

	public static void cleanup ()
	{
		PoolManager.clearPools ();
	}

	public static void clearPools ()
	{
		if (!PoolManager.disableMe) {
			while (PoolManager.pooledObjects.Count > 0) {
				if (PoolManager.pooledObjects [0] != null) {
					while (PoolManager.pooledObjects[0].Count > 0) {
						if (PoolManager.pooledObjects [0] [0] != null) {
							DestroyImmediate (PoolManager.pooledObjects [0] [0]);
						}
						PoolManager.pooledObjects [0].RemoveAt (0);
					}
				}
				PoolManager.pooledObjects.RemoveAt (0);
			}
		}
	}

	public static void makePools ()
	{
		if (!PoolManager.disableMe) {
			PoolManager.clearPools ();
			if (PoolManager.useCache) {
				List<string> names = new List<string> ();
				names.Add ("radarsphere");
				names.Add ("missile");
				names.Add ("startthing");
				names.Add ("endthing");
				PoolManager.pooledNames = names;
				for (int i = 0; i < PoolManager.pooledNames.Count; i++) {
					PoolManager.pooledObjects.Add (new List<GameObject> ());
				}
				for (int i = 0; i < PoolManager.pooledNames.Count; i++) {
					for (int j = 0; j < PoolManager.poolMax; j++) {
						GameObject pooled = PoolManager.inst (PoolManager.pooledNames [i]);
						PoolManager.pooledObjects [i].Add (pooled);
						pooled.transform.parent = PoolManager.poolHolder.transform;
						// Suffixes are stripped before "_POOL" is added, so a name never gains
						// two; "missile(Clone)" becomes "missile_POOL".
						pooled.name = pooled.name.Replace ("_POOL", string.Empty).Replace ("(Clone)", string.Empty).Replace ("_REPOOL", string.Empty);
						pooled.name += "_POOL";
						pooled.SetActive (false);
					}
				}
			}
		}
	}

	public static GameObject make (string inString)
	{
		GameObject result = null;
		if (!PoolManager.disableMe) {
			// Falls through to a fresh load when the name is not pooled or no pools exist.
			if ((PoolManager.pooledNames == null || PoolManager.pooledNames.IndexOf (inString) > -1) && PoolManager.useCache && PoolManager.pooledNames != null && PoolManager.pooledNames.Count > 0 && PoolManager.pooledObjects != null && PoolManager.pooledObjects.Count > 0) {
				int index = PoolManager.pooledNames.IndexOf (inString);
				if (PoolManager.pooledObjects [index].Count > 0 && PoolManager.pooledObjects [index] [0] != null) {
					GameObject pooled;
					// Element 0 stays in the list as a template: items are taken from index 1, and
					// once only the template is left it is cloned. A full pool of 15 hands out 14
					// stored objects before cloning starts.
					if (PoolManager.pooledObjects [index].Count > 1) {
						pooled = PoolManager.pooledObjects [index] [1];
						PoolManager.pooledObjects [index].Remove (pooled);
					} else {
						pooled = (GameObject)Instantiate (PoolManager.pooledObjects [index] [0]);
					}
					if (pooled != null) {
						pooled.name = pooled.name.Replace ("_POOL", string.Empty).Replace ("(Clone)", string.Empty).Replace ("_REPOOL", string.Empty);
						pooled.SetActive (true);
						pooled.transform.parent = null;
						result = pooled;
					} else {
						result = PoolManager.inst (inString);
						Debug.Log ("handled a null reference due to fast restart");
					}
				} else {
					result = PoolManager.inst (inString);
				}
			} else {
				result = PoolManager.inst (inString);
			}
		} else {
			result = PoolManager.inst ("null");
		}
		if (result != null) {
			result.SetActive (true);
			// Every result gets a PoolStart message, whether it was reused or new; a receiver is
			// optional.
			result.SendMessage ("PoolStart", true, SendMessageOptions.DontRequireReceiver);
		}
		return result;
	}

	public static GameObject inst (string inString)
	{
		if (!PoolManager.disableMe) {
			return (GameObject)Instantiate (Resources.Load (inString, typeof(GameObject)));
		}
		return new GameObject ("PoolManager is Disabled");
	}

	public static void killGameObject (GameObject inObj, bool childrenOnly = false)
	{
		if (inObj != null) {
			string baseName = inObj.name.Replace ("_POOL", string.Empty).Replace ("(Clone)", string.Empty).Replace ("_REPOOL", string.Empty);
			// Objects whose names are not pooled are destroyed at once.
			int index = PoolManager.pooledNames == null ? -1 : PoolManager.pooledNames.IndexOf (baseName);
			if (index <= -1) {
				DestroyImmediate (inObj);
				return;
			}
			// An object already in its list is left alone; otherwise it is parked only while the
			// list is below poolMax, and destroyed when the list is full.
			if (PoolManager.pooledObjects [index].IndexOf (inObj) == -1) {
				if (PoolManager.pooledObjects [index].Count < PoolManager.poolMax) {
					PoolManager.pooledObjects [index].Add (inObj);
					inObj.SetActive (false);
					inObj.transform.parent = PoolManager.poolHolder.transform;
					inObj.name += "_REPOOL";
					return;
				}
				DestroyImmediate (inObj);
				return;
			}
		} else {
			Debug.Log ("PoolManager::KillGameObject - passed a null object");
		}
	}
}
