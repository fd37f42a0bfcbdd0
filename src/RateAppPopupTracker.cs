/*
 * Decides whether the app-rating prompt may appear, and pushes it onto the MVP stack. The prompt
 * is allowed only while the rating feature is available and the persisted "don't show" flag is
 * unset; MarkRatingFlagAsShown sets that flag. After a stage, the prompt also requires that the
 * stage named by the "rate_stage_clear" key is cleared and that the stage just played is a goal
 * stage.
 */
using UnityEngine;
using BridaFen.MVP;
using System;
using ThriftMasterData;
using BridaFen.Common;

public class RateAppPopupTracker {
	private const string DONT_SHOW_RATING = "dont_show_rating_flag";

	public static void MarkRatingFlagAsShown() {
		BBPrefs.SetBoolToPlayerPrefs(DONT_SHOW_RATING, true);
	}

	public static bool WillShowRatingPopup {
		get { return ThriftMasterData.AvailableFeature.IsFeatureAvailable(Const.AvailableFeatures.RatingPromnt) && !BBPrefs.GetBoolFromPlayerPrefs(DONT_SHOW_RATING); }
	}

	public static void ShowPopup(Action onClose = null) {
		RateAppPopupModel model = new RateAppPopupModel(onClose);
		Singleton<MVPStack>.Instance.Push(new Popup(model, model.scene), StackBehaviour.None, null);
	}

	public static bool ShouldShowRatePopupAfterStage(int stageId) {
		string stageIDForRatePopup = ThriftMasterData.KeyValue.GetValue("rate_stage_clear", null);

		GamerProgress progress = SuperNovaModelManager.Instance.Get<GamerProgress>();
		return WillShowRatingPopup &&
			progress.GetStageStatusType(stageIDForRatePopup) == GamerProgress.StatusType.Cleared &&
			SuperNovaModelManager.Instance.Get<MasterData>().Stage[stageId].IsGoal == 1;
	}
}
