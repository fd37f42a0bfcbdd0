/*
 * Shows a list of rewards one at a time as animated cut-ins. ShowResults stores the array, shows
 * the first reward and then waits until RewardIndex has gone past the end. DisplayReward picks the
 * animator and text for each reward and advances RewardIndex, and OnNextClicked, wired to a
 * button, shows the next reward or pushes the index past the end. Rewards, RewardIndex and
 * CurrentAnimator are shared state between these three.
 */
using UnityEngine;
using System.Collections;
using BridaFen.Supernova.Client;
using ThriftMasterData;

namespace EventCutinScene
{

    public class RewardCutinHandler: MonoBehaviour
    {
        private const float rewardIncreaseDuration = 1f;
        /// <summary>
        /// Quantities above 9 count up from 0; 9 or less are printed at once.
        /// </summary>
        private const int minRewardAmount = 9;

        public Animator StateCoins;
        public Animator StateExperience;
        public Animator StateSigil;
        public Animator StateEventPoint;
        public Animator StateProduct;

        public UILabel RewardTitleLabel;
        public UILabel RewardAmountLabel;

        public BBItemThumbnail Thumbnail;

        private Animator CurrentAnimator = null;
        private RewardParam[] Rewards = null;
        private int RewardIndex = 0;

        private void Start()
        {
        }

        public IEnumerator ShowResults(RewardParam[] rewards)
        {
            Rewards = rewards;
            DisplayReward(Rewards[RewardIndex]);

            // With 2 rewards the first display leaves the index at 1. The first click shows reward
            // 2 and sets it to 2, and the second click sets it to 3, which ends this wait.
            while (RewardIndex <= Rewards.Length)                      
            {
                yield return 0;
            }
            yield return 0;
        }

        /// <summary>
        /// Sets the title and sound, chooses the animator and description from the reward type,
        /// then shows either a count-up or static text.
        /// </summary>
        private void DisplayReward(RewardParam reward)
        {
            RewardTitleLabel.text = reward.Title;
            string rewardDesc = string.Empty;
            bool bShowAnimatedText = true;

            Singleton<SoundManager>.Instance.PlaySoundEffect(SoundManager.SoundEffect.GetReward);
            switch (reward.RewardType)
            {
                case Const.RewardType.Xp:
                    CurrentAnimator = StateExperience;
                    rewardDesc = Localization.instance.Get("ui_exp_caps");

                    break;

                case Const.RewardType.Ep:
                    CurrentAnimator = StateEventPoint;
                    rewardDesc = "Event Points";

                    break;

                // Product starts with the product animator; the inner switch changes this to coins
                // for Item and to sigil for InAppCurrency.
                case Const.RewardType.Product:
                    CurrentAnimator = StateProduct;

                    MasterData masterData = ModelManager.Instance.Get<MasterData>();
                    switch (reward.ProductType)
                    {
                        case Const.ProductType.Character:
                            CurrentAnimator = StateProduct;
                            Character characterData = masterData.Character[reward.ProductId];
                            
                            rewardDesc = characterData.Name;
                            Thumbnail.LoadThumbnail(reward.ProductType, reward.ProductId);
                            // Characters, gear and souls show their name with a thumbnail, without
                            // the quantity.
                            bShowAnimatedText = false;

                            break;

                        case Const.ProductType.Gear:
                            CurrentAnimator = StateProduct;
                            Gear gearData = masterData.Gear[reward.ProductId];
                            
                            rewardDesc = gearData.Name;
                            Thumbnail.LoadThumbnail(reward.ProductType, reward.ProductId);
                            bShowAnimatedText = false;
                            break;

                        case Const.ProductType.Soul:
                            CurrentAnimator = StateProduct;
                            Souls soulData = masterData.Souls[reward.ProductId];

                            rewardDesc = soulData.Name;
                            // Souls use the overload that also takes the image category.
                            Thumbnail.LoadThumbnail(Const.ImageCategory.Product, reward.ProductType, reward.ProductId);
                            bShowAnimatedText = false;
                            break;

                        case Const.ProductType.Item:
                            CurrentAnimator = StateCoins;
                            rewardDesc = Localization.instance.Get("ui_gold_caps");
                            break;

                        case Const.ProductType.InAppCurrency:
                            CurrentAnimator = StateSigil;
                            rewardDesc = Localization.instance.Get("ui_blood_sigil");

                            // A quantity of 2 or more appends "s" to the localized sigil text.
                            if (reward.Quantity > 1)
                            {
                                rewardDesc += "s";
                            }

                            break;
                    }

                    break;
            }

            if (bShowAnimatedText)
            {
                // Runs as a separate coroutine, so DisplayReward returns at once while the number
                // counts up.
                StartCoroutine(ShowRewardAmount(reward.Quantity, rewardDesc, rewardIncreaseDuration));
            }
            else
            {
                RewardAmountLabel.text = rewardDesc;
            }

            CurrentAnimator.gameObject.SetActive(true);
            CurrentAnimator.CrossFade("Enter", 0f);

            // Incremented after display, so RewardIndex always points at the next reward to show.
            RewardIndex++;
        }

        private IEnumerator ShowRewardAmount(int rewardQuantity, string rewardDesc, float duration)
        {
            float timeElapsed = 0;
            if (rewardQuantity > minRewardAmount)
            {
                // animate the reward amount
                while (timeElapsed < duration)
                {
                    timeElapsed += Time.deltaTime;

                    // Quantity 100 over 1 second shows 25 after 0.25 seconds. Mathf.Lerp clamps
                    // its factor to 1, so the last frame shows the full 100 even if elapsed time
                    // overshoots.
                    int amount = (int)Mathf.Lerp(0, rewardQuantity, timeElapsed / duration);

                    RewardAmountLabel.text = string.Format("{0} {1}", amount, rewardDesc);

                    yield return null;
                }
            }
            else
            {
                RewardAmountLabel.text = string.Format("{0} {1}", rewardQuantity, rewardDesc);
            }
        }

        public void OnNextClicked()
        {
            // Hides the current reward and the handler, then turns the handler back on only if
            // another reward remains.
            CurrentAnimator.gameObject.SetActive(false);
            gameObject.SetActive(false);

            if (RewardIndex < Rewards.Length)
            {
                gameObject.SetActive(true);
                DisplayReward(Rewards[RewardIndex]);
            }
            else
            {
                // This extra step pushes RewardIndex past Rewards.Length, which releases the wait
                // loop in ShowResults.
                RewardIndex++;
            }
        }
    }
}
