using System;

namespace BridaFen.MVP
{
	/// <summary>
	/// How to pop off the stack or if it should be put on the stack.
	/// </summary>
	[Flags]
	public enum StackBehaviour
	{
		/// <summary>
		/// Pop and push pure.
		/// Pop and push always and immediately.
		/// </summary>
		None = 0,
		
		/// <summary>
		/// Replace/Pop current scene.
		/// </summary>
		Replace = 1 << 0,
		
		/// <summary>
		/// Replace/pop all scenes.
		/// </summary>
		ReplaceAll = 1 << 1,
		
		/// <summary>
		/// Flags combine, for example Replace | History is 1 + 8 = 9, so test single bits with
		/// &amp;, not ==.
		/// </summary>
		RunImmediate = 1 << 2,
		
		/// <summary>
		/// Push the scene to history/stack - avoid don't pop
		/// </summary>
		History = 1 << 3,
		
		DontPop = 1 << 4,

		/// <summary>
		/// Wait until the scene that is loading now has finished before this push runs.
		/// </summary>
		WaitCurrentScene = 1 << 5,

		Default = None,

		/// <summary>
		/// The item is shown at once, beside the transition in progress, instead of waiting
		/// behind it (as RunImmediate); used while a scene is loading.
		/// </summary>
		DontStackModel = 1 << 6,

		/// <summary>
		/// The item's pop needs no transition (a modal item's pop never runs the transition hooks).
		/// </summary>
		HideImmediately = 1 << 7,

		/// <summary>
		/// The item is pushed on top of the current modal item, beside it; the push itself is a normal push.
		/// </summary>
		Add = 1 << 8,
	}
}
