// Stand-in for NGUI 3.x EventDelegate, UIButtonColor and UIButton: a button receives the NGUI
// messages (OnPress, OnClick, OnHover) and runs its onClick delegates; colours are set at once.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;
	MonoBehaviour mTarget;
	string mMethodName;

	public bool oneShot;

	public EventDelegate() { }

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public bool isValid
	{
		get { return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
	}

	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (mTarget != null && !string.IsNullOrEmpty(mMethodName))
		{
			// SendMessage calls the method on every component of the target's GameObject that has
			// one, not just the target, and passes no argument; NGUI's EventDelegate calls the
			// method on the target component alone, by reflection.
			mTarget.SendMessage(mMethodName, null, SendMessageOptions.DontRequireReceiver);
			return true;
		}
		return false;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		foreach (var del in list.ToArray())
		{
			if (del == null)
			{
				continue;
			}
			del.Execute();
			if (del.oneShot)
			{
				list.Remove(del);
			}
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null)
		{
			return null;
		}
		foreach (var del in list)
		{
			if (del != null && del.mCallback == callback)
			{
				return del;
			}
		}
		var added = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(added);
		return added;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list != null && ev != null && !list.Contains(ev))
		{
			list.Add(ev);
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
		{
			return null;
		}
		list.Clear();
		var del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		return list != null && list.RemoveAll(d => d != null && d.mCallback == callback) > 0;
	}
}

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	public GameObject tweenTarget;
	public Color hover = new Color(0.88f, 0.88f, 0.88f, 1f);
	public Color pressed = new Color(0.7f, 0.7f, 0.7f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;

	protected Color mColor = Color.white;
	protected bool mStarted;
	protected State mState = State.Normal;

	public Color defaultColor
	{
		get
		{
			if (!mStarted)
			{
				mStarted = true;
				Init();
			}
			return mColor;
		}
		set
		{
			if (!mStarted)
			{
				mStarted = true;
				Init();
			}
			mColor = value;
		}
	}

	public State state
	{
		get { return mState; }
		set { SetState(value, false); }
	}

	protected virtual void Awake()
	{
		if (!mStarted)
		{
			mStarted = true;
			Init();
		}
	}

	protected virtual void Init()
	{
		if (tweenTarget == null)
		{
			tweenTarget = gameObject;
		}
		var widget = tweenTarget.GetComponent<UIWidget>();
		if (widget != null)
		{
			mColor = widget.color;
		}
	}

	protected virtual void OnEnable()
	{
		if (mStarted)
		{
			SetState(State.Normal, true);
		}
	}

	protected virtual void OnDisable()
	{
		if (mStarted && tweenTarget != null)
		{
			SetState(State.Normal, true);
		}
	}

	protected virtual void OnHover(bool isOver)
	{
		if (enabled)
		{
			SetState(isOver ? State.Hover : State.Normal, false);
		}
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (enabled)
		{
			SetState(isPressed ? State.Pressed : State.Normal, false);
		}
	}

	public virtual void SetState(State state, bool instant)
	{
		if (!mStarted)
		{
			mStarted = true;
			Init();
		}
		mState = state;
		Color c = mColor;
		switch (state)
		{
			case State.Hover: c = hover; break;
			case State.Pressed: c = pressed; break;
			case State.Disabled: c = disabledColor; break;
		}
		var tc = TweenColor.Begin(tweenTarget, duration, c);
		if (tc != null && instant)
		{
			tc.value = c;
			tc.enabled = false;
		}
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	/// <summary>
	/// These sprite names are never applied in this stub; NGUI's UIButton swaps its target sprite
	/// to match each state.
	/// </summary>
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	bool mIsEnabled = true;

	/// <summary>
	/// A private flag stands in for the collider here: the getter and setter never touch a
	/// Collider, while NGUI's UIButton reads isEnabled from its collider and turns that collider on
	/// or off in the setter.
	/// </summary>
	public virtual bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set
		{
			if (mIsEnabled == value)
			{
				return;
			}
			mIsEnabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	protected override void OnEnable()
	{
		if (isEnabled)
		{
			base.OnEnable();
		}
		else if (mStarted)
		{
			SetState(State.Disabled, true);
		}
	}

	protected virtual void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onClick);
			}
			finally
			{
				current = null;
			}
		}
	}
}
