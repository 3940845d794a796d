// Stand-in for Unity's 2D physics: axis-aligned boxes, bodies moved by gravity and velocity, trigger
// and collision messages, and solid boxes pushing dynamic bodies out, with ground friction. No rotation.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public enum RigidbodyConstraints2D
	{
		None = 0,
		FreezeRotation = 4
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1f;
		public float gravityScale = 1f;
		public bool isKinematic;
		public RigidbodyConstraints2D constraints;

		public void AddForce(Vector2 force)
		{
			AddForce(force, ForceMode2D.Force);
		}

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			velocity = velocity + force * ((mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime) / mass);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		/// <summary>
		/// A plain Collider2D has no extent in this stub, just a point at its position with the
		/// offset unscaled, while Unity's collider types give the bounds of their real shape.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position + (Vector3)offset, Vector3.zero); } }

		public Rigidbody2D attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody2D b = t.gameObject.GetComponent<Rigidbody2D>();
					if (b != null) {
						return b;
					}
				}
				return null;
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		public override Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0f),
					new Vector3(System.Math.Abs(size.x * s.x), System.Math.Abs(size.y * s.y), 0f));
			}
		}
	}

	/// <summary>A 3D box collider's bounds, centred on its object.</summary>
	public class Collider : Component
	{
		public Vector3 size = Vector3.one;

		/// <summary>
		/// These bounds ignore the transform's scale and rotation, unlike Unity's collider bounds,
		/// which follow both.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, size); } }
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public ContactPoint2D[] contacts;

		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);

		static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		public static void IgnoreCollision(Collider2D a, Collider2D b)
		{
			ignored.Add((a, b));
			ignored.Add((b, a));
		}

		internal static void Clear()
		{
			ignored.Clear();
			touching.Clear();
		}

		/// <summary>Moves the bodies, then finds the overlapping pairs and sends their messages.</summary>
		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (Component c in Engine.components.ToArray()) {
				if (c is Rigidbody2D body && body.gameObject.activeInHierarchy) {
					if (!body.isKinematic) {
						body.velocity = body.velocity + gravity * (body.gravityScale * dt);
					}
					body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);
				} else if (c is Collider2D col && col.enabled && col.gameObject.activeInHierarchy) {
					colliders.Add(col);
				}
			}

			// Pairs need a body on at least one side, so each collider with a body is tested against
			// every collider listed after it or without a body.
			List<Rigidbody2D> bodies = new List<Rigidbody2D>();
			foreach (Collider2D col in colliders) {
				bodies.Add(col.attachedRigidbody);
			}
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			List<(Collider2D, Collider2D, bool)> events = new List<(Collider2D, Collider2D, bool)>();
			for (int i = 0; i < colliders.Count; i++) {
				Rigidbody2D bodyA = bodies[i];
				if (bodyA == null) {
					continue;
				}
				for (int j = 0; j < colliders.Count; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D bodyB = bodies[j];
					if ((bodyB != null && j <= i) || bodyA == bodyB || ignored.Contains((a, b))) {
						continue;
					}
					bool trigger = a.isTrigger || b.isTrigger;
					bool dynamicA = !bodyA.isKinematic;
					bool dynamicB = bodyB != null && !bodyB.isKinematic;
					if (!trigger && !dynamicA && !dynamicB) {
						continue;
					}
					if (!Overlap(a.bounds, b.bounds, trigger)) {
						continue;
					}
					now.Add((a, b));
					if (!trigger) {
						PushOut(a, bodyA, dynamicA, b, bodyB, dynamicB);
					}
					events.Add((a, b, trigger));
				}
			}

			// Only trigger pairs get an exit message in this stub, where Unity also sends
			// OnCollisionExit2D when a solid pair separates.
			foreach ((Collider2D a, Collider2D b) in touching) {
				if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && a && b) {
					SendPair(a, b, "OnTriggerExit2D", null);
				}
			}
			foreach ((Collider2D a, Collider2D b, bool trigger) in events) {
				bool first = !touching.Contains((a, b));
				// A trigger pair that stays overlapping gets no OnTriggerStay2D in this stub,
				// unlike Unity, which sends it on each physics step.
				if (trigger) {
					if (first) {
						SendPair(a, b, "OnTriggerEnter2D", null);
					}
				} else {
					SendPair(a, b, first ? "OnCollisionEnter2D" : "OnCollisionStay2D", Contact(a.bounds, b.bounds));
				}
			}
			touching = now;
		}

		static bool Overlap(Bounds a, Bounds b, bool trigger)
		{
			// A solid pair resting exactly on each other still touches, so a body kept out by the
			// push goes on getting Stay while gravity presses it in.
			float slack = trigger ? 0f : 0.0001f;
			return a.min.x < b.max.x + slack && b.min.x < a.max.x + slack && a.min.y < b.max.y + slack && b.min.y < a.max.y + slack;
		}

		/// <summary>
		/// This stub reports one contact point, the middle of the overlap box, where Unity reports
		/// points along the actual contact.
		/// </summary>
		static ContactPoint2D Contact(Bounds a, Bounds b)
		{
			float x = (System.Math.Max(a.min.x, b.min.x) + System.Math.Min(a.max.x, b.max.x)) * 0.5f;
			float y = (System.Math.Max(a.min.y, b.min.y) + System.Math.Min(a.max.y, b.max.y)) * 0.5f;
			return new ContactPoint2D { point = new Vector2(x, y) };
		}

		static void PushOut(Collider2D a, Rigidbody2D bodyA, bool dynamicA, Collider2D b, Rigidbody2D bodyB, bool dynamicB)
		{
			Bounds ba = a.bounds, bb = b.bounds;
			float overlapX = System.Math.Min(ba.max.x, bb.max.x) - System.Math.Max(ba.min.x, bb.min.x);
			float overlapY = System.Math.Min(ba.max.y, bb.max.y) - System.Math.Max(ba.min.y, bb.min.y);
			float share = dynamicA && dynamicB ? 0.5f : 1f;
			bool alongX = overlapX < overlapY;
			float signA = alongX ? (ba.center.x < bb.center.x ? -1f : 1f) : (ba.center.y < bb.center.y ? -1f : 1f);
			if (dynamicA) {
				Push(bodyA, alongX, signA * System.Math.Max(0f, alongX ? overlapX : overlapY) * share);
			}
			if (dynamicB) {
				Push(bodyB, alongX, -signA * System.Math.Max(0f, alongX ? overlapX : overlapY) * share);
			}
		}

		static void Push(Rigidbody2D body, bool alongX, float amount)
		{
			Vector3 p = body.transform.position;
			Vector2 v = body.velocity;
			if (alongX) {
				body.transform.position = new Vector3(p.x + amount, p.y, p.z);
				if (v.x * amount < 0f) {
					v.x = 0f;
				}
			} else {
				body.transform.position = new Vector3(p.x, p.y + amount, p.z);
				if (v.y * amount < 0f) {
					v.y = 0f;
				}
				if (amount > 0f) {
					// A body resting on a box slows as with Unity's default friction (0.4).
					float slow = 0.4f * System.Math.Abs(gravity.y) * body.gravityScale * Time.fixedDeltaTime;
					v.x = System.Math.Abs(v.x) <= slow ? 0f : v.x - System.Math.Sign(v.x) * slow;
				}
			}
			body.velocity = v;
		}

		/// <summary>A trigger message carries the other collider; a collision message a Collision2D with the contact.</summary>
		static void SendPair(Collider2D a, Collider2D b, string message, ContactPoint2D? contact)
		{
			if (contact.HasValue) {
				SendTo(a, message, new Collision2D { collider = b, contacts = new ContactPoint2D[] { contact.Value } });
				SendTo(b, message, new Collision2D { collider = a, contacts = new ContactPoint2D[] { contact.Value } });
			} else {
				SendTo(a, message, b);
				SendTo(b, message, a);
			}
		}

		/// <summary>To the collider's object and, when the body sits on a parent, to the body's object too.</summary>
		static void SendTo(Collider2D self, string message, object arg)
		{
			if (!self) {
				return;
			}
			Rigidbody2D body = self.attachedRigidbody;
			List<GameObject> targets = new List<GameObject> { self.gameObject };
			if (body != null && body.gameObject != self.gameObject) {
				targets.Add(body.gameObject);
			}
			foreach (GameObject go in targets) {
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour mb && mb.running) {
						Engine.Send(mb, message, arg);
					}
				}
			}
		}
	}
}
