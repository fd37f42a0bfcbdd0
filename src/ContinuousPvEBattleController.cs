/*
 * Runs a chain of PvE battles in one scene, rebuilding between battles only the side that lost.
 * model.teamToReload controls this: None means a fresh start, Enemy is set after a win, and Player
 * after a loss. SetupScene, StartNormalBattle and the loading screen all check this value.
 * HandleWin and HandleLose play a cutin and run stage events. They then either clear the losing
 * side's selectors and call NextBattle to restart BeginStartupSequence, or return to the stage.
 */
using System.Collections;
using System.Collections.Generic;
using static BattleEvent;

using UnityEngine;

[RequireComponent(typeof(BoostEffectController))]
public class ContinuousPvEBattleController : PvEController 
{
    protected override void SetupScene()
    {
        SetupBattleUnits();

        // With teamToReload at None both sides are built. Otherwise only the named side is built.
        bool setupPlayer = model.teamToReload == Const.Team.None || model.teamToReload == Const.Team.Player;
        bool setupEnemy  = model.teamToReload == Const.Team.None || model.teamToReload == Const.Team.Enemy;
        
        SetupPlayerSelectorButtons (setupPlayer);
        SetupOpponentSelectorButtons (setupEnemy);
        
        // The player units' deselect handler is attached whenever the enemy side is being set up.
        if (setupEnemy)
        {
            foreach (var unit in view.playerUnits)
            {
                unit.SetOnDeselect (this.OnUnitDeselect);
            }
        }

        // Only player selectors built in this pass animate in.
        if (setupPlayer)
        {
            foreach (var selector in playerSelectors)
            {
                view.StartCoroutine(selector.ShowAnimated(true, true));
            }
        }

        view.animationController.Init(model, playerSelectors, opponentSelectors);
    }
    
	/// <summary>
	/// The boss cutin and the transition play only on the first battle of the chain; the boss cutin
	/// also requires that the enemy leader be a RealCommander. Race boosts and then leader-skill
	/// boosts follow, both with opponent boosts hidden. Initial stage events run next, and input is
	/// unblocked only at the end.
	/// </summary>
	protected override IEnumerator StartNormalBattle()
    {
        if (model.IsBossBattle && model.teamToReload == Const.Team.None)
        {
            BattleCharacter boss       = model.GetLeaderCharacter(Const.Team.Enemy);

            if (boss.Character.RealCommander)
            {
                BattleCharacter playerLeader = model.GetLeaderCharacter(Const.Team.Player);
                
                yield return view.StartCoroutine(EventCutinManager.ShowBossBattleCutin(playerLeader.characterId, boss.characterId));
            }
        }

		//	ベージュホールの表示
        if (model.teamToReload == Const.Team.None)
        {
            yield return view.StartCoroutine(view.emTransition.PlayCoroutine());
        }

		// 種族による強化演出
		yield return view.StartCoroutine(boostEffectController.ShowRaceMatchBoosts(false));

        // リーダースキル演出
        yield return view.StartCoroutine(boostEffectController.ShowLeaderSkillBoosts(false));

        // イベント発生
        LinkedList<StageEvent> eventQueue = model.GetInitBattleStageEvents();

        if (eventQueue != null)
        {
            yield return view.StartCoroutine(HandleEvents(eventQueue));
        }

        this.BlockInput (false);
    }

    protected override void NextBattle()
    {
        view.StartCoroutine(BeginStartupSequence());
    }

	protected override void OnAssetDownloadStarted(HashSet<string> assetPaths)
	{
		// The last argument is true only when starting the first battle of the chain.
		ShowLoading(0.5f, LoadingViewModel.HintType.PvE , model.teamToReload == Const.Team.None);
	}

