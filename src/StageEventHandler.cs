/*
 * Replays a queue of stage events on a stage field, running one coroutine per event in queue
 * order. SetStageField links the field and handler both ways, QueueEvents appends events, Prepare
 * sets the field to its pre-replay state, and Execute runs the events. IsExecuting reports true
 * until the queue empties.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using ThriftMasterData;

public partial class StageEventHandler : MonoBehaviour
{
    public Camera fieldCamera;

    private LinkedList<StageEvent> eventQueue = new LinkedList<StageEvent>();
    private StageField field;
    private bool _playingTileEffect;
    public event System.Action ContinuePopped;
    public event System.Action<StageEvent.StageResult> StageCleared;
    public event System.Action<StageEvent.StageResult, Const.DefeatType> StageLost;

    public event System.Action<StageEvent.EventType> EventExecuted;

    /// <summary>
    /// Read from key-value master data on each access, with 0.15 passed as the fallback.
    /// </summary>
    public float CoinFlipWait { get { return (ThriftMasterData.KeyValue.GetFloatValue("CoinFlipTime", 0.15f)); } }
    public bool IsPlayingTileEffect { get { return _playingTileEffect; } }
    public bool IsExecuting { get { return eventQueue.Count > 0; } }


    public void SetStageField(StageField field)
    {
        this.field = field;
        this.field.StageEventHandler = this;
    }

    public void QueueEvents(StageEvent[] stageEvents)
    {
        // A null array is ignored; events are appended after any already queued, so a new batch
        // runs after the current one.
        if (stageEvents != null)
        {
            for (int i = 0; i < stageEvents.Length; i++)
            {
                eventQueue.AddLast(stageEvents[i]);
            }
        }
    }

    /// <summary>
    /// Puts the field into the state that comes before the queued events replay: added units are
    /// created, removed units are turned off, and moved units go back to their previous tile.
    /// </summary>
    public void Prepare()
    {
        // Only reads the queue, so the same events remain for Execute to replay.
        foreach (var stageEvent in eventQueue)
        {
            if ((StageEvent.EventType)stageEvent.Type == StageEvent.EventType.AppearUnit)
            {
                var contents = stageEvent.GetContents<StageEvent.TileEffect>();
                field.AddUnit(contents.UnitId);
            }
            if ((StageEvent.EventType)stageEvent.Type == StageEvent.EventType.DisappearUnit)
            {
                var contents = stageEvent.GetContents<StageEvent.TileEffect>();
                field.Units[contents.UnitId].GameObject.SetActive(false);
            }
            if ((StageEvent.EventType)stageEvent.Type == StageEvent.EventType.MoveEnemy)
            {
                var contents = stageEvent.GetContents<StageEvent.MoveEnemy>();
                field.Units[contents.SourceUnitId].GameObject.transform.position = field.Tiles[contents.PrevTileId].GetUnitPosition();
            }
        }
    }

    public System.Collections.IEnumerator Execute()
    {
        // Each event is removed only after its coroutine finishes, so IsExecuting stays true while
        // the last one plays, and events queued meanwhile run in the same loop.
        while (eventQueue.Count > 0)
        {
            var stageEvent = eventQueue.First.Value;
            yield return StartCoroutine(ExecuteEvent(stageEvent));
            eventQueue.RemoveFirst();
        }
    }

    /// <summary>
    /// Waits delay seconds, then shakes the field camera's local position by a relative (0, 2, 0)
    /// for 0.75 seconds and yields until the tween completes.
    /// </summary>
    System.Collections.IEnumerator ShakeFieldCamera(float delay)
    {
        yield return new WaitForSeconds(delay);

        var parms = new Holoville.HOTween.TweenParms();
        parms.Prop("localPosition", new Vector3(0, 2, 0), true);
        var tween = Holoville.HOTween.HOTween.Shake(fieldCamera.transform, 0.75f, parms, 0.12f, 0.12f);
        yield return StartCoroutine(tween.WaitForCompletion());
    }
}
