/*
 * Lists the UGS deck tiers as cells, locking any tier whose start power exceeds the player's UGS
 * power, then loads a background bundle and gives each cell the sprite for its tier. Tapping an
 * unlocked cell searches for an opponent in that tier for the current UGS event and blocks input
 * meanwhile. Success opens the stage detail scene; failure restores input.
 */
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using System.Collections.Generic;
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;

public class UgsListSceneController : SceneController<UgsListSceneModel>
{
	/// <summary>
	/// Formatted with a tier id, so tier 3 looks up the sprite named ugs_tier_bg_3.
	/// </summary>
	private const string cellBgSpriteKey = "ugs_tier_bg_{0}";

	[SerializeField]
	private Transform layout;

	[SerializeField]
	private GameObject cellPrefab;

	[SerializeField]
	private SpriteLibraryProxy bgImageProxy;

	private List<UgsTierListCell> cellList = new List<UgsTierListCell>();

	/// <summary>
	/// Redirects push the list with no model: the tiers and the player's UGS power as they are now.
	/// </summary>
	protected override UgsListSceneModel MakeDefaultModel()
	{
		return new UgsListSceneModel();
	}

	protected override void SceneController_OnModelChanged()
	{
		SoundManager.Instance.PlayMusic(SoundManager.BGM.Home);
		UpdateView();
	}

	private void UpdateView()
	{
		foreach (KeyValuePair<int, UgsDeckTier> kv in model.UgsTiers)
		{
			GameObject go = Instantiate(cellPrefab);
			UgsTierListCell cell = go.GetComponent<UgsTierListCell>();
			if (cell != null)
			{
				// A tier with start power 5000 is locked for a player with power 4200 and open at
				// power 5000 or more.
				bool isLocked = kv.Value.StartPower > model.PlayerUgsPower;
				cell.Init(kv.Value, isLocked, OnCellClick);
				go.transform.SetParent(layout);
				go.transform.localScale = Vector3.one;
				cellList.Add(cell);
			}
		}
		bgImageProxy.LoadBackground("Assets/AssetBundles/Ugs/tierList/tierList_ab.prefab", OnBgSpritesLoaded);
	}

	private void OnBgSpritesLoaded(GameObject instance)
	{
		if (instance != null)
		{
			SpriteLibrary lib = instance.GetComponent<SpriteLibrary>();
			if (lib != null)
			{
				foreach (UgsTierListCell cell in cellList)
				{
					var k = string.Format(cellBgSpriteKey, cell.Tier.TierId);
					var sprite = lib.GetSprite(k);
					cell.SetBackground(sprite);
				}
			}

			// Only the sprites are kept: the loaded instance is destroyed once they are assigned,
			// and if it is null the cells keep their current backgrounds.
			Destroy(instance);
		}
	}

	private void OnCellClick(UgsDeckTier tier)
	{
		EventStatus.Event currentEvent = SuperNovaModelManager.Instance.Get<EventStatus>().GetCurrentUgsEvent();
        if (currentEvent != null)
        {
			long stageId = currentEvent.GetDefaultStageId();
			BBUtils.SetRaycastEnabled(gameObject, false);
			UgsManager.SearchByTier(currentEvent.Id, tier.TierId, stageId, 1, 0, OnSearchSuccess, OnSearchFailed);
		}
	}

	private void OnSearchSuccess(UgsSearchResponse response)
	{
		UgsStageDetailModel sceneModel = new UgsStageDetailModel(response, Const.UgsSearchType.TierSearch, string.Empty);
		MVPStack.Instance.Push(new Scene(SceneName.UgsStageDetailScene, sceneModel));
	}

	private void OnSearchFailed(int errCode, string errMessage)
	{
		BBUtils.SetRaycastEnabled(gameObject, true);
	}
}
