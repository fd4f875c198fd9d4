// Stands in for the analytics service. It is a plain stand-in: nothing is sent anywhere, each
// event and screen is printed.
using System;

public class GoogleAnalytics {
	public static GoogleAnalytics Instance = new GoogleAnalytics();

	public void LogEvent(string category, string action, string label, long value){
		Console.WriteLine("analytics: " + category + ", " + action + ", " + label + ", " + value);
	}

	public void LogScreen(string name){
		Console.WriteLine("analytics: screen " + name);
	}
}
