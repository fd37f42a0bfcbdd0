/*
 * Shows a unit's HP on a label. SetHP writes it at once, while UpdateHP counts from the label's
 * current number to the new value over the given duration.
 */
using System.Collections;
using UnityEngine;

namespace BattleScene
{
	public class HpText : MonoBehaviour {
        public UILabel hpText;

        // Use this for initialization
        void Start() {
        }

        // Update is called once per frame
        void Update() {
        }

        public IEnumerator UpdateHP(int curHp, float duration)
        {
            var oldHp = hpText.text.ParseInt();
            float timeElapsed = 0;
            // Lerp clamps its factor at 1, so the last frame shows curHp exactly. A duration of
            // zero or less skips the loop and leaves the label unchanged.
            while (timeElapsed < duration)
            {
                timeElapsed += Time.deltaTime;
                var hp = (int)Mathf.Lerp(oldHp, curHp, timeElapsed / duration);
                hpText.text = hp.ToString();
                yield return null;
            }
        }

        public void SetHP(int curHp)
        {
            hpText.text = "" + curHp;
        }
	}

}
