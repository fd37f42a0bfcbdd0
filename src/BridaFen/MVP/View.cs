/*
 * Base for a scene's view component: Scene finds it after loading and calls Initialize, which
 * stores the owning stack item before the OnInitialized hook runs; Unload destroys its whole
 * GameObject.
 */
using UnityEngine;

namespace BridaFen.MVP
{
    public abstract class View : MonoBehaviour 
    {
        public void Initialize(StackItem stackItem)
        {
            this.StackItem = stackItem;

            OnInitialized();
        }

        /// <summary>
        /// Don't override Start
        /// Override this instead
        /// </summary>
        public virtual void OnInitialized()
        {
            
        }

        public StackItem StackItem { get; private set; }

        public abstract bool CanCreateView(object model);

        public virtual void Unload()
        {
            GameObject.Destroy(this.gameObject);
        }

        public virtual void OnForceExit()
        {
            
        }
    }
}
