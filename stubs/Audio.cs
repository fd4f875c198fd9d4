// Part of the plain engine stand-in: stands in for AudioSource and AudioClip; playing prints the clip's name.
using System;

namespace UnityEngine
{
	public enum AudioRolloffMode
	{
		Linear
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public AudioRolloffMode rolloffMode;
		public bool playOnAwake = true;

		/// <summary>
		/// Prints "sound: <clip name>"; a source without a clip, disabled or on an inactive object stays silent.
		/// </summary>
		public void Play()
		{
			if (clip && enabled && gameObject.activeInHierarchy) {
				Console.WriteLine("sound: " + clip.name);
			}
		}

		public void Stop()
		{
		}

		internal override void OnAwake()
		{
			if (playOnAwake) {
				Play();
			}
		}
	}
}
