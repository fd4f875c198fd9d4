// Part of the plain engine stand-in: stands in for GameObject, the thing components sit on.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool m_active = true;
		internal bool isAsset;
		internal bool keep;
		internal List<Component> components = new List<Component>();
		Transform m_transform;

		public GameObject() : this("New Game Object")
		{
		}

		/// <summary>
		/// While a resource builds, the new object is an asset: out of the scene, no messages.
		/// </summary>
		public GameObject(string name)
		{
			this.name = name;
			isAsset = Player.assetMode;
			if (!isAsset) {
				Player.objects.Add(this);
			}
			m_transform = (Transform)Attach(typeof(Transform));
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public bool activeSelf { get { return m_active; } }

		public bool activeInHierarchy {
			get {
				Transform p = m_transform.m_parent;
				return m_active && (p == null || p.gameObject.activeInHierarchy);
			}
		}

		/// <summary>
		/// Components that have not yet had Awake get it when the object becomes active.
		/// </summary>
		public void SetActive(bool value)
		{
			if (m_active == value) {
				return;
			}
			m_active = value;
			if (value && activeInHierarchy) {
				Player.AwakeTree(this);
			}
		}

		internal Component Attach(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			components.Add(c);
			if (!isAsset) {
				Player.components.Add(c);
			}
			return c;
		}

		public Component AddComponent(Type type)
		{
			Component c = Attach(type);
			if (c is MonoBehaviour && type.Assembly != typeof(Object).Assembly) {
				FillEmpty(c);
			}
			if (activeInHierarchy) {
				Player.AwakeOne(c);
			}
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Serialised array and List fields left null become empty, as the serialiser leaves them.
		/// </summary>
		static void FillEmpty(Component c)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.GetValue(c) != null || !Serialised(f, false)) {
						continue;
					}
					Type ft = f.FieldType;
					if (ft.IsArray) {
						f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					} else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) {
						f.SetValue(c, Activator.CreateInstance(ft));
					}
				}
			}
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		/// <summary>
		/// The first live object active in the hierarchy with that name, in creation order.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Player.objects) {
				if (!go.destroyed && go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}

		/// <summary>
		/// Calls the method of that name (private or public, 0 or 1 parameter) on every script of
		/// this object, enabled or not.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (destroyed || isAsset || !activeInHierarchy) {
				return;
			}
			foreach (Component c in components.ToArray()) {
				MethodInfo m = c is MonoBehaviour && !c.destroyed ? Player.Message(c.GetType(), methodName) : null;
				if (m != null) {
					Player.Call(c, m, value);
				}
			}
		}
	}
}
