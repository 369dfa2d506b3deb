// Stand-in for the Unity engine, written for this project from the game's calls (not the engine's code): Object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Base of every engine object. A destroyed object compares equal to null and is false.
	/// </summary>
	public class Object
	{
		#region Public.
		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
			{
				return false;
			}
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return _id;
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, true, position, rotation);
		}

		/// <summary>Destroyed at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj))
			{
				return;
			}
			Lifecycle.QueueDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			if (go != null)
			{
				go.transform.root.gameObject._keepOnLoad = true;
			}
		}

		// The array has the asked element type, so callers may cast it with "as T[]".
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> all = Lifecycle.FindAll(type);
			Object[] result = (Object[])Array.CreateInstance(type, all.Count);
			all.CopyTo(result);
			return result;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<Object> all = Lifecycle.FindAll(typeof(T));
			T[] result = new T[all.Count];
			for (int i = 0; i < all.Count; i++)
			{
				result[i] = (T)all[i];
			}
			return result;
		}

		public static Object FindObjectOfType(Type type)
		{
			List<Object> all = Lifecycle.FindAll(type);
			return all.Count > 0 ? all[0] : null;
		}
		#endregion

		#region Private.
		private static int _nextId;
		private int _id = ++_nextId;
		private string _name = "";
		internal bool _destroyed;

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o._destroyed;
		}
		#endregion
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	/// <summary>Makes a non-public field serialized (copied by Instantiate).</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
