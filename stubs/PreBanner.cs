// Stands in for the cross-promotion banner on the back screen. It is a plain stand-in: a click
// opens the advert button's address.
using UnityEngine;

public class PreBanner : MonoBehaviour {
	public void OnClick(){
		Application.OpenURL(AdvertButton.adURL);
	}
}
