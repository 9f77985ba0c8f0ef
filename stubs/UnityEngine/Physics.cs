// Stand-in for Unity's engine part Physics: Rigidbody integration, colliders tested by world bounds,
// trigger/collision messages once per new overlap, raycasts against bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Rigidbody : Component
	{
		internal Vector3 _velocity, _angular, _force, _torque;

		public Vector3 velocity { get => _velocity; set => _velocity = value; }
		public Vector3 angularVelocity { get => _angular; set => _angular = value; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public bool detectCollisions { get; set; } = true;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => Apply(ref _velocity, ref _force, force, mode);
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(force), mode);
		public void AddRelativeForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddRelativeForce(new Vector3(x, y, z), mode);
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => Apply(ref _angular, ref _torque, torque, mode);
		public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddTorque(new Vector3(x, y, z), mode);
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => AddTorque(transform.TransformDirection(torque), mode);
		public void AddRelativeTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddRelativeTorque(new Vector3(x, y, z), mode);
		/// <summary>
		/// The transform moves at once here, whereas Unity's MovePosition takes effect during the
		/// next physics step.
		/// </summary>
		public void MovePosition(Vector3 p) => position = p;
		public void MoveRotation(Quaternion q) => rotation = q;

		/// <summary>Impulse and VelocityChange act at once; Force and Acceleration at the next fixed step.</summary>
		void Apply(ref Vector3 speed, ref Vector3 pending, Vector3 amount, ForceMode mode)
		{
			if (isKinematic) return;
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force: pending += amount / m; break;
				case ForceMode.Acceleration: pending += amount; break;
				// Impulse and VelocityChange change velocity at once here, so reading velocity
				// right after the call already shows the new speed. In Unity every ForceMode is
				// applied during the next physics step.
				case ForceMode.Impulse: speed += amount / m; break;
				default: speed += amount; break;
			}
		}

		internal void Integrate(float dt)
		{
			if (!isKinematic)
			{
				_velocity = (_velocity + (useGravity ? Physics.gravity : Vector3.zero) * dt + _force * dt) * Mathf.Clamp01(1f - drag * dt);
				_angular = (_angular + _torque * dt) * Mathf.Clamp01(1f - angularDrag * dt);
				var t = transform;
				t.position += _velocity * dt;
				if (_angular.sqrMagnitude > 1e-12f) t.rotation = Quaternion.AngleAxis(_angular.magnitude * dt * Mathf.Rad2Deg, _angular.normalized) * t.rotation;
			}
			_force = _torque = Vector3.zero;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; (object)t != null; t = t._parent)
					if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
				return null;
			}
		}
		/// <summary>World-space axis-aligned bounds.</summary>
		public virtual Bounds bounds => Box(Vector3.zero, Vector3.one);

		/// <summary>World bounds of a local box, taking the transform's position, rotation and scale.</summary>
		internal Bounds Box(Vector3 center, Vector3 size)
		{
			var t = transform;
			var h = size * 0.5f;
			Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
			for (int i = 0; i < 8; i++)
			{
				var p = t.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
				min = Vector3.Min(min, p);
				max = Vector3.Max(max, p);
			}
			var b = new Bounds();
			b.SetMinMax(min, max);
			return b;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds => Box(center, size);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public override Bounds bounds
		{
			get
			{
				var s = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
			}
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		/// <summary>Axis of the capsule: 0 = X, 1 = Y, 2 = Z.</summary>
		public int direction { get; set; } = 1;
		public override Bounds bounds
		{
			get
			{
				var s = Vector3.one * (2f * radius);
				s[direction] = Mathf.Max(height, 2f * radius);
				return Box(center, s);
			}
		}
	}

	/// <summary>Bounds are a unit box scaled by the transform.</summary>
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }
	}

	public class Collision
	{
		internal Collision(Collider collider, Vector3 relativeVelocity)
		{
			this.collider = collider;
			this.relativeVelocity = relativeVelocity;
		}
		public Collider collider { get; }
		public Rigidbody rigidbody => collider.attachedRigidbody;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public Vector3 relativeVelocity { get; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
	}

	public struct LayerMask
	{
		/// <summary>Layer names of the project settings: Unity's built-in ones and UIObjectRender (10).</summary>
		static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, null, null, "UIObjectRender" };
		public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(s_names, layerName);
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		/// <summary>Overlapping collider pairs of the last step, keyed by their instance ids.</summary>
		static Dictionary<long, (Collider a, Collider b, bool trigger)> s_pairs = new Dictionary<long, (Collider, Collider, bool)>();

		internal static void Clear()
		{
			s_pairs.Clear();
			gravity = new Vector3(0f, -9.81f, 0f);
		}

		static IEnumerable<T> Live<T>() where T : Component =>
			Simulation.s_objects.Where(g => !g._destroyed && g.activeInHierarchy).SelectMany(g => g._components.OfType<T>()).Where(c => !c._destroyed).ToList();

		internal static void Step(float dt)
		{
			foreach (var rb in Live<Rigidbody>()) rb.Integrate(dt);
			var cols = Live<Collider>().Where(c => c.enabled).ToArray();
			var bodies = cols.Select(c => c.attachedRigidbody).ToArray();
			var now = new Dictionary<long, (Collider a, Collider b, bool trigger)>();
			var events = new List<(string message, Collider self, Collider other, Vector3 relative)>();
			for (int i = 0; i < cols.Length; i++)
				for (int j = i + 1; j < cols.Length; j++)
				{
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (ra == null && rb == null || ReferenceEquals(ra, rb)) continue;
					if (ra != null && !ra.detectCollisions || rb != null && !rb.detectCollisions) continue;
					bool trigger = cols[i].isTrigger || cols[j].isTrigger;
					bool dynamic = ra != null && !ra.isKinematic || rb != null && !rb.isKinematic;
					if (!trigger && !dynamic) continue;
					Bounds ba = cols[i].bounds, bb = cols[j].bounds;
					// Overlap is tested on axis-aligned world bounds only, so spheres, capsules
					// and rotated boxes touch whenever their boxes do. Unity tests the exact
					// collider shapes.
					if (!ba.Intersects(bb)) continue;
					long key = (long)cols[i].GetInstanceID() << 32 | (uint)cols[j].GetInstanceID();
					now[key] = (cols[i], cols[j], trigger);
					Vector3 va = ra != null ? ra._velocity : Vector3.zero, vb = rb != null ? rb._velocity : Vector3.zero;
					// Only Enter and Exit messages are sent. The Stay messages that Unity sends
					// every step while a pair keeps touching never come from this stub.
					if (!s_pairs.ContainsKey(key))
					{
						string message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
						events.Add((message, cols[i], cols[j], vb - va));
						events.Add((message, cols[j], cols[i], va - vb));
					}
					// Contacts are resolved only by pushing the bodies apart along one axis and
					// zeroing the approaching velocity component. There is none of the friction or
					// induced spin that Unity's solver produces.
					if (!trigger) Separate(ra, ba, rb, bb);
				}
			foreach (var p in s_pairs)
				if (!now.ContainsKey(p.Key) && !p.Value.a._destroyed && !p.Value.b._destroyed)
				{
					string message = p.Value.trigger ? "OnTriggerExit" : "OnCollisionExit";
					events.Add((message, p.Value.a, p.Value.b, Vector3.zero));
					events.Add((message, p.Value.b, p.Value.a, Vector3.zero));
				}
			s_pairs = now;
			foreach (var e in events)
			{
				object arg = e.message.Contains("Trigger") ? e.other : (object)new Collision(e.other, e.relative);
				var go = e.self.gameObject;
				if (!go._destroyed && go.activeInHierarchy) go.Receive(e.message, arg);
				var body = e.self.attachedRigidbody;
				if (body != null && !ReferenceEquals(body.gameObject, go) && body.gameObject.activeInHierarchy) body.gameObject.Receive(e.message, arg);
			}
		}

		/// <summary>Pushes the non-kinematic bodies out along the axis of least overlap and stops their motion into each other.</summary>
		static void Separate(Rigidbody ra, Bounds ba, Rigidbody rb, Bounds bb)
		{
			bool ma = ra != null && !ra.isKinematic, mb = rb != null && !rb.isKinematic;
			int axis = 0;
			float depth = float.MaxValue;
			for (int k = 0; k < 3; k++)
			{
				float d = Mathf.Min(ba.max[k], bb.max[k]) - Mathf.Max(ba.min[k], bb.min[k]);
				if (d < depth) { depth = d; axis = k; }
			}
			if (depth <= 0f) return;
			float sign = ba.center[axis] >= bb.center[axis] ? 1f : -1f;
			float share = ma && mb ? 0.5f : 1f;
			if (ma) Push(ra, axis, sign, depth * share);
			if (mb) Push(rb, axis, -sign, depth * share);
		}

		static void Push(Rigidbody body, int axis, float sign, float distance)
		{
			var offset = Vector3.zero;
			offset[axis] = sign * distance;
			body.transform.position += offset;
			var v = body._velocity;
			if (v[axis] * sign < 0f) { v[axis] = 0f; body._velocity = v; }
		}

		#region Raycast
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
			Raycast(origin, direction, out _, maxDistance, layerMask);
		public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
			Raycast(ray.origin, ray.direction, out _, maxDistance, layerMask);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
			Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

		/// <summary>Nearest collider whose bounds the ray enters from outside within maxDistance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default;
			var dir = direction.normalized;
			bool hit = false;
			foreach (var c in Live<Collider>())
			{
				if (!c.enabled || (layerMask & 1 << c.gameObject.layer) == 0) continue;
				// Rays are tested against each collider's axis-aligned bounds, so the hit point,
				// distance and normal are those of the box, not of the sphere, capsule or mesh
				// Unity would hit.
				var b = c.bounds;
				float enter = float.MinValue, exit = float.MaxValue;
				int axis = 0;
				for (int k = 0; k < 3 && enter <= exit; k++)
				{
					if (Mathf.Abs(dir[k]) < 1e-8f)
					{
						if (origin[k] < b.min[k] || origin[k] > b.max[k]) exit = float.MinValue;
						continue;
					}
					float t1 = (b.min[k] - origin[k]) / dir[k], t2 = (b.max[k] - origin[k]) / dir[k];
					if (t1 > t2) (t1, t2) = (t2, t1);
					if (t1 > enter) { enter = t1; axis = k; }
					exit = Mathf.Min(exit, t2);
				}
				if (enter > exit || enter < 0f || enter > maxDistance || hit && enter >= hitInfo.distance) continue;
				var normal = Vector3.zero;
				normal[axis] = dir[axis] > 0f ? -1f : 1f;
				hitInfo = new RaycastHit { point = origin + dir * enter, normal = normal, distance = enter, collider = c };
				hit = true;
			}
			return hit;
		}
		#endregion
	}
}
