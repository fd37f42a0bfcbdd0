/*
 * Shows the URL from a WebViewPopupModel in an in-app web view inset from the screen edges, with a
 * loading popup until the page loads. OnModelChanged sizes the view, wires its events and starts
 * loading; a successful load shows the view after a short delay. A close message, a close request
 * from the view, or Close itself unhooks the handlers, hides the loading popup and runs the
 * model's close callback.
 */
using BridaFen.MVP;
using UnityEngine;

public class WebViewPopupController : PopupController<WebViewPopupModel>
{
	public UniWebView _webView;

	private object loadingPopupId;

	private GameObject webviewObject;

	private WebViewPopupModel model;

	protected override void OnModelChanged()
	{
		model = sceneModel;
		float result;
		// Each margin is a screen fraction read from key-value master data, with a default used
		// when the value is missing or unparsable. Example: a height of 1920 with a top margin of
		// 0.1 gives a 192-pixel top inset.
		float topMargin = ((!float.TryParse(ThriftMasterData.KeyValue.GetValue("webview_margin_top"), out result)) ? 0.1f : result);
		float bottomMargin = ((!float.TryParse(ThriftMasterData.KeyValue.GetValue("webview_margin_bottom"), out result)) ? 0.085f : result);
		float leftMargin = ((!float.TryParse(ThriftMasterData.KeyValue.GetValue("webview_margin_left"), out result)) ? 0.125f : result);
		float rightMargin = ((!float.TryParse(ThriftMasterData.KeyValue.GetValue("webview_margin_right"), out result)) ? 0.125f : result);
		_webView.insets.top = Mathf.FloorToInt((float)UniWebViewHelper.screenHeight * topMargin);
		_webView.insets.bottom = Mathf.FloorToInt((float)UniWebViewHelper.screenHeight * bottomMargin);
		_webView.insets.left = Mathf.FloorToInt((float)UniWebViewHelper.screenWidth * leftMargin);
		_webView.insets.right = Mathf.FloorToInt((float)UniWebViewHelper.screenWidth * rightMargin);
		_webView.OnReceivedMessage += OnReceivedMessage;
		_webView.OnLoadComplete += OnLoadComplete;
		_webView.OnWebViewShouldClose += OnWebViewShouldClose;
		_webView.SetBackgroundColor(new Color(0f, 0f, 0f, 0f));
		_webView.url = model.Url;
		_webView.Load();
		ShowLoadingPopup();
	}

	public override void Close()
	{
		_webView.OnReceivedMessage -= OnReceivedMessage;
		_webView.OnLoadComplete -= OnLoadComplete;
		_webView.OnWebViewShouldClose -= OnWebViewShouldClose;
		HideLoadingPopup();
		base.Close();
		// The model's close callback runs only after base.Close has been called.
		model.Close();
	}

	public void OnApplicationPause(bool paused)
	{
		Log.Info("[UniWebview] OnApplicationPause : {0}", paused);
		// The native view is hidden while the app is paused and shown again on resume.
		if (paused)
		{
			_webView.Hide();
		}
		else
		{
			_webView.Show();
		}
	}

	private void ShowLoadingPopup()
	{
		// The stored id prevents a second loading popup, and HideLoadingPopup clears it so another
		// can be shown later.
		if (loadingPopupId == null)
		{
			loadingPopupId = LoadingPopupManager.Show(0f, LoadingViewModel.HintType.None, false);
		}
	}

	private void HideLoadingPopup()
	{
		if (loadingPopupId != null)
		{
			LoadingPopupManager.Hide(loadingPopupId);
			loadingPopupId = null;
		}
	}

	private void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
	{
		Log.Info(message.rawMessage);
		// Only a message whose path is "close" closes the popup; any other message is only logged.
		if (string.Equals(message.path, "close"))
		{
			Close();
		}
	}

	private void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
	{
		if (success)
		{
			StartCoroutine(ShowWebview());
			return;
		}
		// On failure the loading popup is removed, but the view is not shown.
		HideLoadingPopup();
		Log.Info("Something wrong in webview loading: {0}", errorMessage);
	}

	private bool OnWebViewShouldClose(UniWebView webview)
	{
		Close();
		return true;
	}

	private UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation)
	{
		return new UniWebViewEdgeInsets(60, 60, 60, 60);
	}

	private System.Collections.IEnumerator ShowWebview()
	{
		// From a successful load to a visible view takes 1.2 seconds in total.
		yield return new WaitForSeconds(1f);
		HideLoadingPopup();
		yield return new WaitForSeconds(0.2f);
		_webView.Show();
	}
}
