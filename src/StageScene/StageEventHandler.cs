/*
 * Holds a queue of stage events and plays them one at a time, in arrival order, as coroutines
 * through ExecuteEvent. QueueEvents appends batches, Prepare applies appear and disappear events
 * to the linked StageField ahead of playback, and Execute drains the queue. IsExecuting stays true
 * until the last event finishes, and StageField reads it to block board input. SetStageField has
 * to be called before Prepare, since Prepare uses the field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BridaFen.Supernova.Client;
using Holoville.HOTween;
using UnityEngine;

namespace StageScene
{
    public partial class StageEventHandler : MonoBehaviour
    {

        public event Action ContinuePopped;
        public event Action<StageEvent.StageResult> StageCleared;
        public event Action<StageEvent.StageResult> StageLost;
        public event Action<StageEvent.EventType> EventExecuted;

        private StageField field;
        private LinkedList<StageEvent> eventQueue = new LinkedList<StageEvent>();

        public bool IsExecuting {
            get {
                return eventQueue.Count > 0;
            }
        }

        /// <summary>
        /// Links both ways; the field subscribes to EventExecuted only the first time it receives a
        /// handler.
        /// </summary>
        public void SetStageField(StageField field)
        {
            this.field = field;
            this.field.StageEventHandler = this;
        }

        public void QueueEvents(StageEvent[] stageEvents)
        {
            // A null batch is ignored, and events already queued are kept.
            if (stageEvents == null)
            {
                return;
            }
            for (int i = 0; i < stageEvents.Length; i++)
            {
                eventQueue.AddLast(stageEvents[i]);
            }
        }

        /// <summary>
        /// Walks every queued event without removing any, so units due to appear are added and
        /// icons due to disappear are hidden before Execute plays them.
        /// </summary>
        public void Prepare() {
            foreach (var eventItem in eventQueue) {
                var type = eventItem.Type;
                if (type == StageEvent.EventType.MultiTileAppear) {
                    var tileEffect = eventItem.GetContents<StageEvent.TileEffect>();
                    field.AddUnit(tileEffect.UnitId, tileEffect.TileId);
                } else if (type == StageEvent.EventType.MultiTileDisAppear) {
                    var tileEffect = eventItem.GetContents<StageEvent.TileEffect>();
                    field.Units[tileEffect.UnitId].GameObject.SetActive(false);
                }
            }
        }

        public IEnumerator Execute()
        {
            while (eventQueue.Count > 0)
            {
                // Each event is dequeued only once its coroutine ends, so IsExecuting holds while
                // it plays; events queued during playback run after it, in order.
                var stageEvent = eventQueue.First.Value;
                yield return StartCoroutine(ExecuteEvent(stageEvent));
                eventQueue.RemoveFirst();
            }
            
        }
	}
}
