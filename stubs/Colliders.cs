// Part of the plain engine stand-in (not Unity): colliders, each a world axis-aligned box.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		internal virtual Vector3 localSize { get { return Vector3.one; } }

		// Centre through the transform; size times the lossy scale; rotation ignored.
		public Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(localSize, transform.lossyScale);
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 localSize { get { return size; } }
	}

	public class MeshCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 localSize { get { return size; } }
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 localSize { get { return Vector3.one * radius * 2; } }
	}
}
