/*
 * Shows a rating popup at Start when a server key enables it, a pending flag exists in
 * PlayerPrefs, and this client version is unrated. MarkRatingFlag sets the pending flag. Either
 * answer records the current version as rated and clears the flag, and Yes also opens a URL read
 * from key-value data. A new client version makes IsRated false again, so the prompt can return
 * after a later MarkRatingFlag call.
 */
using UnityEngine;
using BridaFen.SceneTransitionManager;
using BridaFen.UIStack;

public class RatingPopupController : MonoBehaviour
{
	private static string ratingUrlKey = "android_rating_prompt_url";
	private static string promptEnableKey = "android_rating_prompt";

	void Start()
	{
		if (WillShowRatingPopup)
		{
			System.Action onNo = (() =>
			                      {
				SaveRatedVersion();
				DeleteRatingFlag();
			});
			System.Action onYes = (() =>
			                       {
				SaveRatedVersion();
				DeleteRatingFlag();
				
				var url = ThriftMasterData.KeyValue.GetValue(ratingUrlKey);
				
				Application.OpenURL(url);
			});

			var argument = StandardPopupDataModel.Full(
				Localization.instance.Get("popup_title_rating"),
				Localization.instance.Get("popup_content_rating"),
				Localization.instance.Get("ui_no"), onNo,
				Localization.instance.Get("popup_btn_rate"), onYes,
				true);
			BridaFen.MVP.MVPStack.Instance.Push(new BridaFen.MVP.Popup(argument, argument.scene));

		}
	}

	public static bool WillShowRatingPopup
	{
		get
		{
			// The value must be exactly "yes"; anything else disables the prompt.
			if (ThriftMasterData.KeyValue.GetValue(promptEnableKey) != "yes")
				return false;
			
			if (IsRated)
				return false;
			
			if (!PlayerPrefs.HasKey("rating_flag"))
				return false;

			return true;
		}
	}

	public static void MarkRatingFlag()
	{	
		// Once this version is rated, the flag is not set again.
		if (IsRated)
			return;
		
		PlayerPrefs.SetInt("rating_flag", 1);
	}

	private static void DeleteRatingFlag()
	{
		PlayerPrefs.DeleteKey("rating_flag");
	}

	public static bool IsRated
	{
		get
		{
			return AppConfig.clientVersion == PlayerPrefs.GetString("rated_version");
		}
	}

	private static void SaveRatedVersion()
	{
		PlayerPrefs.SetString("rated_version", AppConfig.clientVersion);
		// Writes PlayerPrefs to disk right away.
		PlayerPrefs.Save();
	}
	
	private static void ResetRatedVersion()
	{
		PlayerPrefs.DeleteKey("rated_version");
	}
}
