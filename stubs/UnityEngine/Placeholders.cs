// Part of the engine stand-in: scene files, prefabs and art are not in this tree, so a serialized
// reference that a scene or prefab would fill, and an asset that is loaded by path, get a blank
// placeholder. A placeholder GameObject answers GetComponent<T> by adding a T.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Placeholders
	{
		/// <summary>
		/// The types whose placeholders are being filled, outermost first: a type is not filled again
		/// inside itself, so that a prefab that refers to its own kind does not fill without end.
		/// </summary>
		static readonly List<Type> filling = new List<Type>();
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>
		/// Prefab path → what the prefab holds beyond blank references (a cut-in's handler, a layout's
		/// parts), as the scene table holds a scene's; the host fills it.
		/// </summary>
		public static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>();

		/// <summary>
		/// Component type → what a scene or prefab file sets on it beyond blank references: the
		/// values and array lengths that its code indexes. Runs before the blank references are
		/// filled, so what it sets stays; the host's scene table fills it. An asset type loaded by
		/// path (a ScriptableObject) → what its asset file holds.
		/// </summary>
		public static readonly Dictionary<Type, Action<Object>> Serialized = new Dictionary<Type, Action<Object>>();

		/// <summary>
		/// Component type → its serialized references that its scene or prefab leaves empty, which
		/// stay null; the host fills it.
		/// </summary>
		public static readonly Dictionary<Type, string[]> Empty = new Dictionary<Type, string[]>();

		/// <summary>A blank asset of the given type, for Resources.Load and the like.</summary>
		public static Object Asset(string path, Type type)
		{
			if (type == null || type == typeof(Object) || type == typeof(GameObject))
			{
				var go = new GameObject(path) { isPlaceholder = true, isAsset = true };
				Action<GameObject> held;
				// By its path, or by its name where the prefabs of one kind share it (a gacha's layout_ab).
				if (path != null && (Prefabs.TryGetValue(path, out held) || Prefabs.TryGetValue(System.IO.Path.GetFileName(path), out held)))
				{
					held(go);
				}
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
			Action<Object> values;
			if (Serialized.TryGetValue(type, out values))
			{
				// Its file's values, then the callback Unity makes once an asset is read.
				values(obj);
				(obj as ISerializationCallbackReceiver)?.OnAfterDeserialize();
			}
			return obj;
		}

		/// <summary>Fills the null serialized references of a component that is coming to life.</summary>
		internal static void Fill(Component c)
		{
			if (c.filled || c is Transform || filling.Contains(c.GetType()))
			{
				return;
			}
			c.filled = true;
			filling.Add(c.GetType());
			try
			{
				// What the component's kind and each of its base kinds hold, the base's first.
				var kinds = new List<Type>();
				for (var t = c.GetType(); t != null; t = t.BaseType)
				{
					kinds.Insert(0, t);
				}
				foreach (var kind in kinds)
				{
					Action<Object> values;
					if (Serialized.TryGetValue(kind, out values))
					{
						values(c);
					}
				}
				FillFields(c, c.GetType(), c, 0);
			}
			finally
			{
				filling.RemoveAt(filling.Count - 1);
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
					string[] empty;
					if (current != null || (target == owner && Empty.TryGetValue(owner.GetType(), out empty) && empty.Contains(f.Name)))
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
				return Child(name, owner);
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				// A reference to another of the game's components on the object itself is that component
				// (an engine widget, such as a label, is a part of its own).
				var own = type.Assembly == typeof(Object).Assembly ? null : owner.gameObject.components.FirstOrDefault(c => c != owner && !c.destroyed && type.IsInstanceOfType(c));
				if (own == null && type.IsAbstract && type.Assembly == typeof(Object).Assembly)
				{
					// An engine widget of an abstract kind (a LayoutGroup) is one of its concrete kinds in a scene.
					type = type.Assembly.GetTypes().FirstOrDefault(t => type.IsAssignableFrom(t) && !t.IsAbstract) ?? type;
				}
				if (own != null || type.IsAbstract || type.IsGenericTypeDefinition)
				{
					return own;
				}
				return Child(name, owner).AddComponent(type);
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				return Asset(name, type);
			}
			return null;
		}

		/// <summary>
		/// A placeholder object under the owner, in a row object of its own, so that a part that hides
		/// its parent (its row) hides itself and not the owner.
		/// </summary>
		public static GameObject Child(string name, Component owner)
		{
			// A prefab's parts are the prefab's: no part of an asset comes to life before it is instantiated.
			var row = new GameObject(name + " row") { isAsset = owner.gameObject.isAsset };
			row.transform.SetParent(owner.transform, false);
			var go = new GameObject(name) { isPlaceholder = true, isAsset = owner.gameObject.isAsset };
			go.transform.SetParent(row.transform, false);
			return go;
		}
	}
}
