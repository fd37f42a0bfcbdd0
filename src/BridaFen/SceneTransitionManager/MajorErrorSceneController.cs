/*
 * Turns major error reports into popups: Retry gets retry and quit buttons, and every other
 * situation gets an OK popup titled with the code.
 */
using System;

namespace BridaFen.SceneTransitionManager
{
	public class MajorErrorSceneController : Singleton<MajorErrorSceneController> {

		StandardPopupDataModel curPopupModel;

		public void Handler( MajorErrorManager.Situation situation, Action doneAction, string code, string message){
			Action okAction = () => {
				curPopupModel = null;
				doneAction();
			};
			StandardPopupDataModel model = null;
			switch (situation){
			case MajorErrorManager.Situation.Retry:
				model = StandardPopupDataModel.Full(Localization.instance.Get("popup_title_major_error"), message, Localization.instance.Get("ui_retry"), okAction, Localization.instance.Get("ui_quit"), () => {curPopupModel = null;SceneControllerBase.Quit();}, false);
				break;
			default:
				model = StandardPopupDataModel.Ok(code, message, okAction);
				break;
			}

			// A popup still open from an earlier report is hidden first, so only the newest model
			// is tracked and later cleared by its buttons.
			if (curPopupModel!=null)
				PopupManager.Hide(curPopupModel);
			curPopupModel = model;
			PopupManager.Show(model);
		}
	}
}
