/*
 * Drives the visual effects on one stage tile as coroutines: an ability effect loaded by name, a
 * damage popup, the two in sequence, and a co-op effect aimed from this tile toward another, whose
 * damage appears on that target. It also toggles the tile's highlight sprite and its target-marker
 * tweens.
 */
using UnityEngine;
using System.Collections;
using BridaFen.Supernova.Client;

namespace StageScene {

    public class StageTile : MonoBehaviour {

        public int TileId;

        public GameObject TargetAnimation;
        public GameObject HighlightObject;
        public GameObject DamagePopupPrefab;

        public IEnumerator PlayTileAnimation(string effectName, int angle) {
            GameObject effect = null;
            // An empty effect name skips loading, so the coroutine ends at once without waiting.
            if (effectName.Length > 0) {
                effect = Instantiate(Resources.Load(string.Format("stage/ability/{0}", effectName))) as GameObject;
                effect.transform.parent = this.transform;
                effect.transform.localPosition = new Vector3(0f, 0f, -5f);
                effect.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            if (effect == null) {
                yield break;
            }
            effect.transform.Rotate(angle, 0f, 0f);

            // The wait length comes from the prefab's GameObjectLifetime; without one the
            // coroutine returns immediately.
            var goLifeTime = effect.GetComponent<GameObjectLifetime>();
            if (goLifeTime != null) {
                yield return new WaitForSeconds(goLifeTime.duration);
            } else {
                Debug.LogWarning("Ability Game Object has no GameObjectLifetime Component");
            }
        }

        public IEnumerator PopupDamage(int effectValue) {
            var damagePopup = Instantiate(this.DamagePopupPrefab) as GameObject;
            damagePopup.transform.parent = this.transform;
            damagePopup.transform.localPosition = new Vector3(0f, 2f, -5f);
            damagePopup.transform.localScale = new Vector3(1f, 1f, 1f);
            yield return StartCoroutine(damagePopup.GetComponent<DamagePopupController>().Play(effectValue));
        }

        public IEnumerator PlayTileEffect(string effectName, int effectValue) {
            yield return StartCoroutine(this.PlayTileAnimation(effectName, 0));
            yield return StartCoroutine(this.PopupDamage(effectValue));
        }

        public IEnumerator PlayCoopTileAnimation(int effectValue, StageTile to) {
            var effectName = "co_ops";
            var startPos = (Vector2)this.transform.position;
            var finishPos = (Vector2)to.transform.position;
            // A horizontal gap above 5 world units in either direction picks the long variant;
            // from x=10 to x=2 the gap is 8, so co_ops_long is used.
            if (startPos.x - finishPos.x > 5 || (finishPos.x - startPos.x > 5)) {
                effectName = "co_ops_long";
            }
            // The angle depends on where the target lies: down-left gives 240, up-left 315,
            // down-right 115, and up-right or any equal x or y keeps 45.
            var angle = 45;
            if (startPos.y > finishPos.y && startPos.x > finishPos.x) {
                angle = 240;
            } else if (startPos.y < finishPos.y && startPos.x > finishPos.x) {
                angle = 315;
            } else if (startPos.y > finishPos.y && startPos.x < finishPos.x) {
                angle = 115;
            }
            Log.Warning("effectName={0}", effectName);
            yield return StartCoroutine(this.PlayTileAnimation(effectName, angle));

            yield return StartCoroutine(to.PopupDamage(effectValue));
        }

        public void SetHighlight(Color color) {
            HighlightObject.SetActive(true);
            HighlightObject.GetComponent<SpriteRenderer>().color = color;
        }

        /// <summary>
        /// Also hides the target marker, so a tile cleared here shows neither highlight nor marker.
        /// </summary>
        public void UnsetHighlight(Color color) {
            HighlightObject.SetActive(false);
            TargetAnimation.SetActive(false);
            HighlightObject.GetComponent<SpriteRenderer>().color = color;
        }

        public void SetTargetAnimation(bool enabled) {
            TargetAnimation.SetActive(enabled);

            // On enable each tweener is played forward and then reset to its start, so the marker
            // animates from the beginning; disabling only deactivates the object.
            var tweeners = TargetAnimation.GetComponents<UITweener>();
            foreach (var tweener in tweeners) {
                if (enabled) {
                    tweener.PlayForward();
                    tweener.ResetToBeginning();
                }
            }
        }
    }
}
