// Stand-in for NGUI 3.x layout and input widgets: UIGrid, UITable, UIScrollView, UIDragScrollView,
// UICenterOnChild, UIProgressBar, UIInput, UIPopupList, UIDragDropItem, UIDragDropContainer.
// They hold their state, place their children and fire their listeners; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	public List<Transform> GetChildList()
	{
		var list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			var t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf)
			{
				list.Add(t);
			}
		}
		return list;
	}

	/// <summary>Places the children on the grid's cells, line after line.</summary>
	public virtual void Reposition()
	{
		int x = 0;
		int y = 0;
		foreach (var t in GetChildList())
		{
			var pos = t.localPosition;
			pos = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, pos.z)
				: new Vector3(cellWidth * y, -cellHeight * x, pos.z);
			t.localPosition = pos;
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

public class UITable : MonoBehaviour
{
	public int columns;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;

	/// <summary>Places the children in rows of <see cref="columns"/>, each as large as its widgets.</summary>
	public virtual void Reposition()
	{
		float x = 0f;
		float y = 0f;
		float rowHeight = 0f;
		int column = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			var t = transform.GetChild(i);
			if (hideInactive && !t.gameObject.activeSelf)
			{
				continue;
			}
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
			t.localPosition = new Vector3(x + padding.x, -(y + padding.y), t.localPosition.z);
			// Each cell moves x on by its own width, so cells in one column need not line up;
			// NGUI's UITable sizes every column and row to its largest cell.
			x += b.size.x + padding.x * 2f;
			rowHeight = Mathf.Max(rowHeight, b.size.y + padding.y * 2f);
			if (columns > 0 && ++column >= columns)
			{
				column = 0;
				x = 0f;
				y += rowHeight;
				rowHeight = 0f;
			}
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
		Custom,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits;
	public float scrollWheelFactor = 0.25f;
	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;

	Vector3 mStart;
	bool mStarted;

	public UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted; }
	}

	protected virtual void Awake()
	{
		mStart = transform.localPosition;
		mStarted = true;
	}

	/// <summary>Moves the content back to where it started.</summary>
	public void ResetPosition()
	{
		if (!mStarted)
		{
			Awake();
		}
		// Returns to the localPosition saved in Awake; NGUI's UIScrollView instead sets the drag
		// amount from the content bounds and its contentPivot.
		MoveRelative(mStart - transform.localPosition);
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
		var p = panel;
		if (p != null)
		{
			var offset = p.clipOffset;
			offset.x -= relative.x;
			offset.y -= relative.y;
			p.clipOffset = offset;
		}
	}

	/// <summary>Scroll-wheel input: moves the content along the scroll view's axis.</summary>
	public void Scroll(float delta)
	{
		if (!enabled || !gameObject.activeInHierarchy || delta == 0f)
		{
			return;
		}
		float amount = delta * scrollWheelFactor * 100f;
		MoveRelative(canMoveVertically ? new Vector3(0f, -amount, 0f) : new Vector3(amount, 0f, 0f));
	}

	/// <summary>NGUI press message: the end of a drag is reported to onDragFinished.</summary>
	public void Press(bool pressed)
	{
		// The callbacks fire on every press and release, drag or not, and restrictWithinPanel is
		// ignored; NGUI's UIScrollView reports a drag start only once the content moves, and on
		// release springs the content back inside the panel.
		if (pressed)
		{
			if (onDragStarted != null) onDragStarted();
		}
		else if (onDragFinished != null)
		{
			onDragFinished();
		}
	}

	public void Drag(Vector2 delta)
	{
		MoveRelative(new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f));
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void Start()
	{
		if (scrollView == null)
		{
			scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		}
	}

	void OnPress(bool pressed)
	{
		if (scrollView != null && enabled)
		{
			scrollView.Press(pressed);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (scrollView != null && enabled)
		{
			scrollView.Drag(delta);
		}
	}

	void OnScroll(float delta)
	{
		if (scrollView != null && enabled)
		{
			scrollView.Scroll(delta);
		}
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public GameObject centeredObject { get; private set; }

	/// <summary>Springs the scroll view so that its first active child sits at the panel's centre.</summary>
	public void Recenter()
	{
		var sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv == null)
		{
			return;
		}
		Transform closest = null;
		// The first active child is chosen; NGUI's UICenterOnChild picks the child nearest the
		// panel's centre.
		for (int i = 0; i < transform.childCount; i++)
		{
			var t = transform.GetChild(i);
			if (t.gameObject.activeInHierarchy)
			{
				closest = t;
				break;
			}
		}
		centeredObject = closest == null ? null : closest.gameObject;
		if (closest == null)
		{
			return;
		}
		var svt = sv.transform;
		Vector3 offset = svt.InverseTransformPoint(closest.position);
		Vector3 target = svt.localPosition - offset;
		if (!sv.canMoveHorizontally) target.x = svt.localPosition.x;
		if (!sv.canMoveVertically) target.y = svt.localPosition.y;
		SpringPanel.Begin(sv.gameObject, target, springStrength);
	}
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public int numberOfSteps;

	protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (numberOfSteps > 1)
			{
				v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
			}
			if (mValue == v)
			{
				return;
			}
			mValue = v;
			// Only a Filled foreground sprite shows the value; NGUI's UIProgressBar also resizes
			// other foreground widgets.
			var sprite = foregroundWidget as UIBasicSprite;
			if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
			{
				sprite.fillAmount = v;
			}
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}

	public float alpha
	{
		get { return foregroundWidget != null ? foregroundWidget.alpha : 1f; }
		set
		{
			if (foregroundWidget != null) foregroundWidget.alpha = value;
			if (backgroundWidget != null) backgroundWidget.alpha = value;
		}
	}
}

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;
	public int characterLimit;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue = "";
	string mDefaultText = "";

	public string defaultText
	{
		get { return mDefaultText; }
		set
		{
			mDefaultText = value ?? "";
			if (string.IsNullOrEmpty(mValue) && label != null)
			{
				label.text = mDefaultText;
			}
		}
	}

	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (characterLimit > 0 && value.Length > characterLimit)
			{
				value = value.Substring(0, characterLimit);
			}
			if (mValue == value)
			{
				return;
			}
			mValue = value;
			if (label != null)
			{
				label.text = string.IsNullOrEmpty(value) ? mDefaultText : value;
			}
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}

	public void Submit()
	{
		current = this;
		EventDelegate.Execute(onSubmit);
		current = null;
	}
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mSelected;

	public string value
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value)
			{
				return;
			}
			mSelected = value;
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}
}

