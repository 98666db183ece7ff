// Stand-in for UnityEngine's 2D colliders: circle and axis-aligned box shapes, world-scaled by the lossy scale.
namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		internal Vector2 center { get { return (Vector2)transform.position + offset * Scale; } }
		internal Vector2 Scale { get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
		internal abstract Vector2 half { get; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		/// <summary>
		/// Only the x scale is used here, while Unity scales a circle collider's radius by the
		/// larger of the x and y scales.
		/// </summary>
		internal float worldRadius { get { return radius * Scale.x; } }
		internal override Vector2 half { get { return new Vector2(worldRadius, worldRadius); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 half { get { Vector2 s = Scale; return new Vector2(size.x * s.x, size.y * s.y) / 2; } }
	}

	public struct ContactPoint2D
	{
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public Rigidbody2D rigidbody { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public ContactPoint2D[] contacts { get; internal set; }
	}
}
