// Stand-in for the Unity engine, written for this project from the game's calls (not the engine's code):
// coroutines, yield instructions and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		public WaitForSeconds(float seconds)
		{
			_seconds = seconds;
		}

		internal float _seconds;
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>A running coroutine; yielding it waits for its end.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal Coroutines.Routine _routine;
	}

	/// <summary>A scene load in progress: done at the end of the frame it was asked in.</summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone
		{
			get { return _done; }
		}

		public float progress
		{
			get { return _done ? 1f : 0f; }
		}

		internal bool _done;
	}

	/// <summary>
	/// Runs coroutines and Invokes in the frame.
	/// </summary>
	internal static class Coroutines
	{
		#region Public.
		internal sealed class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator body;
			internal string name;
			internal bool done;
			internal Coroutine handle = new Coroutine();
			// What it waits for.
			internal object wait;
			internal int yieldFrame;
			internal float until;
			internal int endFrame;
		}

		internal static void Reset()
		{
			_routines.Clear();
			_invokes.Clear();
		}

		/// <summary>Runs the routine to its first yield; null when the object is inactive.</summary>
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator body, string name)
		{
			if (owner._destroyed || !owner._gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				EngineHost.errors.Add("Coroutine started on inactive object " + owner.name);
				return null;
			}
			Routine r = new Routine();
			r.owner = owner;
			r.body = body;
			r.name = name;
			r.handle._routine = r;
			_routines.Add(r);
			Step(r);
			return r.handle;
		}

		/// <summary>Stops the owner's coroutines (all, or those started by that method name).</summary>
		internal static void Stop(MonoBehaviour owner, string name)
		{
			foreach (Routine r in _routines)
			{
				if (r.owner == (object)owner && (name == null || r.name == name))
				{
					r.done = true;
				}
			}
		}

		/// <summary>The frame's coroutine step: resumes every routine whose wait is over.</summary>
		internal static void RunFrame()
		{
			foreach (Routine r in _routines.ToArray())
			{
				if (!r.done && Ready(r))
				{
					Step(r);
				}
			}
			_routines.RemoveAll(r => r.done);
		}

		internal static void RunEndOfFrame()
		{
			foreach (Routine r in _routines.ToArray())
			{
				if (!r.done && r.wait is WaitForEndOfFrame && r.endFrame <= Time.frameCount)
				{
					Step(r);
				}
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string name, float delay)
		{
			_invokes.Add(new Invocation { owner = owner, name = name, due = Time.time + delay });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			_invokes.RemoveAll(i => i.owner == (object)owner && (name == null || i.name == name));
		}

		/// <summary>Calls the Invokes that are due, earliest first.</summary>
		internal static void RunInvokes()
		{
			List<Invocation> due = _invokes.FindAll(i => i.due <= Time.time);
			due.Sort((a, b) => a.due.CompareTo(b.due));
			foreach (Invocation i in due)
			{
				if (_invokes.Remove(i) && !i.owner._destroyed)
				{
					Messages.Call(i.owner, i.name, null, true);
				}
			}
		}
		#endregion

		#region Private.
		private class Invocation
		{
			internal MonoBehaviour owner;
			internal string name;
			internal float due;
		}

		private static List<Routine> _routines = new List<Routine>();
		private static List<Invocation> _invokes = new List<Invocation>();

		private static bool Ready(Routine r)
		{
			if (r.wait is Coroutines.Routine)
			{
				return ((Routine)r.wait).done;
			}
			if (r.wait is AsyncOperation)
			{
				return ((AsyncOperation)r.wait).isDone;
			}
			if (r.wait is WaitForEndOfFrame)
			{
				return false;
			}
			if (r.wait is WaitForSeconds)
			{
				return Time.frameCount > r.yieldFrame && Time.time >= r.until;
			}
			return Time.frameCount > r.yieldFrame;
		}

		private static void Step(Routine r)
		{
			if (r.done || r.owner._destroyed)
			{
				r.done = true;
				return;
			}
			bool more;
			try
			{
				more = r.body.MoveNext();
			}
			catch (Exception ex)
			{
				EngineHost.ReportException(ex);
				more = false;
			}
			if (!more)
			{
				Finish(r);
				return;
			}
			object y = r.body.Current;
			r.yieldFrame = Time.frameCount;
			r.wait = y;
			if (y is WaitForSeconds)
			{
				r.until = Time.time + ((WaitForSeconds)y)._seconds;
			}
			else if (y is WaitForEndOfFrame)
			{
				r.endFrame = Lifecycle.inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
			}
			else if (y is Coroutine)
			{
				r.wait = ((Coroutine)y)._routine;
			}
			else if (y is IEnumerator)
			{
				Coroutine child = Start(r.owner, (IEnumerator)y, null);
				r.wait = child == null ? null : child._routine;
			}
		}

		/// <summary>A routine that ends lets those waiting for it go on at once.</summary>
		private static void Finish(Routine r)
		{
			r.done = true;
			foreach (Routine w in _routines.ToArray())
			{
				if (!w.done && w.wait == (object)r)
				{
					Step(w);
				}
			}
		}
		#endregion
	}
}
