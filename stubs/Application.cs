// Part of the plain engine stand-in: stands in for Application, RuntimePlatform, Resources, Screen and Debug.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		WindowsPlayer,
		IPhonePlayer,
		Android
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return Player.Platform; } }
		public static string bundleIdentifier { get { return Player.BundleIdentifier; } }

		/// <summary>
		/// Loads at the end of the frame.
		/// </summary>
		public static void LoadLevel(int index)
		{
			Player.pendingLevel = index;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("url: " + url);
		}

		public static void Quit()
		{
			Console.WriteLine("quit");
			Player.Quitting = true;
		}
	}

	/// <summary>
	/// Loads from what the host registered; a loaded resource is an asset, Instantiate makes the live copy.
	/// </summary>
	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Player.LoadResource(path);
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}
	}

	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine("log: " + message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("log: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("log: " + message);
		}
	}
}
