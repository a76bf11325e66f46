// A stand-in for the Unity engine: rigid bodies integrated each fixed step, box and sphere
// colliders (boxes stay axis-aligned), ray and line queries, and trigger and collision messages.
// There is no contact response: bodies pass through each other.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component
	{
		public float mass = 1;
		/// <summary>Not moved by the physics step; the host sets it.</summary>
		public bool isKinematic;
		public Vector3 centerOfMass;
		public Vector3 angularVelocity;
		Vector3 linearVelocity, force, torque;
		bool sleeping;

		public Vector3 velocity
		{
			get { return linearVelocity; }
			set { linearVelocity = value; if (value != Vector3.zero) sleeping = false; }
		}

		Vector3 WorldCenterOfMass { get { return transform.position + transform.rotation * centerOfMass; } }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mode == ForceMode.Impulse) linearVelocity += force / mass;
			else this.force += force;
			if (force != Vector3.zero) sleeping = false;
		}

		/// <summary>Pushes at a point, which also turns the body about its centre of mass.</summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			AddForce(force);
			torque += Vector3.Cross(position - WorldCenterOfMass, force);
		}

		public void AddRelativeTorque(Vector3 torque)
		{
			this.torque += transform.rotation * torque;
			if (torque != Vector3.zero) sleeping = false;
		}

		public Vector3 GetPointVelocity(Vector3 worldPoint) { return linearVelocity + Vector3.Cross(angularVelocity, worldPoint - WorldCenterOfMass); }

		/// <summary>
		/// A body sleeps only when this is called; Unity also puts a body to sleep by itself once
		/// its motion stays below a threshold.
		/// </summary>
		public void Sleep() { sleeping = true; linearVelocity = angularVelocity = Vector3.zero; }
		public bool IsSleeping() { return sleeping; }

		internal void Integrate(float dt)
		{
			if (sleeping || isKinematic) { force = torque = Vector3.zero; return; }
			linearVelocity += (Physics.gravity + force / mass) * dt;
			// The body turns as a solid ball of its mass with a radius of about 1.6.
			angularVelocity = (angularVelocity + torque / mass * dt) * (1 - 0.05f * dt);
			force = torque = Vector3.zero;
			Vector3 center = WorldCenterOfMass + linearVelocity * dt;
			float angle = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
			Quaternion turn = angle > 0 ? Quaternion.AngleAxis(angle, angularVelocity) : Quaternion.identity;
			transform.rotation = turn * transform.rotation;
			transform.position = center - transform.rotation * centerOfMass;
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal abstract Vector3 Center { get; }
		/// <summary>Where a ray from outside enters, as a distance along the unit direction, or -1.</summary>
		internal abstract float Enter(Vector3 origin, Vector3 direction);
		internal abstract Vector3 ClosestPoint(Vector3 point);
		internal abstract bool Overlaps(Collider other);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		internal override Vector3 Center { get { return transform.position + transform.rotation * center; } }
		Vector3 Min { get { return Center - size / 2; } }
		Vector3 Max { get { return Center + size / 2; } }

		internal override float Enter(Vector3 origin, Vector3 direction)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
			float[] lo = { Min.x, Min.y, Min.z }, hi = { Max.x, Max.y, Max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return -1;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = System.Math.Max(near, System.Math.Min(t1, t2));
				far = System.Math.Min(far, System.Math.Max(t1, t2));
			}
			return near >= 0 && near <= far ? near : -1;
		}

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 lo = Min, hi = Max;
			return new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
		}

		internal override bool Overlaps(Collider other)
		{
			if (other is BoxCollider box)
				return Min.x <= box.Max.x && box.Min.x <= Max.x && Min.y <= box.Max.y && box.Min.y <= Max.y && Min.z <= box.Max.z && box.Min.z <= Max.z;
			return other.Overlaps(this);
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		/// <summary>
		/// The sphere sits at the object's position with no offset, while Unity's SphereCollider
		/// also has a center field added to it.
		/// </summary>
		internal override Vector3 Center { get { return transform.position; } }

		internal override float Enter(Vector3 origin, Vector3 direction)
		{
			Vector3 toCenter = Center - origin;
			float along = Vector3.Dot(toCenter, direction);
			float miss = toCenter.sqrMagnitude - along * along;
			if (miss > radius * radius) return -1;
			float t = along - (float)System.Math.Sqrt(radius * radius - miss);
			return t >= 0 ? t : -1;
		}

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 dir = p - Center;
			return dir.magnitude <= radius ? p : Center + dir.normalized * radius;
		}

		internal override bool Overlaps(Collider other)
		{
			return (other.ClosestPoint(Center) - Center).magnitude <= radius;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public class Collision
	{
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { gravity = new Vector3(0, -9.81f, 0); ignored.Clear(); touching.Clear(); }

		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			ignored.Add((collider1, collider2));
			ignored.Add((collider2, collider1));
		}

		static List<Collider> Colliders()
		{
			var found = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
				if (((Collider)o).enabled) found.Add((Collider)o);
			return found;
		}

		/// <summary>The nearest collider within the distance whose layer is in the mask.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t = c.Enter(origin, dir);
				if (t < 0 || t > distance || (hitInfo.collider && t >= hitInfo.distance)) continue;
				hitInfo = new RaycastHit { point = origin + dir * t, distance = t, collider = c };
			}
			return hitInfo.collider;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}

		/// <summary>Moves the bodies, then sends the scripts of both objects what their colliders began, went on or stopped touching.</summary>
		internal static void Step()
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody))) ((Rigidbody)o).Integrate(Time.fixedDeltaTime);
			List<Collider> all = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			foreach (Collider mine in all)
			{
				if (!mine.rigidbody) continue;
				foreach (Collider other in all)
				{
					if (other.gameObject == mine.gameObject || ignored.Contains((mine, other))) continue;
					if (other.rigidbody && now.Contains((other, mine))) continue;
					if (mine.Overlaps(other)) now.Add((mine, other));
				}
			}
			foreach (var pair in now)
			{
				bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
				// Touching solid colliders get only enter and exit messages here; Unity also sends
				// OnCollisionStay on each step while they keep touching.
				if (!touching.Contains(pair)) Tell(pair, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger);
				else if (trigger) Tell(pair, "OnTriggerStay", true);
			}
			foreach (var pair in touching)
				if (!now.Contains(pair) && pair.Item1 && pair.Item2 && pair.Item1.enabled && pair.Item2.enabled)
				{
					bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
					Tell(pair, trigger ? "OnTriggerExit" : "OnCollisionExit", trigger);
				}
			touching = now;
		}

		static void Tell((Collider a, Collider b) pair, string message, bool trigger)
		{
			// The Collision sent holds only the other collider, while Unity's also carries the
			// contact points and relative velocity.
			foreach (Component c in pair.a.gameObject.components.ToArray())
				Host.Send(c, message, trigger ? (object)pair.b : new Collision { collider = pair.b });
			foreach (Component c in pair.b.gameObject.components.ToArray())
				Host.Send(c, message, trigger ? (object)pair.a : new Collision { collider = pair.a });
		}
	}
}