public class UIDragDropContainer : MonoBehaviour
{
	public Transform reparentTarget;
}

/// <summary>An item dragged with the NGUI drag messages; on release it joins the container under it,
/// or goes back to the parent it had.</summary>
public class UIDragDropItem : MonoBehaviour
{
	protected Transform mParent;
	protected bool mDragging;

	void OnDragStart()
	{
		if (enabled)
		{
			mDragging = true;
			OnDragDropStart();
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (mDragging && enabled)
		{
			OnDragDropMove(delta);
		}
	}

	void OnDragEnd()
	{
		if (mDragging)
		{
			mDragging = false;
			OnDragDropRelease(UICamera.hoveredObject);
		}
	}

	protected virtual void OnDragDropStart()
	{
		// The item stays under its parent while dragged; NGUI's UIDragDropItem moves it under a
		// UIDragDropRoot when one exists.
		mParent = transform.parent;
		UICamera.dragCount++;
	}

	protected virtual void OnDragDropMove(Vector3 delta)
	{
		transform.localPosition = transform.localPosition + delta;
	}

	protected virtual void OnDragDropRelease(GameObject surface)
	{
		if (UICamera.dragCount > 0)
		{
			UICamera.dragCount--;
		}
		var container = surface == null ? null : NGUITools.FindInParents<UIDragDropContainer>(surface);
		if (container != null)
		{
			transform.SetParent(container.reparentTarget != null ? container.reparentTarget : container.transform, true);
		}
		else if (mParent != null)
		{
			transform.SetParent(mParent, true);
		}
		// Only a UIGrid on the direct parent is repositioned, and at once; NGUI's UIDragDropItem
		// also finds a UIGrid or UITable further up and flags it to reposition.
		var grid = transform.parent == null ? null : transform.parent.GetComponent<UIGrid>();
		if (grid != null)
		{
			grid.Reposition();
		}
	}
}
