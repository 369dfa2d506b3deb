// Stand-in for the Unity engine, written for this project from the game's calls (not the engine's code):
// Component, Behaviour, MonoBehaviour.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A part of a GameObject.
	/// </summary>
	public class Component : Object
	{
		#region Public.
		public GameObject gameObject
		{
			get { return _gameObject; }
		}

		public Transform transform
		{
			get { return _gameObject._transform; }
		}

		public override string name
		{
			get { return _gameObject.name; }
			set { _gameObject.name = value; }
		}

		public Renderer renderer
		{
			get { return _gameObject.renderer; }
		}

		public Collider collider
		{
			get { return _gameObject.collider; }
		}

		public Camera camera
		{
			get { return _gameObject.camera; }
		}

		public T GetComponent<T>()
		{
			return _gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return _gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return _gameObject.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return _gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return _gameObject.GetComponentInParent<T>();
		}

		public void SendMessage(string methodName)
		{
			_gameObject.SendMessage(methodName);
		}
		#endregion

		#region Private.
		internal GameObject _gameObject;
		internal bool _awoken;

		/// <summary>Engine components' own Awake (play on awake and the like).</summary>
		internal virtual void EngineAwake()
		{
		}

		/// <summary>Engine components' per-frame work (animation, audio).</summary>
		internal virtual void EngineTick(float deltaTime)
		{
		}
		#endregion
	}

	/// <summary>
	/// A component that can be enabled and disabled.
	/// </summary>
	public class Behaviour : Component
	{
		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		[SerializeField]
		private bool _enabled = true;
	}

	/// <summary>
	/// Base of the game's scripts: messages, coroutines, Invoke.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		#region Public.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Messages.Call(this, methodName, value, true) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Coroutines.Start(this, routine, methodName);
		}

		public void StopAllCoroutines()
		{
			Coroutines.Stop(this, null);
		}

		public void Invoke(string methodName, float time)
		{
			Coroutines.AddInvoke(this, methodName, time);
		}

		public void CancelInvoke(string methodName)
		{
			Coroutines.CancelInvoke(this, methodName);
		}
		#endregion

		#region Private.
		internal bool _started;
		#endregion
	}
}
