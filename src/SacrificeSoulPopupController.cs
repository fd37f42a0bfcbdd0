/*
 * Activates one of three panels from the model. The requirements panel is used when
 * ShowRequirements is true. Otherwise a sacrificed soul gets the completed panel and any other
 * state gets the confirmation panel. The right button runs the model's right action and closes.
 * Close runs the left action first, so closing through the left or back path reports the left
 * action.
 */
using UnityEngine;
using BridaFen.MVP;
using ThriftMasterData;
using BridaFen.Common;
using UnityEngine.UI;

public class SacrificeSoulPopupController : PopupController<SacrificeSoulPopupModel> {
	[SerializeField] private SacrificeSoulRequirement requirement;
	[SerializeField] private SacrificeSoulCompleted completed;
	[SerializeField] private SacrificeSoulConfirmation confirmation;
	[SerializeField] private BBButton leftButton;
	[SerializeField] private BBButton rightButton;
	[SerializeField] private Text rightButtonText;

	private SacrificeSoulPopupModel model;

	protected override void OnModelChanged() {
		model = this.sceneModel;

		if(model.ShowRequirements) {
			requirement.gameObject.SetActive(true);
			requirement.Init(model.Character, model.SoulState, model.SoulId, model.TargetStats);

			// A positive SoulId means the slot already holds a soul, so the right button becomes
			// an override. That override is disabled once the soul is sacrificed.
			if(model.SoulId > 0) {
				leftButton.gameObject.SetActive(true);
				rightButtonText.text = BBLocalization.Get("ui_soul_override", "OVERRIDE");
				rightButton.interactable = (model.SoulState != Const.SacrificeSoulState.Sacrificed);
			} else {
				leftButton.gameObject.SetActive(false);
			}
		} else {
			if(model.SoulState == Const.SacrificeSoulState.Sacrificed) {
				completed.gameObject.SetActive(true);
				completed.Init(model.Character, model.SoulState, model.SoulId, model.TargetStats);
				leftButton.gameObject.SetActive(false);
			} else {
				confirmation.gameObject.SetActive(true);

				// The confirmation panel needs full soul data, which is built from the soul id.
				SoulStats soulData = new SoulStats(model.SoulId);
				confirmation.Init(model.Character, soulData, model.TargetStats);
			}
		}
	}

	public void OnRightButton() {
		if(model.OnRightButtonClicked != null) {
			model.OnRightButtonClicked();
		}

		// base.Close skips the override below, so pressing the right button does not also fire the
		// left action.
		base.Close();
	}

	public override void Close() {
		if(model.OnLeftButtonClicked != null) {
			model.OnLeftButtonClicked();
		}
		
		base.Close();
	}
}
