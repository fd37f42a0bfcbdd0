using UnityEngine;
using UnityEngine.Networking.Types;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
///
/// Draggable & Droppable
/// 
/// What Droppable does:
/// 1. Highlight when the Draggable object is on top of it.
/// 2. Invoke the "OnDropped" event when the Draggable object is dropped on top of it.
/// 
/// Limitations:
/// 1. The Droppable needs to be a Rect Transform control.
/// 2. The Droppable needs to contain a Draggable.
/// 3. Please be very careful when trying to make the Droppable/Draggable Scrollable. 
/// Since their drag event will conflict with the ScrollRect.
/// The current workaround is: 
/// (1) Droppable always receives drag event (first), 
/// (2) Draggable will test if it's an event for drag (meaning trigger the event on OnPointerDown).
/// If not, pass the event (OnBeginDrag, OnEndDrag, OnDrag, OnPointerUp) to the ScrollRect info.
/// 
/// PS:
/// Unity's UI framework will walk up the hierarchy to search for OnDrag events alone.
///	But OnDrop will trigger at the event end target, so we can switch between the child Draggable and the parent Droppable.
/// 
/// 4. Call the "OnEndDrag" on the Draggable when Dropping is finished.
/// 5. The highlight is controlled by the Droppable's Image component.
///
/// </summary> 
public abstract class Droppable : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
	public Image containerImage;
    [Tooltip("This is for keeping the original alpha.")]
    public CanvasGroup receivingCanvasGroup;
	public Color highlightColor = Color.yellow;
    public float highlightAlpha = 0.3f;


    Color normalColor;
    float normalAlpha;

	protected IDragDropModel dragDropModel;

	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus && containerImage != null)
        {
            containerImage.color = normalColor;
        }
	}

    public void OnEnable()
	{
		if (containerImage != null)
		{
			// The resting color and alpha are captured on every enable, so changes made while the
			// slot is disabled become the new baseline.
			normalColor = containerImage.color;
		}
        if (receivingCanvasGroup != null)
        {
            normalAlpha = receivingCanvasGroup.alpha;
        }
    }

    public void OnDrop(PointerEventData data)
	{
		// Only events from the touch that currently owns the drag are accepted, so a second finger
		// cannot highlight a slot or drop onto it.
		if (!IsDragValid(data))
			return;
		if (containerImage != null)
        {
            containerImage.color = normalColor;
		}
        if (receivingCanvasGroup != null)
        {
            receivingCanvasGroup.alpha = normalAlpha;
        }

        var source = GetDragSource(data);
		if(source != null)
		{
			var sourceModel = source.GetModel();
			var desModel = GetModel();
			// The target handles the source's model first, then the source receives the target's
			// model.
			HandleDropped(sourceModel);
			source.OnDropped(desModel);
		}
	}

	public void OnPointerEnter(PointerEventData data)
	{
		if (!IsDragValid(data))
			return;
		if (containerImage != null)
		{
			var source = GetDragSource(data);
			if (source != null) {
                // The container is not tinted when the drag is hovering over its own slot, but the
                // alpha still changes.
                if (source.gameObject != gameObject) {
                    containerImage.color = highlightColor;
                }
                if (receivingCanvasGroup != null)
                {
                    receivingCanvasGroup.alpha = highlightAlpha;
                }
            }
		}
	}

	public void OnPointerExit(PointerEventData data)
	{
		// Always restores the resting look, without checking the pointer, so a slot never stays
		// highlighted.
		if (containerImage != null)
        {
            containerImage.color = normalColor;
        }
        if (receivingCanvasGroup != null)
        {
            receivingCanvasGroup.alpha = normalAlpha;
        }
    }

	protected abstract void HandleDropped(IDragDropModel dragModel);

	protected Draggable GetDragSource(PointerEventData data)
	{
		var source = AcceptDragSrouce(data.pointerDrag);
		// A Draggable still in scroll-passing mode never made a copy, so CanDrop is false and it
		// is refused here.
		if (source != null && source.CanDrop)
		{
			return source;
		}

		return null;
	}

	protected virtual Draggable AcceptDragSrouce(GameObject dragObj)
	{
		if (dragObj != null)
		{
			Draggable source = dragObj.GetComponent<Draggable>();
			return source;
		}

		return null;
	}

	public void SetModel(IDragDropModel model)
	{
		dragDropModel = model;
	}

	public IDragDropModel GetModel()
	{
		return dragDropModel;
	}

	bool IsDragValid(PointerEventData data)
	{
		return (Draggable.CurrentTouchId > int.MinValue
			&& data.pointerId == Draggable.CurrentTouchId);
	}
}
