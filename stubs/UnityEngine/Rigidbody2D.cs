// Stand-in for UnityEngine.Rigidbody2D: a body moved by Physics2D.Step (velocity, forces, mass, drag).
namespace UnityEngine
{
	public enum ForceMode2D { Force = 0, Impulse = 1 }
	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1f;
		public float drag;
		public float gravityScale = 1f;
		public RigidbodyType2D bodyType;
		internal Vector2 m_Force;

		public bool isKinematic { get { return bodyType != RigidbodyType2D.Dynamic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (mode == ForceMode2D.Impulse) velocity += force / mass;
			else m_Force += force;
		}
	}
}

namespace UnityEngine
{
	// Stand-in for UnityEngine.SurfaceEffector2D: data only (no surface force is applied).
	public class SurfaceEffector2D : Behaviour
	{
		public float speed;
		public float forceScale = 0.1f;
	}
}
