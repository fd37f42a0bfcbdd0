// Part of the engine stand-in: scene files, prefabs and art are not in this tree, so a serialized
// reference that a scene or prefab would fill, and an asset that is loaded by path, get a blank
// placeholder. A placeholder GameObject answers GetComponent<T> by adding a T.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Placeholders
	{
		/// <summary>How deep placeholders fill the placeholders' own serialized references.</summary>
		public static int MaxDepth = 2;
		static int depth;
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>A blank asset of the given type, for Resources.Load and the like.</summary>
		public static Object Asset(string path, Type type)
		{
			if (type == null || type == typeof(Object) || type == typeof(GameObject))
			{
				var go = new GameObject(path) { isPlaceholder = true, isAsset = true };
				return go;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract)
				{
					return null;
				}
				var go = new GameObject(path) { isPlaceholder = true, isAsset = true };
				return go.AddComponent(type);
			}
			if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
			{
				return null;
			}
			var obj = (Object)Activator.CreateInstance(type, true);
			obj.name = path;
			return obj;
		}

		/// <summary>Fills the null serialized references of a component that is coming to life.</summary>
		internal static void Fill(Component c)
		{
			if (depth >= MaxDepth || c is Transform)
			{
				return;
			}
			depth++;
			try
			{
				for (var type = c.GetType(); type != null && type.Assembly != typeof(Object).Assembly; type = type.BaseType)
				{
					foreach (var f in type.GetFields(Fields))
					{
						if (f.IsInitOnly || f.IsLiteral || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.IsDefined(typeof(NonSerializedAttribute), true))
						{
							continue;
						}
						if (f.GetValue(c) != null)
						{
							continue;
						}
						var value = Make(f.FieldType, f.Name, c);
						if (value != null)
						{
							f.SetValue(c, value);
						}
					}
				}
			}
			finally
			{
				depth--;
			}
		}

		static object Make(Type type, string name, Component owner)
		{
			if (type.IsArray)
			{
				return Array.CreateInstance(type.GetElementType(), 0);
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return Activator.CreateInstance(type);
			}
			if (type == typeof(GameObject))
			{
				var go = new GameObject(name) { isPlaceholder = true };
				go.transform.SetParent(owner.transform, false);
				return go;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract || type.IsGenericTypeDefinition)
				{
					return null;
				}
				var go = new GameObject(name) { isPlaceholder = true };
				go.transform.SetParent(owner.transform, false);
				return go.AddComponent(type);
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				return Asset(name, type);
			}
			return null;
		}
	}
}
