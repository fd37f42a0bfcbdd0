/*
 * Drives the MVP stack with recording stack items to pin down the order of push, pop, cover and
 * reveal callbacks, along with the loading status events. It also covers the Replace, ReplaceAll
 * and History behaviours and how modal items differ. Each test starts from an empty scene and lets
 * the engine run a few frames, because the stack's transitions complete over engine frames.
 */
using System.Collections;
using System.Collections.Generic;
using BridaFen.MVP;
using UnityEngine;
using Xunit;

public class MVPStackTests
{
	/// <summary>A stack item that records what the stack asks of it.</summary>
	class Item : StackItem
	{
		readonly SceneName scene;
		readonly bool modal;
		public readonly List<string> Calls;

		public Item(SceneName scene, List<string> calls, bool modal = false) : base(null)
		{
			this.scene = scene;
			this.modal = modal;
			Calls = calls;
		}

		/// <summary>
		/// OnPush waits one frame before finishing, while the other callbacks finish at once.
		/// </summary>
		public override IEnumerator OnPush() { Calls.Add("push " + scene); yield return null; }
		public override IEnumerator OnPop() { Calls.Add("pop " + scene); yield break; }
		/// <summary>
		/// Marks reveals that happen because a modal parent closed.
		/// </summary>
		public override IEnumerator OnParentPopped(bool isParentModal) { Calls.Add("revealed " + scene + (isParentModal ? " by modal" : "")); yield break; }
		public override void OnParentPushed(bool isParentModal) { Calls.Add("covered " + scene); }
		public override bool IsModal { get { return modal; } }
		public override string StackItemName { get { return scene.ToString(); } }
		public override SceneName SceneName { get { return scene; } }
	}

	static MVPStack NewStack()
	{
		// Starting on an empty scene gives each test an empty stack.
		Program.Start("EmptyTestScene");
		return Singleton<MVPStack>.Instance;
	}

	[Fact]
	public void PushesRunInOrderAndReplaceRemovesTheCurrentScene()
	{
		var stack = NewStack();
		var calls = new List<string>();
		var loading = new List<bool>();
		stack.OnLoadingStatusChanged += loading.Add;

		stack.Push(new Item(SceneName.HomeScene, calls));
		stack.Push(new Item(SceneName.GiftScene, calls));
		stack.Push(new Item(SceneName.SquadScene, calls), StackBehaviour.Replace);
		Engine.Run(20);

		// Replace pops GiftScene before pushing SquadScene, and HomeScene is covered again by the
		// new top.
		Assert.Equal(new[] { "push HomeScene", "push GiftScene", "covered HomeScene", "pop GiftScene", "push SquadScene", "covered HomeScene" }, calls);
		Assert.Equal(2, stack.Depth);
		Assert.Equal(SceneName.SquadScene, stack.CurrentScene);
		// Each of the three pushes reports loading on, then off.
		Assert.Equal(new[] { true, false, true, false, true, false }, loading);
		Assert.False(stack.IsLoading);

		// ReplaceAll clears both earlier items, leaving only LoginScene.
		stack.Push(new Item(SceneName.LoginScene, calls), StackBehaviour.ReplaceAll);
		Engine.Run(10);
		Assert.Equal(1, stack.Depth);
		Assert.Equal(SceneName.LoginScene, stack.Peek().SceneName);
	}

	[Fact]
	public void HistoryEntryIsShownOnlyWhenWhatIsAboveItIsPopped()
	{
		var stack = NewStack();
		var calls = new List<string>();
		stack.Push(new Item(SceneName.HomeScene, calls), StackBehaviour.History);
		Engine.Run(5);
		// A History item goes onto the stack without being pushed or shown.
		Assert.Empty(calls);

		stack.Push(new Item(SceneName.GiftScene, calls));
		Engine.Run(5);
		stack.Pop();
		Engine.Run(5);

		// It is covered like any lower item and shown only when GiftScene above it pops.
		Assert.Equal(new[] { "push GiftScene", "covered HomeScene", "pop GiftScene", "revealed HomeScene" }, calls);
		Assert.Equal(SceneName.HomeScene, stack.CurrentScene);
	}

	[Fact]
	public void ModalItemsSignalInsteadOfLoadingAndKeepTheCurrentScene()
	{
		var stack = NewStack();
		var calls = new List<string>();
		var modalEvents = new List<string>();
		stack.OnPushModal += name => modalEvents.Add("push " + name);
		stack.OnPopModal += () => modalEvents.Add("pop");
		var hooks = 0;
		stack.AddPreTransitionHook(() => { hooks++; return Empty(); });

		stack.Push(new Item(SceneName.HomeScene, calls));
		stack.Push(new Item(SceneName.StandardPopupScene, calls, modal: true));
		Engine.Run(10);
		// A modal push leaves the current scene unchanged and fires OnPushModal instead of a load.
		Assert.Equal(SceneName.HomeScene, stack.CurrentScene);
		Assert.Equal(new[] { "push StandardPopupScene" }, modalEvents);

		// HideModals pops the modal, firing OnPopModal, and reveals HomeScene with the modal flag
		// set.
		stack.HideModals();
		Engine.Run(10);
		Assert.Equal(new[] { "push StandardPopupScene", "pop" }, modalEvents);
		Assert.Equal("revealed HomeScene by modal", calls[calls.Count - 1]);
		// Only one of the three transitions ran the pre-transition hook.
		Assert.Equal(1, hooks);
		Assert.Equal(1, stack.Depth);
	}

	/// <summary>
	/// A hook must return a coroutine, and this one finishes immediately.
	/// </summary>
	static IEnumerator Empty()
	{
		yield break;
	}
}
