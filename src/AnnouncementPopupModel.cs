/*
 * Popup model for one announcement. The constructor stores the announcement and subscribes the
 * close callback. OnPopupClose raises OnClose, then posts a mark-read request for the
 * announcement's id and ignores the response.
 */
using BridaFen.MVP;

using BridaFen.Supernova.Client;
using ThriftMasterData;

public class AnnouncementPopupModel : PopupModel
{
    public event System.Action OnClose;

    public News Announcement { get; private set; }

    public AnnouncementPopupModel(News announcement, System.Action onClose)
    {
        this.scene = SceneName.AnnouncementPopupScene;

        Announcement = announcement;

        // += adds the handler; a null callback adds nothing.
        OnClose += onClose;
    }

    public void OnPopupClose()
    {
        if (this.OnClose != null)
        {
            this.OnClose();
        }

        MarkAnnoucementsAsRead(Announcement);
    }

    private void MarkAnnoucementsAsRead(News announcement)
    {
        BBRequest.Instance.Post<SupernovaResponseData<SyncResponse>>("/news/markread",
            new NewsReadRequest(new int[] { announcement.Id }), (response) =>
        {
            // Do nothing for success or failure
        });
    }
}
