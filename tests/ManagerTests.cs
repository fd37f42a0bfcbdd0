/*
 * Checks two managers on an empty scene. One is the standard popup, from showing it through its OK
 * action to leaving the stack. The other is the tutorial's completion state and feature gate
 * across all steps and a reset.
 */
using BridaFen.MVP;
using BridaFen.SceneTransitionManager;
using UnityEngine;
using Xunit;

public class ManagerTests
{
	[Fact]
	public void StandardPopupOkRunsItsActionAndPops()
	{
		Program.Start("EmptyTestScene");
		// Maps the popup scene name to the components its loaded scene gets, so showing the popup
		// creates a StandardPopupController.
		Engine.Scenes["StandardPopupScene"] = new[] { typeof(StandardPopupController) };
		bool ran = false;
		PopupManager.Show(StandardPopupDataModel.Ok("Title", "Body", () => ran = true));
		// Waits until the controller is attached to its stack item.
		Engine.Run(50, () => Object.FindObjectOfType<StandardPopupController>()?.StackItem != null);

		var popup = Object.FindObjectOfType<StandardPopupController>();
		Assert.Equal("Title", popup.title.text);
		Assert.Equal(1, PopupManager.PopupCount);
		// OK runs the action and pops the popup.
		popup.OnRightButton();
		Engine.Run(20);

		Assert.True(ran);
		Assert.Equal(0, PopupManager.PopupCount);
		Assert.Equal(0, Singleton<MVPStack>.Instance.Depth);
	}

	[Fact]
	public void TutorialIsCompleteOnlyWhenEveryStepIsAndResetForgetsThem()
	{
		Program.Start("EmptyTestScene");
		// A fresh store: an earlier test's gamer, with its tutorial progress, is not this device's.
		BridaFen.Common.SuperNovaModelManager.SetModelHandler(new BridaFen.Common.BB2SupernovaModelHandler());
		var tutorial = Singleton<TutorialController>.Instance;
		tutorial.Reset();
		foreach (TutorialController.Step step in System.Enum.GetValues(typeof(TutorialController.Step)))
		{
			// Until the last step, the tutorial stays incomplete and the Guild feature stays off.
			Assert.False(TutorialController.IsTutorialComplete);
			Assert.False(TutorialFeatureDisabler.GetFeatureEnabled("Guild"));
			tutorial.CompleteStep(step);
		}
		Assert.True(TutorialController.IsTutorialComplete);
		Assert.True(TutorialFeatureDisabler.GetFeatureEnabled("Guild"));

		// Reset clears every step, the nickname step included.
		tutorial.Reset();
		Assert.False(tutorial.IsNicknameComplete);
		Assert.False(TutorialController.IsTutorialComplete);
	}
}
