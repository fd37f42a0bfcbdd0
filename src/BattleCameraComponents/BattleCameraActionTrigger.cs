/*
 * Runs a list of camera actions, each on its own coroutine that waits out its delay and then hands
 * the action's parameters to the active BattleCameraDirector. Setting autoStart makes Start fire
 * them; otherwise something else must call TriggerActions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BattleCameraComponents
{
    public class BattleCameraActionTrigger : MonoBehaviour
    {
        [System.Serializable]
        public class BattleCameraAction
        {
            public BattleCameraDirector.ActionParams parms;
            public float delay = 0.1f;
        }

        public bool autoStart = false;
        public List<BattleCameraAction> actions;

        private void Start()
        {
            if (autoStart)
            {
                TriggerActions();
            }
        }

        public void TriggerActions()
        {
            if (actions == null || actions.Count == 0)
            {
                Log.Error(this, "Unable to trigger actions because action list is null");
                return;
            }

            // Every delay counts from this call, not from the previous action, so delays of 0.1
            // and 0.5 fire at 0.1s and 0.5s.
            for (int index = 0, size = actions.Count; index < size; index++)
            {
                StartCoroutine(TriggerActionWithDelay(index));
            }
        }

        private IEnumerator TriggerActionWithDelay(int index)
        {
            yield return new WaitForSeconds(actions[index].delay);

            // The director is looked up only after the wait, so an action whose director is gone
            // by then is dropped.
            if (BattleCameraDirector.Instance == null)
            {
                yield break;
            }

            BattleCameraDirector.Instance.TriggerAction(actions[index].parms);
        }
    }
}
