// Stand-in for Unity's UnityEngine.UI layout and scrolling: LayoutGroup (+Horizontal/Vertical/Grid),
// LayoutElement, ScrollRect and GraphicRaycaster. Layout is not
// computed (nothing is drawn); preferred sizes add up the children's sizes.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LayoutGroup : UIBehaviour
	{
		internal virtual float Along(bool horizontal, float sum, float max, int count)
		{
			return max;
		}

		float Preferred(bool horizontal)
		{
			float sum = 0f, max = 0f;
			int count = 0;
			foreach (Transform child in transform)
			{
				if (!child.gameObject.activeSelf)
				{
					continue;
				}
				var le = child.GetComponent<LayoutElement>();
				var rt = child as RectTransform;
				// A LayoutElement's value is used even when it is -1, meaning unset; Unity then
				// falls back to the child's own sizes. No padding is added, unlike in Unity.
				float size = le != null ? (horizontal ? le.preferredWidth : le.preferredHeight) : rt != null ? (horizontal ? rt.sizeDelta.x : rt.sizeDelta.y) : 0f;
				sum += size;
				max = Mathf.Max(max, size);
				count++;
			}
			return Along(horizontal, sum, max, count);
		}

		public virtual float preferredWidth
		{
			get { return Preferred(true); }
		}

		public virtual float preferredHeight
		{
			get { return Preferred(false); }
		}
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }

		internal abstract bool IsHorizontal { get; }

		internal override float Along(bool horizontal, float sum, float max, int count)
		{
			if (horizontal != IsHorizontal)
			{
				return base.Along(horizontal, sum, max, count);
			}
			return sum + spacing * Mathf.Max(0, count - 1);
		}
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		internal override bool IsHorizontal
		{
			get { return true; }
		}
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		internal override bool IsHorizontal
		{
			get { return false; }
		}
	}

	public class GridLayoutGroup : LayoutGroup
	{
	}

	public class LayoutElement : UIBehaviour
	{
		public float minHeight { get; set; } = -1f;
		public float preferredWidth { get; set; } = -1f;
		public float preferredHeight { get; set; } = -1f;
	}

	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		ScrollRectEvent changed;
		object changedOwner;
		Vector2 normalized = new Vector2(0f, 1f);

		public RectTransform content { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;

		public ScrollRectEvent onValueChanged
		{
			get
			{
				if (changedOwner != this)
				{
					changed = new ScrollRectEvent();
					changedOwner = this;
				}
				return changed;
			}
			set
			{
				changed = value;
				changedOwner = this;
			}
		}

		public Vector2 normalizedPosition
		{
			get { return normalized; }
			set
			{
				var v = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
				if (v == normalized)
				{
					return;
				}
				// Only the stored value changes; Unity's setter moves the content to match.
				normalized = v;
				onValueChanged.Invoke(v);
			}
		}

		public float horizontalNormalizedPosition
		{
			get { return normalized.x; }
			set { normalizedPosition = new Vector2(value, normalized.y); }
		}

		public float verticalNormalizedPosition
		{
			get { return normalized.y; }
			set { normalizedPosition = new Vector2(normalized.x, value); }
		}

		public void StopMovement()
		{
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
		}

		/// <summary>Moves the content by the drag's delta along the allowed axes.</summary>
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (content == null || eventData == null)
			{
				return;
			}
			var d = eventData.delta;
			content.anchoredPosition += new Vector2(horizontal ? d.x : 0f, vertical ? d.y : 0f);
			// normalized is not recomputed after the content moves, so listeners get the previous
			// value; Unity derives it from where the content now sits.
			onValueChanged.Invoke(normalized);
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
		}
	}

	public class GraphicRaycaster : BaseRaycaster
	{
	}
}

namespace UnityEngine.EventSystems
{
	public abstract class BaseRaycaster : UIBehaviour
	{
	}
}
