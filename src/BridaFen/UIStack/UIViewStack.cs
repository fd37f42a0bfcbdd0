/*
 * Keeps a stack of UIViewController screens and turns each push or pop into a queue of coroutine
 * steps that run one after another. The steps cover hooks, the loading flag, the controller's
 * OnPush or OnPop, parent notifications, modal events and completion callbacks. Stack contents
 * change at once, while the visual steps run later through ProcessQueue, so Peek and Depth can be
 * ahead of what is on screen. Modal controllers skip the hooks and loading flag and fire
 * OnPushModal or OnPopModal instead. Hooks are factories: permanent ones run on every transition
 * that builds hooks, and one-shot ones are cleared after the next such transition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace BridaFen.UIStack
{
    public class UIViewStack : Singleton<UIViewStack>
    {
        /// <summary>
        /// True while ProcessQueue is draining the queue; it stops a second drain coroutine from
        /// starting.
        /// </summary>
        private bool isProcessing = false;
        private Queue<IEnumerator> transitions = new Queue<IEnumerator>();
        private UIStack<UIViewController> viewStack = new UIStack<UIViewController>();

        /// <summary>
        /// Permanent hook factories; each is called again for every transition to get a fresh
        /// coroutine.
        /// </summary>
        private readonly List<Func<IEnumerator>> preTransitionHooks = new List<Func<IEnumerator>>();
        private readonly List<Func<IEnumerator>> postTransitionHooks = new List<Func<IEnumerator>>();
        /// <summary>
        /// One-shot factories, emptied once a transition has enumerated them.
        /// </summary>
        private readonly List<Func<IEnumerator>> oneShotPreTransitionHooks = new List<Func<IEnumerator>>();
        private readonly List<Func<IEnumerator>> oneShotPostTransitionHooks = new List<Func<IEnumerator>>();
        public event Action OnPushModal;
        public event Action OnPopModal;
        public UIViewController Peek()
        {
            return viewStack.Peek();
        }

        public int Depth
        {
            get { return viewStack.Count; }
        }

        /// <summary>
        /// Pops recursively while the top entry is modal, stopping at the first non-modal entry or
        /// an empty stack. Each Pop schedules its own steps.
        /// </summary>
        public void HideModals()
        {
            if (viewStack.Count == 0) {
                return;
            }

            if (viewStack.Peek().IsModal) {
                Pop();
                HideModals();
            }
        }

        public UIViewController Pop(UIViewController controller = null, Action onComplete = null,
            bool isTransitioning = false)
        {
            if (viewStack.Count == 0) {
                return null;
            }

            // The top is captured before the pop so the new top can be compared with it below.
            UIViewController oldTop = viewStack.Peek();
            UIViewController item = viewStack.Pop(controller);
            // A null result from viewStack.Pop means nothing was removed, and no step is queued.
            if (item == null) {
                return null;
            }

            // When isTransitioning is set, as ProcessReplaceBehavior does, only OnPop and the
            // modal event are queued. Hooks, loading, parent notice and the queue start are left
            // to the surrounding Push.
            if (!isTransitioning) {
                if (!item.IsModal) {
                    // Enumerating PreTransitionHooks calls every factory and then clears the
                    // one-shot list.
                    foreach (IEnumerator hook in PreTransitionHooks) {
                        transitions.Enqueue(hook);
                    }
                }
            }

            Trace.TraceInformation("UIViewStack.Pop {0}, {1}, stack size {2}", item, item.Model, viewStack.Count);

            if (!isTransitioning) {
                if (!item.IsModal) {
                    transitions.Enqueue(SetLoadingStatus(true));
                }
            }

            // Step order for a non-modal pop: pre hooks, loading on, OnPop, parent popped, loading
            // off, post hooks, then onComplete.
            transitions.Enqueue(item.OnPop());

            if (item.IsModal) {
                transitions.Enqueue(PopModal());
            }

            if (!isTransitioning) {
                // The new top comes from viewStack.Peek, null once the last entry is popped (a
                // popup over a screen of the MVP stack): nothing is left to notify.
                UIViewController top = viewStack.Peek();
                if (top != oldTop && top != null) {
                    transitions.Enqueue(top.OnParentPopped(item.IsModal));
                }

                // If top is null, the cast also gives null and CurrentScene keeps its value.
                var sc = top as UISceneController;
                if (sc != null) {
                    CurrentScene = sc.Scene;
                }

                if (!item.IsModal) {
                    transitions.Enqueue(SetLoadingStatus(false));
                    foreach (IEnumerator hook in PostTransitionHooks) {
                        transitions.Enqueue(hook);
                    }
                }

                if (onComplete != null) {
                    transitions.Enqueue(RunOnComplete(onComplete));
                }

                // Starts draining unless a drain is already running; in that case the running
                // ProcessQueue loop picks up these steps too.
                RunQueue();
            }

            return item;
        }

        public void Push(UIViewController controller, StackBehaviour stackBehavior = StackBehaviour.None,
            Action onComplete = null)
        {
            // A History push still applies any Replace flags, then only adds the controller: no
            // hooks, scene change, OnPush or queue start.
            bool stackBehaviorIsHistory = (stackBehavior & StackBehaviour.History) == StackBehaviour.History;
            if (!controller.IsModal && !stackBehaviorIsHistory) {
                foreach (IEnumerator hook in PreTransitionHooks) {
                    transitions.Enqueue(hook);
                }
            }
            ProcessReplaceBehavior(controller, stackBehavior);

            if (stackBehaviorIsHistory) {
                viewStack.Push(controller);
                return;
            }

            // CurrentScene is set at once, before any queued step runs.
            var sc = controller as UISceneController;
            if (sc != null) {
                CurrentScene = sc.Scene;
            }

            UIViewController oldTop = null;
            if (viewStack.Count > 0) {
                oldTop = viewStack.Peek();
            }

            viewStack.Push(controller);
            Trace.TraceInformation("UIViewStack.Push {0}, {1}, stack size {2}", controller, controller.Model,
                viewStack.Count);

            IEnumerator pushOnController = controller.OnPush();

            // A modal pushed with RunImmediate starts PushModal and OnPush straight away, outside
            // the queue, so they run alongside any transition already in progress. No parent
            // notice or onComplete follows.
            if ((controller.IsModal) && ((stackBehavior & StackBehaviour.RunImmediate) == StackBehaviour.RunImmediate)) {
                StartCoroutine(PushModal());
                StartCoroutine(pushOnController);
                return; // This is bad but necessary :/ we don't want to queue the modal stuff
            }

            // Push the modal, load and signal parent push
            if (controller.IsModal) {
                transitions.Enqueue(PushModal());
            } else {
                transitions.Enqueue(SetLoadingStatus(true));
            }

            transitions.Enqueue(pushOnController);
            // The previous top, or null for an empty stack, is told about the push after the new
            // controller's OnPush finishes.
            transitions.Enqueue(RunParentPushed(oldTop, controller.IsModal));

            if (!controller.IsModal) {
                transitions.Enqueue(SetLoadingStatus(false));
                foreach (IEnumerator hook in PostTransitionHooks) {
                    transitions.Enqueue(hook);
                }
            }

            if (onComplete != null) {
                transitions.Enqueue(RunOnComplete(onComplete));
            }

            RunQueue();
        }

        private IEnumerator PushModal()
        {
            if (OnPushModal != null) {
                OnPushModal();
            }
            yield break;
        }

        private IEnumerator PopModal()
        {
            if (OnPopModal != null) {
                OnPopModal();
            }
            yield break;
        }

        private void RunQueue()
        {
            if (!isProcessing) {
                StartCoroutine(ProcessQueue());
            }
        }

        private IEnumerator RunParentPushed(UIViewController top, bool isModal)
        {
            if (top != null) {
                top.OnParentPushed(isModal);
            }
            yield break;
        }

        private IEnumerator RunOnComplete(Action onComplete)
        {
            onComplete();
            yield break;
        }

        /// <summary>
        /// With permanent false (the default), the hook applies only to the next transition that
        /// builds hooks.
        /// </summary>
        public void AddPreTransitionHook(Func<IEnumerator> hook, bool permanent = false)
        {
            if (permanent) {
                preTransitionHooks.Add(hook);
            } else {
                oneShotPreTransitionHooks.Add(hook);
            }
        }

        public void AddPostTransitionHook(Func<IEnumerator> hook, bool permanent = false)
        {
            if (permanent) {
                postTransitionHooks.Add(hook);
            } else {
                oneShotPostTransitionHooks.Add(hook);
            }
        }

        public bool IsLoading { get; private set; }

        private void ProcessReplaceBehavior(UIViewController item, StackBehaviour stackBehavior)
        {
            // ReplaceAll empties the stack; Replace removes only the top, and only when there is
            // one. Both pass isTransitioning, so the removals add only OnPop and modal steps,
            // placed after this Push's pre hooks and before its own steps.
            if (((stackBehavior & StackBehaviour.ReplaceAll) == StackBehaviour.ReplaceAll)) {
                while (viewStack.Count > 0) {
                    Pop(null, null, true);
                }
            } else if (((stackBehavior & StackBehaviour.Replace) == StackBehaviour.Replace) && (viewStack.Count > 0)) {
                Pop(null, null, true);
            }
        }

        /// <summary>
        /// Disable all incoming transitions,
        /// but allow the current one to finish.
        /// </summary>
        /// <returns>A callback to resume transitions</returns>
        public Action AbortQueue()
        {
            // Moves every queued step into a local list. The step ProcessQueue is currently
            // awaiting has already left the queue, so it finishes. The returned action re-enqueues
            // the saved steps after anything queued since and restarts processing.
            List<IEnumerator> pendingTransitions = new List<IEnumerator>();
            while (transitions.Count > 0) {
                pendingTransitions.Add(transitions.Dequeue());
            }
            return () => {
                foreach (IEnumerator transition in pendingTransitions) {
                    transitions.Enqueue(transition);
                }
                RunQueue();
            };
        }

        private IEnumerator ProcessQueue()
        {
            isProcessing = true;
            // Each step is awaited before the next is dequeued, so steps never overlap. Steps
            // added during the drain are picked up by the same loop.
            while (transitions.Count > 0) {
                IEnumerator item = transitions.Dequeue();
                yield return StartCoroutine(item);
            }
            isProcessing = false;
        }

        private IEnumerable<IEnumerator> PreTransitionHooks
        {
            get
            {
                // The one-shot list is cleared only after the caller's foreach has finished
                // enumerating.
                foreach (IEnumerator hook in BuildHooks(preTransitionHooks, oneShotPreTransitionHooks)) {
                    yield return hook;
                }
                oneShotPreTransitionHooks.Clear();
            }
        }

        private IEnumerable<IEnumerator> PostTransitionHooks
        {
            get
            {
                foreach (IEnumerator hook in BuildHooks(postTransitionHooks, oneShotPostTransitionHooks)) {
                    yield return hook;
                }
                oneShotPostTransitionHooks.Clear();
            }
        }

        private IEnumerator SetLoadingStatus(bool isLoading)
        {
            IsLoading = isLoading;
            yield break;
        }

        /// <summary>
        /// The factories are called here, permanent ones first and then one-shot ones, producing
        /// fresh coroutines.
        /// </summary>
        private IEnumerable<IEnumerator> BuildHooks(List<Func<IEnumerator>> permanent, List<Func<IEnumerator>> temporary)
        {
            var result = new List<IEnumerator>();
            foreach (Func<IEnumerator> hook in permanent) {
                result.Add(hook());
            }
            foreach (Func<IEnumerator> hook in temporary) {
                result.Add(hook());
            }
            return result;
        }

        /// <summary>
        /// Set by Push for scene controllers, and by a non-transitioning Pop when the new top is a
        /// scene controller.
        /// </summary>
        public Scene CurrentScene { get; private set; }
    }
}
