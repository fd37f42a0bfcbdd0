namespace BridaFen.MVP
{
    /// <summary>
    /// Base of the popups' models: the scene that shows the popup.
    /// </summary>
    public class PopupModel : ScenePresenter
    {
        public SceneName scene;
    }
}
