using System.Collections;
using UnityEngine;

/// <summary>
/// The fade that covers a scene change: the stack runs ShowTransition before a transition and
/// HideTransition after it.
/// </summary>
public class BBSceneTransition : Singleton<BBSceneTransition>
{
	const float FadeTime = 0.25f;

	public static Color Color = Color.black;

	private bool disabledOnce;

	/// <summary>
	/// 0 when the scene is visible, 1 when the fade covers it.
	/// </summary>
	public float Alpha { get; private set; }

	/// <summary>
	/// The next transition happens without the fade.
	/// </summary>
	public void DisableTransitionTemp()
	{
		disabledOnce = true;
	}

	public IEnumerator ShowTransition()
	{
		if (disabledOnce)
		{
			yield break;
		}
		yield return Fade(1f);
	}

	public IEnumerator HideTransition()
	{
		if (disabledOnce)
		{
			disabledOnce = false;
			yield break;
		}
		yield return Fade(0f);
	}

	private IEnumerator Fade(float target)
	{
		float start = Alpha;
		for (float t = 0f; t < FadeTime; t += Time.deltaTime)
		{
			Alpha = Mathf.Lerp(start, target, t / FadeTime);
			yield return null;
		}
		Alpha = target;
	}
}
