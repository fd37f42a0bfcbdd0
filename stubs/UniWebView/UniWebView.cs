// Stand-in for UniWebView (1.x/2.x), the native web view component: UniWebView, UniWebViewEdgeInsets,
// UniWebViewMessage and UniWebViewHelper. There is no native web view on this machine: Load reports,
// in the next frame, that the page could not be loaded; Show and Hide do nothing.
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);

	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);

	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

	public event ReceivedMessageDelegate OnReceivedMessage;

	public event LoadCompleteDelegate OnLoadComplete;

	public event WebViewShouldCloseDelegate OnWebViewShouldClose;

	public string url;

	/// <summary>Margins of the web view from the screen edges, in pixels.</summary>
	public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);

	bool loadPending;

	public void Load()
	{
		loadPending = true;
	}

	public void Show()
	{
	}

	public void Hide()
	{
	}

	public void SetBackgroundColor(Color color)
	{
	}

	void Update()
	{
		if (loadPending)
		{
			loadPending = false;
			if (OnLoadComplete != null)
			{
				OnLoadComplete(this, false, "No web view on this device: " + url + " was not loaded.");
			}
		}
	}
}

public class UniWebViewEdgeInsets
{
	public int top;
	public int left;
	public int bottom;
	public int right;

	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
	{
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}
}

/// <summary>A message a page sends with a uniwebview:// link: the raw link and its path.</summary>
public class UniWebViewMessage
{
	public UniWebViewMessage(string rawMessage)
	{
		this.rawMessage = rawMessage;
		var rest = rawMessage.Contains("://") ? rawMessage.Substring(rawMessage.IndexOf("://") + 3) : rawMessage;
		int query = rest.IndexOf('?');
		path = query < 0 ? rest : rest.Substring(0, query);
	}

	public string rawMessage { get; private set; }

	public string path { get; private set; }
}

public static class UniWebViewHelper
{
	public static int screenWidth
	{
		get { return Screen.width; }
	}

	public static int screenHeight
	{
		get { return Screen.height; }
	}
}
