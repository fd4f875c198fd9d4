using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Something a soldier drop can blow up. Every one registers at Start; isTarget marks the level's
/// targets, which also show as red dots on the radar.
/// </summary>
public class Explodable : MonoBehaviour {
	public bool isTarget;
	bool blownUp;
	static List<Explodable> explodables = new List<Explodable>();

	void Start(){
		explodables.Add(this);
		if(isTarget){
			MeshRadar.registerTarget(gameObject, false, false, true);
		}
	}

	/// <summary>
	/// Nearest by straight-line distance, or null when none qualifies.
	/// </summary>
	public static Explodable findClosest(GameObject from, bool targetsOnly, bool intactOnly = false){
		Explodable closest = null;
		float closestDist = 0;
		foreach(Explodable ex in explodables){
			if(ex == null || (targetsOnly && !ex.isTarget) || (intactOnly && ex.blownUp)){continue;}
			float dist = (ex.transform.position - from.transform.position).sqrMagnitude;
			if(closest == null || dist < closestDist){
				closest = ex;
				closestDist = dist;
			}
		}
		return closest;
	}

	/// <summary>
	/// Blows up every intact one whose squared distance from the point is below
	/// Missile.explosionRadiusSqr: it is hidden and counted as blown.
	/// </summary>
	public static void explosionAt(Vector3 point){
		foreach(Explodable ex in explodables){
			if(ex != null && !ex.blownUp && (ex.transform.position - point).sqrMagnitude < Missile.explosionRadiusSqr){
				ex.blownUp = true;
				ex.gameObject.SetActive(false);
				if(ex.isTarget){
					MeshRadar.removeTarget(ex.gameObject);
				}
			}
		}
	}

	public static int getNumtargets(){
		int count = 0;
		foreach(Explodable ex in explodables){
			if(ex != null && ex.isTarget){count++;}
		}
		return count;
	}

	public static int getRemainingTargets(){
		int count = 0;
		foreach(Explodable ex in explodables){
			if(ex != null && ex.isTarget && !ex.blownUp){count++;}
		}
		return count;
	}

	/// <summary>
	/// Puts back what was blown up and forgets them all; the next level's register anew.
	/// </summary>
	public static void restoreObjects(){
		foreach(Explodable ex in explodables){
			if(ex != null && ex.blownUp){
				ex.blownUp = false;
				ex.gameObject.SetActive(true);
			}
		}
		explodables = new List<Explodable>();
	}
}
