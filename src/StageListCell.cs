/*
 * Fills one stage list entry for a stage and difficulty: title, energy cost, background, stars,
 * next star reward, capturable commander, lock state and max raid boss display. Initialize stores
 * the stage id and click callback, and OnItemClick later passes that id to the callback.
 */
using System.Collections.Generic;

using BridaFen.Common;
using UnityEngine;
using UnityEngine.UI;

public class StageListCell : MonoBehaviour
{
    [SerializeField]
    private Text titleLabel;

    [SerializeField]
    private Text requiredEnergy;

    [SerializeField]
    private ItemThumbnail commanderFace;

    [SerializeField]
    private BBButton button;

    [SerializeField]
    private RewardSlot oneTimeReward;

    [SerializeField]
    private StageCellBackgroundProxy bgProxy;

    [SerializeField]
    private RarityComponent rarityComponent;

    [SerializeField]
    private GameObject commander;

    [SerializeField]
    private GameObject overlay;

    [SerializeField]
    private StageStarsController starsController;

    [SerializeField]
    private MaxLevelRaidBossPerStageController maxLevelRaidBossPerStageController;

    /// <summary>
    /// Set in Initialize and passed to the click callback.
    /// </summary>
    public long StageId { get; private set; }

    /// <summary>
    /// Stage info is looked up by stage id and difficulty, so the same stage shows different costs
    /// and stars per difficulty. Each call replaces any earlier callback, and a null onClick makes
    /// clicks do nothing.
    /// </summary>
    public void Initialize(ThriftMasterData.Stage stage, int difficulty, int numOfStars, GamerProgress.StatusType status, System.Action<long> onClick = null)
    {
        titleLabel.text = stage.Name;
        StageId = stage.Id;

        ThriftMasterData.MasterData masterData = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();
        ThriftMasterData.StageInfo stageInfo = masterData.GetStageInfo(stage.Id, difficulty);
        requiredEnergy.text = stageInfo.EnergyCost.ToString();
        bgProxy.LoadBackground(stage.CellBgImageId);

        starsController.ShowStars(numOfStars, stageInfo.GetMaxPossibleStars());
        SetNextStarReward(stageInfo, numOfStars);

        SetCapturable(stage);
        
        SetStatus(status);
        maxLevelRaidBossPerStageController.SetMaxRaidBossToFound(stageInfo.StageId);
        onItemClicked = onClick;
    }

    private event System.Action<long> onItemClicked;

    public void OnItemClick()
    {
        if (onItemClicked != null)
        {
            onItemClicked(StageId);
        }
    }

    private void SetStatus(GamerProgress.StatusType status)
    {
        // Locked and Blocked stages are shown greyed out and cannot be clicked; all other statuses
        // stay interactive.
        var isEnabled = status != GamerProgress.StatusType.Locked && status != GamerProgress.StatusType.Blocked;
        button.interactable = isEnabled;
        
        overlay.SetActive(!isEnabled);
    }

    /// <summary>
    /// Example: with 2 stars, if GetNextStarReward(2) returns 15, reward 15 is built and its first
    /// item fills the slot.
    /// </summary>
    private void SetNextStarReward(ThriftMasterData.StageInfo stageInfo, int currentStars)
    {
        GamerReward.RewardItem rewardItem = null;

        // Ids of 0 or below mean no further star reward, so the reward slot is hidden.
        int rewardId = stageInfo.GetNextStarReward(currentStars);
        if (rewardId > 0)
        {
            var reward = new GamerReward(rewardId);
            List<GamerReward.RewardItem> rewards = reward.GetRewardItemList();
            // Only the first item of the reward is displayed.
            rewardItem = rewards[0];
        }

        oneTimeReward.gameObject.SetActive(rewardItem != null);

        if (rewardItem != null)
        {
            oneTimeReward.Init((Const.ProductType)rewardItem.Type, rewardItem.Id, rewardItem.Quantity);
        }
    }

    /// <summary>
    /// Only the first enemy in the list is shown. A guaranteed spawn wins over random spawns, and
    /// the stage is queried a second time with random spawns only when the first query finds none.
    /// </summary>
    private void SetCapturable(ThriftMasterData.Stage stage)
    {
        List<ThriftMasterData.MasterData.CapturableEnemy> enemies = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().GetCapturableEnemies(stage.Id, includeRandomSpawns: false);
        // A capturable enemy that always spawns is shown with its real face and rarity; one that
        // only spawns at random gets the default face.
        if (enemies.Count > 0)
        {
            commander.SetActive(true);

            ThriftMasterData.MasterData.CapturableEnemy enemy = enemies[0];
            commanderFace.LoadThumbnail(Const.ProductType.Character, enemy.characterStats.Id, Const.CharacterAssetType.Face);
            if(rarityComponent != null)
            {
                rarityComponent.Init(enemy.characterStats.Rarity, enemy.characterStats.EvolutionSteps);
            }
        }
        else if (SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().GetCapturableEnemies(stage.Id, includeRandomSpawns: true).Count > 0)
        {
            commander.SetActive(true);
            rarityComponent.Init(0,0);
            commanderFace.LoadDefaultThumbnailForObject(Const.ProductType.Character, Const.CharacterAssetType.Face);
        }
        else if(commander != null)
        {
            commanderFace.Clear();
            commander.SetActive(false);
            rarityComponent.Init(0,0);
        }
    }
}
