using UnityEngine;

/// <summary>
/// Store addresses, made from the bundle identifier.
/// </summary>
public class StaticBits {
	/// <summary>
	/// The maker's other games: the bundle identifier without its last part names the maker.
	/// </summary>
	public static string moreGamesURL {
		get {
			string id = Application.bundleIdentifier;
			int lastDot = id.LastIndexOf('.');
			if(lastDot > -1){id = id.Substring(0, lastDot);}
			return "market://search?q=pub:" + id;
		}
	}

	public static void RateMe(){
		Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
	}
}
