// Stand-in for the Unity engine, written for this project from the game's calls (not the engine's code): GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A named object holding a Transform and components, active or not.
	/// </summary>
	public sealed class GameObject : Object
	{
		#region Public.
		public GameObject(string name)
		{
			this.name = name;
			_template = Lifecycle.inertDepth > 0;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			Lifecycle.Register(this);
		}

		public Transform transform
		{
			get { return _transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = _transform; t != null; t = t._parent)
				{
					if (!t._gameObject._activeSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (value == _activeSelf)
			{
				return;
			}
			bool was = activeInHierarchy;
			_activeSelf = value;
			// Unlike Unity, which sends OnEnable and OnDisable when activity changes, this stub
			// sends neither: ActivityChanged only runs Awake for components that just became
			// active in the hierarchy and stops the coroutines of behaviours that just stopped.
			Lifecycle.ActivityChanged(this, was);
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
			{
				if (type.IsInstanceOfType(c) && !c._destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			List<T> list = new List<T>();
			Collect(list, true, false);
			return list.Count > 0 ? list[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(list, true, includeInactive);
			return list.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = _transform; t != null; t = t._parent)
			{
				if (t._gameObject.activeInHierarchy)
				{
					T c = t._gameObject.GetComponent<T>();
					if (c != null)
					{
						return c;
					}
				}
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Lifecycle.ComponentAdded(c);
			return c;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in _components.ToArray())
			{
				if (c is MonoBehaviour && !c._destroyed)
				{
					received |= Messages.Send((MonoBehaviour)c, methodName, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>An active object by name, or by path "a/b/c" from a root.</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in Lifecycle.liveObjects)
			{
				if (go.name != parts[0] || !go.activeInHierarchy)
				{
					continue;
				}
				if (parts.Length == 1)
				{
					return go;
				}
				Transform t = go.transform.Find(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy)
				{
					return t.gameObject;
				}
			}
			return null;
		}
		#endregion

		#region Private.
		internal Transform _transform;
		internal List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _template;
		internal bool _keepOnLoad;

		internal void Attach(Component c)
		{
			c._gameObject = this;
			_components.Add(c);
		}

		/// <summary>Depth first, self first; active objects only unless includeInactive.</summary>
		private void Collect<T>(List<T> list, bool children, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			foreach (Component c in _components)
			{
				if (c is T && !c._destroyed)
				{
					list.Add((T)(object)c);
				}
			}
			if (children)
			{
				foreach (Transform child in _transform._children)
				{
					child._gameObject.Collect(list, true, includeInactive);
				}
			}
		}
		#endregion
	}
}
