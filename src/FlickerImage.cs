/*
 * Fades a UISprite's alpha along a curve over duration seconds, then mirrors the curve and plays
 * again, pulsing until Stop is called.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UISprite))]
public class FlickerImage : MonoBehaviour
{
	public bool playOnAwake = false;
	
	public AnimationCurve curve = new AnimationCurve();
	public float duration = 0.5f;

	UISprite image;
	bool animate = false;
	
	void Awake()
	{
		image = gameObject.GetComponent<UISprite>();
	}
	
	void Start()
	{
		if (playOnAwake)
		{
			Play();
		}
	}
	
	public void Play()
	{
		animate = true;
		StartCoroutine(Tweening());
	}
	
	public void Stop()
	{
		animate = false;
	}
	
	IEnumerator Tweening()
	{
		float t = Time.time;
		// Stop is noticed at the next frame check, and the alpha keeps its last evaluated value.
		while (Time.time - t < duration && animate)
		{
			yield return 0;
			float val = curve.Evaluate((Time.time - t) / duration);
			image.alpha = val;
		}
		if (animate)
		{
			// The mirrored curve replaces the field, so each cycle fades in the opposite direction
			// from the one before.
			curve = FlipCurve();
			Play();
		}
	}
	
	// Create reverse curve.
	AnimationCurve FlipCurve()
	{
		AnimationCurve newCurve = new AnimationCurve();
		
		for (int i = 0; i < curve.length; i++)
		{
			Keyframe key = curve[i];
			// Mirrors time within 0 to 1, so a key at 0.2 moves to 0.8. Tangents flip sign to
			// match.
			key.time = 1 - key.time;
			key.inTangent = key.inTangent * -1;
			key.outTangent = key.outTangent * -1;
			newCurve.AddKey(key);
		}
		
		return newCurve;
	}
}
