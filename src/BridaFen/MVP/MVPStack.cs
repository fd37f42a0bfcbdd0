/*
 * Each Push or Pop turns into a run of steps on the shared transitions queue. A full transition is
 * the push or pop of a non-modal item. Its steps are the pre-transition hooks, loading on, the
 * item's callbacks, loading off and the post-transition hooks. Modal items queue only their
 * callbacks and the modal events. Replace pushes pop with isTransitioning, so the push supplies
 * the hooks and loading steps for the whole change. RunQueue starts the runner coroutine only when
 * none is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace BridaFen.MVP
{
    /// <summary>
    /// The stack of scenes and popups: every push or pop is a queue of IEnumerator steps run one
    /// after another by a single ProcessQueue coroutine, as UIStack.UIViewStack does for the older
    /// controllers, here for StackItems.
    /// </summary>
    public class MVPStack : Singleton<MVPStack>
    {
        /// <summary>
        /// True while ProcessQueue runs, so RunQueue starts no second runner. Steps enqueued
        /// meanwhile are picked up by the running loop.
        /// </summary>
        private bool isProcessing = false;
        private Queue<IEnumerator> transitions = new Queue<IEnumerator>();
        private UIStack<StackItem> stack = new UIStack<StackItem>();
        /// <summary>
        /// The permanent lists keep their hook factories for every transition. The one-shot lists
        /// are emptied by the next transition that takes hooks.
        /// </summary>
        private readonly List<Func<IEnumerator>> preTransitionHooks = new List<Func<IEnumerator>>();
        private readonly List<Func<IEnumerator>> postTransitionHooks = new List<Func<IEnumerator>>();
        private readonly List<Func<IEnumerator>> oneShotPreTransitionHooks = new List<Func<IEnumerator>>();
        private readonly List<Func<IEnumerator>> oneShotPostTransitionHooks = new List<Func<IEnumerator>>();

        /// <summary>
        /// Raised with the pushed item's name when a modal item is pushed.
        /// </summary>
        public event Action<string> OnPushModal;
        public event Action OnPopModal;
        public event Action<bool> OnLoadingStatusChanged;

        public StackItem Peek()
        {
            return stack.Peek();
        }

        public int Depth
        {
            get { return stack.Count; }
        }

        public bool IsLoading { get; private set; }

        public SceneName CurrentScene { get; private set; }

        /// <summary>
        /// Pops until the top is not modal or the stack is empty. Each Pop queues and starts its
        /// own steps.
        /// </summary>
        public void HideModals()
        {
            if (stack.Count > 0 && stack.Peek().IsModal)
            {
                Pop();
                HideModals();
            }
        }

        /// <summary>
        /// Pops the top item, or the given item from anywhere in the stack. With isTransitioning
        /// true only the item's OnPop and the modal signal are queued, because the caller (a
        /// replace push) queues the rest.
        /// </summary>
        public StackItem Pop(StackItem item = null, Action onComplete = null, bool isTransitioning = false,
            StackBehaviour behaviour = StackBehaviour.None)
        {
            if (stack.Count == 0)
            {
                return null;
            }

            // Read before popping, so OnParentPopped runs only when the top really changed.
            // Popping an item from below the top leaves it unchanged.
            StackItem oldTop = stack.Peek();
            StackItem popped = stack.Pop(item);
            if (popped == null)
            {
                return null;
            }

            Trace.TraceInformation("MVPStack.Pop {0}, stack size {1}", popped.StackItemName, stack.Count);
            // Modal pops and pops made inside a replace push take no hooks and leave the loading
            // flag alone.
            bool fullTransition = !isTransitioning && !popped.IsModal;
            if (fullTransition)
            {
                EnqueueAll(PreTransitionHooks);
                transitions.Enqueue(SetLoadingStatus(true));
            }

            transitions.Enqueue(popped.OnPop());
            if (popped.IsModal)
            {
                transitions.Enqueue(Signal(OnPopModal));
            }

            // With isTransitioning the queue is not started here; the pushing caller starts it
            // after adding its own steps.
            if (!isTransitioning)
            {
                StackItem top = stack.Peek();
                if (top != null)
                {
                    if (top != oldTop)
                    {
                        transitions.Enqueue(top.OnParentPopped(popped.IsModal));
                    }
                    CurrentScene = top.SceneName;
                }

                if (fullTransition)
                {
                    transitions.Enqueue(SetLoadingStatus(false));
                    EnqueueAll(PostTransitionHooks);
                }

                if (onComplete != null)
                {
                    transitions.Enqueue(RunOnComplete(onComplete));
                }

                RunQueue();
            }

            return popped;
        }

        public void Push(StackItem item, StackBehaviour behaviour = StackBehaviour.None, Action onComplete = null)
        {
            // A History push takes no pre hooks and changes neither CurrentScene nor the loading
            // flag.
            bool history = (behaviour & StackBehaviour.History) == StackBehaviour.History;
            // Queued before the replace pops, so the hooks run before the popped items' OnPop.
            if (!item.IsModal && !history)
            {
                EnqueueAll(PreTransitionHooks);
            }

            if ((behaviour & StackBehaviour.ReplaceAll) == StackBehaviour.ReplaceAll)
            {
                while (stack.Count > 0)
                {
                    // Example: stack [A, B modal], ReplaceAll push of C. The queue becomes pre
                    // hooks, B.OnPop, OnPopModal, A.OnPop, loading on, C.OnPush, loading off, post
                    // hooks.
                    Pop(null, null, true);
                }
            }
            else if ((behaviour & StackBehaviour.Replace) == StackBehaviour.Replace && stack.Count > 0)
            {
                Pop(null, null, true);
            }

            if (history)
            {
                // A History entry is only recorded; it is shown when what is above it is popped.
                stack.Push(item);
                // Returns without RunQueue. Steps queued by replace pops here run when a later
                // Push or Pop starts the queue.
                return;
            }

            if (!item.IsModal)
            {
                CurrentScene = item.SceneName;
            }

            // Read after any replace pops, so this is the item left under the new one, or null.
            StackItem oldTop = stack.Count > 0 ? stack.Peek() : null;
            stack.Push(item);
            Trace.TraceInformation("MVPStack.Push {0}, stack size {1}", item.StackItemName, stack.Count);

            // The enumerator is made now, at push time, and runs either in the queue or at once
            // below.
            IEnumerator onPush = item.OnPush();
            if (item.IsModal && (behaviour & (StackBehaviour.RunImmediate | StackBehaviour.DontStackModel)) != StackBehaviour.None)
            {
                // Immediate modals run beside any transition in progress instead of queueing.
                StartCoroutine(PushModal(item));
                // These bypass the queue and are not waited for, and onComplete is not used on
                // this path.
                StartCoroutine(onPush);
                return;
            }

            transitions.Enqueue(item.IsModal ? PushModal(item) : SetLoadingStatus(true));
            transitions.Enqueue(onPush);
            // Runs after the new item's OnPush has finished, and tells the previous top what was
            // pushed over it.
            transitions.Enqueue(RunParentPushed(oldTop, item.IsModal));

            if (!item.IsModal)
            {
                transitions.Enqueue(SetLoadingStatus(false));
                EnqueueAll(PostTransitionHooks);
            }

            if (onComplete != null)
            {
                transitions.Enqueue(RunOnComplete(onComplete));
            }

            RunQueue();
        }

        /// <summary>
        /// Drops every transition that has not started yet; the running one finishes.
        /// </summary>
        public void CancelQueue()
        {
            // isProcessing stays true until the running step ends; then the loop finds the queue
            // empty and stops.
            transitions.Clear();
        }

        public void AddPreTransitionHook(Func<IEnumerator> hook, bool permanent = false)
        {
            (permanent ? preTransitionHooks : oneShotPreTransitionHooks).Add(hook);
        }

        public void AddPostTransitionHook(Func<IEnumerator> hook, bool permanent = false)
        {
            (permanent ? postTransitionHooks : oneShotPostTransitionHooks).Add(hook);
        }

        private void EnqueueAll(IEnumerable<IEnumerator> steps)
        {
            foreach (IEnumerator step in steps)
            {
                transitions.Enqueue(step);
            }
        }

        private IEnumerator PushModal(StackItem item)
        {
            if (OnPushModal != null)
            {
                OnPushModal(item.StackItemName);
            }
            yield break;
        }

        private IEnumerator Signal(Action signal)
        {
            if (signal != null)
            {
                signal();
            }
            yield break;
        }

        private IEnumerator RunParentPushed(StackItem top, bool isModal)
        {
            if (top != null)
            {
                top.OnParentPushed(isModal);
            }
            yield break;
        }

        private IEnumerator RunOnComplete(Action onComplete)
        {
            onComplete();
            yield break;
        }

        private IEnumerator SetLoadingStatus(bool isLoading)
        {
            IsLoading = isLoading;
            if (OnLoadingStatusChanged != null)
            {
                OnLoadingStatusChanged(isLoading);
            }
            yield break;
        }

        private void RunQueue()
        {
            if (!isProcessing)
            {
                StartCoroutine(ProcessQueue());
            }
        }

        /// <summary>
        /// Yielding the started coroutine waits for it to finish, so each step completes before the
        /// next one begins.
        /// </summary>
        private IEnumerator ProcessQueue()
        {
            isProcessing = true;
            while (transitions.Count > 0)
            {
                yield return StartCoroutine(transitions.Dequeue());
            }
            isProcessing = false;
        }

        /// <summary>
        /// Hook factories run at enqueue time, permanent hooks first; the one-shot hooks are
        /// cleared once they have been taken.
        /// </summary>
        private IEnumerable<IEnumerator> PreTransitionHooks
        {
            get { return TakeHooks(preTransitionHooks, oneShotPreTransitionHooks); }
        }

        private IEnumerable<IEnumerator> PostTransitionHooks
        {
            get { return TakeHooks(postTransitionHooks, oneShotPostTransitionHooks); }
        }

        /// <summary>
        /// Factories are called at enqueue time, so each transition gets fresh enumerators. A
        /// one-shot hook added after this call waits for the next full transition.
        /// </summary>
        private static List<IEnumerator> TakeHooks(List<Func<IEnumerator>> permanent, List<Func<IEnumerator>> temporary)
        {
            var result = new List<IEnumerator>();
            foreach (Func<IEnumerator> hook in permanent)
            {
                result.Add(hook());
            }
            foreach (Func<IEnumerator> hook in temporary)
            {
                result.Add(hook());
            }
            temporary.Clear();
            return result;
        }
    }
}
