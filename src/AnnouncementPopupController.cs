/*
 * Announcement popup controller that loads the announcement's news prefab from an asset bundle
 * into a vertical layout, and closes the popup if the prefab fails to load. Closing also notifies
 * the model.
 */
using UnityEngine;
using UnityEngine.UI;
using BridaFen.Supernova.Client;

using BridaFen.MVP;

public class AnnouncementPopupController : PopupController<AnnouncementPopupModel>
{
    [SerializeField]
    private VerticalLayoutGroup layout;

    private AnnouncementPopupModel model;

    protected override void OnModelChanged()
    {
        this.model = sceneModel;

        // PrefabFilepath supplies one folder segment; for example X yields
        // Assets/AssetBundles/News/UGui/X/news_ab.prefab.
        string bundlePath = string.Format("Assets/AssetBundles/News/UGui/{0}/news_ab.prefab", this.model.Announcement.PrefabFilepath);

        // Create the News cell
        Singleton<AssetBundleManager>.Instance.InstantiateAsset<GameObject>(
            bundlePath, (newsCell) =>
        {
            if (newsCell != null)
            {
                newsCell.transform.SetParent(layout.transform);
                // SetParent keeps world scale by default, so local scale is reset to fit the
                // layout.
                newsCell.transform.localScale = Vector3.one;
            }
            else
            {
                Close();
            }
        });
    }

    public override void Close()
    {
        base.Close();

        // model is assigned in OnModelChanged, which has to run before Close.
        model.OnPopupClose();
    }

    public void OnCloseClicked()
    {
        Close();
    }
}
