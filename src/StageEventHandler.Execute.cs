using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using BridaFen.Common;
using BridaFen.MVP;

/// <summary>
/// The part of StageEventHandler that plays one server event on the field and tells the stage
/// screen what came of it (turns, a clear, a loss, the continue offer); cut-ins, dialogs, drops,
/// a raid boss found and the chapter's rewards are shown on the way.
/// </summary>
public partial class StageEventHandler
{
    /// <summary>
    /// The contents of a StageLose event: the stage result and how the stage was lost.
    /// </summary>
    class StageLoseContents : StageEvent.StageResult
    {
        [JsonProperty("defeatType")] public int DefeatType;
    }

    System.Collections.IEnumerator ExecuteEvent(StageEvent stageEvent)
    {
        var eventType = (StageEvent.EventType)stageEvent.Type;
        switch (eventType)
        {
            case StageEvent.EventType.StartPlayerTurn:
            case StageEvent.EventType.StartEnemyTurn:
                // The field and the screen take the turn from EventExecuted below; the coin flips meanwhile.
                yield return new WaitForSeconds(CoinFlipWait);
                break;

            case StageEvent.EventType.MoveEnemy:
                // Player moves are animated while their request runs (StageSceneController.MoveUnit);
                // only the enemy's moves are played here.
                var move = stageEvent.GetContents<StageEvent.MoveEnemy>();
                if (move.IsMove)
                {
                    yield return StartCoroutine(field.MoveUnit(move.SourceUnitId, move.PrevTileId, move.NextTileId));
                }
                break;

            case StageEvent.EventType.AppearUnit:
                yield return StartCoroutine(field.AppearUnit(stageEvent.GetContents<StageEvent.TileEffect>().UnitId));
                break;

            case StageEvent.EventType.DisappearUnit:
                yield return StartCoroutine(field.DisappearUnit(stageEvent.GetContents<StageEvent.TileEffect>().UnitId));
                break;

            case StageEvent.EventType.StageEffect:
                yield return StartCoroutine(PlayStageEffect(stageEvent.GetContents<StageEvent.StageEffect>()));
                break;

            case StageEvent.EventType.StarDialog:
                yield return StartCoroutine(ShowStars(stageEvent.GetContents<StageEvent.StarDialog>()));
                break;

            case StageEvent.EventType.Battle:
                // The stage screen itself opens the battle of a stage that is in battle.
                Singleton<MVPStack>.Instance.Push(new Scene(SceneName.StageScene), StackBehaviour.ReplaceAll);
                break;

            case StageEvent.EventType.EnemyAttack:
                // An enemy steps onto a player's unit: its move plays, then its battle opens as the Battle event's does.
                var attack = stageEvent.GetContents<StageEvent.MoveEnemy>();
                if (attack.IsMove)
                {
                    yield return StartCoroutine(field.MoveUnit(attack.SourceUnitId, attack.PrevTileId, attack.NextTileId));
                }
                if (attack.IsBattle)
                {
                    Singleton<MVPStack>.Instance.Push(new Scene(SceneName.StageScene), StackBehaviour.ReplaceAll);
                }
                break;

            case StageEvent.EventType.PlayerCooperationAttack:
            case StageEvent.EventType.EnemyCooperationAttack:
                // The units' HP after the attack come with the stage: the field shakes and the icons show them.
                yield return StartCoroutine(ShakeFieldCamera(0f));
                field.UpdateUnitIcons();
                break;

            case StageEvent.EventType.StageCutin:
                var stageCutin = stageEvent.GetContents<StageEvent.StageCutin>();
                yield return StartCoroutine(EventCutinManager.ShowStageEventCutin(stageCutin.CutinPath, 0, stageCutin.Title));
                break;

            case StageEvent.EventType.CharacterCutin:
                var characterCutin = stageEvent.GetContents<StageEvent.CharacterCutin>();
                yield return StartCoroutine(EventCutinManager.ShowStageEventCutin((EventCutinManager.EventCutin)characterCutin.CutinType, characterCutin.CharacterId));
                break;

            case StageEvent.EventType.CutinEvent:
                yield return StartCoroutine(PlayDialog(stageEvent));
                break;

            case StageEvent.EventType.RandomDrop:
                yield return StartCoroutine(EventCutinManager.ShowRandomDropCutins(stageEvent.GetContents<StageEvent.RandomDropsDialog>().RandomDrop));
                break;

            case StageEvent.EventType.RaidBossFound:
                // Ignoring the boss goes on with the stage; fighting it leaves for its pre-battle screen.
                bool ignored = false;
                SceneRouter.ToRaidBossFound(stageEvent.GetContents<RaidBossInstance>(), SuperNovaModelManager.Instance.Get<GamerCurrentStage>().StageId, () => ignored = true);
                while (!ignored)
                {
                    yield return null;
                }
                break;

            case StageEvent.EventType.RewardDialog:
                // The chapter's rewards, in the chapter-clear popup.
                BridaFen.SceneTransitionManager.PopupManager.Show(new ChapterClearPopupController.PopupModel {
                    scene = SceneRegistry.Scene.ChapterClearPopupScene, rewardInfos = stageEvent.GetContents<StageEvent.RewardDialog>() });
                break;

            case StageEvent.EventType.StageContinue:
                if (ContinuePopped != null)
                {
                    ContinuePopped();
                }
                break;

            case StageEvent.EventType.StageWin:
                if (StageCleared != null)
                {
                    StageCleared(stageEvent.GetContents<StageEvent.StageResult>());
                }
                break;

            case StageEvent.EventType.StageLose:
                var lose = stageEvent.GetContents<StageLoseContents>();
                if (StageLost != null)
                {
                    StageLost(lose, (Const.DefeatType)lose.DefeatType);
                }
                break;
        }

        if (EventExecuted != null)
        {
            EventExecuted(eventType);
        }
    }

    /// <summary>
    /// The story dialog of a cut-in event; the events its choices add play next, after this one.
    /// </summary>
    IEnumerator PlayDialog(StageEvent stageEvent)
    {
        bool done = false;
        var added = new LinkedList<StageEvent>();
        DialogCutinManager.HandleCutinEvent(stageEvent, added, () => done = true);
        while (!done)
        {
            yield return null;
        }
        for (var node = added.Last; node != null; node = node.Previous)
        {
            eventQueue.AddAfter(eventQueue.First, node.Value);
        }
    }

    IEnumerator PlayStageEffect(StageEvent.StageEffect effect)
    {
        _playingTileEffect = true;
        foreach (var group in effect.TileEffects)
        {
            foreach (var tileEffect in group.Tiles.Values)
            {
                var tile = field.Tiles[tileEffect.TileId].GameObject.GetComponent<StageTile>();
                yield return StartCoroutine(tile.PlayTileEffect(tileEffect.EffectPath, tileEffect.EffectValue, effect.ShowValue));
            }
        }
        _playingTileEffect = false;
    }

    /// <summary>
    /// The stars earned on a clear, in the results popup; the next event waits for it to close.
    /// </summary>
    IEnumerator ShowStars(StageEvent.StarDialog stars)
    {
        bool closed = false;
        var stageInfo = SuperNovaModelManager.Instance.Get<GamerCurrentStage>().GetStageInfo();
        var model = new StageResultPopupModel(stars.StarsBefore, stars.Stars, stars.SquadEpMultiplier, stageInfo, () => closed = true);
        Singleton<MVPStack>.Instance.Push(new Popup(model, model.scene));
        while (!closed)
        {
            yield return null;
        }
    }
}
