// Stand-in for the Unity engine, written for this project from the game's calls (not the engine's code):
// finding and calling messages (Awake, Update, SendMessage...) by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// A message is the method of that name on the most derived type that declares one, public or not.
	/// </summary>
	internal static class Messages
	{
		#region Public.
		internal static bool Has(Type type, string name)
		{
			return Find(type, name).Length > 0;
		}

		/// <summary>Calls the message if there is one (a returned IEnumerator runs as a coroutine). True if found.</summary>
		internal static bool Send(MonoBehaviour target, string name, object value)
		{
			MethodInfo[] methods = Find(target.GetType(), name);
			if (methods.Length == 0)
			{
				return false;
			}
			IEnumerator routine = Invoke(target, Pick(methods, value), value) as IEnumerator;
			if (routine != null)
			{
				Coroutines.Start(target, routine, null);
			}
			return true;
		}

		/// <summary>Calls the message and gives back what it returned; logs when there is none.</summary>
		internal static object Call(MonoBehaviour target, string name, object value, bool logMissing)
		{
			MethodInfo[] methods = Find(target.GetType(), name);
			if (methods.Length == 0)
			{
				if (logMissing)
				{
					Debug.LogError("Trying to call method " + target.GetType().Name + "." + name + " which does not exist.");
				}
				return null;
			}
			return Invoke(target, Pick(methods, value), value);
		}
		#endregion

		#region Private.
		private static Dictionary<ValueTuple<Type, string>, MethodInfo[]> _cache = new Dictionary<ValueTuple<Type, string>, MethodInfo[]>();
		private static readonly MethodInfo[] _none = new MethodInfo[0];

		private static MethodInfo[] Find(Type type, string name)
		{
			ValueTuple<Type, string> key = ValueTuple.Create(type, name);
			MethodInfo[] found;
			if (_cache.TryGetValue(key, out found))
			{
				return found;
			}
			found = _none;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				List<MethodInfo> list = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
					{
						list.Add(m);
					}
				}
				if (list.Count > 0)
				{
					found = list.ToArray();
					break;
				}
			}
			_cache[key] = found;
			return found;
		}

		/// <summary>With a value: the one-parameter overload if any; without: the parameterless one if any.</summary>
		private static MethodInfo Pick(MethodInfo[] methods, object value)
		{
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (value != null ? ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value) : ps.Length == 0)
				{
					return m;
				}
			}
			return methods[0];
		}

		private static object Invoke(MonoBehaviour target, MethodInfo m, object value)
		{
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new object[] { value == null && pt.IsValueType ? Activator.CreateInstance(pt) : value };
			}
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException ex)
			{
				EngineHost.ReportException(ex.InnerException);
			}
			catch (ArgumentException ex)
			{
				EngineHost.ReportException(ex);
			}
			return null;
		}
		#endregion
	}
}
