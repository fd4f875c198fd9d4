/*
 * Bridges Unity to Android: doToast shows a native toast and getDate opens a native date picker,
 * each by posting a runnable to the current activity's UI thread. The picker is seeded from
 * selectedDate, and the proxy callback writes the user's choice back into that same static field,
 * so the next picker opens on the last picked date.
 */
using System;
using UnityEngine;

public class NativeTools : MonoBehaviour
{
	private class DateCallback : AndroidJavaProxy
	{
		public DateCallback () : base ("android.app.DatePickerDialog$OnDateSetListener")
		{
		}

		private void onDateSet (AndroidJavaObject view, int year, int monthOfYear, int dayOfMonth)
		{
			// Android months run 0 to 11, so picking March (2) stores month 3 here.
			NativeTools.selectedDate = new DateTime (year, monthOfYear + 1, dayOfMonth);
		}
	}

	private static DateTime selectedDate = DateTime.Now;

	private void Start ()
	{
	}

	private void Update ()
	{
	}

	public static void doToast (string inString)
	{
		AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject> ("currentActivity");
		AndroidJavaClass toastClass = new AndroidJavaClass ("android.widget.Toast");
		AndroidJavaObject javaString = new AndroidJavaObject ("java.lang.String", new object[] {
			inString
		});
		AndroidJavaRunnable runnable = delegate
		{
			// Duration 0 is Toast.LENGTH_SHORT.
			AndroidJavaObject toast = toastClass.CallStatic<AndroidJavaObject> ("makeText", new object[] {
				activity,
				javaString,
				0
			});
			toast.Call ("show", new object[0]);
		};
		activity.Call ("runOnUiThread", new object[] {
			runnable
		});
	}

	public static void getDate ()
	{
		AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject> ("currentActivity");
		AndroidJavaRunnable runnable = delegate
		{
			// Built inside the runnable because Android dialogs must be created on the UI thread.
			new AndroidJavaObject ("android.app.DatePickerDialog", new object[] {
				activity,
				new NativeTools.DateCallback (),
				NativeTools.selectedDate.Year,
				NativeTools.selectedDate.Month - 1,
				NativeTools.selectedDate.Day
			}).Call ("show", new object[0]);
		};
		activity.Call ("runOnUiThread", new object[] {
			runnable
		});
	}
}
