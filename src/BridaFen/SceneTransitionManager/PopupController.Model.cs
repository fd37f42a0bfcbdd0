namespace BridaFen.SceneTransitionManager
{
    public partial class PopupController
    {
        /// <summary>
        /// Base of the oldest popups' models (shown through PopupManager): the scene that shows the
        /// popup is named by the oldest scene list, SceneRegistry. Being a LegacyPopupModel, the
        /// model is loaded into the popup's sceneModel.
        /// </summary>
        public class Model : LegacyPopupModel
        {
            public new SceneRegistry.Scene scene;
        }
    }
}
