/*
 * Fills a scroll list with one cell per PvP tier whenever the model changes. Tiers below the
 * gamer's are marked cleared with five stars, the gamer's own tier shows its current star count,
 * and higher tiers are locked. Choosing a cell opens the PvP match scene for that tier.
 */
using BridaFen.Common;
using BridaFen.MVP;
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;

public class PvpListSceneController : SceneController<PvpListSceneModel>
{
	public VerticalLayoutGroup layout;

	public GameObject cellPrefab;

	public ScrollRect scrollRect;

	protected override void SceneController_OnModelChanged()
	{
		// This must run first so that GamerPvpTier and GamerPvpStarCount are current before the
		// loop reads them.
		model.RefreshPvpInfoFromGamer();
		int gamerPvpTier = model.GamerPvpTier;
		// Tiers are numbered from 1 up to TotalPvpTiers inclusive.
		for (int i = 1; i <= model.TotalPvpTiers; i++)
		{
			GameObject gameObject = AddListCell(cellPrefab);
			int stars = 0;
			if (i < gamerPvpTier)
			{
				stars = 5;
			}
			if (i == gamerPvpTier)
			{
				stars = model.GamerPvpStarCount;
			}
			string name = model.GetTier(i).Name;
			bool unlocked = i <= gamerPvpTier;
			bool cleared = i < gamerPvpTier;
			EventPvpBoost raceBoosts = model.GetRaceBoosts(i);
			PvpListCell component = gameObject.GetComponent<PvpListCell>();
			component.Initialize(unlocked, cleared, name, i, stars, raceBoosts, OnItemSelected);
		}
		// Scrolls toward the gamer's tier, where 1 is the top of the list. Example: tier 3 of 10
		// gives 0.7.
		scrollRect.verticalNormalizedPosition = 1f - (float)gamerPvpTier / (float)model.TotalPvpTiers;
	}

	private GameObject AddListCell(GameObject prefab)
	{
		GameObject gameObject = Object.Instantiate(prefab);
		gameObject.transform.SetParent(layout.transform);
		// Local position and scale are reset after parenting, and the layout group places the
		// cell.
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		return gameObject;
	}

	private void OnItemSelected(int tier)
	{
		// Every selection opens a squad LP match with no matchup type, carrying the list's event
		// and the chosen tier.
		PvpMatchSceneModel data = new PvpMatchSceneModel(Const.PvpMatchupType.NONE, Const.PvpBattleType.SQUAD, Const.PvpRankType.LP, model.CurrentEvent, tier);
		Singleton<MVPStack>.Instance.Push(new Scene(SceneName.PvpMatchScene, data), StackBehaviour.None);
	}
}
