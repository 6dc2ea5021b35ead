// Stand-in for the Unity engine's physics: rigidbodies with gravity resting on static colliders, box and
// sphere colliders as world boxes and spheres, trigger enter events, ray, sphere-cast and overlap queries.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public float drag;
		public bool useGravity = true;
		public bool isKinematic;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		/// <summary>
		/// The velocity changes at once, even on a kinematic body. Unity queues the force for the
		/// next physics step and ignores it on kinematic bodies.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
			case ForceMode.Force:
				velocity += force / mass * Time.fixedDeltaTime;
				break;
			case ForceMode.Acceleration:
				velocity += force * Time.fixedDeltaTime;
				break;
			case ForceMode.Impulse:
				velocity += force / mass;
				break;
			default:
				velocity += force;
				break;
			}
		}
	}

	public struct Bounds
	{
		public Vector3 min;
		public Vector3 max;

		/// <summary>
		/// This constructor takes the two corners, whereas Unity's Bounds constructor takes a
		/// center and a size.
		/// </summary>
		public Bounds(Vector3 min, Vector3 max) { this.min = min; this.max = max; }

		public Vector3 center { get { return (min + max) * 0.5f; } }
		public Vector3 extents { get { return (max - min) * 0.5f; } }

		public bool Contains(Vector3 p)
		{
			return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
		}

		public bool Intersects(Bounds b)
		{
			return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
		}

		internal float distanceTo(Vector3 p)
		{
			return (Vector3.Max(min, Vector3.Min(max, p)) - p).magnitude;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_parent)
				{
					Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}

		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.position); } }

		// The distance along the ray to this shape, or -1 when missed or when the ray starts inside.
		internal virtual float raycast(Vector3 origin, Vector3 dir, float inflate)
		{
			Bounds b = bounds;
			Vector3 grow = Vector3.one * inflate;
			b = new Bounds(b.min - grow, b.max + grow);
			if (b.Contains(origin))
			{
				return inflate > 0 ? 0f : -1f;
			}
			float tMin = 0f, tMax = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(dir[i]) < 1e-8f)
				{
					if (origin[i] < b.min[i] || origin[i] > b.max[i])
					{
						return -1f;
					}
					continue;
				}
				float t1 = (b.min[i] - origin[i]) / dir[i];
				float t2 = (b.max[i] - origin[i]) / dir[i];
				tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
				tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
			}
			return tMin <= tMax ? tMin : -1f;
		}

		internal virtual bool overlaps(Collider other) { return bounds.Intersects(other.bounds); }
		internal virtual float distanceTo(Vector3 p) { return bounds.distanceTo(p); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
				Vector3 max = -min;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = center + Vector3.Scale(size, new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f));
					Vector3 w = transform.TransformPoint(corner);
					min = Vector3.Min(min, w);
					max = Vector3.Max(max, w);
				}
				return new Bounds(min, max);
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		Vector3 worldCenter { get { return transform.TransformPoint(center); } }

		float worldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 r = Vector3.one * worldRadius;
				return new Bounds(worldCenter - r, worldCenter + r);
			}
		}

		internal override float raycast(Vector3 origin, Vector3 dir, float inflate)
		{
			Vector3 oc = origin - worldCenter;
			float r = worldRadius + inflate;
			float c = oc.sqrMagnitude - r * r;
			if (c < 0)
			{
				return inflate > 0 ? 0f : -1f;
			}
			float b = Vector3.Dot(oc, dir);
			float disc = b * b - c;
			if (disc < 0 || b > 0)
			{
				return -1f;
			}
			return -b - Mathf.Sqrt(disc);
		}

		internal override bool overlaps(Collider other) { return other.distanceTo(worldCenter) <= worldRadius; }
		internal override float distanceTo(Vector3 p) { return Mathf.Max(0f, (p - worldCenter).magnitude - worldRadius); }
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		public override Bounds bounds
		{
			get
			{
				Vector3 c = transform.TransformPoint(center);
				Vector3 e = new Vector3(radius, height * 0.5f, radius);
				return new Bounds(c - e, c + e);
			}
		}

		/// <summary>
		/// The motion is applied with no collision check and nothing is returned. Unity's Move
		/// slides along colliders and returns collision flags.
		/// </summary>
		public void Move(Vector3 motion) { transform.position = transform.position + motion; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;

		/// <summary>
		/// This always gives the collider's transform. Unity gives the attached rigidbody's
		/// transform when there is one.
		/// </summary>
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<long> s_touching = new HashSet<long>();
		// The project's layer collision matrix: pairs of layers whose colliders pass through each other.
		internal static HashSet<int> s_ignoredLayers = new HashSet<int>();

		internal static void reset()
		{
			s_touching.Clear();
			s_ignoredLayers.Clear();
			gravity = new Vector3(0, -9.81f, 0);
		}

		static List<Collider> colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.sceneObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.m_components)
				{
					Collider col = c as Collider;
					if (col != null && col.enabled && !col.m_destroyed)
					{
						list.Add(col);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// There is no layer mask: colliders on every layer are hit, while Unity's default mask
		/// leaves out the Ignore Raycast layer.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			RaycastHit[] hits = cast(origin, direction, maxDistance, 0f);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, Mathf.Infinity);
		}

		/// <summary>
		/// Hits come sorted by distance, which Unity's RaycastAll does not promise.
		/// </summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
		{
			return cast(origin, direction, maxDistance, 0f);
		}

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance)
		{
			return cast(origin, direction, maxDistance, radius);
		}

		static RaycastHit[] cast(Vector3 origin, Vector3 direction, float maxDistance, float radius)
		{
			Vector3 dir = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in colliders())
			{
				float d = c.raycast(origin, dir, radius);
				if (d >= 0 && d <= maxDistance)
				{
					RaycastHit hit = new RaycastHit();
					hit.distance = d;
					hit.point = origin + dir * d;
					hit.collider = c;
					hits.Add(hit);
				}
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in colliders())
			{
				if (c.distanceTo(position) <= radius)
				{
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		// One fixed step: move the bodies, rest them on static colliders, then send trigger enter events.
		internal static void simulate(float dt)
		{
			List<Collider> all = colliders();
			List<Collider> statics = all.FindAll(c => !c.isTrigger && c.attachedRigidbody == null);
			foreach (GameObject go in Engine.sceneObjects().ToArray())
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body == null || body.isKinematic || !go.activeInHierarchy)
				{
					continue;
				}
				if (body.useGravity)
				{
					body.velocity += gravity * dt;
				}
				body.velocity *= Mathf.Max(0f, 1f - body.drag * dt);
				go.transform.position += body.velocity * dt;
				rest(body, all, statics, dt);
			}
			HashSet<long> touching = new HashSet<long>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger || s_ignoredLayers.Contains(Mathf.Min(a.gameObject.layer, b.gameObject.layer) * 32 + Mathf.Max(a.gameObject.layer, b.gameObject.layer)))
					{
						continue;
					}
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || (ra != null && ra == rb) || !a.overlaps(b))
					{
						continue;
					}
					long key = ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
					touching.Add(key);
					if (!s_touching.Contains(key))
					{
						// Only enter events are sent. Unity also sends OnTriggerStay and
						// OnTriggerExit, and OnCollision messages for solid contacts.
						enter(a, b);
						enter(b, a);
					}
				}
			}
			s_touching = touching;
		}

		static void enter(Collider self, Collider other)
		{
			if (self.m_destroyed || other.m_destroyed)
			{
				return;
			}
			foreach (Component c in self.gameObject.m_components.ToArray())
			{
				if (c is MonoBehaviour && !c.m_destroyed)
				{
					Engine.sendMessage(c, "OnTriggerEnter", other);
				}
			}
		}

		/// <summary>
		/// Bodies only land on top of static colliders. Unlike in Unity, they pass through those
		/// colliders sideways and pass through each other.
		/// </summary>
		static void rest(Rigidbody body, List<Collider> all, List<Collider> statics, float dt)
		{
			bool found = false;
			Bounds own = new Bounds();
			foreach (Collider c in all)
			{
				if (!c.isTrigger && c.attachedRigidbody == body)
				{
					Bounds b = c.bounds;
					own = found ? new Bounds(Vector3.Min(own.min, b.min), Vector3.Max(own.max, b.max)) : b;
					found = true;
				}
			}
			if (!found)
			{
				return;
			}
			float reach = (own.max.y - own.min.y) * 0.5f + Mathf.Abs(body.velocity.y) * dt + 0.05f;
			float lift = 0f;
			foreach (Collider s in statics)
			{
				Bounds b = s.bounds;
				bool over = own.min.x < b.max.x && own.max.x > b.min.x && own.min.z < b.max.z && own.max.z > b.min.z;
				if (over && own.min.y < b.max.y && own.min.y > b.max.y - reach)
				{
					lift = Mathf.Max(lift, b.max.y - own.min.y);
				}
			}
			if (lift > 0f)
			{
				body.transform.position += new Vector3(0, lift, 0);
				if (body.velocity.y < 0)
				{
					body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
				}
			}
		}
	}
}
