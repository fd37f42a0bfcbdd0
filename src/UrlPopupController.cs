/*
 * Shows a standard popup whose message holds links. One button per model URL is created under the
 * message label, and clicking one closes the popup and passes that URL to the model's callback.
 */
using BridaFen.SceneTransitionManager;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UrlPopupController : StandardPopupController
{
    [SerializeField]
    private Button urlButtonPrefab;
    [SerializeField]
    private Text message;

    UrlPopupModel urlModel;

    protected override void OnModelChanged()
    {
        base.OnModelChanged();

        urlModel = model as UrlPopupModel;

        message.transform.DestroyChildren();
        for (int i = 0; i < urlModel.Urls.Length; ++i)
        {
            Button urlButton = Instantiate(urlButtonPrefab);
            // The name matches the urlButton prefix plus index that the model writes into each
            // link's href.
            urlButton.name = "urlButton" + i;
            message.transform.MakeChild(urlButton.transform);
            // A copy of i is taken so each listener keeps its own index rather than the loop's
            // final value.
            int index = i;
            urlButton.onClick.AddListener(() => { GoToUrl(index); });
        }

        message.text = " ";
        message.text = urlModel.message;
    }

    private void GoToUrl(int index)
    {
        Close();
        if (urlModel.urlAction != null)
        {
            urlModel.urlAction(urlModel.Urls[index]);
        }
    }
}
