/*
 * Wraps a UI Slider so that small values stay visible: values above the minimum are raised to at
 * least minVisibleValuePercent of the range, and the fill image turns fully transparent when the
 * bar is nearly empty. Awake must run before SetValues, since it caches the fill image and handle
 * particles and adds the change listener. AnimateValueChange tweens the slider while the particles
 * emit, and each value change is forwarded to OnValueChange subscribers along with the stored min
 * and max.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Holoville.HOTween;
using System;

public class SliderWrapper : MonoBehaviour
{
	private const float magicBarTransparentValue = 0.01f;

	public Slider slider;

	[Tooltip("Min visible value for slider, from 0 to 1")]
	[Range(0, 1)]
	public float minVisibleValuePercent = 0;

	ParticleSystem[] particles;
	Image fillImage;
	Color normalColor;
	Color transparentColor;

	float minValue, maxValue;

	public void Awake ()
	{
		if (slider.handleRect != null) {
			particles = slider.handleRect.GetComponentsInChildren<ParticleSystem> ();
		}
	
		slider.onValueChanged.AddListener (OnSliderValueChange);

		fillImage = slider.fillRect.GetComponent<Image> ();
		if (fillImage != null) {
			normalColor = fillImage.color;
			transparentColor = new Color (normalColor.r, normalColor.g, normalColor.b, 0);
		}
	}

	public void SetValues (float min, float max, float current)
	{
		minValue = min;
		maxValue = max;
	
		slider.minValue = min;
		slider.maxValue = max;
		slider.value = GetSliderValue (current);

		if (fillImage != null) {
			fillImage.color = GetPercentage (current) < MagicBarTransparentValue ? transparentColor : normalColor;
		}
	}

	public float GetSliderValue (float currentValue)
	{
		// Example: min 0, max 100, minVisibleValuePercent 0.05 and current 2 give a percentage of
		// 0.02, which is raised to 0.05, so the slider shows 5; a current of 0 or below returns 0.
		if (currentValue > minValue) {
			float p = Mathf.Max (GetPercentage (currentValue), minVisibleValuePercent);
			return Mathf.Max (minValue, GetValue (p));
		} else {
			return minValue;
		}
	}

	public void SetValue (float current)
	{
		slider.value = GetSliderValue (current);
	}

	private float MagicBarTransparentValue {
		get {
			// When a minimum visible percent is set, the threshold drops to 0, so only values
			// under the range minimum hide the fill.
			return minVisibleValuePercent > 0 ? 0 : magicBarTransparentValue;
		}
	}

	public IEnumerator AnimateValueChange (float to, float duration, Action callback = null)
	{
		// The target goes through the same visibility floor as SetValues, so the tween ends where
		// a direct set would.
		to = GetSliderValue (to);
		SetParticlesActive (true);
		TweenParms parms = new TweenParms ().Prop ("value", to);
		yield return StartCoroutine (HOTween.To (slider, duration, parms).WaitForCompletion ());
		SetParticlesActive (false);
		if (callback != null) {
			callback ();
		}
	}

	public void StopParticlesImmediate ()
	{
		if (particles != null) {
			foreach (ParticleSystem p in particles) {
				p.enableEmission = false;
				p.Clear ();
			}
		}
	}

	private event Action<float, float, float> onValueChange;

	public event Action<float, float, float> OnValueChange {
		add {
			onValueChange += value;
		} 
		remove {
			onValueChange -= value;
		}
	}

	void OnSliderValueChange (float value)
	{
		if (fillImage != null) {
			fillImage.color = GetPercentage (value) < MagicBarTransparentValue ? transparentColor : normalColor;
		}

		if (onValueChange != null) {
			onValueChange (minValue, maxValue, value);
		}
	}

	float GetPercentage (float value)
	{
		return (value - slider.minValue) / (slider.maxValue - slider.minValue);
	}

	float GetValue (float percentage)
	{
		float n = percentage * (slider.maxValue - slider.minValue);
		return n + slider.minValue;
	}

	void SetParticlesActive (bool active)
	{
		if (particles != null) {
			foreach (ParticleSystem p in particles) {
				p.enableEmission = active;
				p.Play ();
			}
		}
	}
}
