using System.Collections;
using UnityEngine;
using Newtonsoft.Json;
using BridaFen.Common;
using BridaFen.MVP;

/// <summary>
/// The part of StageEventHandler that plays one server event on the field and tells the stage
/// screen what came of it (turns, a clear, a loss, the continue offer).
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
