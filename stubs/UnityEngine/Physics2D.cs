// Stand-in for Unity's 2D physics (UnityEngine is an engine and is not rebuilt): bodies moved by
// velocity and gravity and stopped by solid colliders, trigger messages, rays and circle checks.
// Shapes are axis-aligned boxes and circles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		/// <summary>Degrees a second; turns the transform about z.</summary>
		public float angularVelocity;
		public float gravityScale = 1;
		public float mass = 1;

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			// Velocity changes at once, by force / mass * deltaTime for Force. Unity instead
			// stores the force and applies it in the next physics step.
			velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.deltaTime;
		}

		/// <summary>A force along the body's own rotation.</summary>
		public void AddRelativeForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) => AddForce(transform.rotation * (Vector3)force, mode);
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public abstract Bounds bounds { get; }
		internal Vector2 center => transform.TransformPoint(offset);
		/// <summary>The scaled radius for a circle, negative for a box.</summary>
		internal virtual float Radius => -1;
		internal Rigidbody2D Body => GetComponentInParent<Rigidbody2D>();
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public override Bounds bounds
		{
			get
			{
				Vector3 l_scale = transform.lossyScale;
				// The box ignores the transform's rotation; Unity's bounds enclose the rotated
				// box.
				return new Bounds(center, new Vector3(Math.Abs(size.x * l_scale.x), Math.Abs(size.y * l_scale.y), 0));
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override float Radius => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
		public override Bounds bounds => new Bounds(center, new Vector3(Radius * 2, Radius * 2, 0));
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		internal static readonly HashSet<(Collider2D, Collider2D)> s_touching = new HashSet<(Collider2D, Collider2D)>();

		static List<Collider2D> Colliders() => Engine.SceneObjects().SelectMany(o => o.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
		static bool InMask(Collider2D collider, int layerMask) => (layerMask & (1 << collider.gameObject.layer)) != 0;

		/// <summary>The nearest collider on a layer in the mask along the ray; a ray that starts inside one hits it at 0.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5)
		{
			Vector2 l_direction = direction.normalized;
			RaycastHit2D l_hit = new RaycastHit2D { distance = float.PositiveInfinity };
			foreach (Collider2D l_collider in Colliders().Where(c => InMask(c, layerMask)))
			{
				float l_distance = l_collider.Radius >= 0 ? RayCircle(origin, l_direction, l_collider.center, l_collider.Radius) : RayBox(origin, l_direction, l_collider.bounds);
				if (l_distance <= distance && l_distance < l_hit.distance)
				{
					l_hit = new RaycastHit2D { collider = l_collider, distance = l_distance, point = origin + l_direction * l_distance };
				}
			}
			// A hit carries only collider, point and distance; Unity's hit also gives normal,
			// fraction and more.
			return l_hit.collider == null ? new RaycastHit2D() : l_hit;
		}

		static float RayBox(Vector2 origin, Vector2 direction, Bounds box)
		{
			float l_near = float.NegativeInfinity, l_far = float.PositiveInfinity;
			for (int axis = 0; axis < 2; axis++)
			{
				float l_origin = axis == 0 ? origin.x : origin.y, l_step = axis == 0 ? direction.x : direction.y;
				float l_min = axis == 0 ? box.min.x : box.min.y, l_max = axis == 0 ? box.max.x : box.max.y;
				if (Math.Abs(l_step) < 1e-7f)
				{
					if (l_origin <= l_min || l_origin >= l_max) return float.PositiveInfinity;
					continue;
				}
				float l_t1 = (l_min - l_origin) / l_step, l_t2 = (l_max - l_origin) / l_step;
				l_near = Math.Max(l_near, Math.Min(l_t1, l_t2));
				l_far = Math.Min(l_far, Math.Max(l_t1, l_t2));
			}
			return l_near <= l_far && l_far > 0 ? Math.Max(l_near, 0) : float.PositiveInfinity;
		}

		static float RayCircle(Vector2 origin, Vector2 direction, Vector2 center, float radius)
		{
			Vector2 l_toOrigin = origin - center;
			if (l_toOrigin.magnitude < radius) return 0;
			float l_b = Vector2.Dot(l_toOrigin, direction), l_c = Vector2.Dot(l_toOrigin, l_toOrigin) - radius * radius;
			float l_root = l_b * l_b - l_c;
			if (l_root < 0) return float.PositiveInfinity;
			float l_t = -l_b - (float)Math.Sqrt(l_root);
			return l_t >= 0 ? l_t : float.PositiveInfinity;
		}

		/// <summary>A collider in the mask that the circle touches, else null.</summary>
		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -5)
		{
			return Colliders().FirstOrDefault(c => InMask(c, layerMask) && Gap(point, c) <= radius);
		}

		/// <summary>How far a point lies from a collider's shape, 0 inside it.</summary>
		static float Gap(Vector2 point, Collider2D collider)
		{
			if (collider.Radius >= 0) return Math.Max(0, Vector2.Distance(point, collider.center) - collider.Radius);
			Bounds l_box = collider.bounds;
			Vector2 l_nearest = new Vector2(Mathf.Clamp(point.x, l_box.min.x, l_box.max.x), Mathf.Clamp(point.y, l_box.min.y, l_box.max.y));
			return Vector2.Distance(point, l_nearest);
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			if (a.Radius >= 0) return Gap(a.center, b) < a.Radius;
			if (b.Radius >= 0) return Gap(b.center, a) < b.Radius;
			Bounds l_a = a.bounds, l_b = b.bounds;
			return l_a.min.x < l_b.max.x && l_b.min.x < l_a.max.x && l_a.min.y < l_b.max.y && l_b.min.y < l_a.max.y;
		}

		/// <summary>Moves the bodies, pushes them out of solid colliders without a body, then sends the trigger messages.</summary>
		internal static void Step()
		{
			float l_dt = Time.deltaTime;
			List<Collider2D> l_static = Colliders().Where(c => !c.isTrigger && c.Body == null).ToList();
			foreach (Rigidbody2D l_body in Engine.SceneObjects().SelectMany(o => o.GetComponents<Rigidbody2D>()).ToList())
			{
				if (l_body.m_destroyed) continue;
				l_body.velocity += gravity * l_body.gravityScale * l_dt;
				Transform l_transform = l_body.transform;
				l_transform.position += (Vector3)(l_body.velocity * l_dt);
				if (l_body.angularVelocity != 0)
				{
					l_transform.rotation = Quaternion.Euler(0, 0, l_body.angularVelocity * l_dt) * l_transform.rotation;
				}
				foreach (Collider2D l_own in l_body.GetComponentsInChildren<Collider2D>().Where(c => c.enabled && !c.isTrigger && c.Body == l_body))
				{
					// Bodies are pushed out only of solid colliders that have no body, and no
					// collision message is sent. Unity also resolves collisions between two bodies
					// and sends OnCollision messages.
					foreach (Collider2D l_solid in l_static.Where(s => Overlap(l_own, s))) PushOut(l_body, l_own, l_solid);
				}
			}

			List<Collider2D> l_colliders = Colliders();
			HashSet<(Collider2D, Collider2D)> l_touching = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < l_colliders.Count; i++)
			{
				for (int j = i + 1; j < l_colliders.Count; j++)
				{
					Collider2D l_a = l_colliders[i], l_b = l_colliders[j];
					// One trigger is enough here, with or without a Rigidbody2D. Unity sends
					// trigger messages only when at least one of the two colliders has a body.
					if (l_a.gameObject != l_b.gameObject && (l_a.isTrigger || l_b.isTrigger) && Overlap(l_a, l_b)) l_touching.Add((l_a, l_b));
				}
			}
			// The colliders keep their order from frame to frame, so a pair is always stored the same way round.
			foreach ((Collider2D a, Collider2D b) in s_touching.Where(p => !l_touching.Contains(p)).ToList())
			{
				if (a && b) Engine.SendTrigger(a, b, "OnTriggerExit2D");
			}
			foreach ((Collider2D a, Collider2D b) in l_touching)
			{
				if (a && b) Engine.SendTrigger(a, b, s_touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			}
			s_touching.Clear();
			s_touching.UnionWith(l_touching);
		}

		static void PushOut(Rigidbody2D body, Collider2D own, Collider2D solid)
		{
			Bounds l_a = own.bounds, l_b = solid.bounds;
			float l_x = Math.Min(l_a.max.x - l_b.min.x, l_b.max.x - l_a.min.x);
			float l_y = Math.Min(l_a.max.y - l_b.min.y, l_b.max.y - l_a.min.y);
			if (l_x < l_y)
			{
				body.transform.position += new Vector3(l_a.center.x < l_b.center.x ? -l_x : l_x, 0, 0);
				body.velocity = new Vector2(0, body.velocity.y);
			}
			else
			{
				body.transform.position += new Vector3(0, l_a.center.y < l_b.center.y ? -l_y : l_y, 0);
				body.velocity = new Vector2(body.velocity.x, 0);
			}
		}
	}
}
