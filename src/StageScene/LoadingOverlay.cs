/*
 * Fades the attached UISprite to fully transparent black over fadeTime seconds with a cubic
 * ease-out tween, then deactivates its GameObject once the tween completes; FadeOut only starts
 * this as a coroutine, so the object must be active when it is called.
 */
using Holoville.HOTween;
using UnityEngine;
using System.Collections;

namespace StageScene
{

    [RequireComponent(typeof(UISprite))]
    public class LoadingOverlay : MonoBehaviour
    {
        public float fadeTime = 1.0f;

        public void FadeOut()
        {
            StartCoroutine(ExecuteFaceOut());
        }

        private IEnumerator ExecuteFaceOut()
        {
            var sprite = GetComponent<UISprite>();

            var parms = new TweenParms();
            parms.Prop("color", new Color(0, 0, 0, 0));
            parms.Ease(EaseType.EaseOutCubic);

            var tweener = HOTween.To(sprite, fadeTime, parms);
            yield return StartCoroutine(tweener.WaitForCompletion());
            gameObject.SetActive(false);
        }
    }

}
