// Stands in for the cross-promotion advert button. It is a plain stand-in: with no advert
// downloaded, it only shows or hides its own object.
using UnityEngine;

public class AdvertButton : MonoBehaviour {
	public static AdvertButton self;
	public static string adURL = string.Empty;

	void Awake(){self = this;}

	public static void show(){
		if(self != null){self.gameObject.SetActive(true);}
	}

	public static void hide(){
		if(self != null){self.gameObject.SetActive(false);}
	}

	public void forceUpdate(){
	}
}
