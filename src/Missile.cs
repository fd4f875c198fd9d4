/*
 * Runs a pooled homing projectile. On start it picks the Explodable closest to the vehicle body,
 * shows itself on the radar and joins a shared list. Each physics step it steers toward that
 * target. It explodes when it comes close to the target, touches anything, or falls below y =
 * -0.5, and the next physics step returns it to the pool through removeMe.
 */
using UnityEngine;
using System.Collections.Generic;

public class Missile : MonoBehaviour {
	public GameObject parachute;
	public static int missiles_exploded = 0;

	public Explodable target;
	public static List<Missile> missileList = new List<Missile>();

	public bool exploded = false;
	/// <summary>
	/// These are squared distances, so 3 means about 1.73 world units.
	/// </summary>
	public static float triggerRadiusSqr = 3;
	public static float explosionRadiusSqr = 3;
	public bool destroyed = false;
	AudioSource boomSC;
	public AudioClip boomClip;

	void Start () {
		PoolStart();
	}
	private void PoolStart(bool fudge = false){
		parachute.transform.localScale = Vector3.one * 0.1f;
		exploded = false;
		destroyed = false;
		if(Motorcycle_Controller.self != null){
			target = Explodable.findClosest(Motorcycle_Controller.self.body.gameObject,true,true);
		}
		if(target == null){
			// With no target it just falls, and the height check in FixedUpdate sets it off.
			rigidbody.useGravity = true;
		}
		MeshRadar.registerTarget(gameObject);
		missileList.Add(this);
	}
	public static void clearList(){
		// The list is walked backward and then replaced, so it ends empty after a level is
		// cleared.
		for(int n = missileList.Count-1; n >= 0; n--){
			if(missileList[n] != null){
				missileList[n].removeMe();
			}
		}
		missileList = new List<Missile>();
	}

	void Update () {
		// The parachute starts at 0.1 and grows 2 units per second, so it reaches full size in
		// about 0.45 seconds.
		if(goodToGo() == true && parachute != null){if(parachute.transform.localScale.x < 1){parachute.transform.localScale += Vector3.one * Time.deltaTime * 2;}}
		if(exploded == true && parachute != null && destroyed == false){parachute.transform.localScale -= Vector3.one * Time.deltaTime * 1;}
	}
	void FixedUpdate(){
		if(goodToGo() == true){
			if(target != null){
				//aim at it with angular velocity:
				// Damping keeps turns and speed bounded while forward thrust is added.
				rigidbody.angularVelocity *= 0.8f;
				rigidbody.velocity *= 0.95f;
				Vector3 applyForce = rigidbody.transform.forward*Time.fixedDeltaTime*500;
				rigidbody.AddForce(applyForce);
				Quaternion need = Quaternion.LookRotation(target.transform.position - transform.position, Vector3.up);
				// Each step covers a fraction of the remaining turn equal to fixedDeltaTime times
				// 4, such as 8% at a 0.02-second step.
				transform.rotation = Quaternion.Slerp(transform.rotation, need, Time.fixedDeltaTime*4);
				float sqrDist = (transform.position - target.transform.position).sqrMagnitude;
				if(sqrDist < triggerRadiusSqr){
					explode();
				}
			}
			if(transform.position.y < -0.5){
				explode();
			}
		}
		else{
			// goodToGo turns false once exploded is set, so every explosion leads to removal on
			// the next physics step.
			removeMe();
		}
	}
	private bool goodToGo(){return(Motorcycle_Controller.goodToGo == true && exploded == false && Menu_LevelSelect.has_selected_one_level==true);}
	void OnCollisionEnter(Collision c){
		if(goodToGo()){explode();}
	}

	public void removeMe(){
		//do this when the actual level GOES AWAY:
		if(destroyed == false){
			destroyed = true;
			exploded = true;
			missiles_exploded++;
			MeshRadar.removeTarget(gameObject);
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			target = null;
			PoolManager.unMake(gameObject);
		}
	}


	public void explode(){
		if(exploded == false){
			exploded = true;
			Explodable.explosionAt(transform.position);
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}
		exploded = true;
	}


	/// <summary>
	/// The result lies in (-180, 180]; for example, 270 becomes -90 and 360 becomes 0.
	/// </summary>
	public float getRollDegrees(){
		float roll = rigidbody.transform.localEulerAngles.z;
		while(roll < 0){roll += 360;}
		while(roll > 360){roll -= 360;}
		if(roll > 180){roll -= 360;}
		return(roll);
	}
}
