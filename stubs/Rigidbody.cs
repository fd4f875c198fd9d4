// Part of the plain engine stand-in (not Unity): the rigid body that Physics.Simulate moves.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity; // radians a second about a world axis
		public float mass = 1;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		internal Vector3 acceleration; // gathered by AddForce, used up by the next step

		public Vector3 position { get { return transform.position; } }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			acceleration += mode == ForceMode.Acceleration ? force : force / mass;
		}
	}
}
