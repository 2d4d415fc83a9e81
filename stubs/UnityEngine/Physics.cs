// Engine stand-in: plain physics of axis-aligned boxes (Collider, Rigidbody, Collision, Physics):
// gravity, forces, trigger and collision messages, push-out from static colliders, overlap and ray
// queries. No rotation; the z axis is left out of the push-out.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Collider : Component {
		public Vector3 size = Vector3.one;
		public bool isTrigger;

		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.localScale.Abs())); } }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		public bool isKinematic;

		public Vector3 position {
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 force) {
			if (!isKinematic) {
				velocity += force / mass * Time.fixedDeltaTime;
			}
		}

		/// <summary>
		/// The body is empty, so torque is ignored here. Unity would change the body's angular
		/// velocity.
		/// </summary>
		public void AddTorque(Vector3 torque) { }
	}

	public class Collision {
		public GameObject gameObject;
	}

	public static class Physics {
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		const float contactSlop = 0.001f;
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

		/// <summary>
		/// Passing false removes nothing here. Unity re-enables collisions between the pair.
		/// </summary>
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) {
			if (ignore) {
				ignored.Add((a, b));
				ignored.Add((b, a));
			}
		}

		public static Collider[] OverlapSphere(Vector3 center, float radius) {
			return Engine.All<Collider>().Where(c => {
				var b = c.bounds;
				var closest = new Vector3(Mathf.Clamp(center.x, b.min.x, b.max.x), Mathf.Clamp(center.y, b.min.y, b.max.y), Mathf.Clamp(center.z, b.min.z, b.max.z));
				return Vector3.Distance(closest, center) <= radius;
			}).ToArray();
		}

		// The nearest non-trigger collider on a layer of the mask, leaving out those the ray starts in.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) {
			hit = new RaycastHit { distance = maxDistance };
			foreach (var c in Engine.All<Collider>()) {
				if (c.isTrigger || (layerMask & 1 << c.gameObject.layer) == 0) {
					continue;
				}
				var b = c.bounds;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int i = 0; i < 3; i++) {
					if (ray.direction[i] == 0) {
						if (ray.origin[i] < b.min[i] || ray.origin[i] > b.max[i]) {
							far = -1;
						}
						continue;
					}
					float t1 = (b.min[i] - ray.origin[i]) / ray.direction[i], t2 = (b.max[i] - ray.origin[i]) / ray.direction[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near >= 0 && near <= far && near <= hit.distance) {
					hit = new RaycastHit { collider = c, distance = near };
				}
			}
			return hit.collider != null;
		}

		static bool Overlaps(Bounds a, Bounds b) {
			for (int i = 0; i < 3; i++) {
				if (a.min[i] > b.max[i] + contactSlop || b.min[i] > a.max[i] + contactSlop) {
					return false;
				}
			}
			return true;
		}

		static bool Moving(Rigidbody body) {
			return body != null && !body.isKinematic;
		}

		internal static void Step() {
			foreach (var body in Engine.All<Rigidbody>().Where(Moving)) {
				body.velocity += gravity * Time.fixedDeltaTime;
				body.position += body.velocity * Time.fixedDeltaTime;
			}

			var colliders = Engine.All<Collider>().ToList();
			var bodies = colliders.Select(c => c.GetComponent<Rigidbody>()).ToList();
			var touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					Rigidbody bodyA = bodies[i], bodyB = bodies[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if (!a.Live || !b.Live || bodyA == null && bodyB == null || ignored.Contains((a, b)) || !Overlaps(a.bounds, b.bounds)
						|| !trigger && !Moving(bodyA) && !Moving(bodyB)) {
						continue;
					}
					touching.Add((a, b));
					bool fresh = !contacts.Contains((a, b));
					if (trigger) {
						if (fresh) {
							Engine.Send(a.gameObject, "OnTriggerEnter", b);
							Engine.Send(b.gameObject, "OnTriggerEnter", a);
						}
						Engine.Send(a.gameObject, "OnTriggerStay", b);
						Engine.Send(b.gameObject, "OnTriggerStay", a);
					} else if (fresh) {
						Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
						Engine.Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
					}
				}
			}
			// When a pair stops touching, no OnTriggerExit or OnCollisionExit is sent, and no
			// OnCollisionStay is ever sent, unlike Unity.
			contacts = touching;

			// Bodies are pushed out of static colliders along the shallower axis and lose the
			// velocity into them.
			var solid = colliders.Select((c, i) => (collider: c, body: bodies[i])).Where(c => c.collider.Live && !c.collider.isTrigger).ToList();
			var walls = solid.Where(c => c.body == null).Select(c => c.collider).ToList();
			foreach (var (a, body) in solid.Where(c => Moving(c.body))) {
				foreach (var wall in walls.Where(w => !ignored.Contains((a, w)))) {
					Bounds mine = a.bounds, other = wall.bounds;
					if (!Overlaps(mine, other)) {
						continue;
					}
					int axis = Math.Min(mine.max.x, other.max.x) - Math.Max(mine.min.x, other.min.x) < Math.Min(mine.max.y, other.max.y) - Math.Max(mine.min.y, other.min.y) ? 0 : 1;
					float sign = mine.center[axis] < other.center[axis] ? -1 : 1;
					float depth = sign < 0 ? mine.max[axis] - other.min[axis] : other.max[axis] - mine.min[axis];
					if (depth <= 0) {
						continue;
					}
					var push = axis == 0 ? new Vector3(sign * depth, 0, 0) : new Vector3(0, sign * depth, 0);
					body.position += push;
					if (body.velocity[axis] * sign < 0) {
						body.velocity = axis == 0 ? new Vector3(0, body.velocity.y, body.velocity.z) : new Vector3(body.velocity.x, 0, body.velocity.z);
					}
				}
			}
		}
	}
}
