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
				for (Transform current = transform; !(current is null); current = current.parentTransform)
					if (current.GetComponent<Rigidbody>() is Rigidbody body)
						return body;
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		/// <summary>
		/// Bounds are axis-aligned around the rotated box, so a rotated box collides and is hit as
		/// its enclosing box; Unity tests the oriented box itself.
		/// </summary>
		internal float[] MinMax()
		{
			Quaternion rotation = transform.rotation;
			Vector3 scale = transform.lossyScale, worldCenter = transform.position + rotation * Vector3.Scale(center, scale), extents = Vector3.Scale(size, scale) * 0.5f;
			Vector3[] axes = { rotation * new Vector3(extents.x, 0, 0), rotation * new Vector3(0, extents.y, 0), rotation * new Vector3(0, 0, extents.z) };
			float[] bounds = new float[6];
			for (int i = 0; i < 3; i++)
			{
				float half = Math.Abs(axes[0][i]) + Math.Abs(axes[1][i]) + Math.Abs(axes[2][i]);
				bounds[i] = worldCenter[i] - half;
				bounds[i + 3] = worldCenter[i] + half;
			}
			return bounds;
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
		public Collision(Collider collider) => this.collider = collider;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>();

		static List<BoxCollider> EnabledBoxes() => Engine.All<BoxCollider>().FindAll(b => b.enabled);
		static Vector3 WithAxis(int axis, float value, Vector3 others = default(Vector3)) => new Vector3(axis == 0 ? value : others.x, axis == 1 ? value : others.y, axis == 2 ? value : others.z);

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) => Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			hit = default(RaycastHit);
			Vector3 heading = direction.normalized;
			foreach (BoxCollider box in EnabledBoxes())
			{
				// UseGlobal skips triggers here; in Unity, UseGlobal follows
				// Physics.queriesHitTriggers, which is true by default.
				if ((layerMask & 1 << box.gameObject.layer) == 0 || (box.isTrigger && queryTriggerInteraction != QueryTriggerInteraction.Collide) || heading == Vector3.zero)
					continue;
				float[] bounds = box.MinMax();
				float entry = float.NegativeInfinity, exit = maxDistance;
				int entryAxis = 0, insideAxes = 0;
				for (int i = 0; i < 3; i++)
				{
					float start = origin[i], toMin = (bounds[i] - start) / heading[i], toMax = (bounds[i + 3] - start) / heading[i];
					insideAxes += start > bounds[i] && start < bounds[i + 3] ? 1 : 0;
					if (heading[i] == 0)
					{
						entry = start < bounds[i] || start > bounds[i + 3] ? float.PositiveInfinity : entry;
						continue;
					}
					if (Math.Min(toMin, toMax) > entry)
					{
						entry = Math.Min(toMin, toMax);
						entryAxis = i;
					}
					exit = Math.Min(exit, Math.Max(toMin, toMax));
				}
				if (insideAxes < 3 && entry <= exit && entry >= 0 && (hit.collider is null || entry < hit.distance))
					hit = new RaycastHit { point = origin + heading * entry, normal = WithAxis(entryAxis, heading[entryAxis] > 0 ? -1 : 1), distance = entry, collider = box };
			}
			return !(hit.collider is null);
		}

		internal static void Step(float deltaTime)
		{
			List<BoxCollider> boxes = EnabledBoxes();
			Dictionary<Collider, Rigidbody> bodyOf = new Dictionary<Collider, Rigidbody>();
			foreach (BoxCollider box in boxes)
				bodyOf[box] = box.attachedRigidbody;
			foreach (Rigidbody body in Engine.All<Rigidbody>())
			{
				if (body.isKinematic || body.destroyed)
					continue;
				if (body.useGravity)
					body.velocity += gravity * deltaTime;
				for (int i = 0; i < 3; i++)
					if (((int)body.constraints & 2 << i) != 0)
						body.velocity = WithAxis(i, 0, body.velocity);
				body.transform.position += body.velocity * deltaTime;
				foreach (BoxCollider mover in boxes)
					foreach (BoxCollider obstacle in boxes)
					{
						if (mover.isTrigger || obstacle.isTrigger || bodyOf[mover] != body || bodyOf[obstacle] == body || body.destroyed || obstacle.destroyed)
							continue;
						float[] moverBounds = mover.MinMax(), obstacleBounds = obstacle.MinMax();
						float least = float.PositiveInfinity, push = 0;
						int pushAxis = 0;
						for (int i = 0; i < 6; i++)
						{
							float depth = i < 3 ? obstacleBounds[i + 3] - moverBounds[i] : moverBounds[i] - obstacleBounds[i - 3];
							if (depth < least)
							{
								least = depth;
								push = i < 3 ? depth : -depth;
								pushAxis = i % 3;
							}
						}
						if (least <= 0)
							continue;
						// Overlap is resolved by moving the body out along the axis of least
						// depth, with no bounce or friction and no use of mass, unlike Unity's
						// solver.
						body.transform.position += WithAxis(pushAxis, push);
						if (body.velocity[pushAxis] * push < 0)
							body.velocity = WithAxis(pushAxis, 0, body.velocity);
						// Only OnCollisionStay is sent, to the moving body's object, on each step
						// in which the boxes overlap; Unity also sends OnCollisionEnter and
						// OnCollisionExit, and to both objects.
						Engine.SendAll(body.gameObject, "OnCollisionStay", new Collision(obstacle));
					}
			}
			boxes = EnabledBoxes();
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			foreach (BoxCollider first in boxes)
				foreach (BoxCollider second in boxes)
				{
					Rigidbody firstBody = first.attachedRigidbody, secondBody = second.attachedRigidbody;
					if (first.instanceId < second.instanceId && (first.isTrigger || second.isTrigger) && (firstBody != null || secondBody != null) && (firstBody == null || firstBody != secondBody) && Overlap(first.MinMax(), second.MinMax()))
						touching.Add((first, second));
				}
			// Only OnTriggerEnter and OnTriggerExit are sent here; Unity also sends OnTriggerStay
			// on each step.
			foreach ((Collider, Collider) pair in touching)
				if (!triggerPairs.Contains(pair))
					SendTrigger(pair, "OnTriggerEnter");
			foreach ((Collider, Collider) pair in triggerPairs)
				if (!touching.Contains(pair))
					SendTrigger(pair, "OnTriggerExit");
			triggerPairs = touching;
		}

		static bool IsLive(Collider collider) => collider != null && collider.enabled && collider.gameObject.activeInHierarchy;

		static void SendTrigger((Collider first, Collider second) pair, string message)
		{
			foreach ((Collider receiver, Collider other) side in new[] { pair, (pair.second, pair.first) })
				if (IsLive(side.receiver) && IsLive(side.other))
					Engine.SendAll(side.receiver.gameObject, message, side.other);
		}

		static bool Overlap(float[] first, float[] second)
		{
			for (int i = 0; i < 3; i++)
				if (first[i + 3] <= second[i] || second[i + 3] <= first[i])
					return false;
			return true;
		}
	}
}
