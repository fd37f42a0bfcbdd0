// Stand-in for NGUI 3.x UITweener, TweenColor and SpringPanel: tweens advance each frame from the
// engine's Update and reach their end value, then run onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public static UITweener current;

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public int tweenGroup;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDelayLeft;
	float mAmountPerDelta = 1f;

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	public float amountPerDelta
	{
		get { return mAmountPerDelta; }
	}

	protected virtual void Awake()
	{
		mDelayLeft = delay;
	}

	protected virtual void Start()
	{
		Update();
	}

	protected virtual void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			return;
		}
		float step = duration > 0f ? delta / duration : 1f;
		mFactor += step * mAmountPerDelta;
		bool finished = false;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - 1f); mAmountPerDelta = -mAmountPerDelta; }
			else if (mFactor < 0f) { mFactor = -mFactor; mAmountPerDelta = -mAmountPerDelta; }
		}
		else if (mFactor >= 1f || mFactor <= 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			finished = true;
		}
		Sample(mFactor, finished);
		if (finished)
		{
			enabled = false;
			current = this;
			EventDelegate.Execute(onFinished);
			current = null;
		}
	}

	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(mAmountPerDelta);
		if (!forward)
		{
			mAmountPerDelta = -mAmountPerDelta;
		}
		enabled = true;
	}

	public void ResetToBeginning()
	{
		mDelayLeft = delay;
		mFactor = mAmountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void Toggle()
	{
		Play(mAmountPerDelta < 0f);
	}

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.style = Style.Once;
		comp.duration = duration;
		comp.delay = 0f;
		comp.mAmountPerDelta = 1f;
		comp.mFactor = 0f;
		comp.mDelayLeft = 0f;
		comp.enabled = true;
		// NGUI's Begin only resets and enables the tweener, but this one samples the end at once
		// when duration is 0 or less, using the from and to values the tweener already holds;
		// TweenColor.Begin samples again after setting its own.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color value
	{
		get
		{
			var w = GetComponent<UIWidget>();
			return w != null ? w.color : mValue;
		}
		set
		{
			mValue = value;
			var w = GetComponent<UIWidget>();
			if (w != null)
			{
				w.color = value;
			}
		}
	}

	Color mValue = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Color.Lerp(from, to, factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		if (go == null)
		{
			return null;
		}
		var start = go.GetComponent<UIWidget>();
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = start != null ? start.color : comp.value;
		comp.to = color;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

/// <summary>Moves a scroll view's panel towards a target position; ends exactly on it.</summary>
public class SpringPanel : MonoBehaviour
{
	public static SpringPanel current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	public delegate void OnFinished();
	public OnFinished onFinished;

	void Update()
	{
		var t = transform;
		// Scaled Time.deltaTime and a plain lerp are used, so with timeScale 0 the panel never
		// moves; NGUI's SpringPanel runs on real time with a spring lerp.
		float step = Mathf.Clamp01(strength * Time.deltaTime);
		var before = t.localPosition;
		var after = Vector3.Lerp(before, target, step);
		if ((after - target).sqrMagnitude < 0.01f || step >= 1f)
		{
			after = target;
		}
		t.localPosition = after;
		var panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			var offset = panel.clipOffset;
			offset.x -= after.x - before.x;
			offset.y -= after.y - before.y;
			panel.clipOffset = offset;
		}
		if (after == target)
		{
			enabled = false;
			current = this;
			if (onFinished != null)
			{
				onFinished();
			}
			current = null;
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
		{
			sp = go.AddComponent<SpringPanel>();
		}
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
