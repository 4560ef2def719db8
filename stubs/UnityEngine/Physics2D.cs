// Stand-in for the Unity engine's 2D physics: bodies move by their velocity (and gravity), and
// overlapping colliders (boxes, circles taken as squares) send OnTriggerEnter2D,
// OnTriggerExit2D and OnCollisionEnter2D. No collision response.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Contacts come from boxes built from scale and offset alone, so unlike Unity a collider never
	/// turns with its object, and no Stay messages are ever sent.
	/// </summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float gravityScale = 1f;
		public float mass = 1f;
		public bool isKinematic;
		public bool freezeRotation;

		public void AddForce(Vector2 force)
		{
			velocity += force / mass * Time.fixedDeltaTime;
		}

		public void AddTorque(float torque)
		{
			if (!freezeRotation) angularVelocity += torque / mass * Time.fixedDeltaTime;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		internal virtual Vector2 HalfSize { get { return Vector2.zero; } }

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector2 half = HalfSize;
				Vector3 size = new Vector3(Mathf.Abs(s.x) * half.x * 2, Mathf.Abs(s.y) * half.y * 2, 0);
				return new Bounds(transform.TransformPoint(offset), size);
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 HalfSize { get { return size * 0.5f; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Vector2 HalfSize { get { return new Vector2(radius, radius); } }
	}

	public class Collision2D
	{
		internal Collision2D(Collider2D other)
		{
			collider = other;
		}

		public Collider2D collider { get; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);

		static readonly Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();
		static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

		/// <summary>The project's layer collision matrix: pairs of layers that never touch.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			(int, int) key = layer1 <= layer2 ? (layer1, layer2) : (layer2, layer1);
			if (ignore) ignoredLayers.Add(key);
			else ignoredLayers.Remove(key);
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return ignoredLayers.Contains(layer1 <= layer2 ? (layer1, layer2) : (layer2, layer1));
		}

		internal static void Step(float dt)
		{
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
			{
				if (!body.isKinematic) body.velocity += gravity * body.gravityScale * dt;
				body.transform.position += (Vector3)(body.velocity * dt);
				if (!body.freezeRotation && body.angularVelocity != 0) body.transform.Rotate(new Vector3(0, 0, body.angularVelocity * dt));
			}

			List<Collider2D> colliders = new List<Collider2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
				if (c.enabled) colliders.Add(c);
			Bounds[] bounds = new Bounds[colliders.Count];
			Rigidbody2D[] bodies = new Rigidbody2D[colliders.Count];
			for (int i = 0; i < colliders.Count; i++)
			{
				bounds[i] = colliders[i].bounds;
				bodies[i] = colliders[i].attachedRigidbody;
			}

			HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
			List<(Collider2D, Collider2D, bool)> entered = new List<(Collider2D, Collider2D, bool)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					// Only pairs where both colliders lack a body are skipped, so a kinematic body
					// touching a bodiless collider gets OnCollisionEnter2D here, which Unity by
					// default does not send.
					if (bodies[i] == null && bodies[j] == null) continue;
					if (bodies[i] != null && bodies[i] == bodies[j]) continue;
					if (GetIgnoreLayerCollision(colliders[i].gameObject.layer, colliders[j].gameObject.layer)) continue;
					if (!bounds[i].Intersects(bounds[j])) continue;
					(Collider2D, Collider2D) key = Key(colliders[i], colliders[j]);
					touching.Add(key);
					if (!contacts.ContainsKey(key))
					{
						bool trigger = colliders[i].isTrigger || colliders[j].isTrigger;
						contacts[key] = trigger;
						entered.Add((key.Item1, key.Item2, trigger));
					}
				}
			}

			List<(Collider2D, Collider2D)> exited = new List<(Collider2D, Collider2D)>();
			foreach (KeyValuePair<(Collider2D, Collider2D), bool> contact in contacts)
				if (!touching.Contains(contact.Key)) exited.Add(contact.Key);

			foreach ((Collider2D a, Collider2D b, bool trigger) in entered)
			{
				if (trigger)
				{
					Send(a, "OnTriggerEnter2D", b);
					Send(b, "OnTriggerEnter2D", a);
				}
				else
				{
					Send(a, "OnCollisionEnter2D", new Collision2D(b));
					Send(b, "OnCollisionEnter2D", new Collision2D(a));
				}
			}

			foreach ((Collider2D a, Collider2D b) in exited) Part(a, b);
		}

		/// <summary>The pair's contact ends: a trigger's exit goes to both, unless either is already destroyed.</summary>
		static void Part(Collider2D a, Collider2D b)
		{
			bool trigger = contacts[(a, b)];
			contacts.Remove((a, b));
			// Non-trigger pairs end silently: this stub never sends OnCollisionExit2D, which Unity
			// does send.
			if (!trigger || a.destroyed || b.destroyed) return;
			Send(a, "OnTriggerExit2D", b);
			Send(b, "OnTriggerExit2D", a);
		}

		/// <summary>A collider disabled or about to be destroyed leaves its triggers at once.</summary>
		internal static void Separate(Collider2D collider)
		{
			List<(Collider2D, Collider2D)> gone = new List<(Collider2D, Collider2D)>();
			foreach ((Collider2D, Collider2D) key in contacts.Keys)
				if (key.Item1 == (object)collider || key.Item2 == (object)collider) gone.Add(key);
			foreach ((Collider2D a, Collider2D b) in gone) Part(a, b);
		}

		static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b)
		{
			return a.GetHashCode() <= b.GetHashCode() ? (a, b) : (b, a);
		}

		/// <summary>To the collider's object and, where it differs, to its rigidbody's object.</summary>
		static void Send(Collider2D self, string message, object other)
		{
			if (self.destroyed) return;
			Rigidbody2D body = self.attachedRigidbody;
			Engine.SendToObject(self.gameObject, message, other);
			if (body != null && body.gameObject != self.gameObject) Engine.SendToObject(body.gameObject, message, other);
		}

		internal static void Clear()
		{
			contacts.Clear();
			ignoredLayers.Clear();
		}
	}
}
