// Stand-in for the Unity engine, written for this project from the game's calls (not the engine's code): Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Position, rotation and scale in a parent chain. Enumerates its direct children.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		#region Public.
		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; }
		}

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			// Multiplies the local scales component-wise up the parent chain, so with a parent
			// scale of (2, 1, 1) and a local scale of (1, 3, 1) it gives (2, 3, 1). Unity's
			// lossyScale also takes parent rotations into account when a parent's scale is not
			// uniform. This stub ignores that, and the same simplification carries into
			// TransformPoint, InverseTransformPoint and the scale kept by the parent setter.
			get { return _parent == null ? _localScale : Mul(_parent.lossyScale, _localScale); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return _localRotation.eulerAngles; }
			set { _localRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		/// <summary>Setting keeps the world position, rotation and (as far as it can) scale.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (value == _parent)
				{
					return;
				}
				bool was = _gameObject.activeInHierarchy;
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				if (_parent != null)
				{
					_parent._children.Remove(this);
				}
				_parent = value;
				if (_parent != null)
				{
					_parent._children.Add(this);
				}
				position = pos;
				rotation = rot;
				_localScale = _parent == null ? scale : Div(scale, _parent.lossyScale);
				Lifecycle.ActivityChanged(_gameObject, was);
			}
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t._parent != null)
				{
					t = t._parent;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return _children.Count; }
		}

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= _children.Count)
			{
				throw new UnityException("No child at index " + index + ": the transform has " + _children.Count + " children.");
			}
			return _children[index];
		}

		/// <summary>A child by name, or by path "a/b" through children.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform child in t._children)
				{
					if (child.name == part)
					{
						found = child;
						break;
					}
				}
				if (found == null)
				{
					return null;
				}
				t = found;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t._parent)
			{
				if (t == parent)
				{
					return true;
				}
			}
			return false;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(_children).GetEnumerator();
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir.x != 0f || dir.y != 0f || dir.z != 0f)
			{
				rotation = Quaternion.LookRotation(dir);
			}
		}

		/// <summary>Rotates in local space.</summary>
		public void Rotate(Vector3 eulerAngles)
		{
			_localRotation = _localRotation * Quaternion.Euler(eulerAngles);
		}

		/// <summary>Rotates about a local axis.</summary>
		public void Rotate(Vector3 axis, float angle)
		{
			_localRotation = _localRotation * Quaternion.AngleAxis(angle, axis);
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Mul(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			return Div(Quaternion.Inverse(rotation) * (point - position), lossyScale);
		}
		#endregion

		#region Private.
		[SerializeField]
		private Vector3 _localPosition = Vector3.zero;
		[SerializeField]
		private Quaternion _localRotation = Quaternion.identity;
		[SerializeField]
		private Vector3 _localScale = Vector3.one;
		internal Transform _parent;
		internal List<Transform> _children = new List<Transform>();

		internal static Vector3 Mul(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		/// <summary>Component-wise a / b, 0 where b is 0.</summary>
		internal static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
		#endregion
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}
}
