using UnityEngine;

namespace BridaFen.MVP
{
    /// <summary>
    /// Base of the popups' views: the popup's model, as a T, is in sceneModel when OnModelChanged
    /// runs; Close pops the popup.
    /// </summary>
    public abstract class PopupController<T> : View where T : class
    {
        protected T sceneModel;

        /// <summary>
        /// The camera of what the popup covers; popups with cameras of their own draw above it.
        /// </summary>
        [SerializeField]
        protected Camera mainCamera;

        protected virtual bool IsBackButtonAllowed
        {
            get { return true; }
        }

        public override void OnInitialized()
        {
            Reporting.ReportBreadcrumb(string.Format("Initialized Scene:{0}", GetType().Name));
            sceneModel = StackItem.Model as T;
            if (sceneModel == null)
            {
                Log.Warning("PopupController: no {0} model on the stack", typeof(T).Name);
                return;
            }

            AdjustCameraAndPosition();
            OnModelChanged();
        }

        protected virtual void OnModelChanged()
        {
        }

        /// <summary>
        /// A popup with a camera of its own is drawn above what is below it on the stack.
        /// </summary>
        protected virtual void AdjustCameraAndPosition()
        {
            Camera camera = GetComponent<Camera>();
            if (camera != null)
            {
                camera.depth = Singleton<MVPStack>.Instance.Depth;
            }
        }

        public virtual void Close()
        {
            Singleton<MVPStack>.Instance.Pop(StackItem);
        }

        public virtual void OnBackButton()
        {
            if (IsBackButtonAllowed)
            {
                Close();
            }
        }

        public override bool CanCreateView(object model)
        {
            return model is T;
        }
    }
}
