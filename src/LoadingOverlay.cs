using System.Collections;
using UnityEngine;

/// <summary>
/// The black cover over the stage while it loads: fades out, then deactivates so it stops
/// drawing over the stage.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class LoadingOverlay : MonoBehaviour
{
    public float fadeTime = 1.0f;

    public IEnumerator ExecuteFadeOut()
    {
        var canvasGroup = GetComponent<CanvasGroup>();
        float startTime = Time.time;
        while (Time.time - startTime < fadeTime)
        {
            canvasGroup.alpha = 1.0f - (Time.time - startTime) / fadeTime;
            yield return null;
        }
        canvasGroup.alpha = 0.0f;
        gameObject.SetActive(false);
    }
}
