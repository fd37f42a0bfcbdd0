/*
 * Handles the rate-app popup: never-show and rate-it mark the rating flag as shown, rate-it also
 * opening the configured store URL. Ask-later and back only close, and every path runs the model's
 * callback before closing.
 */
using UnityEngine;
using BridaFen.MVP;
using ThriftMasterData;

public class RateAppPopupController : PopupController<RateAppPopupModel>
{
	public Camera characterCamera;

	protected override void OnModelChanged()
	{
		// Puts the character camera just above the main one so it draws on top.
		characterCamera.depth = mainCamera.depth + 0.1f;
	}

	public void OnNeverShowClicked()
	{
		RateAppPopupTracker.MarkRatingFlagAsShown();
		OnClose();
	}

	public void OnAskLaterClicked()
	{
		OnClose();
	}

	public void OnRateItClicked()
	{
		Application.OpenURL(KeyValue.GetValue("android_rating_prompt_url"));
		RateAppPopupTracker.MarkRatingFlagAsShown();
		OnClose();
	}

	public override void OnBackButton()
	{
		OnClose();
	}

	private void OnClose()
	{
		RateAppPopupModel rateAppPopupModel = sceneModel;
		if (rateAppPopupModel.onClose != null)
		{
			rateAppPopupModel.onClose();
		}
		Close();
	}
}
