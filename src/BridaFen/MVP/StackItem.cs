using System.Collections;
using System.Collections.Generic;

namespace BridaFen.MVP
{
    public abstract class StackItem
    {
        /// <summary>
        /// The model is kept as given, and may be null.
        /// </summary>
        public StackItem(object model)
        {
            this.Model = model;
        }

        public object Model { get; set; }

        public abstract IEnumerator OnPush();

        public abstract IEnumerator OnPop();

        /// <summary>
        /// The flag tells whether the item that was just removed above this one was modal.
        /// </summary>
        public abstract IEnumerator OnParentPopped(bool isParentModal);

        public abstract void OnParentPushed(bool isParentModal);

        public abstract bool IsModal { get; }

        public abstract string StackItemName { get; }

        public abstract SceneName SceneName { get; }

        // For force exit, in case you want 
        // do not not wait for the view to finish its work
        public virtual void OnForceExit()
        {
            
        }
    }
}
