/*
 * Gives each T a single lazily created instance, made by adding T as a component to the container
 * that SingletonManager returns for T's namespace. Destroy removes that component and clears the
 * field, so the next Instance access builds a new one.
 */
using System.Diagnostics;
using UnityEngine;

namespace BridaFen.KGFDebugging
{
    public class KGFSingleton<T> : MonoBehaviour where T : class
    {
        /// <summary>
        ///     ロック用のオブジェクト
        /// </summary>
        private static volatile object lockSync = new object();

        private static T instance;

        public static T Instance
        {
            get
            {
                // インスタンスがnullならば生成する
                if (instance == null)
                {
                    lock (lockSync)
                    {
                        // Checked again inside the lock so two threads that both saw null create
                        // only one component.
                        if (instance == null)
                        {
                            Trace.TraceInformation(string.Format("Creating Singleton {0}", typeof (T).Name));

                            instance = EZBundles.SingletonManager.GetSingletonContainer(typeof (T).Namespace).AddComponent(typeof (T)) as T;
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
                // Resolves to Unity's Object.Destroy on the component; the field is cleared right
                // away so Instance stops returning it.
                Destroy(instance as Component);
                instance = null;
            }
        }
    }
}
