using System.Collections;
using System.Collections.Generic;
using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;
using BridaFen.MVP;
using ThriftMasterData;

/// <summary>
/// Finds live, unread announcement news entries and shows them as popups one after another.
/// </summary>
public class AnnouncementChecker
{
	/// <summary>
	/// Show announcement popups that are live and not read yet.
	/// </summary>
	public static IEnumerator ShowAnnouncements(AssetBundleContainer assetBundleContainer)
	{
		var news = ModelManager.Instance.Get<MasterData>().News;

		if (news != null)
		{
			var gamer = ModelManager.Instance.Get<Gamer>();

			// Entries are collected first so the popups open only after the whole news table has
			// been scanned.
			var announcements = new List<News>();
			
			foreach (var n in news.Values)
			{
				if (n.Announcement && n.IsLive)
				{
					if ( !gamer.IsNewsRead(n.Id) )
					{
						announcements.Add(n);
					}
				}
			}

			if (announcements.Count > 0)
			{
				foreach (var announcement in announcements)
				{
					// Each popup waits until the one before it has closed, so no two announcement
					// popups are ever stacked.
					yield return assetBundleContainer.StartCoroutine(ShowAnnouncement(announcement, assetBundleContainer));
				}
			}
		}
	}

	private static IEnumerator ShowAnnouncement(News announcement, AssetBundleContainer assetBundleContainer)
	{
		// This stays true until the popup closes or its content fails to load. The loop at the end
		// waits on it.
		bool isAnnouncementShowing = true;

		// Create model
		AnnouncementPopupModel model = new AnnouncementPopupModel(announcement, () => { isAnnouncementShowing = false; });

		// Show loading screen while parsing announcemnt HTML
		var loadingPopupId = LoadingPopupManager.Show();

		// The popup loads its own content from the asset bundle and closes itself if that fails.
		MVPStack.Instance.Push(new Popup(model, model.scene, true));

		// Hide loading screen
		LoadingPopupManager.Hide(loadingPopupId);

		while (isAnnouncementShowing)
		{
			yield return null;
		}
	}
}
