using System.Collections;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Small tween helpers for coroutines.
/// </summary>
public static class AnimationHelper
{
	/// <summary>
	/// Sets the group's alpha to from, then tweens it to to over duration; ends when the tween does.
	/// </summary>
	public static IEnumerator FadeCanvasGroup(CanvasGroup group, float from, float to, float duration, EaseType easeType)
	{
		group.alpha = from;
		yield return HOTween.To(group, duration, new TweenParms().Prop("alpha", to).Ease(easeType)).WaitForCompletion();
	}
}
