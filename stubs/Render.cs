// Part of the plain engine stand-in: stands in for renderers, materials, animations and particles, which only hold their values here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		[NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] {
			get {
				AnimationState s;
				if (!states.TryGetValue(name, out s)) {
					s = new AnimationState { name = name };
					states[name] = s;
				}
				return s;
			}
		}

		/// <summary>
		/// There is no animation data to play; the call is accepted.
		/// </summary>
		public bool Play(string animation)
		{
			return true;
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;

		// There are no particles to stop.
		public void Stop()
		{
		}
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true;
	}
}
