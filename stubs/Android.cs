// Part of the plain engine stand-in: stands in for the Android Java interop; there is no Java VM, so it models only the activity, strings and toasts that the game calls.
using System;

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
		/// The activity runs a runnable at once; a toast's show prints it.
		/// </summary>
		public void Call(string methodName, params object[] args)
		{
			if (methodName == "runOnUiThread" && args.Length == 1 && args[0] is AndroidJavaRunnable) {
				((AndroidJavaRunnable)args[0])();
			} else if (methodName == "show" && className == "android.widget.Toast") {
				Console.WriteLine("toast: " + Text(this.args[1]));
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
