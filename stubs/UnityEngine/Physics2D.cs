// Stand-in for UnityEngine.Physics2D: a crude step (move, overlap, bounce, enter/exit messages) and ray queries.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;
		const float Tolerance = 0.01f;

		static readonly List<Collider2D> s_Colliders = new List<Collider2D>();
		static readonly List<Rigidbody2D> s_Bodies = new List<Rigidbody2D>();
		static readonly Dictionary<long, Collider2D[]> s_Touching = new Dictionary<long, Collider2D[]>();
		static readonly Dictionary<long, Collider2D[]> s_Inside = new Dictionary<long, Collider2D[]>();

		internal static void Register(Component c)
		{
			if (c is Collider2D) s_Colliders.Add((Collider2D)c);
			else if (c is Rigidbody2D) s_Bodies.Add((Rigidbody2D)c);
		}
		internal static void Unregister(Component c)
		{
			if (c is Collider2D) s_Colliders.Remove((Collider2D)c);
			else if (c is Rigidbody2D) s_Bodies.Remove((Rigidbody2D)c);
		}
		internal static void Clear() { s_Colliders.Clear(); s_Bodies.Clear(); s_Touching.Clear(); s_Inside.Clear(); }

		static bool Live(Collider2D c) { return c && c.enabled && c.gameObject.m_Live; }
		static bool Dynamic(Rigidbody2D b) { return b != null && b.bodyType == RigidbodyType2D.Dynamic; }

		internal static void Step(float dt)
		{
			if (dt <= 0) return;
			List<Rigidbody2D> bodies = new List<Rigidbody2D>();
			float maxMove = 0;
			foreach (Rigidbody2D b in s_Bodies)
			{
				if (!b || !b.gameObject.m_Live) continue;
				bodies.Add(b);
				if (Dynamic(b))
				{
					// No gravity is added here, so gravityScale is ignored, unlike Unity, which
					// adds Physics2D.gravity times gravityScale to every dynamic body each step.
					b.velocity += b.m_Force / b.mass * dt;
					b.velocity *= 1f / (1f + b.drag * dt);
				}
				b.m_Force = Vector2.zero;
				maxMove = Mathf.Max(maxMove, b.velocity.magnitude * dt);
			}
			int n = Mathf.Clamp(Mathf.CeilToInt(maxMove / 0.1f), 1, 8);
			for (int i = 0; i < n; i++)
			{
				foreach (Rigidbody2D b in bodies)
					if (b && b.bodyType != RigidbodyType2D.Static) b.transform.position += (Vector3)(b.velocity * (dt / n));
				Collide();
			}
		}

		static void Collide()
		{
			List<Collider2D> cols = new List<Collider2D>();
			foreach (Collider2D c in s_Colliders) if (Live(c)) cols.Add(c);
			Rigidbody2D[] rbs = new Rigidbody2D[cols.Count];
			for (int i = 0; i < cols.Count; i++) rbs[i] = cols[i].attachedRigidbody;
			HashSet<long> seen = new HashSet<long>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					Rigidbody2D ra = rbs[i], rb = rbs[j];
					if ((ra == null && rb == null) || ra == rb || !Live(a) || !Live(b)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !Dynamic(ra) && !Dynamic(rb)) continue;
					long key = Key(a, b);
					Vector2 nrm;
					float depth = Overlap(a, b, out nrm);
					if (trigger)
					{
						if (depth <= 0) continue;
						seen.Add(key);
						if (s_Inside.ContainsKey(key)) continue;
						s_Inside[key] = new Collider2D[] { a, b };
						Send(a, "OnTriggerEnter2D", b);
						Send(b, "OnTriggerEnter2D", a);
						continue;
					}
					if (depth <= -Tolerance) continue;
					seen.Add(key);
					Resolve(ra, rb, nrm, depth);
					if (s_Touching.ContainsKey(key)) continue;
					s_Touching[key] = new Collider2D[] { a, b };
					Vector2 point = a.center - nrm * (a.half.x - Mathf.Max(depth, 0) / 2);
					Send(a, "OnCollisionEnter2D", Make(b, nrm, point));
					Send(b, "OnCollisionEnter2D", Make(a, -nrm, point));
				}
			Exits(s_Touching, seen, "OnCollisionExit2D");
			Exits(s_Inside, seen, "OnTriggerExit2D");
		}

		static void Exits(Dictionary<long, Collider2D[]> pairs, HashSet<long> seen, string msg)
		{
			List<long> gone = new List<long>();
			foreach (KeyValuePair<long, Collider2D[]> p in pairs) if (!seen.Contains(p.Key)) gone.Add(p.Key);
			foreach (long k in gone)
			{
				Collider2D a = pairs[k][0], b = pairs[k][1];
				pairs.Remove(k);
				bool collision = msg == "OnCollisionExit2D";
				// Exit messages here carry one contact with a zero normal at the receiver's
				// center, while Unity's exit Collision2D has no contact points.
				Send(a, msg, collision ? (object)Make(b, Vector2.zero, a.center) : b);
				Send(b, msg, collision ? (object)Make(a, Vector2.zero, b.center) : a);
			}
		}

		static long Key(Collider2D a, Collider2D b)
		{
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x << 32) | y : (y << 32) | x;
		}

		// as received by one side: collider = the other one; normal points from the other toward the receiver
		static Collision2D Make(Collider2D other, Vector2 normal, Vector2 point)
		{
			return new Collision2D { collider = other, rigidbody = other.attachedRigidbody, contacts = new[] { new ContactPoint2D { point = point, normal = normal } } };
		}

		static void Send(Collider2D c, string msg, object arg)
		{
			if (!c || !c.gameObject.m_Live) return;
			Engine.SendAll(c.gameObject, msg, arg);
			Rigidbody2D rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != c.gameObject && rb.gameObject.m_Live) Engine.SendAll(rb.gameObject, msg, arg);
		}

		// n points from b toward a; bodies are pushed apart and bounce (restitution 1)
		static void Resolve(Rigidbody2D ra, Rigidbody2D rb, Vector2 n, float depth)
		{
			float wa = Dynamic(ra) ? 1f / ra.mass : 0, wb = Dynamic(rb) ? 1f / rb.mass : 0;
			if (wa + wb <= 0) return;
			if (depth > 0)
			{
				if (wa > 0) ra.transform.position += (Vector3)(n * depth * wa / (wa + wb));
				if (wb > 0) rb.transform.position -= (Vector3)(n * depth * wb / (wa + wb));
			}
			Vector2 va = ra == null ? Vector2.zero : ra.velocity, vb = rb == null ? Vector2.zero : rb.velocity;
			float vn = Vector2.Dot(va - vb, n);
			if (vn >= 0) return;
			// The factor 2 removes the approach speed and then reverses it in full, a perfect
			// bounce; in Unity, contacts without a physics material have bounciness 0, so the
			// bodies stop rather than rebound.
			float j = -2f * vn / (wa + wb);
			if (wa > 0) ra.velocity += n * (j * wa);
			if (wb > 0) rb.velocity -= n * (j * wb);
		}

		// penetration depth (negative = gap) and normal from b toward a
		static float Overlap(Collider2D a, Collider2D b, out Vector2 n)
		{
			CircleCollider2D ca = a as CircleCollider2D, cb = b as CircleCollider2D;
			if (ca != null && cb != null)
			{
				Vector2 d = ca.center - cb.center;
				float dist = d.magnitude;
				n = dist > 1e-6f ? d / dist : Vector2.up;
				return ca.worldRadius + cb.worldRadius - dist;
			}
			if (ca != null) return CircleBox(ca.center, ca.worldRadius, b, out n);
			if (cb != null) { float r = CircleBox(cb.center, cb.worldRadius, a, out n); n = -n; return r; }
			// Both boxes are treated as axis-aligned here, so rotation is ignored, while Unity's
			// box colliders turn with their transform.
			Vector2 dd = a.center - b.center, ha = a.half, hb = b.half;
			float ox = ha.x + hb.x - Mathf.Abs(dd.x), oy = ha.y + hb.y - Mathf.Abs(dd.y);
			if (ox < oy) { n = new Vector2(Mathf.Sign(dd.x), 0); return ox; }
			n = new Vector2(0, Mathf.Sign(dd.y));
			return oy;
		}

		// normal from the box toward the circle
		static float CircleBox(Vector2 c, float r, Collider2D box, out Vector2 n)
		{
			Vector2 bc = box.center, h = box.half, d = c - bc;
			Vector2 q = new Vector2(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y));
			if (q != d)
			{
				Vector2 e = d - q;
				float dist = e.magnitude;
				n = e / dist;
				return r - dist;
			}
			float px = h.x - Mathf.Abs(d.x), py = h.y - Mathf.Abs(d.y);
			if (px < py) { n = new Vector2(Mathf.Sign(d.x), 0); return r + px; }
			n = new Vector2(0, Mathf.Sign(d.y));
			return r + py;
		}

		internal static bool Contains(Collider2D c, Vector2 p)
		{
			Vector2 d = p - c.center, h = c.half;
			if (c is CircleCollider2D) return d.sqrMagnitude <= h.x * h.x;
			return Mathf.Abs(d.x) <= h.x && Mathf.Abs(d.y) <= h.y;
		}

		// collider under a world point for mouse messages: the nearest to the camera, then the newest
		internal static Collider2D Pick(Vector2 p)
		{
			Collider2D best = null;
			foreach (Collider2D c in s_Colliders)
				if (Live(c) && Contains(c, p) && (best == null || c.transform.position.z <= best.transform.position.z)) best = c;
			return best;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D[] all = RaycastAll(origin, direction, distance, layerMask);
			return all.Length > 0 ? all[0] : new RaycastHit2D();
		}
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) { return RaycastAll(origin, direction, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			Vector2 dir = direction.normalized;
			foreach (Collider2D c in s_Colliders)
			{
				if (!Live(c) || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t;
				Vector2 nrm;
				if (Contains(c, origin)) { t = 0; nrm = -dir; }
				else if (dir == Vector2.zero || !Ray(c, origin, dir, out t, out nrm)) continue;
				if (t > distance) continue;
				hits.Add(new RaycastHit2D { collider = c, point = origin + dir * t, normal = nrm, distance = t });
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits.ToArray();
		}
		// ray from outside the shape: entry distance and surface normal
		static bool Ray(Collider2D c, Vector2 o, Vector2 d, out float t, out Vector2 n)
		{
			Vector2 cc = c.center, h = c.half;
			n = Vector2.zero;
			t = 0;
			if (c is CircleCollider2D)
			{
				Vector2 m = o - cc;
				float b = Vector2.Dot(m, d), disc = b * b - (m.sqrMagnitude - h.x * h.x);
				if (disc < 0) return false;
				t = -b - Mathf.Sqrt(disc);
				if (t < 0) return false;
				n = (o + d * t - cc).normalized;
				return true;
			}
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 2; i++)
			{
				float oi = o[i] - cc[i], di = d[i];
				if (Mathf.Abs(di) < 1e-8f) { if (Mathf.Abs(oi) > h[i]) return false; continue; }
				float t1 = (-h[i] - oi) / di, t2 = (h[i] - oi) / di;
				Vector2 axis = i == 0 ? Vector2.right : Vector2.up;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin) { tmin = t1; n = axis * -Mathf.Sign(di); }
				tmax = Mathf.Min(tmax, t2);
			}
			if (tmin > tmax || tmin < 0) return false;
			t = tmin;
			return true;
		}
	}
}
