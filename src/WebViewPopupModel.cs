/*
 * Carries the URL for the web view popup and an optional callback that Close runs; with no
 * callback, Close does nothing.
 */
using BridaFen.MVP;

public class WebViewPopupModel : PopupModel
{
	public enum CommandType
	{
		Close = 0
	}

	private System.Action onClose;

	public string Url;

	public WebViewPopupModel(string url, System.Action onClose = null)
	{
		scene = SceneName.WebViewPopupScene;
		Url = url;
		this.onClose = onClose;
	}

	public void Close()
	{
		if (onClose != null)
		{
			onClose.Invoke();
		}
	}
}
