// Stand-in for the Unity engine, written for this project from the game's calls (not the engine's code):
// the object registry, Awake/Start/Update/OnDestroy and the frame loop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the live objects and components and runs their messages.
	/// </summary>
	internal static class Lifecycle
	{
		#region Public.
		/// <summary>&gt; 0 while prefab templates are built: objects made then are inert.</summary>
		internal static int inertDepth;
		/// <summary>&gt; 0 while a scene or a clone is built: Awake waits until it is whole.</summary>
		internal static int deferDepth;
		internal static bool inEndOfFrame;
		/// <summary>Live (non-template) objects and components, creation order; destroyed ones until compacted.</summary>
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();

		internal static IEnumerable<GameObject> liveObjects
		{
			get
			{
				foreach (GameObject go in objects.ToArray())
				{
					if (!go._destroyed)
					{
						yield return go;
					}
				}
			}
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go._destroyed = true;
			}
			foreach (Component c in components)
			{
				c._destroyed = true;
			}
			objects.Clear();
			components.Clear();
			_pendingAwake.Clear();
			_pendingDestroy.Clear();
			_needStart.Clear();
			inertDepth = 0;
			deferDepth = 0;
			inEndOfFrame = false;
			_mouseDown = null;
		}

		internal static void Register(GameObject go)
		{
			if (!go._template)
			{
				objects.Add(go);
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (c._gameObject._template)
			{
				return;
			}
			components.Add(c);
			if (deferDepth > 0)
			{
				_pendingAwake.Add(c);
			}
			else
			{
				AwakeIfReady(c);
			}
		}

		internal static void BeginDefer()
		{
			deferDepth++;
		}

		/// <summary>Leaving the last build: Awake for what was made, in creation order.</summary>
		internal static void EndDefer()
		{
			if (--deferDepth > 0)
			{
				return;
			}
			List<Component> list = _pendingAwake;
			_pendingAwake = new List<Component>();
			foreach (Component c in list)
			{
				AwakeIfReady(c);
			}
		}

		/// <summary>After SetActive or a new parent: Awake what just became active, stop coroutines of what stopped.</summary>
		internal static void ActivityChanged(GameObject go, bool wasActive)
		{
			if (go._template || go._destroyed || go.activeInHierarchy == wasActive)
			{
				return;
			}
			bool now = !wasActive;
			foreach (Component c in go.GetComponentsInChildren<Component>(true))
			{
				if (now)
				{
					if (deferDepth > 0)
					{
						_pendingAwake.Add(c);
					}
					else
					{
						AwakeIfReady(c);
					}
				}
				else if (c is MonoBehaviour)
				{
					Coroutines.Stop((MonoBehaviour)c, null);
				}
			}
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!_pendingDestroy.Contains(obj))
			{
				_pendingDestroy.Add(obj);
			}
		}

		/// <summary>Live objects of a type: GameObjects, or components on active objects.</summary>
		internal static List<Object> FindAll(Type type)
		{
			List<Object> result = new List<Object>();
			if (type == typeof(GameObject))
			{
				foreach (GameObject go in objects)
				{
					if (!go._destroyed && go.activeInHierarchy)
					{
						result.Add(go);
					}
				}
			}
			else
			{
				foreach (Component c in components)
				{
					if (!c._destroyed && type.IsInstanceOfType(c) && c._gameObject.activeInHierarchy)
					{
						result.Add(c);
					}
				}
			}
			return result;
		}

		/// <summary>Removes an object now (scene unload and the end-of-frame destroys).</summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj._destroyed)
			{
				return;
			}
			if (obj is GameObject)
			{
				GameObject go = (GameObject)obj;
				Transform parent = go._transform._parent;
				DestroyTree(go);
				if (parent != null)
				{
					parent._children.Remove(go._transform);
				}
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
			}
			else if (obj is Component)
			{
				Component c = (Component)obj;
				DestroyComponent(c);
				c._gameObject._components.Remove(c);
			}
			else
			{
				obj._destroyed = true;
			}
		}

		internal static void Compact()
		{
			objects.RemoveAll(go => go._destroyed);
			components.RemoveAll(c => c._destroyed);
		}

		internal static void RunFrame(float dt)
		{
			Time.Advance(dt);
			RunStarts();
			Each("Update");
			Coroutines.RunInvokes();
			Coroutines.RunFrame();
			foreach (Component c in components.ToArray())
			{
				if (!c._destroyed && c._gameObject.activeInHierarchy)
				{
					c.EngineTick(Time.deltaTime);
				}
			}
			Each("LateUpdate");
			Each("OnGUI");
			RunMouse();
			inEndOfFrame = true;
			Coroutines.RunEndOfFrame();
			inEndOfFrame = false;
			RunDestroys();
			Scenes.RunPending();
		}

		/// <summary>Runs the end-of-frame destroys.</summary>
		internal static void RunDestroys()
		{
			while (_pendingDestroy.Count > 0)
			{
				List<Object> list = _pendingDestroy;
				_pendingDestroy = new List<Object>();
				foreach (Object obj in list)
				{
					DestroyNow(obj);
				}
			}
			Compact();
		}
		#endregion

		#region Private.
		private static List<Component> _pendingAwake = new List<Component>();
		private static List<Object> _pendingDestroy = new List<Object>();
		private static List<MonoBehaviour> _needStart = new List<MonoBehaviour>();
		private static Collider _mouseDown;

		private static void AwakeIfReady(Component c)
		{
			if (c._awoken || c._destroyed || c._gameObject._template || !c._gameObject.activeInHierarchy)
			{
				return;
			}
			c._awoken = true;
			c.EngineAwake();
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				_needStart.Add(mb);
				Messages.Send(mb, "Awake", null);
			}
		}

		private static bool CanRun(MonoBehaviour mb)
		{
			return !mb._destroyed && mb.enabled && mb._gameObject.activeInHierarchy;
		}

		/// <summary>Start for every awoken behaviour that has not had it, also those the Starts make.</summary>
		private static void RunStarts()
		{
			while (true)
			{
				_needStart.RemoveAll(mb => mb._destroyed);
				List<MonoBehaviour> ready = _needStart.FindAll(CanRun);
				if (ready.Count == 0)
				{
					return;
				}
				foreach (MonoBehaviour mb in ready)
				{
					if (!mb._started && CanRun(mb))
					{
						mb._started = true;
						_needStart.Remove(mb);
						Messages.Send(mb, "Start", null);
					}
				}
			}
		}

		private static void Each(string message)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb._started && CanRun(mb) && Messages.Has(mb.GetType(), message))
				{
					Messages.Send(mb, message, null);
				}
			}
		}

		private static void DestroyTree(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
			{
				DestroyComponent(c);
			}
			foreach (Transform child in go._transform._children.ToArray())
			{
				DestroyTree(child._gameObject);
			}
			go._destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			if (c._destroyed)
			{
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Coroutines.Stop(mb, null);
				Coroutines.CancelInvoke(mb, null);
				if (mb._awoken)
				{
					Messages.Send(mb, "OnDestroy", null);
				}
			}
			c._destroyed = true;
		}

		/// <summary>A single touch acts as the mouse: OnMouseDown on the collider under it, OnMouseUp where it ends on the same one.</summary>
		private static void RunMouse()
		{
			Touch[] touches = Input._touches;
			if (!Input._fresh || touches.Length != 1)
			{
				Input._fresh = false;
				return;
			}
			Input._fresh = false;
			Touch t = touches[0];
			if (t.phase == TouchPhase.Began)
			{
				_mouseDown = HitUnder(t.position);
				if (_mouseDown != null)
				{
					SendAll(_mouseDown._gameObject, "OnMouseDown");
				}
			}
			else if (t.phase == TouchPhase.Ended)
			{
				Collider down = _mouseDown;
				_mouseDown = null;
				if (down != null && HitUnder(t.position) == down)
				{
					SendAll(down._gameObject, "OnMouseUp");
				}
			}
			else if (t.phase == TouchPhase.Canceled)
			{
				_mouseDown = null;
			}
		}

		private static Collider HitUnder(Vector2 screen)
		{
			Camera cam = Camera.main;
			RaycastHit hit;
			if (cam != null && Physics.Raycast(cam.ScreenPointToRay(new Vector3(screen.x, screen.y, 0f)), out hit))
			{
				return hit.collider;
			}
			return null;
		}

		private static void SendAll(GameObject go, string message)
		{
			foreach (Component c in go._components.ToArray())
			{
				if (c is MonoBehaviour && !c._destroyed)
				{
					Messages.Send((MonoBehaviour)c, message, null);
				}
			}
		}
		#endregion
	}
}
