/*
 * Shows the login bonus popup. PopupDataModel carries the claimed gifts, the claim result and a
 * close callback, and the controller hands the model to the calendar whenever it changes. Pressing
 * Next, or the back button, turns every claimed gift into a reward cutin, starts those cutins,
 * closes the popup and then runs onClose.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BridaFen.SceneTransitionManager;
using System;
using UnityEngine;

using LoginBonusPopupScene;

namespace LoginBonusPopupScene {
    public class PopupDataModel : PopupController.LegacyPopupModel {

        public GamerRefreshResponse.DailyBonusDesc.ClaimGift[] claimGifts;
        public GamerRefreshResponse.DailyBonusDesc.ClaimResult claimResult;
        public Action onClose;
    }

    public class LoginBonusPopupSceneController : PopupController {
        public GameObject NextButton;
        public GameObject CloseButton;
        PopupDataModel model;

        public LoginBonusCalendar calendar;

        protected override void OnModelChanged() {
            model = sceneModel as PopupDataModel;
            if (model == null) {
                Trace.TraceWarning("Could not get LoginBonus model!!");
            }
            calendar.Model = model;
        }

        public void OnNextClicked() {
            // Show reward cutins
            List<RewardParam> rewards = new List<RewardParam>();
            // Each gift becomes a product reward with the login title text, its quantity, its type
            // cast to a product type, and its value as the product id.
            foreach (var claimGift in model.claimGifts) {
                rewards.Add(new RewardParam(Localization.instance.Get("cutin_reward_title_login"),
                                            claimGift.Quantity,
                                            Const.RewardType.Product,
                                            (Const.ProductType)claimGift.Type,
                                            claimGift.Value));
            }
            StartCoroutine(EventCutinManager.ShowRewardCutins(rewards.ToArray(), null));

            // The cutins are started before Close, and onClose runs after it.
            Close();
            if (model.onClose != null) {
                model.onClose();
            }
        }

        /// <summary>
        /// Backing out is handled as Next, so the rewards are still shown.
        /// </summary>
        public override void OnBackButton() {
            OnNextClicked();
        }
    }
}
