// Stands in for the mobile advert network (banner and full-screen adverts). It is a plain
// stand-in: there is no ad network here, so it only keeps which advert would show and prints it.
using System;

public class AdHandler {
	/// <summary>
	/// The advert that would show now: "none", "top right" or "large".
	/// </summary>
	public static string showing = "none";

	public static void init(bool option){
		Console.WriteLine("ad: init");
	}

	public static void showTopRightAdvert(bool option1, bool option2){
		showing = "top right";
		Console.WriteLine("ad: top right");
	}

	public static void hideAdverts(){
		showing = "none";
		Console.WriteLine("ad: hide");
	}

	public static void showLargeAd(){
		showing = "large";
		Console.WriteLine("ad: large");
	}
}
