/*
 * Typed base for scene controllers. Load casts the incoming model to T, stores it and forwards it
 * to the base class. A null model falls back to MakeDefaultModel, and a model of the wrong type is
 * only logged.
 */
using System.Diagnostics;
using BridaFen.UIStack;

namespace BridaFen.SceneTransitionManager
{
	public abstract class SceneController<T>  : SceneControllerBase where T: SceneModel
	{
        protected T model;

		/// <summary>
		/// The loaded model, as the scene controllers built on this class read it.
		/// </summary>
		protected T rc { get { return model; } }

		/// <summary>
		/// Returns null by default, so a null scene model leaves the controller unloaded unless a
		/// subclass overrides this.
		/// </summary>
		protected virtual T MakeDefaultModel()
		{
			return null;
		}

		public override void Load(object sceneModel)
		{
			var model = sceneModel as T;
			if (model != null)
			{
                this.model = model;
				base.Load(model);
			}
			else
			{
				Trace.TraceWarning("INVALID SCENE MODEL: " + sceneModel + "; expected type " + typeof(T));
				// Only a null model gets the default; a non-null model of the wrong type loads
				// nothing.
				if (sceneModel == null)
				{
					model = MakeDefaultModel();
					if (model != null)
					{
                        this.model = model;
						base.Load(model);
					}
				}
			}
		}
	}
}
