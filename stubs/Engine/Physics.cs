// Stand-in for the Unity engine, written for this project from the game's calls (not the engine's code):
// Physics.Raycast against collider boxes, Collider, BoxCollider, SphereCollider, RaycastHit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Rays against the world-aligned boxes of enabled, non-trigger colliders on active objects.
	/// </summary>
	public static class Physics
	{
		/// <summary>
		/// Rays are tested only against each collider's world axis-aligned box, so a sphere or a
		/// rotated box is hit on the faces of its enclosing box, unlike Unity, which hits the shape
		/// itself.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);
		}

		/// <summary>The nearest hit within distance; a collider the ray starts inside is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = distance;
			bool found = false;
			foreach (Component c in Lifecycle.components)
			{
				Collider col = c as Collider;
				if (col == null || col._destroyed || !col.enabled || col.isTrigger || !col._gameObject.activeInHierarchy)
				{
					continue;
				}
				float t;
				Vector3 normal;
				if (Hit(col.bounds, origin, dir, out t, out normal) && t <= best)
				{
					best = t;
					found = true;
					hitInfo.point = origin + dir * t;
					hitInfo.normal = normal;
					hitInfo.distance = t;
					hitInfo.collider = col;
				}
			}
			return found;
		}

		/// <summary>Slab test: entry distance and face normal.</summary>
		private static bool Hit(Bounds b, Vector3 origin, Vector3 dir, out float t, out Vector3 normal)
		{
			float[] o = { origin.x, origin.y, origin.z };
			float[] d = { dir.x, dir.y, dir.z };
			Vector3 bmin = b.min;
			Vector3 bmax = b.max;
			float[] min = { bmin.x, bmin.y, bmin.z };
			float[] max = { bmax.x, bmax.y, bmax.z };
			float tmin = float.NegativeInfinity;
			float tmax = float.PositiveInfinity;
			int axis = -1;
			t = 0f;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < min[i] || o[i] > max[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i];
				float t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2)
				{
					float s = t1;
					t1 = t2;
					t2 = s;
				}
				if (t1 > tmin)
				{
					tmin = t1;
					axis = i;
				}
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax)
				{
					return false;
				}
			}
			if (axis < 0 || tmin < 0f)
			{
				return false;
			}
			t = tmin;
			float[] n = { 0f, 0f, 0f };
			n[axis] = d[axis] > 0f ? -1f : 1f;
			normal = new Vector3(n[0], n[1], n[2]);
			return true;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
	}

	/// <summary>A shape rays can hit.</summary>
	public class Collider : Component
	{
		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		/// <summary>
		/// This property is read-only in this stub, unlike Unity, where scripts can also set
		/// isTrigger.
		/// </summary>
		public bool isTrigger
		{
			get { return _isTrigger; }
		}

		/// <summary>World-aligned box around the collider.</summary>
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		[SerializeField]
		private bool _enabled = true;
		[SerializeField]
		private bool _isTrigger;

		/// <summary>World-aligned box around a local box.</summary>
		internal Bounds WorldBox(Vector3 center, Vector3 size)
		{
			Transform t = transform;
			Vector3 lo = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
			Vector3 hi = -lo;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = center + Transform.Mul(new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f), size);
				Vector3 p = t.TransformPoint(corner);
				lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
				hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
			}
			return new Bounds((lo + hi) * 0.5f, hi - lo);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center
		{
			get { return _center; }
			set { _center = value; }
		}

		public Vector3 size
		{
			get { return _size; }
			set { _size = value; }
		}

		public override Bounds bounds
		{
			get { return WorldBox(_center, _size); }
		}

		[SerializeField]
		private Vector3 _center = Vector3.zero;
		[SerializeField]
		private Vector3 _size = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = _radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(transform.TransformPoint(_center), new Vector3(2f * r, 2f * r, 2f * r));
			}
		}

		[SerializeField]
		private Vector3 _center = Vector3.zero;
		[SerializeField]
		private float _radius = 0.5f;
	}
}
