using BridaFen.MVP;

/// <summary>
/// Opens the guild chat popup over the current scene.
/// </summary>
public class ChatController : Singleton<ChatController>
{
	public void Popup()
	{
		Singleton<MVPStack>.Instance.Push(new Popup(null, SceneName.ChatPopupScene), StackBehaviour.None);
	}
}
