/*
 * Plays one-shot effects and random radio chatter through AudioSources it adds to its own object,
 * one per clip. The sources are created once, on the first Update that has a main camera or on the
 * first playClip call. They are kept in static lists so the static play and pause methods can
 * reach them. The object follows the main camera each frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundHandler : MonoBehaviour
{
	public AudioClip[] chatterClips;
	private bool addedClips;
	public static SoundHandler self;
	/// <summary>
	/// Shared by all calls; null until the first source is added.
	/// </summary>
	private static List<AudioSource> sources;
	private static List<AudioSource> chatterSources;
	public AudioClip clip_crash;
	public AudioClip clip_crash_2;
	public AudioClip clip_button;
	public AudioClip clip_typewriter;
	public AudioClip clip_gear_up;
	public AudioClip clip_gear_down;
	public AudioClip clip_stall;
	public AudioClip clip_touch;
	public AudioClip clip_pop;
	public AudioClip clip_water_external;
	public AudioClip clip_parachute_open;

	private void doAddClips ()
	{
		if (!this.addedClips) {
			this.addedClips = true;
			foreach (AudioClip clip in this.chatterClips) {
				this.addChatter (clip);
			}
			this.addSource (this.clip_crash);
			this.addSource (this.clip_crash_2);
			this.addSource (this.clip_button);
			this.addSource (this.clip_typewriter);
			this.addSource (this.clip_gear_up);
			this.addSource (this.clip_gear_down);
			this.addSource (this.clip_stall);
			this.addSource (this.clip_touch);
			this.addSource (this.clip_pop);
		}
	}

	public static void pauseAll ()
	{
		if (SoundHandler.sources != null) {
			foreach (AudioSource source in SoundHandler.sources) {
				// Pitch 0 halts playback; unPauseAll restores pitch 1.
				source.pitch = 0f;
			}
		}
		if (SoundHandler.chatterSources != null) {
			foreach (AudioSource chatter in SoundHandler.chatterSources) {
				chatter.pitch = 0f;
			}
		}
	}

	public static void unPauseAll ()
	{
		if (SoundHandler.sources != null) {
			foreach (AudioSource source in SoundHandler.sources) {
				source.pitch = 1f;
			}
		}
		if (SoundHandler.chatterSources != null) {
			foreach (AudioSource chatter in SoundHandler.chatterSources) {
				chatter.pitch = 1f;
			}
		}
	}

	private void Update ()
	{
		if (Camera.main != null) {
			transform.position = Camera.main.transform.position;
			this.doAddClips ();
		}
	}

	private void Start ()
	{
		// Set in Start, so playClip calls before then find self null and skip the lazy setup.
		SoundHandler.self = this;
	}

	public static void playClip (AudioClip inClip, bool doPlay = true, float volumeOverride = 1f)
	{
		if (SoundHandler.sources == null && SoundHandler.self != null) {
			SoundHandler.self.doAddClips ();
		}
		if (SoundHandler.sources != null) {
			foreach (AudioSource source in SoundHandler.sources) {
				// Matches by clip reference, so only clips registered in doAddClips can play; any
				// other clip plays nothing.
				if (source != null && inClip != null && source.clip == inClip) {
					if (doPlay) {
						source.Play ();
						source.volume = volumeOverride;
					} else {
						source.Stop ();
					}
				}
			}
		}
	}

	public static void playChatter ()
	{
		if (SoundHandler.chatterSources != null) {
			// chatterSources exists only once a chatter clip has been added, so with no clips this
			// does nothing.
			int index = Random.Range (0, SoundHandler.chatterSources.Count);
			if (SoundHandler.chatterSources [index] != null) {
				SoundHandler.chatterSources [index].Play ();
			}
		}
	}

	private void addChatter (AudioClip inClip)
	{
		AudioSource audioSource = gameObject.AddComponent<AudioSource> ();
		// With playOnAwake off, sources stay silent until playClip or playChatter starts them.
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		audioSource.playOnAwake = false;
		audioSource.clip = inClip;
		if (SoundHandler.chatterSources == null) {
			SoundHandler.chatterSources = new List<AudioSource> ();
		}
		SoundHandler.chatterSources.Add (audioSource);
	}

	private void addSource (AudioClip inClip)
	{
		AudioSource audioSource = gameObject.AddComponent<AudioSource> ();
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		audioSource.playOnAwake = false;
		audioSource.clip = inClip;
		if (SoundHandler.sources == null) {
			SoundHandler.sources = new List<AudioSource> ();
		}
		SoundHandler.sources.Add (audioSource);
	}
}
