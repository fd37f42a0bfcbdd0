using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using BridaFen.MVP;
using StackBehaviour = BridaFen.MVP.StackBehaviour;
using UnityEngine;

namespace BridaFen.SceneTransitionManager
{
	/// <summary>
	/// The oldest screens' way between scenes, kept on the MVP stack: a SceneRegistry scene is the
	/// level of the same name, pushed as a LegacyScene. Its controller gets the model either as an
	/// MVP View or, for the older SceneControllerBase controllers, through their Load.
	/// </summary>
	public static class SceneTransitionManager
	{
		/// <summary>
		/// How the scene that is left goes: kept below the next one, popped, or replaced.
		/// </summary>
		public enum Type
		{
			Push,
			Pop,
			Replace,
		}

		static readonly List<IEnumerator> preTransitionHooks = new List<IEnumerator>();
		static bool historyCleared;

		static MVPStack Stack
		{
			get { return BridaFen.MVP.Singleton<MVPStack>.Instance; }
		}

		/// <summary>
		/// Pushes the scene over the current one, which stays on the stack to return to.
		/// </summary>
		public static void PushScene(SceneRegistry.Scene scene, object model = null)
		{
			Go(scene, model, Type.Push);
		}

		/// <summary>
		/// With addToHistory the current scene stays below to return to; otherwise it is replaced.
		/// </summary>
		public static void PushToScene(SceneRegistry.Scene scene, object model = null, bool addToHistory = false)
		{
			Go(scene, model, addToHistory ? Type.Push : Type.Replace);
		}

		public static void ReplaceScene(SceneRegistry.Scene scene, object model)
		{
			Go(scene, model, Type.Replace);
		}

		/// <summary>
		/// Goes back to the scene below; the bottom scene is never popped.
		/// </summary>
		public static void PopScene()
		{
			if (Stack.Depth > 1)
			{
				PrepareTransitionOut(Type.Pop);
				Stack.Pop();
			}
		}

		/// <summary>
		/// Drops the scenes above the named one and shows it again with the new model. When it is not
		/// on the stack, the bottom scene is replaced by it.
		/// </summary>
		public static void PopToScene(SceneRegistry.Scene scene, object model)
		{
			PrepareTransitionOut(Type.Pop);
			while (Stack.Depth > 1 && Stack.Peek().StackItemName != scene.ToString())
			{
				Stack.Pop(null, null, true);
			}
			Stack.Push(new LegacyScene(scene, model), StackBehaviour.Replace);
		}

		/// <summary>
		/// Forgets the scenes below the current one, so back input has nowhere to return: the next
		/// replace takes the whole stack.
		/// </summary>
		public static void ClearHistory()
		{
			historyCleared = true;
		}

		public static bool IsTransitioning()
		{
			return Stack.IsLoading;
		}

		/// <summary>
		/// The hook runs before the next transition unless it is unregistered first.
		/// </summary>
		public static void RegisterPreTransitionHook(IEnumerator hook)
		{
			preTransitionHooks.Add(hook);
			Stack.AddPreTransitionHook(() => preTransitionHooks.Remove(hook) ? hook : Nothing());
		}

		public static void UnregisterPreTransitionHook(IEnumerator hook)
		{
			preTransitionHooks.Remove(hook);
		}

		public static void LogError(string message)
		{
			Trace.TraceError(message);
		}

		static void Go(SceneRegistry.Scene scene, object model, Type type)
		{
			PrepareTransitionOut(type);
			StackBehaviour behaviour = StackBehaviour.None;
			if (type == Type.Replace)
			{
				behaviour = historyCleared ? StackBehaviour.ReplaceAll : StackBehaviour.Replace;
				historyCleared = false;
			}
			Stack.Push(new LegacyScene(scene, model), behaviour);
		}

		static void PrepareTransitionOut(Type type)
		{
			foreach (SceneControllerBase scene in GameObject.FindObjectsOfType<SceneControllerBase>())
			{
				scene.OnPrepareTransitionOut(type);
			}
		}

		static IEnumerator Nothing()
		{
			yield break;
		}

		/// <summary>
		/// Binds a loaded level that has no MVP View: its older controller loads the model, its
		/// SceneTransition components run, and the controller hears that the transition ended.
		/// Returns the controller bound, or null.
		/// </summary>
		public static SceneControllerBase BindLegacy(object model)
		{
			var receiver = GameObject.FindObjectOfType<SceneControllerBase>();
			if (receiver == null)
			{
				return null;
			}
			SceneTransition[] transitions = GameObject.FindObjectsOfType<SceneTransition>();
			foreach (SceneTransition transition in transitions)
			{
				transition.PrepareTransition();
			}
			receiver.Load(model);
			foreach (SceneTransition transition in transitions)
			{
				transition.EndTransition();
			}
			receiver.OnEndTransitionIn();
			return receiver;
		}

		/// <summary>
		/// A SceneRegistry scene on the MVP stack: loads its level and binds its controller.
		/// </summary>
		class LegacyScene : StackItem
		{
			readonly string levelName;
			View view;
			SceneControllerBase receiver;

			public LegacyScene(SceneRegistry.Scene scene, object model) : base(model)
			{
				levelName = scene.ToString();
			}

			public override IEnumerator OnPush()
			{
				yield return Load();
			}

			public override IEnumerator OnPop()
			{
				if (view != null)
				{
					view.Unload();
				}
				if (receiver != null)
				{
					receiver.Unload();
				}
				yield break;
			}

			public override IEnumerator OnParentPopped(bool isParentModal)
			{
				if (!isParentModal)
				{
					yield return Load();
				}
			}

			/// <summary>
			/// An older controller or popup takes its model as soon as the level is loaded, before its Start;
			/// an MVP View once the load has been awaited, as MVP scenes bind it.
			/// </summary>
			IEnumerator Load()
			{
				AsyncOperation load = Application.LoadLevelAsync(levelName);
				load.completed += op =>
				{
					receiver = BindLegacy(Model);
					// An older popup (a ModelReceiver, no scene controller) takes its model the same way.
					var popup = receiver == null ? GameObject.FindObjectOfType<PopupController>() : null;
					if (popup != null)
					{
						popup.Load(Model);
					}
				};
				yield return load;
				view = GameObject.FindObjectOfType<View>();
				if (view != null)
				{
					view.Initialize(this);
				}
			}

			public override void OnParentPushed(bool isParentModal)
			{
			}

			public override bool IsModal
			{
				get { return false; }
			}

			public override string StackItemName
			{
				get { return levelName; }
			}

			public override SceneName SceneName
			{
				get
				{
					SceneName name;
					return Enum.TryParse(levelName, out name) ? name : SceneName.None;
				}
			}
		}
	}
}
