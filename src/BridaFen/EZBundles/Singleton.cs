using System;
using UnityEngine;
using System.Diagnostics;

namespace BridaFen.EZBundles
{
    /**
 * Singleton class, any Singleton based class is a gameobject that
 * is created once
 */

    public class Singleton<T> : MonoBehaviour
	where T : class
    {

        /// <summary>
        /// Reads the field only, so unlike Instance it never creates the component.
        /// </summary>
        public static bool Exists
        {
            get { return (instance != null); }
        }

        // the thread safe lock flag
        private static volatile object lockSync = new object();

        // the static instance of the singleton
        private static T instance = null;

        public static T Instance
        {
            get
            {
                // prepares a thread safe helper for the singleton creation
                if (instance == null)
                {
                    // The second null check inside the lock stops two threads that both saw null
                    // from adding two components.
                    lock (lockSync)
                    {
                        // doublecheck
                        if (instance == null)
                        {
                            Trace.TraceInformation(String.Format("Creating Singleton {0}", typeof(T).Name));
                            // Every singleton with the same namespace shares one container object,
                            // named after that namespace. Once the container exists, later calls
                            // return it whatever name they pass.
                            instance = SingletonManager.GetSingletonContainer(typeof(T).Namespace).AddComponent(typeof(T)) as T;
                        }
                    }
                }
                // returns the singleton to the inqurier
                return instance;
            }
        }

        /// <summary>
        /// Create singleton instance
        /// used for creating the singleton game object at initialization so later callbacks will already find it.
        /// </summary>
        public static void CreateInstance()
        {
            // Calling Instance forces creation early, so later callbacks find the component
            // already attached.
            if (instance == null)
            {
                instance = Instance;
            }
        }
    }

    /**
     * Manages singletons
     */
    class SingletonManager
    {
        private static GameObject gameObjectInstance;
	
        /// <summary>
        /// The first call throws if the scene already holds an object with the requested name, so a
        /// stale container saved into a scene is never reused.
        /// </summary>
        public static GameObject GetSingletonContainer(string gameObjectName)
        {
            if (gameObjectInstance == null)
            {
                if (GameObject.Find(gameObjectName) != null)
                {
                    throw new InvalidOperationException("There's an old SingletonManager in the scene. Delete and save scene!");
                }
                gameObjectInstance = new GameObject(gameObjectName);
                // Keeps the container, and every singleton component on it, alive across scene
                // loads.
                UnityEngine.Object.DontDestroyOnLoad(gameObjectInstance);
            }
            return gameObjectInstance;
        }
    }
}
