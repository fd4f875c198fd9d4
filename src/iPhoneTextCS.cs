using UnityEngine;

/// <summary>
/// The HUD line; subFont is the object of its shadow text, which always shows the same words.
/// </summary>
public class iPhoneTextCS : MonoBehaviour {
	public static iPhoneTextCS self;
	public GameObject subFont;

	void Awake(){self = this;}

	public static void setText(string inString){
		if(self != null){
			self.GetComponent<GUIText>().text = inString;
			self.subFont.GetComponent<GUIText>().text = inString;
		}
	}

	public static void clearMe(){
		setText(string.Empty);
	}
}
