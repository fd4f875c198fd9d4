/*
 * Draws a radar dial that turns with the vehicle's heading and shows one pooled dot for each
 * registered target. targetList and texes are parallel lists, so index n in one always pairs with
 * index n in the other. registerTarget adds to both lists and removeTarget removes from both.
 * Update repositions the dots every fifth frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshRadar : MonoBehaviour {


	public Material mat_yellow;
	public Material mat_green;
	public Material mat_white;
	public Material mat_red;
	public Material mat_grey;

	public static Vector2 staticPosition;

	public static float boundaryScalar = 0.4f;
	public static float dotScale = 0.05f;

	public static List<GameObject> texes = new List<GameObject>();
	public static List<GameObject> targetList = new List<GameObject>();

	private Rect defaultRect;

	public static MeshRadar self;

	public static int frameCount = 0;

	public Camera MainCamera;

	void Start () {self = this;}
	void Awake(){self = this;}

	public static void setPos(){
		if(self != null && self.MainCamera != null){
			self.transform.position = self.MainCamera.ScreenToWorldPoint(new Vector3(Screen.width*0.9045f,Screen.height*0.666f,0.666f));
		}
	}

	void Update(){
		if(Time.frameCount%5 != 0){return;}
		if(Motorcycle_Controller.goodToGo){
			setPos();
			transform.localEulerAngles = new Vector3(0,0,Motorcycle_Controller.self.body.transform.eulerAngles.y);
			for(int n = 0; n < targetList.Count; n++){
				if(targetList[n] != null){
					Vector2 cent = new Vector2(Motorcycle_Controller.self.body.position.x,Motorcycle_Controller.self.body.position.z);
					Vector2 dist = new Vector2(targetList[n].transform.position.x,targetList[n].transform.position.z) - cent;
					// Distances on the ground plane are scaled so that 120 world units reach the
					// dial's edge.
					dist /= 120;
					// Targets beyond range are pinned to the rim and drawn at 80% size.
					if(dist.magnitude > 1){
						dist = dist.normalized;
						texes[n].transform.localScale = new Vector3(1,1,1)*dotScale*0.8f;
					}else{
						texes[n].transform.localScale = new Vector3(1,1,1)*dotScale;
					}
					// The sine curve spreads near targets out and pushes far ones toward the rim.
					// At 60 units, 0.5 becomes about 0.354 and then about 0.141 after
					// boundaryScalar; at 120 units or more, the dot sits at 0.4.
					dist *= Mathf.Sin(dist.magnitude*Mathf.PI/2);
					dist *= boundaryScalar;
					texes[n].transform.localPosition = new Vector3(dist.x,dist.y,0f);
				}
			}		
		}
		frameCount++;
	}

	public static void registerTarget(GameObject inObj, bool forceGreen = false, bool forceWhite = false, bool forceRed = false, bool forceGrey = false){
		// Falls back to the radar quad's component when no instance has run Awake yet.
		if(self == null){self = Persistent.self.radar_quad.GetComponent<MeshRadar>();}
		if(self != null){
			GameObject newTex = PoolManager.make("radarsphere");
			newTex.transform.parent = self.transform;
			targetList.Add(inObj);
			texes.Add(newTex);
			newTex.transform.localPosition = new Vector3(0,0,-0.04f);
			newTex.transform.localScale = new Vector3(1,1,1)*dotScale;
			newTex.transform.localEulerAngles = new Vector3(0,0,0);
			// The first set flag wins, in the order green, white, red, grey; with none set, the
			// dot keeps its pooled material.
			if(forceGreen == true){newTex.renderer.material = self.mat_green;}
			else if(forceWhite == true){newTex.renderer.material = self.mat_white;}
			else if(forceRed == true){newTex.renderer.material = self.mat_red;}
			else if(forceGrey == true){newTex.renderer.material = self.mat_grey;}
		}
	}

	public static void removeTarget(GameObject inObj){
		int index = targetList.IndexOf(inObj);
		if(index > -1){
			GameObject newTex = texes[index];
			if(newTex != null){
				Destroy(newTex);
			}
			targetList.RemoveAt(index);
			texes.RemoveAt(index);
		}
	}
	public static void clearTargets(){
		frameCount = 0;
		if(targetList != null){
			// The loop runs backward because removeTarget shrinks both lists by index.
			for(int n = targetList.Count-1; n >= 0; n--){
				removeTarget(targetList[n]);
			}
		}
		// Fresh lists replace the old ones, which also clears entries that IndexOf could not
		// match.
		targetList = new List<GameObject>();
		texes = new List<GameObject>();
	}
}
