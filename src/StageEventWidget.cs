/*
 * Shows event progress during a stage: event points, leaderboard and guild ranks, points left to
 * the next reward, and a roll-out panel with that reward's thumbnail. Refresh clears everything
 * through Reset and then fills it from the gamer's event data. OnRolloutClick toggles the panel
 * only while a next reward was found.
 */
using BridaFen.Supernova.Client;
using UnityEngine;
using UnityEngine.UI;
using ThriftMasterData;
using BridaFen.Common;

public class StageEventWidget : MonoBehaviour {
    const string EventRolloutClip = "RollOut";
    const string EventRollinClip = "RollIn";

    [SerializeField] Text _eventPointLabel;
    [SerializeField] Text _leaderboardRankLabel;
    [SerializeField] Text _guildRankLabel;
    [SerializeField] Text _epToGoLabel;
    [SerializeField] Text _epTitleLabel;
    [SerializeField] ItemThumbnail _itemThumbnail;
    [SerializeField] Animator _rolloutAnimator;
    [SerializeField] Image _rolloutArrow;
    [SerializeField] GameObject _leaderboardRankObject;
    [SerializeField] GameObject _guildRankObject;

    [SerializeField] EquipmentBgComponent _equipmentBgComponent;

    private int _eventId;
    private bool _isNextRewardExist;

    public void Refresh(int eventId)
    {
        // Clearing first means a missing event leaves the labels empty and the rollout click
        // disabled.
        Reset();

        _eventId = eventId;

        EventData eventData = SuperNovaModelManager.Instance.Get<Gamer>().GetGamerEvent(_eventId);
        EventStatus.Event eventStatus = EventStatus.Event.GetEvent(_eventId);

        if (eventData != null)
        {
            // Event point
            GamerReward.RewardItem nextRewardItem;
            // The next reward is found from the event score on the solo point type, while the
            // point label shows the current stage's Ep instead.
            var nextEp = EpRewards.GetNextGamerRewardItem(_eventId, eventData.Score,Const.EventPointType.Solo, out nextRewardItem);

            var stage = SuperNovaModelManager.Instance.Get<GamerCurrentStage>();
            _eventPointLabel.text = Const.FormatEp(stage.Ep);

            // LB Rank
            if (eventStatus.EnableLb)
            {
                // A rank of zero or below shows "--".
                _leaderboardRankLabel.text = eventData.Rank <= 0 ? "--" : eventData.Rank.ToString();
            }

            _leaderboardRankObject.SetActive(eventStatus.EnableLb);

            // guild Rank
                Guild guild = SuperNovaModelManager.Instance.Get<Guild>();
				// The guild row appears only when the event has a guild leaderboard and a guild
				// model exists; missing guild event data also shows "--".
				bool shouldShowGuild = eventStatus.EnableGuildLb && guild != null;

				if (shouldShowGuild)
				{
					GuildEventData datum = guild.GetGuildEventData(eventId);
					_guildRankLabel.text = datum == null || datum.Rank <= 0 ? "--" : datum.Rank.ToString();
				}

			_guildRankObject.SetActive(shouldShowGuild);

			_epToGoLabel.text = string.Format(BBLocalization.Get("ui_event_stage_widget_ep_to_go"), Const.FormatEp(nextEp));

            // Enable / disable Rollout
            if (nextRewardItem != null)
            {
                // The arrow is shown and the panel rolls out at once; the reward's type and id
                // drive both the rarity background and the face thumbnail.
                EnableRollout(true);
                _isNextRewardExist = true;

                var nextRewardType = (Const.ProductType) nextRewardItem.Type;
                _equipmentBgComponent.SetRarityBg(nextRewardType, nextRewardItem.Id);
                _itemThumbnail.LoadThumbnail(nextRewardType, nextRewardItem.Id, Const.CharacterAssetType.Face);
            }
            else
            {
                EnableRollout(false);
            }
        }
    }

    public void OnRolloutClick()
    {
        if (_isNextRewardExist)
        {
            // Checks layer 0's current state, so a click during the roll-out state plays roll-in
            // and any other state plays roll-out; the zero cross-fade time switches instantly.
            if (_rolloutAnimator.GetCurrentAnimatorStateInfo(0).IsName(EventRolloutClip))
            {
                _rolloutAnimator.CrossFade(EventRollinClip, 0.0f);
            }
            else
            {
                _rolloutAnimator.CrossFade(EventRolloutClip, 0.0f);
            }
        }
    }

    private void Reset()
    {
        _epTitleLabel.text = BBLocalization.Get("ui_event_stage_widget_ep_title");
        _eventPointLabel.text = string.Empty;
        _leaderboardRankLabel.text = string.Empty;
        _guildRankLabel.text = string.Empty;
        _epToGoLabel.text = string.Empty;
        _isNextRewardExist = false;
        _eventId = 0;
    }

    private void EnableRollout(bool enable)
    {
        _rolloutArrow.enabled = enable;
        _rolloutAnimator.CrossFade(enable ? EventRolloutClip : EventRollinClip, 0.0f);
    }
}
