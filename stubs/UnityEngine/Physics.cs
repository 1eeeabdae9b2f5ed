// Stand-in for the engine's physics: plain spheres, no gravity and no forces. Each physics step moves every
// Rigidbody by its velocity; two colliders of different objects that start to overlap (a moving one swept
// along its step, so a fast shot does not pass through) get OnTriggerEnter if either is a trigger, else
// OnCollisionEnter with one contact point on the other's sphere.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		internal Vector3 moved;
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }
	}

	public class ContactPoint
	{
		public Vector3 point;
		public Collider otherCollider;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
	}

	public static class Physics
	{
		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider a, Collider b)
		{
			ignored.Add((a, b));
			ignored.Add((b, a));
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Object.FindObjectsOfType<SphereCollider>().Where(s => (s.worldCenter - position).magnitude < s.radius + radius).ToArray();
		}

		/// <summary>The nearest sphere the ray enters within maxDistance; one the ray starts inside is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			Vector3 d = direction.normalized;
			if (d.sqrMagnitude == 0)
				return false;
			foreach (var s in Object.FindObjectsOfType<SphereCollider>()) {
				Vector3 o = origin - s.worldCenter;
				float b = Vector3.Dot(o, d), c = o.sqrMagnitude - s.radius * s.radius, disc = b * b - c;
				if (c <= 0 || disc < 0)
					continue;
				float t = -b - (float)Math.Sqrt(disc);
				if (t >= 0 && t <= maxDistance && t < hitInfo.distance)
					hitInfo = new RaycastHit { collider = s, distance = t, point = origin + d * t };
			}
			return !(hitInfo.collider is null);
		}

		internal static void Step()
		{
			foreach (var body in Object.FindObjectsOfType<Rigidbody>()) {
				body.moved = body.velocity * Time.deltaTime;
				body.transform.position += body.moved;
			}
			var s = Object.FindObjectsOfType<SphereCollider>();
			var end = s.Select(c => c.worldCenter).ToArray();
			var bodies = s.Select(c => c.GetComponent<Rigidbody>()).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			var events = new List<Action>();
			for (int i = 0; i < s.Length; i++)
				for (int j = i + 1; j < s.Length; j++) {
					if (bodies[i] is null && bodies[j] is null || s[i].gameObject == s[j].gameObject || ignored.Contains((s[i], s[j])))
						continue;
					Vector3 mi = bodies[i]?.moved ?? Vector3.zero, mj = bodies[j]?.moved ?? Vector3.zero;
					Vector3 a0 = end[i] - mi, b0 = end[j] - mj, d0 = a0 - b0, dd = mi - mj;
					// the first moment of the step at which the two spheres touch
					float r = s[i].radius + s[j].radius, a = dd.sqrMagnitude, b = Vector3.Dot(d0, dd), c = d0.sqrMagnitude - r * r;
					float t = c <= 0 ? 0 : a > 0 && b * b >= a * c ? (-b - (float)Math.Sqrt(b * b - a * c)) / a : -1;
					if (t < 0 || t > 1)
						continue;
					now.Add((s[i], s[j]));
					if (touching.Contains((s[i], s[j])))
						continue;
					Vector3 pi = a0 + mi * t, pj = b0 + mj * t;
					events.Add(Enter(s[i], s[j], pj + (pi - pj).normalized * s[j].radius));
					events.Add(Enter(s[j], s[i], pi + (pj - pi).normalized * s[i].radius));
				}
			touching = now;
			events.ForEach(e => e());
		}

		static Action Enter(Collider self, Collider other, Vector3 point)
		{
			if (self.isTrigger || other.isTrigger)
				return () => Engine.SendTo(self.gameObject, "OnTriggerEnter", other);
			var collision = new Collision { contacts = new[] { new ContactPoint { point = point, otherCollider = other } } };
			return () => Engine.SendTo(self.gameObject, "OnCollisionEnter", collision);
		}

		internal static void Reset()
		{
			ignored.Clear();
			touching.Clear();
		}
	}
}
