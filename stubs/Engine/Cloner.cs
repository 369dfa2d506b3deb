// Stand-in for the Unity engine, written for this project from the game's calls (not the engine's code):
// Object.Instantiate, a deep copy of a hierarchy through its serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Copies a GameObject hierarchy: each component anew, then its serialized fields (public or [SerializeField],
	/// not [NonSerialized]), references into the copied hierarchy pointing at the copy.
	/// </summary>
	internal static class Cloner
	{
		#region Public.
		internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original))
			{
				throw new ArgumentException("Instantiate was given null instead of an object to copy.");
			}
			if (original is Material)
			{
				return new Material((Material)original);
			}
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (source == null)
			{
				// Only GameObjects, Components and Materials can be copied by this stub; Unity
				// also instantiates other objects, such as ScriptableObjects.
				throw new ArgumentException("Instantiate of " + original.GetType().Name + " is not supported by the stand-in.");
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			GameObject root;
			Lifecycle.BeginDefer();
			try
			{
				root = Shell(source, map, pairs);
				root.name = source.name + "(Clone)";
				for (int i = 0; i < pairs.Count; i += 2)
				{
					CopyFields(pairs[i], pairs[i + 1], pairs[i].GetType(), typeof(Object), map, 0);
				}
				root.transform.localPosition = place ? position : source.transform.position;
				root.transform.localRotation = place ? rotation : source.transform.rotation;
				for (int i = 1; i < pairs.Count; i += 2)
				{
					if (!(pairs[i] is Transform))
					{
						Lifecycle.ComponentAdded(pairs[i]);
					}
				}
			}
			finally
			{
				Lifecycle.EndDefer();
			}
			return original is Component ? map[original] : root;
		}
		#endregion

		#region Private.
		/// <summary>The copy's objects and blank components; pairs gets source, copy, source, copy...</summary>
		private static GameObject Shell(GameObject source, Dictionary<Object, Object> map, List<Component> pairs)
		{
			GameObject go = new GameObject(source.name);
			go._activeSelf = source._activeSelf;
			map[source] = go;
			foreach (Component c in source._components)
			{
				if (c._destroyed)
				{
					continue;
				}
				Component copy = c is Transform ? go._transform : (Component)Activator.CreateInstance(c.GetType(), true);
				if (!(c is Transform))
				{
					go.Attach(copy);
				}
				map[c] = copy;
				pairs.Add(c);
				pairs.Add(copy);
			}
			foreach (Transform child in source._transform._children)
			{
				if (child._gameObject._destroyed)
				{
					continue;
				}
				GameObject cg = Shell(child._gameObject, map, pairs);
				cg._transform._parent = go._transform;
				go._transform._children.Add(cg._transform);
			}
			return go;
		}

		private static void CopyFields(object from, object to, Type type, Type stop, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType))
					{
						continue;
					}
					f.SetValue(to, Copy(f.GetValue(from), map, depth));
				}
			}
		}

		private static bool Serializable(Type t)
		{
			// This stub copies a field of any value type, while Unity serializes only its built-in
			// value types and custom structs marked [Serializable].
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType)
			{
				return true;
			}
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 && Element(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return Element(t.GetGenericArguments()[0]);
			}
			return PlainClass(t);
		}

		private static bool Element(Type t)
		{
			return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && Serializable(t);
		}

		/// <summary>A [Serializable] class of the game's own.</summary>
		private static bool PlainClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		private static object Copy(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
			{
				return null;
			}
			if (value is Object)
			{
				Object copy;
				return map.TryGetValue((Object)value, out copy) ? copy : value;
			}
			Type t = value.GetType();
			if (t.IsValueType || value is string)
			{
				return value;
			}
			if (t.IsArray)
			{
				Array from = (Array)value;
				Array to = Array.CreateInstance(t.GetElementType(), from.Length);
				for (int i = 0; i < from.Length; i++)
				{
					to.SetValue(Copy(from.GetValue(i), map, depth), i);
				}
				return to;
			}
			if (value is IList)
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
				{
					list.Add(Copy(item, map, depth));
				}
				return list;
			}
			if (depth >= 7 || !PlainClass(t))
			{
				return null;
			}
			object obj = Activator.CreateInstance(t, true);
			CopyFields(value, obj, t, typeof(object), map, depth + 1);
			return obj;
		}
		#endregion
	}
}
