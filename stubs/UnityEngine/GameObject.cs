// Stand-in for Unity's GameObject: a named node that holds components and a transform. A
// placeholder (what stands for a serialized reference or a loaded asset that has no scene file or
// art here) answers GetComponent<T> by adding a T.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool keepOnLoad;
		internal bool isPlaceholder;
		internal bool isAsset;
		internal int sceneGeneration;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, new Type[0])
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			sceneGeneration = Engine.SceneGeneration;
			var t = new RectTransform();
			t.Attach(this);
			Engine.Register(this);
			foreach (var c in components)
			{
				AddComponent(c);
			}
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public int layer { get; set; }

		public string tag { get; set; } = "Untagged";

		public bool isStatic { get; set; }

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public bool activeSelf
		{
			get { return activeSelfFlag; }
		}

		public bool activeInHierarchy
		{
			get
			{
				var parent = transform.parent;
				return activeSelfFlag && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			activeSelfFlag = value;
			bool isActive = activeInHierarchy;
			if (wasActive != isActive)
			{
				Engine.ActiveChanged(this, isActive);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			// Only this object's own flag changes; Unity's SetActiveRecursively also sets the
			// active state of every descendant.
			SetActive(state);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform) || componentType == typeof(RectTransform))
			{
				return transform;
			}
			foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (var t in required.Types.Where(t => t != null && !t.IsAbstract && GetComponents(t).Length == 0))
				{
					AddComponent(t);
				}
			}
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.Attach(this);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			var found = components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
			if (found == null && isPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
			{
				found = AddComponent(type);
			}
			return found;
		}

		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => c.GetType().Name == type);
		}

		public T[] GetComponents<T>()
		{
			return GetComponents(typeof(T)).Cast<T>().ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		/// <summary>
		/// The first found; a placeholder with none adds one on a child of its own, as it answers
		/// GetComponent (a part that hides itself leaves the placeholder shown).
		/// </summary>
		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			var found = GetComponentsInChildren(type, includeInactive).FirstOrDefault();
			if (found == null && isPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
			{
				found = Placeholders.Child(type.Name, transform).AddComponent(type);
			}
			return found;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var result = new List<Component>();
			Collect(this, type, includeInactive, result);
			return result.ToArray();
		}

		static void Collect(GameObject go, Type type, bool includeInactive, List<Component> result)
		{
			if (!includeInactive && !go.activeInHierarchy)
			{
				return;
			}
			result.AddRange(go.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed));
			foreach (var child in go.transform.children.ToArray())
			{
				Collect(child.gameObject, type, includeInactive, result);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				// Inactive objects are not skipped here; Unity's GetComponentInParent passes over
				// them by default.
				var c = t.gameObject.components.FirstOrDefault(x => x is T);
				if (c != null)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var result = new List<T>();
			for (var t = transform; t != null; t = t.parent)
			{
				// includeInactive is ignored, so inactive ancestors always contribute; Unity
				// leaves them out when it is false.
				result.AddRange(t.gameObject.components.OfType<T>());
			}
			return result.ToArray();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored, so a message that no component takes raises no
			// error; Unity reports one under RequireReceiver.
			foreach (var c in components.ToArray())
			{
				Engine.Invoke(c, methodName, value);
			}
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (var c in GetComponentsInChildren<Component>(true))
			{
				Engine.Invoke(c, methodName, parameter);
			}
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public static GameObject Find(string name)
		{
			// This matches the whole name only; Unity's Find also accepts a slash-separated path.
			return Engine.FindObjects(typeof(GameObject)).Cast<GameObject>().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.FindObjects(typeof(GameObject)).Cast<GameObject>().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.FindObjects(typeof(GameObject)).Cast<GameObject>().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		internal override Object CloneObject(Dictionary<Object, Object> map)
		{
			var clone = new GameObject(name);
			clone.activeSelfFlag = activeSelfFlag;
			clone.layer = layer;
			clone.tag = tag;
			clone.isPlaceholder = isPlaceholder;
			map[this] = clone;
			map[transform] = clone.transform;
			transform.CopyTo(clone.transform);
			foreach (var c in components.Skip(1))
			{
				var cc = (Component)c.CloneComponent();
				cc.Attach(clone);
				map[c] = cc;
			}
			foreach (var child in transform.children.ToArray())
			{
				var childClone = (GameObject)child.gameObject.CloneObject(map);
				childClone.transform.SetParent(clone.transform, false);
			}
			return clone;
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
