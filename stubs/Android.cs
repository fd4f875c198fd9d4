// Part of the plain engine stand-in: stands in for the Android Java interop; there is no Java VM, so it models only the activity, strings, toasts and date pickers that the game calls.
using System;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject
	{
		string className;
		object[] args;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			this.args = args;
		}

		/// <summary>
		/// The activity runs a runnable at once; a toast's show prints it; a date picker's show
		/// prints its preset and answers through its listener's onDateSet.
		/// </summary>
		public void Call(string methodName, params object[] args)
		{
			if (methodName == "runOnUiThread" && args.Length == 1 && args[0] is AndroidJavaRunnable) {
				((AndroidJavaRunnable)args[0])();
			} else if (methodName == "show" && className == "android.widget.Toast") {
				Console.WriteLine("toast: " + Text(this.args[1]));
			} else if (methodName == "show" && className == "android.app.DatePickerDialog") {
				DateTime preset = new DateTime((int)this.args[2], (int)this.args[3] + 1, (int)this.args[4]);
				Console.WriteLine("date picker: " + preset.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
				DateTime picked = Player.PickedDate == default(DateTime) ? preset : Player.PickedDate;
				MethodInfo m = this.args[1].GetType().GetMethod("onDateSet", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				m.Invoke(this.args[1], new object[] { null, picked.Year, picked.Month - 1, picked.Day });
			}
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (className == "android.widget.Toast" && methodName == "makeText") {
				return (T)(object)new AndroidJavaObject(className, args);
			}
			return default(T);
		}

		public T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") {
				return (T)(object)new AndroidJavaObject("android.app.Activity");
			}
			return default(T);
		}

		static string Text(object o)
		{
			AndroidJavaObject j = o as AndroidJavaObject;
			return j != null && j.className == "java.lang.String" ? (string)j.args[0] : Convert.ToString(o);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	/// <summary>
	/// Base of a script-side listener; its methods are called by name.
	/// </summary>
	public class AndroidJavaProxy
	{
		public readonly string javaInterface;

		public AndroidJavaProxy(string javaInterface)
		{
			this.javaInterface = javaInterface;
		}
	}
}
