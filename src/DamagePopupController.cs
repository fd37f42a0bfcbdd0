using System.Collections;
using UnityEngine;

/// <summary>
/// The damage number over a stage tile: shows the value, floats up and goes away.
/// </summary>
public class DamagePopupController : DamageText
{
	public Color color = Color.red;

	public IEnumerator Play(int value)
	{
		SetTextWithColor(value.ToString(), color);
		yield return StartCoroutine(AnimateMovement());
	}
}
