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
				FillFields(c, c.GetType(), c, 0);
			}
			finally
			{
				depth--;
			}
		}

		/// <summary>
		/// The serialized fields of target (the component, or a [Serializable] class or struct in
		/// it, whose own fields Unity serializes too).
		/// </summary>
		static void FillFields(object target, Type targetType, Component owner, int nesting)
		{
			for (var type = targetType; type != null && type.Assembly != typeof(Object).Assembly && type != typeof(object) && type != typeof(ValueType); type = type.BaseType)
			{
				foreach (var f in type.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsLiteral || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.IsDefined(typeof(NonSerializedAttribute), true))
					{
						continue;
					}
					var current = f.GetValue(target);
					var ft = f.FieldType;
					if (nesting < 4 && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false) && !ft.IsEnum && !ft.IsPrimitive && ft.Assembly != typeof(object).Assembly && ft.Assembly != typeof(Object).Assembly)
					{
						if (current == null && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
						{
							current = Activator.CreateInstance(ft);
						}
						if (current != null)
						{
							FillFields(current, ft, owner, nesting + 1);
							f.SetValue(target, current);
						}
						continue;
					}
					if (current != null)
					{
						continue;
					}
					var value = Make(ft, f.Name, owner);
					if (value != null)
					{
						f.SetValue(target, value);
					}
				}
			}
		}

		/// <summary>
		/// Where a scene's object is a subclass of the field's declared type (a prefab holding
		/// EquipmentRosterTabController in an EquipmentTabController field), the type to make
		/// instead; empty unless a test or host says so.
		/// </summary>
		public static readonly Dictionary<Type, Type> Substitutes = new Dictionary<Type, Type>();

		static object Make(Type type, string name, Component owner)
		{
			Type substitute;
			if (Substitutes.TryGetValue(type, out substitute))
			{
				type = substitute;
			}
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
