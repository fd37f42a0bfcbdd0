/*
 * Plays the stat-boost cutins at battle start for leader-skill boosts, race-match boosts and
 * battle-event boosts. Each public coroutine reads boost data from the model and builds a display
 * coroutine that drives the battle controller's commander selectors. It then passes that
 * coroutine, a localized title and HideAllBoosts to EventCutinManager.ShowBattleBoostCutin.
 * ShowStatBoosts either shows one shared value or cycles through the stats within the same
 * 1.2-second budget. Init must run before any coroutine, because every path reads model and
 * battleController.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using static BattleEvent;

[RequireComponent(typeof(BattleBaseController))]
public class BoostEffectController : MonoBehaviour
{
	/// <summary>
	/// Seconds each boost display stays up. When the stats differ, ShowStatBoosts splits this time
	/// evenly between them.
	/// </summary>
	private const float boostDuration  = 1.2f;

	private BattleBaseModel       model;
	private BattleBaseController  battleController;

	public void Init(BattleBaseController battleController, BattleBaseModel model)
	{
		this.battleController = battleController;
		this.model = model;
	}

	/// <summary>
	/// The cutin plays when the player has any leader-skill stat boost, or when the opponent has
	/// one and showOpponentBoosts is true. Otherwise the coroutine only yields a single frame.
	/// </summary>
	public IEnumerator ShowLeaderSkillBoosts(bool showOpponentBoosts)
	{
		var playerBoostData                = model.GetLeaderSkillBoosts(Const.Team.Player);
		var playerHasBoosts                = playerBoostData.stats.Count > 0;

		var opponentBoostData              = model.GetLeaderSkillBoosts(Const.Team.Enemy);
		var opponentHasBoosts              = opponentBoostData.stats.Count > 0;

		bool showCutin                     = playerHasBoosts || (opponentHasBoosts && showOpponentBoosts);

		if (showCutin)
		{
			var coroutine = ShowLeaderSkillBoosts(showOpponentBoosts, playerBoostData, opponentBoostData);
			yield return StartCoroutine(EventCutinManager.ShowBattleBoostCutin(BBLocalization.Get("ui_leaderskill_cutin"), boostDuration, coroutine, HideAllBoosts));
		}

		yield return 0;
	}

	/// <summary>
	/// Only positive boosts enter the dictionary, in the order Attack, Defense, Wisdom. An event
	/// with attack 0.2 and defense 0 gives one entry. There are at most three entries, so
	/// AllStatsSameBoost (which needs four) is false here and the stats are shown one by one.
	/// </summary>
	public IEnumerator ShowBattleEventBoosts(BattleEventStatsBoost boosts)
	{
		var stats = new Dictionary<Const.Stats, float>();

		if (boosts.AttackBoost > 0f)
		{
			stats.Add(Const.Stats.Attack, boosts.AttackBoost);
		}
		if (boosts.DefenseBoost > 0f)
		{
			stats.Add(Const.Stats.Defense, boosts.DefenseBoost);
		}
		if (boosts.WisdomBoost > 0f)
		{
			stats.Add(Const.Stats.Wisdom, boosts.WisdomBoost);
		}

		var coroutine = ShowBoostsOnAllUnits(stats);
		yield return StartCoroutine(EventCutinManager.ShowBattleBoostCutin(BBLocalization.Get(boosts.Title), boostDuration, coroutine, HideAllBoosts));
	}

	/// <summary>
	/// Both teams' selectors show the same boosts and run in parallel, with race and affinity both
	/// passed as 0.
	/// </summary>
	IEnumerator ShowBoostsOnAllUnits(Dictionary<Const.Stats, float> boosts)
	{
		yield return Extensions.StartCoroutineParallel
		(
			this,
			ShowStatBoosts(battleController.playerSelectors, boosts, 0, 0),
			ShowStatBoosts(battleController.opponentSelectors, boosts, 0, 0)
		);
	}

	/// <summary>
	/// Starts each side's display without waiting for it and returns after one frame. The opponent
	/// side starts only when it has boosts and showOpponentBoosts is true.
	/// </summary>
	private IEnumerator ShowLeaderSkillBoosts(bool showOpponentBoosts, BattleBaseModel.LeaderSkillData playerBoostData, BattleBaseModel.LeaderSkillData opponentBoostData)
	{
		if (playerBoostData.stats.Count > 0)
		{
			StartCoroutine(ShowStatBoosts(battleController.playerSelectors, playerBoostData.stats, playerBoostData.race, playerBoostData.affinity));
		}

		if (opponentBoostData.stats.Count > 0)
		{
			if (showOpponentBoosts)
			{
				StartCoroutine(ShowStatBoosts(battleController.opponentSelectors, opponentBoostData.stats, opponentBoostData.race, opponentBoostData.affinity));
			}
		}

		yield return 0;
	}

	/// <summary>
	/// Returns at once when the model reports no race boosts. Otherwise the cutin plays only if
	/// some player character, or some enemy character when showOpponentBoosts is true, has a race
	/// listed by GetMatchingRaces.
	/// </summary>
	public IEnumerator ShowRaceMatchBoosts(bool showOpponentBoosts)
	{
		Dictionary<int, float> boosts = model.GetRaceMatchBoosts();
		if (boosts.Count <= 0)
		{
			yield break;
		}

		List<int> matchingRaces = model.GetMatchingRaces();

		// Linear scan over the race list, which is fetched once and reused for every character
		// checked.
		System.Func<BattleCharacter, bool> IsCharacterBoosted = (battleCharacter) =>
		{
			foreach (var race in matchingRaces)
			{
				if (race == battleCharacter.Character.Race)
				{
					return true;
				}
			}
			return false;
		};

		bool playerBoosted = false;
		bool enemyBoosted = false;

		foreach (var character in model.GetBattleCharacters(Const.Team.Player))
		{
			if (IsCharacterBoosted(character))
			{
				playerBoosted = true;
				break;
			}
		}

		if (showOpponentBoosts)
		{
			foreach (var character in model.GetBattleCharacters(Const.Team.Enemy))
			{
				if (IsCharacterBoosted(character))
				{
					enemyBoosted = true;
					break;
				}
			}
		}

		bool hasCharacterBoosted = playerBoosted || (showOpponentBoosts && enemyBoosted);

		if (hasCharacterBoosted)
		{
			var coroutine = ShowRaceBoosts(playerBoosted, showOpponentBoosts && enemyBoosted, boosts);
			yield return StartCoroutine(EventCutinManager.ShowBattleBoostCutin(BBLocalization.Get("ui_race_match_cutin"), boostDuration, coroutine, HideAllBoosts));
		}

		yield return 0;
	}

	/// <summary>
	/// Race and affinity icons are set first and then the boost values are shown. The method ends
	/// with HideAllBoosts, which clears both teams, not just the selectors passed in.
	/// </summary>
	private IEnumerator ShowStatBoosts(List<BattleCommanderSelector> selectors, Dictionary<Const.Stats, float> boosts, int race, int affinity)
	{
		ShowRaceAndAffinityMatch(selectors, race, affinity);

		if (AllStatsSameBoost(boosts))
		{
			float boost = boosts.First().Value;
			ShowBoostOnCommanderSelectors(selectors, null, boost, race, affinity);
			yield return new WaitForSeconds(boostDuration);
		}
		else
		{
			// Example: Attack 0.1, Defense 0.2 and Wisdom 0.1 differ, so each is shown for 1.2 / 3
			// = 0.4 seconds with its own stat icon.
			float singleBoostDuration = boostDuration / boosts.Count;

			// Show stats individually
			foreach (KeyValuePair<Const.Stats, float> kv in boosts)
			{
				string iconName = AssetPath.GetStatIconPath(kv.Key);
				ShowBoostOnCommanderSelectors(selectors, iconName, kv.Value, race, affinity);
				yield return new WaitForSeconds(singleBoostDuration);
			}
		}

		HideAllBoosts();
	}

	private IEnumerator ShowRaceBoosts(bool playerBoosted, bool enemyBoosted, Dictionary<int, float> raceBoosts)
	{
		if (playerBoosted)
		{
			StartCoroutine(ShowRaceStatBoosts(battleController.playerSelectors, raceBoosts));
		}

		if (enemyBoosted)
		{
			StartCoroutine(ShowRaceStatBoosts(battleController.opponentSelectors, raceBoosts));
		}

		yield return 0;
	}

	/// <summary>
	/// Looks up each selector's character race in raceBoosts. A match gets only the race icon (no
	/// affinity icon), the buff halo and the value with no stat icon. Any other selector gets a
	/// transparent halo and no boost. The boosts are cleared after 1.2 seconds.
	/// </summary>
	private IEnumerator ShowRaceStatBoosts(List<BattleCommanderSelector> selectors, Dictionary<int, float> raceBoosts)
	{
		foreach (BattleCommanderSelector selector in selectors)
		{
			float boost = 0f;
			if (raceBoosts.TryGetValue(selector.GetBattleCharacter().Character.Race, out boost))
			{
				selector.ShowRaceAndAffinityIcons(true, false);
				selector.SetHaloColor(Const.StatsBuffColor);
				selector.ShowBoost(null, boost);
			}
			else
			{
				selector.SetHaloColor(new Color(0, 0, 0, 0));
				selector.HideBoost();
			}
		}
		yield return new WaitForSeconds(boostDuration);
		HideAllBoosts();
	}

	/// <summary>
	/// Also passed to the cutin as its hide callback. It resets halo and boost on every selector of
	/// both teams.
	/// </summary>
	private void HideAllBoosts()
	{
		foreach (var selector in battleController.playerSelectors)
		{
			selector.ResetHaloColor();
			selector.HideBoost();
		}
		foreach (var selector in battleController.opponentSelectors)
		{
			selector.ResetHaloColor();
			selector.HideBoost();
		}
	}

	/// <summary>
	/// A null iconName shows the value without a stat icon, which is used when all stats share one
	/// boost. Selectors whose character fails the race and affinity match get a transparent halo,
	/// not the reset colour.
	/// </summary>
	private void ShowBoostOnCommanderSelectors(List<BattleCommanderSelector> selectors, string iconName, float boostAmount, int leaderRace, int leaderAffinity)
	{
		foreach (var selector in selectors)
		{
			BattleCharacter bc = selector.GetBattleCharacter();
			if (bc.Character.IsRaceAndAffinityMatch(leaderRace, leaderAffinity))
			{
				// Active leader skill
				selector.SetHaloColor(Const.StatsBuffColor);
				selector.ShowBoost(iconName, boostAmount);
			}
			else
			{
				// No active leader skill
				selector.SetHaloColor(new Color(0, 0, 0, 0));
				selector.HideBoost();
			}
		}
	}

	/// <summary>
	/// True only with exactly four entries that are all equal and nonzero. Example: four stats at
	/// 0.1 give true. Three equal stats, or four at 0, give false.
	/// </summary>
	private bool AllStatsSameBoost(Dictionary<Const.Stats, float> boosts)
	{
		if (boosts.Count == 4)
		{
			float first = boosts.First().Value;

			foreach (KeyValuePair<Const.Stats, float> kv in boosts)
			{
				if (first != kv.Value)
				{
					return false;
				}
			}
			return first != 0;
		}
		return false;
	}


	/// <summary>
	/// Only selectors whose character matches the leader's race and affinity are changed. The race
	/// icon shows only when leaderRace is nonzero, and the affinity icon only when leaderAffinity
	/// is nonzero.
	/// </summary>
	void ShowRaceAndAffinityMatch(List<BattleCommanderSelector> selectors, int leaderRace, int leaderAffinity)
	{
		foreach (var selector in selectors)
		{
			BattleCharacter bc = selector.GetBattleCharacter();
			if (bc.Character.IsRaceAndAffinityMatch(leaderRace, leaderAffinity))
			{
				// Active leader skill
				selector.ShowRaceAndAffinityIcons(leaderRace != 0, leaderAffinity != 0);
			}
		}
	}
}
