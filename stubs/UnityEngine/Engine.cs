// Stand-in for the Unity engine's player loop (the engine is not rebuilt). The host drives it:
// each Step() is one frame that runs Start, coroutines, Invoke timers, Update and LateUpdate,
// then destroys what was marked for destruction. Scenes have no files here: loading a scene
// instantiates the components the host registered for its name, and fills their serialized
// references with blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Scene name → the controller components that stand for the scene's content.</summary>
		public static readonly Dictionary<string, Type[]> Scenes = new Dictionary<string, Type[]>();

		/// <summary>Scene name → the scene's objects under its root, each with its components (a button and what it calls).</summary>
		public static readonly Dictionary<string, Type[][]> SceneObjects = new Dictionary<string, Type[][]>();

		/// <summary>Seconds of game time per frame.</summary>
		public static float FrameTime = 1f / 30f;

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;

		/// <summary>The scenes loaded so far, in order (for the console and tests).</summary>
		public static readonly List<string> LoadedScenes = new List<string>();

		internal static int SceneGeneration;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> pendingStart = new List<Component>();
		static readonly HashSet<Component> awoken = new HashSet<Component>();
		static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly List<KeyValuePair<float, Object>> toDestroy = new List<KeyValuePair<float, Object>>();
		static readonly List<Timer> timers = new List<Timer>();
		static readonly List<Action> endOfFrame = new List<Action>();
		static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		class Timer
		{
			public MonoBehaviour Target;
			public string Method;
			public float Due;
			public float Repeat;
		}

		/// <summary>
		/// Forgets every object and scene: a fresh engine, as at the program's start. The old run's
		/// objects are destroyed as Unity destroys them when the player quits (OnDisable, OnDestroy),
		/// so what they hung on static events comes off with them. Loaded assets stay, as the static
		/// fields that hold them do (the equipment backgrounds' library).
		/// </summary>
		public static void Reset()
		{
			foreach (var go in objects.Where(o => o.transform.parent == null && !o.isAsset).ToArray())
			{
				DestroyNow(go);
			}
			foreach (var go in objects.Where(o => !o.isAsset).ToArray())
			{
				go.destroyed = true;
				foreach (var c in go.components)
				{
					c.destroyed = true;
				}
			}
			objects.Clear();
			pendingStart.Clear();
			awoken.Clear();
			running.Clear();
			toDestroy.Clear();
			timers.Clear();
			endOfFrame.Clear();
			pendingLoads.Clear();
			LoadedScenes.Clear();
			QuitRequested = false;
			Time.Reset();
			Application.ResetLevel();
			SingletonReset?.Invoke();
		}

		/// <summary>Called by Reset so that static caches of the game's singletons are cleared too.</summary>
		public static event Action SingletonReset;

		/// <summary>Runs frames until Application.Quit, or maxFrames have run, or until returns true.</summary>
		public static int Run(int maxFrames, Func<bool> until = null, int sleepMs = 0)
		{
			int frames = 0;
			while (frames < maxFrames && !QuitRequested && (until == null || !until()))
			{
				Step();
				frames++;
				if (sleepMs > 0)
				{
					System.Threading.Thread.Sleep(sleepMs);
				}
			}
			return frames;
		}

		/// <summary>One frame.</summary>
		public static void Step()
		{
			Time.BeginFrame(FrameTime);
			foreach (var op in pendingLoads.ToArray())
			{
				pendingLoads.Remove(op);
				op.Complete();
			}
			RunStarts();
			foreach (var t in timers.Where(t => t.Due <= Time.time).ToArray())
			{
				if (t.Repeat >= 0)
				{
					t.Due += Math.Max(t.Repeat, FrameTime);
				}
				else
				{
					timers.Remove(t);
				}
				if (t.Target && t.Target.isActiveAndEnabled)
				{
					Invoke(t.Target, t.Method, null);
				}
			}
			foreach (var c in running.ToArray())
			{
				if (!c.IsDone && c.ReadyToResume(false))
				{
					c.Resume();
				}
			}
			Message("Update");
			Message("LateUpdate");
			foreach (var c in running.ToArray())
			{
				if (!c.IsDone && c.ReadyToResume(true))
				{
					c.Resume();
				}
			}
			running.RemoveAll(c => c.IsDone);
			foreach (var a in endOfFrame.ToArray())
			{
				a();
			}
			endOfFrame.Clear();
			foreach (var pair in toDestroy.Where(p => p.Key <= Time.time).ToArray())
			{
				toDestroy.Remove(pair);
				DestroyNow(pair.Value);
			}
		}

		static void RunStarts()
		{
			while (pendingStart.Count > 0)
			{
				var batch = pendingStart.ToArray();
				pendingStart.Clear();
				foreach (var c in batch)
				{
					if (c.destroyed)
					{
						continue;
					}
					if (c is Behaviour b && !b.isActiveAndEnabled)
					{
						pendingStart.Add(c);
						continue;
					}
					var result = Invoke(c, "Start", null);
					if (result is IEnumerator routine && c is MonoBehaviour mb)
					{
						mb.StartCoroutine(routine);
					}
				}
				if (pendingStart.All(c => c is Behaviour b && !b.isActiveAndEnabled))
				{
					break;
				}
			}
		}

		static void Message(string method)
		{
			foreach (var go in objects.ToArray())
			{
				if (go.destroyed || go.isAsset || !go.activeInHierarchy)
				{
					continue;
				}
				foreach (var c in go.components.ToArray())
				{
					if (!c.destroyed && awoken.Contains(c) && !pendingStart.Contains(c) && (!(c is Behaviour b) || b.enabled))
					{
						Invoke(c, method, null);
					}
				}
			}
		}

		/// <summary>Calls a method of the component by name, as Unity's messages do; an exception is logged, as Unity logs it.</summary>
		internal static object Invoke(Component c, string method, object arg)
		{
			for (var type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				foreach (var m in type.GetMethods(AnyInstance | BindingFlags.DeclaredOnly))
				{
					if (m.Name != method)
					{
						continue;
					}
					var ps = m.GetParameters();
					if (ps.Length > 1 || (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType))
					{
						continue;
					}
					try
					{
						return m.Invoke(c, ps.Length == 0 ? null : new[] { arg });
					}
					catch (TargetInvocationException e)
					{
						Debug.LogException(e.InnerException);
						return null;
					}
				}
			}
			return null;
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.gameObject.isAsset)
			{
				return;
			}
			if (c.gameObject.activeInHierarchy)
			{
				Awake(c);
			}
			else
			{
				// A hidden object's serialized references are there before it is shown.
				Placeholders.Fill(c);
			}
		}

		static void Awake(Component c)
		{
			if (!awoken.Add(c))
			{
				return;
			}
			if (c is MonoBehaviour)
			{
				pendingStart.Add(c);
			}
			Placeholders.Fill(c);
			Invoke(c, "Awake", null);
			if (!c.destroyed && (!(c is Behaviour b) || b.enabled))
			{
				Invoke(c, "OnEnable", null);
			}
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			// An object being destroyed (unparented from a hidden parent) wakes no more.
			if (go.isAsset || go.destroyed)
			{
				return;
			}
			foreach (var c in go.components.ToArray())
			{
				if (active)
				{
					if (!awoken.Contains(c))
					{
						Awake(c);
					}
					else if (!(c is Behaviour b) || b.enabled)
					{
						Invoke(c, "OnEnable", null);
					}
				}
				else
				{
					if (c is MonoBehaviour mb)
					{
						mb.StopAllCoroutines();
					}
					if (awoken.Contains(c) && (!(c is Behaviour b) || b.enabled))
					{
						Invoke(c, "OnDisable", null);
					}
				}
			}
			foreach (var child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					ActiveChanged(child.gameObject, active);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b, bool enabled)
		{
			if (!awoken.Contains(b))
			{
				return;
			}
			Invoke(b, enabled ? "OnEnable" : "OnDisable", null);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				return null;
			}
			var c = new Coroutine(owner, routine);
			owner.coroutines.Add(c);
			running.Add(c);
			c.Resume();
			return c;
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (var c in owner.coroutines.Where(c => c.Routine == routine).ToArray())
			{
				c.Stop();
			}
		}

		internal static void StopCoroutine(MonoBehaviour owner, string methodName)
		{
			foreach (var c in owner.coroutines.Where(c => c.Routine.GetType().Name.Contains("<" + methodName + ">")).ToArray())
			{
				c.Stop();
			}
		}

		internal static void Schedule(MonoBehaviour target, string method, float delay, float repeat)
		{
			timers.Add(new Timer { Target = target, Method = method, Due = Time.time + delay, Repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			timers.RemoveAll(t => t.Target == target && (method == null || t.Method == method));
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return timers.Any(t => t.Target == target && (method == null || t.Method == method));
		}

		internal static void AtEndOfFrame(Action a)
		{
			endOfFrame.Add(a);
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (!ReferenceEquals(obj, null))
			{
				toDestroy.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				foreach (var child in go.transform.children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				foreach (var c in go.components.ToArray())
				{
					DestroyComponent(c);
				}
				go.destroyed = true;
				go.transform.SetParent(null, false);
				objects.Remove(go);
			}
			else if (obj is Transform t)
			{
				DestroyNow(t.gameObject);
			}
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				mb.StopAllCoroutines();
				CancelInvoke(mb, null);
			}
			if (awoken.Contains(c))
			{
				if (c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
				{
					Invoke(c, "OnDisable", null);
				}
				Invoke(c, "OnDestroy", null);
			}
			c.destroyed = true;
			awoken.Remove(c);
			pendingStart.Remove(c);
		}

		internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive = false)
		{
			foreach (var go in objects.ToArray())
			{
				if (go.destroyed || go.isAsset || !(includeInactive || go.activeInHierarchy))
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					yield return go;
				}
				foreach (var c in go.components.ToArray())
				{
					if (type.IsInstanceOfType(c) && !c.destroyed && (!(c is Behaviour b) || b.enabled || true))
					{
						yield return c;
					}
				}
			}
		}

		internal static Transform TransformOf(Object o)
		{
			return o is GameObject go ? go.transform : (o as Component)?.transform;
		}

		/// <summary>Instantiate: clones a GameObject tree (components copied field by field, references inside the tree remapped).</summary>
		internal static Object Clone(Object original, Transform parent)
		{
			if (ReferenceEquals(original, null))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			var root = original is Component oc ? oc.gameObject : original as GameObject;
			if (root == null)
			{
				return original.CloneObject(new Dictionary<Object, Object>());
			}
			var map = new Dictionary<Object, Object>();
			var clone = (GameObject)root.CloneObject(map);
			clone.name = root.name + "(Clone)";
			foreach (var pair in map)
			{
				if (pair.Value is Component comp && !(comp is Transform))
				{
					Remap(comp, map);
				}
			}
			if (parent != null)
			{
				clone.transform.SetParent(parent, false);
			}
			if (clone.activeInHierarchy)
			{
				ActivateTree(clone);
			}
			else
			{
				// A copy under a hidden parent holds its prefab's references all the same.
				foreach (var c in map.Values.OfType<Component>().ToArray())
				{
					Placeholders.Fill(c);
				}
			}
			return map[original];
		}

		static void ActivateTree(GameObject go)
		{
			foreach (var c in go.components.ToArray())
			{
				Awake(c);
			}
			foreach (var child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					ActivateTree(child.gameObject);
				}
			}
		}

		static void Remap(Component comp, Dictionary<Object, Object> map)
		{
			for (var type = comp.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
			{
				foreach (var f in type.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
				{
					if (f.FieldType == typeof(List<Coroutine>))
					{
						f.SetValue(comp, new List<Coroutine>());
					}
					else if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(comp) is Object v && map.TryGetValue(v, out var mapped))
					{
						f.SetValue(comp, mapped);
					}
				}
			}
		}

		// ---- scenes ----

		internal static void LoadScene(string name, bool additive)
		{
			if (!additive)
			{
				foreach (var go in objects.ToArray())
				{
					if (go.transform.parent == null && !go.keepOnLoad && !go.isAsset)
					{
						DestroyNow(go);
					}
				}
				SceneGeneration++;
			}
			LoadedScenes.Add(name);
			Type[] controllers;
			if (!Scenes.TryGetValue(name, out controllers))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Debug.Log("Loaded scene " + name);
			// As a scene file is read: all of the object's components are there before the first wakes.
			var root = new GameObject(name) { isAsset = true };
			foreach (var type in controllers)
			{
				root.AddComponent(type);
			}
			var held = new List<GameObject> { root };
			Type[][] parts;
			foreach (var part in SceneObjects.TryGetValue(name, out parts) ? parts : new Type[0][])
			{
				var go = new GameObject(part[part.Length - 1].Name);
				go.transform.SetParent(root.transform, false);
				foreach (var type in part)
				{
					go.AddComponent(type);
				}
				held.Add(go);
			}
			foreach (var go in held)
			{
				go.isAsset = false;
			}
			foreach (var c in held.SelectMany(go => go.components.Skip(1)).ToArray())
			{
				ComponentAdded(c);
			}
		}

		internal static void QueueLoad(AsyncOperation op)
		{
			pendingLoads.Add(op);
		}

		internal static bool IsLoading
		{
			get { return pendingLoads.Count > 0; }
		}
	}
}
