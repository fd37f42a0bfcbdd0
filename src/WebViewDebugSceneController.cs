/*
 * Debug scene that pushes a web view popup for the address typed into the input field.
 */
using UnityEngine;
using UnityEngine.UI;

public class WebViewDebugSceneController : BBView
{
    public InputField field;

    void Start() {
      
	}

    public void OnWebviewClicked()
    {
        WebViewPopupModel model = new WebViewPopupModel(field.text, null);
        BridaFen.MVP.Singleton<BridaFen.MVP.MVPStack>.Instance.Push(new BridaFen.MVP.Popup(model, model.scene, true));
    }
}
