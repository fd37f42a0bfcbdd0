/*
 * Fills one enemy row of a stage detail view from an enemy spawn. A random spawn shows only a
 * portrait (the leader's if its id is positive, otherwise a default) and the random label. A fixed
 * spawn shows the leader's portrait, rarity and affinity, plus either a capture percentage or a
 * not-capturable marker.
 */
using UnityEngine;
using UnityEngine.UI;
using BridaFen.Common;

public class StageDetailEnemySlot : MonoBehaviour
{
	public Image affinityIcon;
	public GameObject notCaptureObject;
	public GameObject hostilityObject;
	public Text capturePercentageLabel;
	public ItemThumbnail commanderFace;
	public RarityComponent rarityComponent;
	public GameObject randomText;

	private CharacterStats stats;

	public void SetEnemySpawn(ThriftMasterData.EnemySpawn enemySpawn)
	{
		if (enemySpawn.IsRandomSpawn)
		{
			capturePercentageLabel.text = string.Empty;
			affinityIcon.gameObject.SetActive(false);
			notCaptureObject.SetActive(false);
			hostilityObject.SetActive(false);
			rarityComponent.gameObject.SetActive(false);
			randomText.SetActive(true);

			if(enemySpawn.LeaderCharacterId > 0)
			{
				commanderFace.LoadThumbnail(Const.ProductType.Character, enemySpawn.LeaderCharacterId, Const.CharacterAssetType.Portrait);
			}
			else
			{
				commanderFace.LoadDefaultThumbnailForObject(Const.ProductType.Character, Const.CharacterAssetType.Portrait);
			}
		}
		else
		{
			var leaderCharacterId = enemySpawn.LeaderCharacterId;
			var persuadeModel = SuperNovaModelManager.Instance.Get<GamerPersuade>();

			commanderFace.LoadThumbnail(Const.ProductType.Character, leaderCharacterId, Const.CharacterAssetType.Portrait);

			var masterCharacterList = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().Character;
			var masterData = masterCharacterList[leaderCharacterId];
			// These stats are used only to show affinity and rarity.
			stats = new CharacterStats(masterData.Id, 0, -1);

			if (enemySpawn.CanCapture)
			{
				hostilityObject.SetActive(true);
				notCaptureObject.SetActive(false);

				// The percentage is the gamer's persuade progress for this character when one is
				// recorded, otherwise the master data's base friendliness. For example, no entry
				// and a base of 20 shows "20%".
				int friendliness = masterData.BaseFriendliness;
				string key = masterData.Id.ToString();

				if (persuadeModel.Characters.ContainsKey(key))
				{
					friendliness = persuadeModel.Characters[key].Progress;
				}

				capturePercentageLabel.text = string.Format("{0}%", friendliness);
			}
			else
			{
				notCaptureObject.SetActive(true);
				hostilityObject.SetActive(false);
			}

			// The affinity icon is optional and is skipped when it isn't assigned.
			if(affinityIcon != null)
			{
				CharacterStatsBase.SetAffinityIcon(affinityIcon, (Const.Affinity)stats.Character.Affinity);
			}
			rarityComponent.Init(stats.Rarity, stats.EvolutionSteps);
			randomText.SetActive(false);
		}
	}
}
