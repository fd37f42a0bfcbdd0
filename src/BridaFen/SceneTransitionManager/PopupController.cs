/*
 * Base behaviour for popup scenes driven by a LegacyPopupModel. Load records a breadcrumb and
 * stores the model, then sets the camera depth from the view stack and calls OnModelChanged for
 * subclasses. Update calls OnBackButton on Escape, which by default closes the popup by popping
 * its Controller from the view stack.
 */
using BridaFen.UIStack;
using System.Diagnostics;
using UnityEngine;

namespace BridaFen.SceneTransitionManager
{
    public partial class PopupController : ModelReceiver
    {
        public class LegacyPopupModel
        {
            public Scene scene;
        }
        public LegacyPopupModel sceneModel;

        protected virtual bool IsBackButtonAllowed
        {
            get { return true; }
        }

        public override void Load(object model)
        {
			Reporting.ReportBreadcrumb(string.Format("Initialized Scene:{0}", GetType().Name));

            // Any other model type leaves sceneModel null and skips the camera adjustment and
            // OnModelChanged.
            sceneModel = (model as LegacyPopupModel);
            if (sceneModel == null)
            {
                Trace.TraceWarning("PopupController.Awake: No Model on the stack");
                return;
            }

            AdjustCameraAndPosition();
            OnModelChanged();
        }

        protected virtual void OnModelChanged()
        {
        }

        private void AdjustCameraAndPosition()
        {
            Camera camera = GetComponent<Camera>();
            if (camera == null)
            {
                return;
            }

            // The camera depth follows the view stack's current Depth value.
            camera.depth = Singleton<UIViewStack>.Instance.Depth;
        }

        public virtual void Awake()
        {
        }

        public virtual void Close()
        {
            Singleton<UIViewStack>.Instance.Pop(Controller, null, false);
        }

        public virtual void OnBackButton()
        {
            Close();
        }

        public void Update()
        {
            // Escape is handled only when no loading popup is on top, this popup's model is
            // topmost, the subclass allows back, and the tutorial allows input.
            if (Input.GetKeyDown(KeyCode.Escape) &&
                !LoadingPopupManager.IsLoading &&
                sceneModel == Singleton<UIViewStack>.Instance.Peek().Model &&
                IsBackButtonAllowed &&
                Singleton<TutorialController>.Instance.IsInputEnabled)
            {
                OnBackButton();
            }
        }

        public override bool CanCreateReceiver(object model)
        {
            // Accepts any model; Load itself filters out models that are not LegacyPopupModel.
            return true;
        }
    }
}
