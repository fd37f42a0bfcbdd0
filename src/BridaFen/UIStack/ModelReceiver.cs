using UnityEngine;

namespace BridaFen.UIStack {
    /// <summary>
    /// An abstract base class that all ModelReceiver classes should extend.
    /// <para>
    /// A ModelReceiver is a class that is the base class for
    /// anything that needs to handle model objects.
    /// </para>
    /// </summary>
    public abstract class ModelReceiver : MonoBehaviour
    {
        public abstract void Load(object model);
        /// <summary>
        /// The popup controller asks this before choosing a receiver to pass the model to.
        /// </summary>
        public abstract bool CanCreateReceiver(object model);

        public virtual void Unload()
        {
            // The whole GameObject is destroyed, not only this component.
            Object.Destroy(gameObject);
        }

        /// <summary>
        /// The view controller sets this just before calling Load.
        /// </summary>
        public UIViewController Controller { get; set; }
    }
}
