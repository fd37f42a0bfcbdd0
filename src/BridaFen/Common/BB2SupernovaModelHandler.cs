/*
 * Holds one model per type for the session in a dictionary, wrapping every stored model in a new
 * container. Set and Get read and write that dictionary. The OnChange coroutine polls the entry
 * for one type and calls back when the container under that key is a different one.
 * MasterDataVersion is only stored here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BridaFen.Common
{
    /// <summary>
    /// Supernova model handler that stores pre-loaded data for the session.
    /// </summary>
    public class BB2SupernovaModelHandler : ISupernovaModelHandler
    {
        /// <summary>
        /// The key is the type given at Set time, which can differ from the model's runtime type;
        /// setting again under the same key replaces the old container.
        /// </summary>
        private Dictionary<Type, ModelContainer> modelsByType = new Dictionary<Type, ModelContainer>();

        /// <summary>
        /// Version of Master Data used while storing/returning these models
        /// Used to check agains the Version data returned from S0001 API to determine whether or not
        /// the master data has changed since the user last maded (and downloaded) API call S0001
        /// </summary>
        public int MasterDataVersion
        {
            get;
            set;
        }

        public void Set<T>(T model) where T : class
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            // Keyed by the compile-time T, so Set<Base>(derived) is found by Get<Base>() but not
            // by Get<Derived>().
            modelsByType[typeof(T)] = new ModelContainer(model);
        }

        public void Set(object model, Type type)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            modelsByType[type] = new ModelContainer(model);
        }

        public T Get<T>() where T : class
        {
            ModelContainer container;
            if (modelsByType.TryGetValue(typeof(T), out container))
            {
                return container.Model as T;
            }

            return null;
        }

        public object Get(string name, out Type type)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            foreach (var kv in modelsByType)
            {
                // Compares the model's runtime class name rather than the key and returns the
                // first match in dictionary order, reporting that entry's key through type.
                if(kv.Value.Model.GetType().Name == name)
                {
                    type = kv.Key;
                    return kv.Value.Model;
                }
            }

            type = typeof(object);
            return null;
        }

        public IEnumerator OnChange<T>(float pollDelay, Action<T> onChange) where T : class
        {
            // Starting from the current container means a model that is already present does not
            // fire the callback; only a later Set does.
            ModelContainer latestContainer = null;

            ModelContainer container;
            if (modelsByType.TryGetValue(typeof(T), out container))
            {
                latestContainer = container;
            }

            while (true)
            {
                // A zero delay checks once per frame.
                if (pollDelay == 0.0f)
                {
                    yield return 0;
                }
                else
                {
                    yield return new WaitForSeconds(pollDelay);
                }

                // Compares container references, so storing the same object again still counts as
                // a change; the loop never exits, so the caller must stop the coroutine.
                if (modelsByType.TryGetValue(typeof(T), out container)
                    && container != latestContainer)
                {
                    latestContainer = container;
                    onChange(container.Model as T);
                }
            }
        }

        private class ModelContainer
        {
            public ModelContainer(object model)
            {
                Model = model;
            }

            public object Model { get; private set; }
        }
    }
}
