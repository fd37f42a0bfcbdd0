using System.Collections;
using Newtonsoft.Json;
using UnityEngine;

namespace BridaFen.MVP
{
    /// <summary>
    /// Base of the scenes' views: the stack item's model, as a T, is given to the subclass through
    /// SceneController_OnModelChanged once the view is bound to its scene.
    /// </summary>
    public abstract class SceneController<T> : View where T : class
    {
        protected T model;

        /// <summary>
        /// The stack item's model as pushed, whatever its type.
        /// </summary>
        protected object sceneModel { get { return StackItem == null ? null : StackItem.Model; } }

        /// <summary>
        /// Used when the scene is pushed with no model; null loads nothing.
        /// </summary>
        protected virtual T MakeDefaultModel()
        {
            return null;
        }

        public virtual void Awake()
        {
        }

        public override void OnInitialized()
        {
            model = StackItem.Model as T;
            if (model == null && StackItem.Model == null)
            {
                model = MakeDefaultModel();
                StackItem.Model = model;
            }
            if (model != null)
            {
                SceneController_OnModelChanged();
            }
            else
            {
                Log.Warning("INVALID SCENE MODEL: {0}; expected type {1}", StackItem.Model, typeof(T));
            }
        }

        protected virtual void SceneController_OnModelChanged()
        {
        }

        /// <summary>
        /// Goes back to the scene below, if there is one.
        /// </summary>
        public virtual void OnBackButton()
        {
            if (Singleton<MVPStack>.Instance.Depth > 1)
            {
                Singleton<MVPStack>.Instance.Pop();
            }
        }

        /// <summary>
        /// Starts the scene's loading coroutine.
        /// </summary>
        public void StartLoading(IEnumerator theCoroutine)
        {
            StartCoroutine(theCoroutine);
        }

        /// <summary>
        /// A setting this scene saved on the device (kept per scene), or the default when none is saved.
        /// </summary>
        protected TValue GetData<TValue>(string key, TValue defaultValue)
        {
            var saved = PlayerPrefs.GetString(DataKey(key), null);
            return string.IsNullOrEmpty(saved) ? defaultValue : JsonConvert.DeserializeObject<TValue>(saved);
        }

        protected void SaveData<TValue>(string key, TValue value)
        {
            PlayerPrefs.SetString(DataKey(key), JsonConvert.SerializeObject(value));
            PlayerPrefs.Save();
        }

        private string DataKey(string key)
        {
            return GetType().Name + "." + key;
        }

        public override bool CanCreateView(object model)
        {
            return model == null || model is T;
        }
    }
}
