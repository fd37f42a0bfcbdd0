/*
 * Lazily creates one component of type T and keeps it in a static field shared by every user of
 * that T. The component is added to a container GameObject that SingletonManager returns for T's
 * namespace. Instance creates it on first read, CreateInstance forces that creation, and Destroy
 * removes the component and clears the field so that the next read creates a new one.
 */
using System.Diagnostics;
using UnityEngine;

namespace BridaFen.UIStack {
    public class Singleton<T> : MonoBehaviour where T : class
    {
        private static volatile object lockSync = new object();
        private static T instance = null;

        /// <summary>
        /// Get singleton Instance. Call in Coroutine/IEnumerator for most safety
        /// </summary>
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockSync)
                    {
                        // The second null test inside the lock stops two threads that both passed
                        // the first test from each adding a component.
                        if (instance == null)
                        {
                            Trace.TraceInformation("Creating Singleton {0}", typeof(T).Name);
                            instance = SingletonManager.GetSingletonContainer(typeof(T).Namespace).AddComponent(typeof(T)) as T;
                        }
                    }
                }

                return instance;
            }
        }

        public static void CreateInstance()
        {
            if (instance == null)
            {
                instance = Instance;
            }
        }

        public static void Destroy()
        {
            if (instance != null)
            {
                // This calls the static UnityEngine.Object.Destroy(Object) inherited through
                // MonoBehaviour, not this parameterless method.
                Destroy(instance as Component);
                instance = null;
            }
        }

    }
}
