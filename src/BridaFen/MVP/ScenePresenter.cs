namespace BridaFen.MVP
{
    /// <summary>
    /// The older name of a scene's or popup's model, which callers still cast to; PopupModel
    /// extends it.
    /// </summary>
    public abstract class ScenePresenter
    {
    }
}
