// Stand-in for the Unity engine: axis-aligned box physics, raycasts, rigidbodies, triggers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	public class Collider : Component
	{
		public bool isTrigger, enabled = true;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; !(t is null); t = t.p)
					if (t.GetComponent<Rigidbody>() is Rigidbody r)
						return r;
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal float[] Box()
		{
			Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(center, s), e = Vector3.Scale(size, s) * 0.5f;
			float[] b = new float[6];
			for (int i = 0; i < 3; i++)
			{
				b[i] = c[i] - Math.Abs(e[i]);
				b[i + 3] = c[i] + Math.Abs(e[i]);
			}
			return b;
		}
	}

	public class Rigidbody : Component
	{
		[NonSerialized]
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;
	}

	public class Collision
	{
		public Collider collider { get; }
		public Collision(Collider c) => collider = c;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();

		static List<BoxCollider> Boxes() => Engine.All<BoxCollider>().FindAll(b => b.enabled);
		static Vector3 Axis(int i, float v, Vector3 o = default(Vector3)) => new Vector3(i == 0 ? v : o.x, i == 1 ? v : o.y, i == 2 ? v : o.z);

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask, q);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			hit = default(RaycastHit);
			Vector3 d = direction.normalized;
			foreach (BoxCollider c in Boxes())
			{
				if ((layerMask & 1 << c.gameObject.layer) == 0 || (c.isTrigger && q != QueryTriggerInteraction.Collide) || d == Vector3.zero)
					continue;
				float[] b = c.Box();
				float tn = float.NegativeInfinity, tf = maxDistance;
				int ax = 0, inside = 0;
				for (int i = 0; i < 3; i++)
				{
					float o = origin[i], t1 = (b[i] - o) / d[i], t2 = (b[i + 3] - o) / d[i];
					inside += o > b[i] && o < b[i + 3] ? 1 : 0;
					if (d[i] == 0)
					{
						tn = o < b[i] || o > b[i + 3] ? float.PositiveInfinity : tn;
						continue;
					}
					if (Math.Min(t1, t2) > tn)
					{
						tn = Math.Min(t1, t2);
						ax = i;
					}
					tf = Math.Min(tf, Math.Max(t1, t2));
				}
				if (inside < 3 && tn <= tf && tn >= 0 && (hit.collider is null || tn < hit.distance))
					hit = new RaycastHit { point = origin + d * tn, normal = Axis(ax, d[ax] > 0 ? -1 : 1), distance = tn, collider = c };
			}
			return !(hit.collider is null);
		}

		internal static void Step(float dt)
		{
			List<BoxCollider> boxes = Boxes();
			Dictionary<Collider, Rigidbody> owner = new Dictionary<Collider, Rigidbody>();
			foreach (BoxCollider b in boxes)
				owner[b] = b.attachedRigidbody;
			foreach (Rigidbody rb in Engine.All<Rigidbody>())
			{
				if (rb.isKinematic || rb.destroyed)
					continue;
				if (rb.useGravity)
					rb.velocity += gravity * dt;
				for (int i = 0; i < 3; i++)
					if (((int)rb.constraints & 2 << i) != 0)
						rb.velocity = Axis(i, 0, rb.velocity);
				rb.transform.position += rb.velocity * dt;
				foreach (BoxCollider a in boxes)
					foreach (BoxCollider c in boxes)
					{
						if (a.isTrigger || c.isTrigger || owner[a] != rb || owner[c] == rb || rb.destroyed || c.destroyed)
							continue;
						float[] p = a.Box(), o = c.Box();
						float least = float.PositiveInfinity, push = 0;
						int ax = 0;
						for (int i = 0; i < 6; i++)
						{
							float pen = i < 3 ? o[i + 3] - p[i] : p[i] - o[i - 3];
							if (pen < least)
							{
								least = pen;
								push = i < 3 ? pen : -pen;
								ax = i % 3;
							}
						}
						if (least <= 0)
							continue;
						rb.transform.position += Axis(ax, push);
						if (rb.velocity[ax] * push < 0)
							rb.velocity = Axis(ax, 0, rb.velocity);
						Engine.SendAll(rb.gameObject, "OnCollisionStay", new Collision(c));
					}
			}
			boxes = Boxes();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (BoxCollider a in boxes)
				foreach (BoxCollider b in boxes)
				{
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (a.id < b.id && (a.isTrigger || b.isTrigger) && (ra != null || rb != null) && (ra == null || ra != rb) && Overlap(a.Box(), b.Box()))
						now.Add((a, b));
				}
			foreach ((Collider, Collider) p in now)
				if (!pairs.Contains(p))
					Pair(p, "OnTriggerEnter");
			foreach ((Collider, Collider) p in pairs)
				if (!now.Contains(p))
					Pair(p, "OnTriggerExit");
			pairs = now;
		}

		static bool Live(Collider c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

		static void Pair((Collider a, Collider b) p, string m)
		{
			foreach ((Collider a, Collider b) q in new[] { p, (p.b, p.a) })
				if (Live(q.a) && Live(q.b))
					Engine.SendAll(q.a.gameObject, m, q.b);
		}

		static bool Overlap(float[] a, float[] b)
		{
			for (int i = 0; i < 3; i++)
				if (a[i + 3] <= b[i] || b[i + 3] <= a[i])
					return false;
			return true;
		}
	}
}
