// Part of the plain engine stand-in: stands in for Object, the base of every engine object (names, copies, destruction).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		string m_name = string.Empty;

		public virtual string name {
			get { return m_name; }
			set { m_name = value; }
		}

		static bool IsNull(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		// A destroyed object compares equal to null and tests false, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) {
				return an && bn;
			}
			return (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object o)
		{
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		/// <summary>
		/// Copies a GameObject with all its children and their components; references into the copied
		/// hierarchy point at the copies.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> made = new List<Component>();
			GameObject copy = CopyTree(source, null, map, made);
			foreach (Component c in made) {
				CopyFields((Component)map[c], c, map);
			}
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			copy.transform.localRotation = source.transform.rotation;
			foreach (Component c in made) {
				Component d = (Component)map[c];
				if (d.gameObject.activeInHierarchy) {
					Player.AwakeOne(d);
				}
			}
			return copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> made)
		{
			GameObject dst = new GameObject(src.name);
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.m_active = src.m_active;
			map[src] = dst;
			foreach (Component c in src.components) {
				map[c] = c is Transform ? dst.transform : dst.Attach(c.GetType());
				made.Add(c);
			}
			if (parent != null) {
				dst.transform.m_parent = parent;
				parent.children.Add(dst.transform);
			}
			foreach (Transform child in src.transform.children) {
				CopyTree(child.gameObject, dst.transform, map, made);
			}
			return dst;
		}

		/// <summary>
		/// Engine types copy every field but their bookkeeping (marked NonSerialized); game types copy
		/// public and [SerializeField] fields, as the engine's serialiser does.
		/// </summary>
		static void CopyFields(Component dst, Component src, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (Serialised(f, engine)) {
						f.SetValue(dst, Remap(f.GetValue(src), map));
					}
				}
			}
		}

		/// <summary>
		/// What the serialiser keeps: not NonSerialized or readonly; in game types only public and
		/// [SerializeField] fields.
		/// </summary>
		internal static bool Serialised(FieldInfo f, bool engine)
		{
			return !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			Object copy;
			if ((object)o != null && map.TryGetValue(o, out copy)) {
				return copy;
			}
			Array a = v as Array;
			if (a != null) {
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) {
					n.SetValue(Remap(a.GetValue(i), map), i);
				}
				return n;
			}
			if (v != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) {
					n.Add(Remap(e, map));
				}
				return n;
			}
			return v;
		}

		/// <summary>
		/// Takes effect at the end of the frame: a GameObject goes with its children, a component alone.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj) {
				Player.destroyQueue.Add(obj);
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			Player.DestroyNow(obj);
		}

		/// <summary>
		/// Keeps the object's root when another scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			Component c = target as Component;
			GameObject go = c != null ? c.gameObject : target as GameObject;
			if (go != null) {
				go.transform.root.gameObject.keep = true;
			}
		}

		/// <summary>
		/// Live components of the type on objects active in the hierarchy, in creation order.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (Component c in Player.components) {
				if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) {
					found.Add(c);
				}
			}
			return found.ToArray();
		}
	}
}