    protected override IEnumerator HandleWin()
    {
        // Set first so the next setup rebuilds only the enemy side.
        model.teamToReload = Const.Team.Enemy;

        if (model.HasMoreBattle() == true)
        {
            yield return view.StartCoroutine(PlayNextBattleCutin());
        }
        else
        {
            //WinResultCutin
            yield return view.StartCoroutine(PlayWinResultCutin());
        }

        LinkedList<StageEvent>  events       = model.GetBattleActionStageEvents();

        if (events != null && events.Count > 0)
        {
            yield return view.StartCoroutine(HandleEvents(events));
        }

        if (model.HasMoreBattle() == true)
        {
            BlockInput(false, false);

            view.forfeitController.setActive(false);

            // Player units reset without being awaited, while enemy selector removal is awaited
            // before NextBattle.
            view.StartCoroutine(ResetAllPlayerUnits());

            yield return view.StartCoroutine(RemoveEnemySelectorButtons());

            NextBattle();
        }
        else
        {
            GoBackToStage();
        }
    }

    protected override IEnumerator HandleLose()
    {
        // After a loss only the player side is rebuilt; the enemy stays in place.
        model.teamToReload = Const.Team.Player;

        if (model.HasMoreBattle() == true)
        {
            yield return view.StartCoroutine(PlayNextBattleCutin());
        }
        else
        {
            //LoseResultCutin
            yield return view.StartCoroutine(PlayLoseResultCutin());
        }

        LinkedList<StageEvent>  events       = model.GetBattleActionStageEvents();

        if (events != null && events.Count > 0)
        {
            yield return view.StartCoroutine(HandleEvents(events));
        }

        if (model.HasMoreBattle() == true)
        {
            BlockInput(false, false);

            view.forfeitController.setActive(false);

            yield return view.StartCoroutine(RemovePlayerSelectorButtons());

            NextBattle();
        }
        else
        {
            GoBackToStage();
        }
    }

    /// <summary>
    /// The steps run in order: reset the units, hide the selectors, destroy the layout children,
    /// then replace the list with an empty one for the next setup to fill.
    /// </summary>
    protected IEnumerator RemovePlayerSelectorButtons()
    {
        // Reset all player units
        yield return view.StartCoroutine(ResetAllPlayerUnits());

        yield return view.StartCoroutine(HideAllSelectors(playerSelectors));

        view.playerSelectorLayout.transform.DestroyChildren();

        playerSelectors = new List<BattleCommanderSelector>();
    }

    protected IEnumerator RemoveEnemySelectorButtons()
    {
        yield return view.StartCoroutine(ResetAllEnemyUnits());

        yield return view.StartCoroutine(HideAllSelectors(opponentSelectors));

        view.opponentSelectorLayout.transform.DestroyChildren();

        opponentSelectors = new List<BattleCommanderSelector>();
    }

    /// <summary>
    /// Waits 0.7 seconds only if at least one unit was assigned, then deselects every player
    /// selector.
    /// </summary>
    public IEnumerator ResetAllPlayerUnits()
    {
        float waitTime = 0f;
        foreach (var unit in view.playerUnits)
        {
            if (unit.IsAssigned)
            {
                unit.Reset(null);
                waitTime = 0.7f;
            }
        }

        if (waitTime > 0f) yield return new WaitForSeconds(waitTime);

        foreach (var selector in playerSelectors)
        {
            selector.SetSelected(false);
        }
    }

    protected IEnumerator ResetAllEnemyUnits()
    {
        float waitTime = 0f;
        foreach (var unit in view.opponentUnits)
        {
            if (unit.IsAssigned)
            {
                waitTime = 0.7f;
                unit.Reset(null);
            }
        }

        if (waitTime > 0f) yield return new WaitForSeconds(waitTime);

        foreach (var selector in opponentSelectors)
        {
            selector.SetSelected(false);
        }
    }
    
    /// <summary>
    /// Example: with three selectors, the first two start hiding one frame apart and the third is
    /// awaited, so the coroutine ends when the last one finishes. With zero selectors it ends at
    /// once.
    /// </summary>
    protected IEnumerator HideAllSelectors(List<BattleCommanderSelector> selectors)
    {
        int index = 0;
        int counts = selectors.Count;
        while (index < counts)
        {
            if (index != counts - 1)
            {
                view.StartCoroutine(selectors[index].ShowAnimated(false));
                yield return null;
            }
            else
            {
                yield return view.StartCoroutine(selectors[index].ShowAnimated(false));
            }
            index++;
        }
    }
}
