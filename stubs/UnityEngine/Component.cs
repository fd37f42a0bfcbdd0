// Stand-in for Unity's Component, Behaviour and MonoBehaviour: components live on a GameObject
// and receive the engine's messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable,
// OnDestroy) and coroutines from the frame loop in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject owner;
		/// <summary>Its serialized references have been given placeholders (Placeholders.Fill).</summary>
		internal bool filled;

		internal void Attach(GameObject go)
		{
			owner = go;
			go.components.Add(this);
		}

		/// <summary>
		/// Instantiate's copy, as Unity makes it: the game's serialized fields are copied (lists and
		/// arrays as new collections), its other fields start as in a new instance.
		/// </summary>
		internal object CloneComponent()
		{
			var clone = (Component)MemberwiseClone();
			clone.TakeOwnId();
			object fresh = null;
			for (var type = GetType(); type != null && type.Assembly != typeof(Component).Assembly; type = type.BaseType)
			{
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(this);
					// Only arrays and List<T> fields get new, shallow containers; any other public
					// or [SerializeField] field keeps the original's reference, so a dictionary or
					// a serializable class's object is shared with the clone, whereas Unity copies
					// such an object and gives a type it does not serialize, such as a dictionary,
					// a fresh value.
					if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
					{
						fresh = fresh ?? Activator.CreateInstance(GetType(), true);
						f.SetValue(clone, f.GetValue(fresh));
					}
					else if (value is Array array)
					{
						f.SetValue(clone, array.Clone());
					}
					else if (value is IList && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
					{
						f.SetValue(clone, Activator.CreateInstance(f.FieldType, value));
					}
				}
			}
			return clone;
		}

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner == null ? null : owner.transform; }
		}

		public override string name
		{
			get { return owner == null ? base.name : owner.name; }
			set { if (owner != null) owner.name = value; else base.name = value; }
		}

		public Renderer renderer
		{
			get { return owner.renderer; }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return owner.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return owner.GetComponentsInParent<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { owner.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { owner.BroadcastMessage(methodName, parameter, options); }
		public bool CompareTag(string tag) { return owner.CompareTag(tag); }
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value)
				{
					return;
				}
				enabledFlag = value;
				if (gameObject != null && gameObject.activeInHierarchy)
				{
					Engine.EnabledChanged(this, value);
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledFlag && gameObject != null && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public bool useGUILayout { get; set; }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var routine = Engine.Invoke(this, methodName, value) as IEnumerator;
			return routine == null ? null : StartCoroutine(routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Engine.StopCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
			{
				routine.Stop();
			}
		}

		/// <summary>
		/// Stops every coroutine of this behaviour whose routine's type name contains the method
		/// name in angle brackets, however it was started; Unity stops only coroutines started with
		/// StartCoroutine by that string name.
		/// </summary>
		public void StopCoroutine(string methodName)
		{
			Engine.StopCoroutine(this, methodName);
		}

		public void StopAllCoroutines()
		{
			foreach (var c in coroutines.ToArray())
			{
				c.Stop();
			}
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Schedule(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.Schedule(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			Engine.CancelInvoke(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.CancelInvoke(this, methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return Engine.IsInvoking(this, methodName);
		}

		public bool IsInvoking()
		{
			return Engine.IsInvoking(this, null);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
