// Stand-in for the Unity 4 engine (UnityEngine): plain physics. Boxes only, from BoxCollider center and
// size or a CharacterController's height and radius, with no rotation or scale. Rigidbodies fall;
// overlapping pairs send the trigger and collision messages; a CharacterController lands on solid tops.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal virtual Vector3 Center { get { return transform.position; } }
		internal virtual Vector3 HalfSize { get { return Vector3.zero; } }
		internal Vector3 Min { get { return Center - HalfSize; } }
		internal Vector3 Max { get { return Center + HalfSize; } }

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null)
						return rb;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = new Vector3(1, 1, 1);
		internal override Vector3 Center { get { return transform.position + center; } }
		internal override Vector3 HalfSize { get { return size / 2; } }
	}

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class ControllerColliderHit
	{
		public Collider collider { get; internal set; }
	}

	public class CharacterController : Collider
	{
		const float Height = 2, Radius = 0.5f;
		internal override Vector3 HalfSize { get { return new Vector3(Radius, Height / 2, Radius); } }

		public Vector3 velocity { get; private set; }

		/// <summary>Moves by the motion and lands on the highest solid top that the move reaches from above.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 before = transform.position;
			Vector3 after = before + motion;
			// Only Below is ever set, and only the ground gets OnControllerColliderHit; Unity's
			// controller also stops at walls and ceilings, sets Sides and Above, and sends the
			// message for those hits.
			CollisionFlags flags = CollisionFlags.None;
			Collider ground = null;
			foreach (Collider other in Physics.Colliders())
			{
				if (other.isTrigger || other.gameObject == gameObject)
					continue;
				Vector3 min = other.Min, max = other.Max;
				bool above = after.x + Radius > min.x && after.x - Radius < max.x && after.z + Radius > min.z && after.z - Radius < max.z;
				float top = max.y + Height / 2;
				if (above && motion.y <= 0 && before.y >= top - 0.01f && after.y <= top + 0.01f && (ground == null || top > after.y))
				{
					after.y = top;
					ground = other;
					flags |= CollisionFlags.Below;
				}
			}
			transform.position = after;
			velocity = Time.deltaTime > 0 ? (after - before) / Time.deltaTime : Vector3.zero;
			if (ground != null)
				gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = ground });
			return flags;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;

		/// <summary>A force over one 0.02 s physics step on a mass of 1.</summary>
		public void AddForce(Vector3 force) { velocity = velocity + force * 0.02f; }
		public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }
	}

	public struct ContactPoint
	{
		public Collider otherCollider { get; internal set; }
		public Vector3 point { get; internal set; }
	}

	public class Collision
	{
		public ContactPoint[] contacts { get; internal set; }
	}

	public static class LayerMask
	{
		public static string LayerToName(int layer) { return Host.LayerNames[layer] ?? ""; }
	}

	static class Physics
	{
		static HashSet<Tuple<Collider, Collider>> triggers = new HashSet<Tuple<Collider, Collider>>();
		static HashSet<Tuple<Collider, Collider>> collisions = new HashSet<Tuple<Collider, Collider>>();

		internal static void Clear()
		{
			triggers.Clear();
			collisions.Clear();
		}

		internal static List<Collider> Colliders()
		{
			var found = new List<Collider>();
			foreach (Component c in Host.componentsInOrder)
			{
				Collider collider = c as Collider;
				if (collider != null && collider.enabled && collider.gameObject.inScene && collider.gameObject.activeInHierarchy)
					found.Add(collider);
			}
			return found;
		}

		internal static void Step()
		{
			foreach (Component c in Host.componentsInOrder.ToArray())
			{
				Rigidbody rb = c as Rigidbody;
				if (rb == null || rb.isKinematic || !rb.gameObject.activeInHierarchy)
					continue;
				if (rb.useGravity)
					rb.velocity = rb.velocity + new Vector3(0, -9.81f, 0) * Time.deltaTime;
				rb.transform.position = rb.transform.position + rb.velocity * Time.deltaTime;
			}

			List<Collider> colliders = Colliders();
			var newTriggers = new HashSet<Tuple<Collider, Collider>>();
			var newCollisions = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject || !Overlap(a, b))
						continue;
					var pair = Tuple.Create(a, b);
					if (a.isTrigger || b.isTrigger)
					{
						if (HasBody(a) || HasBody(b))
							newTriggers.Add(pair);
					}
					else if (IsDynamic(a) || IsDynamic(b))
						newCollisions.Add(pair);
				}
			}

			foreach (var pair in newTriggers)
				Send(pair, triggers.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var pair in triggers)
			{
				if (!newTriggers.Contains(pair) && pair.Item1 && pair.Item2)
					Send(pair, "OnTriggerExit");
			}
			// Only OnCollisionEnter is sent, and overlapping bodies are not pushed apart, unlike
			// Unity, which also sends OnCollisionStay and OnCollisionExit and resolves the
			// contact.
			foreach (var pair in newCollisions)
			{
				if (collisions.Contains(pair))
					continue;
				Vector3 point = (pair.Item1.Center + pair.Item2.Center) / 2;
				pair.Item1.gameObject.SendMessage("OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { otherCollider = pair.Item2, point = point } } });
				pair.Item2.gameObject.SendMessage("OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { otherCollider = pair.Item1, point = point } } });
			}
			triggers = newTriggers;
			collisions = newCollisions;
		}

		static void Send(Tuple<Collider, Collider> pair, string message)
		{
			if (pair.Item1 && pair.Item2)
				pair.Item1.gameObject.SendMessage(message, pair.Item2);
			if (pair.Item1 && pair.Item2)
				pair.Item2.gameObject.SendMessage(message, pair.Item1);
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
			return amin.x < bmax.x && amax.x > bmin.x && amin.y < bmax.y && amax.y > bmin.y && amin.z < bmax.z && amax.z > bmin.z;
		}

		static bool HasBody(Collider c) { return c is CharacterController || c.attachedRigidbody != null; }
		static bool IsDynamic(Collider c) { return c.attachedRigidbody != null && !c.attachedRigidbody.isKinematic; }
	}
}
