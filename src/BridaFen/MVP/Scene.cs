using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BridaFen.MVP
{
    /// <summary>
    /// A stack entry that loads a Unity level on push and binds the first View found in it to
    /// itself.
    /// </summary>
    public class Scene : StackItem
    {
        public SceneName Name { get; private set; }
        protected string sceneName;
        private View view;

        public Scene(SceneName name, object model = null) : base(model)
        {
            // None is rejected because its name would be loaded as a level.
            if (name == SceneName.None)
            {
                throw new ArgumentException("Invalid scene " + SceneName.None);
            }

            this.Name = name;
            this.sceneName = Name.ToString();
        }

        /// <summary>
        /// Only the view is destroyed here, and only if one was found after loading.
        /// </summary>
        public override IEnumerator OnPop()
        {
            if (view != null)
            {
                view.Unload();
            }

            yield break;
        }

        public override IEnumerator OnParentPopped(bool isModal)
        {
            // A modal parent leaves this scene's level in place, so a reload only happens when the
            // popped parent was not modal.
            if (!isModal)
            {
                Reporting.ReportSceneLoadStarts(sceneName, null);

                yield return GotoScene(sceneName);

                // For scene report, end time is same as start time
                Reporting.ReportSceneLoadEnds(sceneName);

                // Runs only after the load finishes, so FindObjectOfType searches the new level's
                // objects.
                InjectPresenter();
            }
        }

        // Pushing to the stack
        // (A) -> (B), where B is the Scene
        public override IEnumerator OnPush()
        {
            if (!string.IsNullOrEmpty(sceneName))
            {
                TimerAnalytics analytics = new TimerAnalytics();
                string key = analytics.StartTimerAnalytics(sceneName);
                Reporting.ReportSceneLoadStarts(sceneName, null);

                yield return GotoScene(sceneName);

                // For scene report, end time is same as start time
                Reporting.ReportSceneLoadEnds(sceneName);

                // The presenter is injected before the timer stops, so the reported transition
                // time includes view initialization.
                InjectPresenter();

                var eventData = analytics.StopTimerAnalytics(key);
                Reporting.ReportSceneTransitionTime(sceneName, eventData);
            }
        }

        /// <summary>
        /// Overridable so subclasses can swap the load mechanism and still be awaited as a
        /// coroutine yield.
        /// </summary>
        protected virtual YieldInstruction GotoScene(string sceneName)
        {
            AsyncOperation load = Application.LoadLevelAsync(sceneName);
            // A level of the older controllers (SceneTransitionManager's) takes the model as soon
            // as it is loaded, before their Start, as they expect.
            load.completed += op => BridaFen.SceneTransitionManager.SceneTransitionManager.BindLegacy(Model);
            return load;
        }

        private void InjectPresenter()
        {
            // Takes whichever active View Unity finds first, so a level should hold only one.
            view = GameObject.FindObjectOfType<View>();
            if (view != null)
            {
                view.Initialize(this);
            }
        }

        public override bool IsModal
        {
            get
            {
                return false;
            }
        }

        public override void OnParentPushed(bool isParentModal)
        {
            
        }

        // For force exit, in case you want 
        // do not not wait for the view to finish its work
        public override void OnForceExit()
        {
            if (view != null)
            {
                view.OnForceExit();
            }
        }

        public override string StackItemName
        {
            get
            {
                return sceneName;
            }
        }

        public override SceneName SceneName
        {
            get
            {
                return Name;
            }
        }
    }
}
