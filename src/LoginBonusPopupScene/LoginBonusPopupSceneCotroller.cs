/*
 * Shows each login-bonus gift as its own reward cut-in, one after another. Each cut-in's finish
 * callback calls ShowNextReward again, so the gifts chain without a loop, and after the last one
 * the popup closes and the model's onClose runs. The model field is set only by GetModel, so that
 * must be called before the first ShowNextReward. The back button acts like Next.
 */
using BridaFen.SceneTransitionManager;
using System;
using System.Collections.Generic;
using UnityEngine;
using BridaFen.Supernova.Client;

namespace LoginBonusPopupScene
{
    public class LoginBonusPopupSceneCotroller : PopupController
    {
        public GameObject NextButton;
        public GameObject CloseButton;

        PopupDataModel model;

        private int currentRewardIndex = 0;

        private void Start()
        {
        }

        public override void Awake()
        {
            base.Awake();
            Singleton<StartupManager>.Instantiate();
        }

        public void OnNextClicked()
        {
            ShowNextReward();
        }

        public void ShowNextReward()
        {
            // With 3 gifts the index reaches 3 after the third cut-in, so the next call closes
            // instead of showing a reward.
            if (currentRewardIndex >= model.claimGifts.Length)
            {
                Close();
                if (model.onClose != null)
                {
                    model.onClose();
                }
                return;
            }

            // Post-increment reads the current gift and then advances the index.
            GamerRefreshResponse.DailyBonusDesc.ClaimGift claimGift = model.claimGifts[currentRewardIndex++];
            List<RewardParam> reward = new List<RewardParam>
            {
                new RewardParam(Localization.instance.Get("cutin_reward_title_login"), claimGift.Quantity,
                                Const.RewardType.Product, (Const.ProductType)claimGift.Type, claimGift.Value)
            };

            StartCoroutine(EventCutinManager.ShowRewardCutins(reward.ToArray(), (()=>
                {
                    this.ShowNextReward();
                })));
        }

        public PopupDataModel GetModel()
        {
            model = sceneModel as PopupDataModel;
            return model;
        }

        public override void OnBackButton()
        {
            OnNextClicked();
        }
    }
}
