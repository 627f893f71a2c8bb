// Stand-in for the game engine: colliders, ray casts, rigidbodies, the character controller,
// wheel colliders and the navigation agent. Nothing is simulated beyond what is written here.
using System;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Simulates just enough engine physics for the scripts: Raycast tests every enabled collider
	/// on active objects, treating spheres as spheres and other colliders as axis-aligned boxes
	/// sized by extents, and keeps the nearest entry point; bodies, wheels and agents hold plain
	/// values.
	/// </summary>
	public class Collider : Behaviour
	{
		public bool isTrigger;
		public Vector3 center;

		// The box the ray test uses, in world space.
		internal virtual Vector3 extents => Vector3.zero;
		internal Vector3 worldCenter => transform.position + center;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 extents => size / 2;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2;
		internal override Vector3 extents => new Vector3(radius, height / 2, radius);
	}

	public class CharacterController : CapsuleCollider
	{
		public bool isGrounded { get; private set; } = true;

		public void Move(Vector3 motion)
		{
			transform.position += motion;
			// Moves with no collision test, and grounded just means this move did not go up,
			// whereas Unity's controller slides along colliders.
			isGrounded = motion.y <= 0;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public Transform transform => collider == null ? null : collider.transform;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
		{
			Vector3 d = direction.normalized;
			hitInfo = new RaycastHit();
			float best = maxDistance;
			foreach (var c in Engine.scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>())
			{
				if (!c.enabled) continue;
				Vector3 n;
				float t = c is SphereCollider s ? sphere(origin, d, c.worldCenter, s.radius, out n) : box(origin, d, c.worldCenter, c.extents, out n);
				if (t >= 0 && t <= best)
				{
					best = t;
					hitInfo = new RaycastHit { collider = c, point = origin + d * t, normal = n };
				}
			}
			return hitInfo.collider != null;
		}

		// Distance to where the ray enters the sphere; -1 when it misses or starts inside.
		static float sphere(Vector3 o, Vector3 d, Vector3 c, float r, out Vector3 normal)
		{
			normal = Vector3.zero;
			Vector3 m = o - c;
			float b = Vector3.Dot(m, d), k = m.sqrMagnitude - r * r, disc = b * b - k;
			if (k <= 0 || disc < 0) return -1;
			float t = -b - (float)Math.Sqrt(disc);
			normal = (o + d * t - c).normalized;
			return t;
		}

		// Distance to where the ray enters the axis-aligned box; -1 when it misses or starts inside.
		static float box(Vector3 o, Vector3 d, Vector3 c, Vector3 e, out Vector3 normal)
		{
			normal = Vector3.zero;
			float[] oo = { o.x - c.x, o.y - c.y, o.z - c.z }, dd = { d.x, d.y, d.z }, ee = { e.x, e.y, e.z };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dd[i]) < 1e-8f)
				{
					if (Math.Abs(oo[i]) > ee[i]) return -1;
					continue;
				}
				float t1 = (-ee[i] - oo[i]) / dd[i], t2 = (ee[i] - oo[i]) / dd[i];
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > near) { near = t1; axis = i; }
				far = Math.Min(far, t2);
			}
			if (near > far || near < 0) return -1;
			float[] nn = new float[3];
			nn[axis] = dd[axis] > 0 ? -1 : 1;
			normal = new Vector3(nn[0], nn[1], nn[2]);
			return near;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	// Built by the host, which sends OnCollisionEnter itself.
	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public Transform transform => collider.transform;
		public GameObject gameObject => collider.gameObject;

		public Collision(Collider collider, Vector3 point)
		{
			this.collider = collider;
			contacts = new[] { new ContactPoint { point = point } };
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true;
		public Vector3 force;
		/// <summary>
		/// Forces only add up here; unlike in Unity, nothing moves the body.
		/// </summary>
		public void AddForce(Vector3 f) => force += f;
	}

	public class WheelCollider : Component
	{
		public float motorTorque, brakeTorque, steerAngle;

		// Turns with the torque that drives it, and stands while braked harder than driven.
		public float rpm => Math.Abs(brakeTorque) > Math.Abs(motorTorque) ? 0 : motorTorque;

		public void GetWorldPose(out Vector3 pos, out Quaternion quat)
		{
			pos = transform.position;
			quat = transform.rotation;
		}
	}
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float stoppingDistance, speed = 3.5f;
		public bool updateRotation = true;
		public Vector3 velocity;
		bool hasPath;
		Vector3 target;

		public Vector3 destination { get => target; set { target = value; hasPath = true; } }
		/// <summary>
		/// Always reports success, and the agent then walks a straight line rather than a path over
		/// a NavMesh as in Unity.
		/// </summary>
		public bool SetDestination(Vector3 t) { destination = t; return true; }

		// Walks straight at the destination and stops within the stopping distance.
		internal override void step()
		{
			velocity = Vector3.zero;
			if (!enabled || !hasPath) return;
			Vector3 to = target - transform.position;
			if (to.magnitude <= stoppingDistance) return;
			velocity = to.normalized * speed;
			float dist = Math.Min(speed * Time.deltaTime, to.magnitude - stoppingDistance);
			transform.position += to.normalized * dist;
		}
	}

	public class NavMeshObstacle : Behaviour
	{
		public Vector3 center, size;
	}

	public class NavMeshPath { }
}
