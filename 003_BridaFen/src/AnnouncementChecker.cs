using System.Collections;
using System.Collections.Generic;
using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;
using BridaFen.UIStack;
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
		AnnouncementPopupModel model = new AnnouncementPopupModel(announcement);
		model.scene = Scene.AnnouncementPopupScene;
		model.OnClose += () => { isAnnouncementShowing = false; };

		// Show loading screen while parsing announcemnt HTML
		var loadingPopupId = LoadingPopupManager.Show(allowClose: false);

		// Prefetch images/contents for html and parse it
		yield return assetBundleContainer.StartCoroutine(model.LoadAnnouncement(assetBundleContainer, (bool success) =>
		{ 
			if (success)
			{
				UIViewStack.Instance.Push(new UIPopupSceneController(model));
			}
			else
			{
				// If loading fails, no popup is pushed and nothing would ever fire OnClose, so the
				// flag is cleared here to let the sequence go on.
				isAnnouncementShowing = false;
			}
		}));

		// Hide loading screen
		LoadingPopupManager.Hide(loadingPopupId);

		while (isAnnouncementShowing)
		{
			yield return null;
		}
	}
}
