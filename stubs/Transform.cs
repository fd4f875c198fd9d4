// Part of the plain engine stand-in: stands in for Transform, an object's place, turn and size in its parent chain.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Vector3 m_localPosition;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;
		// The angles last set, read back while the turn is unchanged (so 95 stays 95, not 85 flipped).
		Vector3 m_eulerHint;
		Quaternion m_hintRotation = new Quaternion(0, 0, 0, 0);
		[NonSerialized] internal Transform m_parent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition {
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation {
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localScale {
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Vector3 position {
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		/// <summary>
		/// Degrees, each read back in 0..360.
		/// </summary>
		public Vector3 localEulerAngles {
			get {
				Quaternion q = m_localRotation, h = m_hintRotation;
				if (q.x == h.x && q.y == h.y && q.z == h.z && q.w == h.w) {
					return m_eulerHint;
				}
				return m_localRotation.eulerAngles;
			}
			set {
				m_localRotation = Quaternion.Euler(value);
				m_hintRotation = m_localRotation;
				m_eulerHint = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
			}
		}

		public Vector3 eulerAngles {
			get { return m_parent == null ? localEulerAngles : rotation.eulerAngles; }
			set {
				if (m_parent == null) {
					localEulerAngles = value;
				} else {
					rotation = Quaternion.Euler(value);
				}
			}
		}

		static float Wrap(float degrees)
		{
			float d = degrees % 360;
			if (d < 0) {
				d += 360;
			}
			return d >= 360 ? 0 : d;
		}

		/// <summary>
		/// Unity derives lossyScale from the whole world matrix, so a rotated transform under a
		/// non-uniformly scaled parent mixes the parent's axes; this stub multiplies the scales
		/// axis by axis up the parent chain and ignores rotation, so the two can differ there.
		/// </summary>
		public Vector3 lossyScale {
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, point);
			return m_parent == null ? p : m_parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = m_parent == null ? point : m_parent.InverseTransformPoint(point);
			return Divide(Quaternion.Inverse(m_localRotation) * (p - m_localPosition), m_localScale);
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(rotation) * direction;
		}

		static Vector3 Divide(Vector3 v, Vector3 s)
		{
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position, Vector3.up);
		}

		public void LookAt(Transform target, Vector3 worldUp)
		{
			LookAt(target.position, worldUp);
		}

		/// <summary>
		/// Turns forward towards the point; nothing happens when the point is where this is.
		/// </summary>
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) {
				rotation = Quaternion.LookRotation(d, worldUp);
			}
		}

		/// <summary>
		/// Setting the parent keeps the world position, rotation and scale.
		/// </summary>
		public Transform parent {
			get { return m_parent; }
			set {
				if (ReferenceEquals(m_parent, value)) {
					return;
				}
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				if ((object)m_parent != null) {
					m_parent.children.Remove(this);
				}
				m_parent = value;
				if ((object)value != null) {
					value.children.Add(this);
				}
				position = p;
				rotation = r;
				m_localScale = (object)value == null ? s : Divide(s, value.lossyScale);
				if (gameObject.activeInHierarchy) {
					Player.AwakeTree(gameObject);
				}
			}
		}

		public Transform root {
			get { return m_parent == null ? this : m_parent.root; }
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
