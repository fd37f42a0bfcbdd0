using System.Collections;
using UnityEngine;

namespace BridaFen.MVP
{
    /// <summary>
    /// A modal stack entry: its level is loaded on top of the current scene, and the view in it
    /// that accepts the model is bound to it.
    /// </summary>
    public class Popup : Scene
    {
        private View view;

        public Popup(object model, SceneName scene, bool isSibling = false) : base(scene, model)
        {
            IsSibling = isSibling;
        }

        /// <summary>
        /// Set for a popup opened beside another popup rather than over a scene.
        /// </summary>
        public bool IsSibling { get; private set; }

        public override bool IsModal
        {
            get { return true; }
        }

        public override IEnumerator OnPush()
        {
            yield return GotoScene(sceneName);

            // The level is added to the ones already loaded, so the new view is the one that is
            // not bound yet and accepts this model.
            foreach (View candidate in GameObject.FindObjectsOfType<View>())
            {
                if (candidate.StackItem == null && candidate.CanCreateView(Model))
                {
                    view = candidate;
                    view.Initialize(this);
                    break;
                }
            }
        }

        public override IEnumerator OnPop()
        {
            if (view != null)
            {
                view.Unload();
            }
            yield break;
        }

        public override IEnumerator OnParentPopped(bool isParentModal)
        {
            yield break;
        }

        public override void OnForceExit()
        {
            if (view != null)
            {
                view.OnForceExit();
            }
        }

        protected override YieldInstruction GotoScene(string sceneName)
        {
            return Application.LoadLevelAdditiveAsync(sceneName);
        }
    }
}
