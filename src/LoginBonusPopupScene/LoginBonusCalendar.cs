/*
 * Lays out a month calendar of daily login rewards as a grid of colCount by rowCount cells inside
 * a width by height area. Assigning Model disables the button, derives the cell size, starts
 * SetupRewards when a claim result is present, and then draws the grid lines with SetupLayout.
 * SetupRewards reads the gamer's daily bonus progress and the master data reward table, and places
 * one reward box per day. It checks the days before the gamer's recorded day and animates that day
 * through AnimateReward. The button is enabled only once SetupRewards gets past its data checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LoginBonusPopupScene {
    public class LoginBonusCalendar : MonoBehaviour {

        public GameObject RewardBoxPrefab;
        public GameObject HLinePrefab;
        public GameObject VLinePrefab;
        public UIButton button;

        public int colCount, rowCount;
        public int width, height;

        public UILabel monthLabel;

        /// <summary>
        /// Size of one cell, set in the Model setter before either grid builder uses it.
        /// </summary>
        float itemWidth, itemHeight;

        PopupDataModel model;
        public PopupDataModel Model {
            // Cell size example: width 700 and colCount 7 give itemWidth 100. With no claim result
            // no reward boxes are made and the button stays disabled, but the grid lines are still
            // drawn.
            set {
                this.model = value;
                button.enabled = false;
                itemWidth = (float)width / colCount;
                itemHeight = (float)height / rowCount;
                if (model.claimResult != null) {
                    StartCoroutine(SetupRewards(model.claimResult.CampaignId));
                }
                SetupLayout();
            }
        }

        IEnumerator SetupRewards(int campaignId) {
            var gamer = BridaFen.Supernova.Client.ModelManager.Instance.Get<Gamer>();
            var masterdata = BridaFen.Supernova.Client.ModelManager.Instance.Get<ThriftMasterData.MasterData>();

            // Missing master data or no daily bonus entries ends the coroutine here, so no reward
            // boxes are made and the button stays disabled.
            if (masterdata == null || gamer.DailyBonuses == null || gamer.DailyBonuses.Count == 0) {
                yield break;
            }

            var campaign = masterdata.DailyBonusCampaign.Find(c => c.CampaignId == campaignId);
            monthLabel.text = campaign.Title;

            var rewardTable = masterdata.GetDailyBonusRewardTable(campaignId);
            button.enabled = true;

            // Day numbers run row by row, one per cell; a day with no rewards leaves its cell
            // empty.
            int day = 1;
            for (int j = 0; j < rowCount; j++) {
                for (int i = 0; i < colCount; i++) {
                    // The gamer's DailyBonuses dictionary is looked up with the campaign id as a
                    // string.
                    var campaignKey = campaignId.ToString();
                    var dailyReward = rewardTable[day];
                    if(dailyReward == null) {
                        continue;
                    }
                    var rewards = masterdata.GetRewards(dailyReward.RewardId);
                    if (rewards.Count == 0) {
                        day++;
                        continue;
                    }
                    // Only the first reward of a day is shown in its cell.
                    var reward = rewards[0];
                    var rewardBox = Instantiate(RewardBoxPrefab) as GameObject;

                    var icon = rewardBox.transform.FindChild("icon");
                    var proxy = icon.GetComponent<NGUITextureProxy>();
                    proxy.ChangeAsset(AssetPath.GetProductAssetPath((Const.ProductType)reward.ProductType, reward.ProductId));
                    var texture = icon.GetComponent<UITexture>();
                    texture.width = (int)itemWidth;
                    texture.height = (int)itemHeight;
                    texture.pivot = UIWidget.Pivot.BottomLeft;
                    texture.depth = 8;
                    icon.transform.localPosition = Vector3.zero;
                    rewardBox.transform.parent = transform;
                    // Cells fill from the top-left. With width 700, height 500 and 100-unit cells,
                    // i = 2 and j = 0 give x = -350 + 200 = -150 and y = 250 - 100 = 150, the
                    // bottom-left corner of that cell, which matches the icon's bottom-left pivot.
                    rewardBox.transform.localPosition = new Vector3(-width / 2 + i * itemWidth, height / 2 - (1 + j) * itemHeight, 0);
                    rewardBox.transform.localScale = Vector3.one;

                    var dayLabel = rewardBox.transform.FindChild("day").GetComponent<UILabel>();
                    var checkIcon = rewardBox.GetComponent<UISprite>();

                    Gamer.DailyBonus bonus;
                    if (gamer.DailyBonuses.TryGetValue(campaignKey, out bonus)) {
                        var dailyBonusDay = bonus.Day;
                        // Days before the recorded bonus day get a check. The recorded day itself
                        // is checked and animated by AnimateReward, and later days stay unchecked.
                        checkIcon.enabled = day < dailyBonusDay;
                        if (day == dailyBonusDay) {
                            AnimateReward(rewardBox);
                        }
                    } else
                    {
                        // With no progress stored for this campaign, no day is checked.
                        checkIcon.enabled = false;
                    }
                    dayLabel.text = day.ToString();
                    day++;
                }
            }

            yield return null;
        }

        /// <summary>
        /// Marks the recorded day. The box needs a UISprite on its root and a child named
        /// particles_check that has a ParticleSystem.
        /// </summary>
        void AnimateReward(GameObject rewardBox) {
            var checkIcon = rewardBox.GetComponent<UISprite>();
            var checkIconEffect = rewardBox.transform.FindChild("particles_check").GetComponent<ParticleSystem>();

            checkIcon.enabled = true;
            checkIconEffect.Play();
            SoundManager.Instance.PlaySoundEffect(SoundManager.SoundEffect.GetReward);
        }

        /// <summary>
        /// Draws only the interior lines, colCount - 1 vertical and rowCount - 1 horizontal, on the
        /// same boundaries as the reward cells. With colCount 7 and width 700, the vertical lines
        /// sit at x = -250, -150 and so on up to 250, and the horizontal ones are counted up from
        /// the bottom edge.
        /// </summary>
        void SetupLayout() {
            for (int i = 1; i < colCount; i++) {
                var vline = Instantiate(VLinePrefab) as GameObject;
                vline.transform.parent = transform;
                vline.transform.localPosition = new Vector3(-width / 2 + i * itemWidth, 0, 0);
                vline.transform.localScale = Vector3.one;
            }

            for (int j = 1; j < rowCount; j++) {
                var hline = Instantiate(HLinePrefab) as GameObject;
                hline.transform.parent = transform;
                hline.transform.localPosition = new Vector3(0, -height / 2 + j * itemHeight, 0);
                hline.transform.localScale = Vector3.one;
            }
        }
    }
}
