// Stand-in for Unity's UnityEngine.UI selectables: Selectable, Button, Toggle, ToggleGroup,
// Slider, Scrollbar, InputField. They keep their state and call their listeners; a pointer event
// comes only from game code or tests (there is no screen input here).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
	{
		public bool interactable { get; set; } = true;
		public Graphic targetGraphic { get; set; }

		public Animator animator
		{
			get { return GetComponent<Animator>(); }
		}

		public virtual bool IsInteractable()
		{
			// Only this flag is checked; Unity also needs every parent CanvasGroup to allow
			// interaction.
			return interactable;
		}

		bool pressed;

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			pressed = true;
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			pressed = false;
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
		}

	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		ButtonClickedEvent click;
		object clickOwner;

		/// <summary>Each button has its own event, a copy made by Instantiate too (listeners are not shared).</summary>
		public ButtonClickedEvent onClick
		{
			get
			{
				if (clickOwner != this)
				{
					click = new ButtonClickedEvent();
					clickOwner = this;
				}
				return click;
			}
			set
			{
				click = value;
				clickOwner = this;
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// Any pointer button clicks here; Unity's Button and Toggle react only to the left
			// button.
			if (IsActive() && IsInteractable())
			{
				onClick.Invoke();
			}
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		bool on;
		ToggleGroup toggleGroup;

		ToggleEvent onValueChangedEvent;
		object onValueChangedOwner;

		public ToggleEvent onValueChanged
		{
			get
			{
				if (onValueChangedOwner != this)
				{
					onValueChangedEvent = new ToggleEvent();
					onValueChangedOwner = this;
				}
				return onValueChangedEvent;
			}
			set
			{
				onValueChangedEvent = value;
				onValueChangedOwner = this;
			}
		}
		public ToggleGroup group
		{
			get { return toggleGroup; }
			set
			{
				if (toggleGroup != null)
				{
					toggleGroup.UnregisterToggle(this);
				}
				toggleGroup = value;
				if (toggleGroup != null)
				{
					toggleGroup.RegisterToggle(this);
					if (on)
					{
						toggleGroup.NotifyToggleOn(this);
					}
				}
			}
		}

		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value)
				{
					return;
				}
				if (!value && toggleGroup != null && !toggleGroup.allowSwitchOff && !toggleGroup.ActiveToggles().Any(t => t != this))
				{
					return;
				}
				on = value;
				if (on && toggleGroup != null)
				{
					toggleGroup.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(on);
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable())
			{
				isOn = !isOn;
			}
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		List<Toggle> toggleList;
		object listOwner;

		List<Toggle> toggles
		{
			get
			{
				if (listOwner != this)
				{
					toggleList = new List<Toggle>();
					listOwner = this;
				}
				return toggleList;
			}
		}

		public bool allowSwitchOff { get; set; }

		internal void RegisterToggle(Toggle toggle)
		{
			if (!toggles.Contains(toggle))
			{
				toggles.Add(toggle);
			}
		}

		internal void UnregisterToggle(Toggle toggle)
		{
			toggles.Remove(toggle);
		}

		public void NotifyToggleOn(Toggle toggle)
		{
			bool keep = allowSwitchOff;
			allowSwitchOff = true;
			foreach (var t in toggles.ToArray())
			{
				if (t != toggle)
				{
					t.isOn = false;
				}
			}
			allowSwitchOff = keep;
		}

		public IEnumerable<Toggle> ActiveToggles()
		{
			return toggles.Where(t => t.isOn);
		}

	}

	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		float current;

		SliderEvent onValueChangedEvent;
		object onValueChangedOwner;

		public SliderEvent onValueChanged
		{
			get
			{
				if (onValueChangedOwner != this)
				{
					onValueChangedEvent = new SliderEvent();
					onValueChangedOwner = this;
				}
				return onValueChangedEvent;
			}
			set
			{
				onValueChangedEvent = value;
				onValueChangedOwner = this;
			}
		}
		RectTransform fill;

		/// <summary>The scene's fill bar: a placeholder until the game sets one.</summary>
		public RectTransform fillRect
		{
			// Unity gives null until a fill bar is set; here a placeholder child named Fill is
			// made on first read.
			get { return fill ?? (fill = (RectTransform)Placeholders.Child("Fill", this).transform); }
			set { fill = value; }
		}
		public RectTransform handleRect { get; set; }
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;
		public bool wholeNumbers { get; set; }

		public float value
		{
			get { return current; }
			set
			{
				var v = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers)
				{
					v = Mathf.Round(v);
				}
				if (v == current)
				{
					return;
				}
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class Scrollbar : Selectable
	{
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

		[Serializable]
		public class ScrollEvent : UnityEvent<float> { }

		float current;

		ScrollEvent onValueChangedEvent;
		object onValueChangedOwner;

		public ScrollEvent onValueChanged
		{
			get
			{
				if (onValueChangedOwner != this)
				{
					onValueChangedEvent = new ScrollEvent();
					onValueChangedOwner = this;
				}
				return onValueChangedEvent;
			}
			set
			{
				onValueChangedEvent = value;
				onValueChangedOwner = this;
			}
		}
		public Direction direction { get; set; }
		public float size { get; set; } = 0.2f;

		public float value
		{
			get { return current; }
			set
			{
				var v = Mathf.Clamp01(value);
				if (v == current)
				{
					return;
				}
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class InputField : Selectable
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		string value = "";

		SubmitEvent onEndEditEvent;
		object onEndEditOwner;

		public SubmitEvent onEndEdit
		{
			get
			{
				if (onEndEditOwner != this)
				{
					onEndEditEvent = new SubmitEvent();
					onEndEditOwner = this;
				}
				return onEndEditEvent;
			}
			set
			{
				onEndEditEvent = value;
				onEndEditOwner = this;
			}
		}
		OnChangeEvent onValueChangedEvent;
		object onValueChangedOwner;

		public OnChangeEvent onValueChanged
		{
			get
			{
				if (onValueChangedOwner != this)
				{
					onValueChangedEvent = new OnChangeEvent();
					onValueChangedOwner = this;
				}
				return onValueChangedEvent;
			}
			set
			{
				onValueChangedEvent = value;
				onValueChangedOwner = this;
			}
		}
		public int characterLimit { get; set; }
		public ContentType contentType { get; set; }

		public OnChangeEvent onValueChange
		{
			get { return onValueChanged; }
			set { onValueChanged = value; }
		}

		public string text
		{
			get { return value; }
			set
			{
				// contentType is not applied; Unity drops characters the content type does not
				// allow when text is set.
				var v = value ?? "";
				if (characterLimit > 0 && v.Length > characterLimit)
				{
					v = v.Substring(0, characterLimit);
				}
				if (v == this.value)
				{
					return;
				}
				this.value = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
