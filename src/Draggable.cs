/*
 * Handles press, long press, drag and click for a UI element that can be dropped onto a target.
 * When a drag is accepted (at once, or after a 0.3 second hold when dragOnLongTap is set), it
 * clones objectToCopy onto the parent canvas, hides the original and moves the clone with the
 * pointer. At the end it destroys the clone, shows the original and calls OnRelease. Until
 * dragging is accepted, drag events go to the enclosing ScrollRect. The static CurrentTouchId lets
 * one pointer at a time drive any Draggable, and Droppable checks it before accepting a drop.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
///
/// Draggable & Droppable
/// 
/// What Draggable does:
/// 1. Setup the dragging parent object.
/// 2. Copy the dragging object if needed.
/// 3. Provide an interface for  "OnDropped" to the Droppable that is dropped.
/// 
/// Limitations:
/// 1. The Dragging Object needs to be a Rect Transform control, it's better to set the pivot at the center of the object.
/// </summary>
public abstract class Draggable : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{

	public bool enableDrag = true;
	public bool dragOnLongTap;
	public GameObject objectToCopy;

	public int draggingObjectSortingOrder = 2;

	/// <summary>
	/// int.MinValue means no touch is active; it is set on pointer down and reset at drag end or on
	/// pause.
	/// </summary>
	public static int CurrentTouchId = int.MinValue;

	protected IDragDropModel dragDropModel;

	private GameObject m_DraggingGameObject;
	private RectTransform m_DraggingPlane;

	private ScrollRect parentScroll;
	private Canvas parentCanvas;

	private PointerEventData startTouchData;

	/// <summary>
	/// False while a long-tap drag is still waiting out its hold; PassDragToParent is its inverse.
	/// </summary>
	private bool receivingDrag = true;
	private bool dragStarted = false;
	private bool shouldTriggerClick = true;
	private bool touchStarted = false;
	private float touchDuration = 0;
	private float _lastClickTime = 0;

	bool _canDrop = false;

	public bool PassDragToParent
	{
		get { return !receivingDrag; }
	}

	public bool CanDrop { get { return _canDrop; } }

	bool IsSecondTap(PointerEventData eventData)
	{
		// True only when a touch is already active and this event comes from a different pointer,
		// so the first finger keeps control.
		return (CurrentTouchId > int.MinValue && CurrentTouchId != eventData.pointerId);
	}

	public virtual void Start()
	{
		parentScroll = BBUtils.FindInParents<ScrollRect>(gameObject);
		parentCanvas = BBUtils.FindInParents<Canvas>(gameObject);
		receivingDrag = !dragOnLongTap;
	}

	public void Update()
	{
		// With dragOnLongTap, a press held still adds deltaTime each frame, and past 0.3 s
		// StartReceivingDrag creates the clone even before the pointer moves. If OnBeginDrag fires
		// first, dragStarted stops this timer and the drag goes to the ScrollRect.
		if (!receivingDrag && dragOnLongTap && !dragStarted && touchStarted)
		{
			touchDuration += Time.deltaTime;
			const float longTapDuration = 0.3f;
			if (touchDuration > longTapDuration)
			{
				StartReceivingDrag();
			}
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Clears every piece of touch state and any clone, so a touch cut off by pausing leaves no
		// stale CurrentTouchId or floating copy.
		if (pauseStatus) {
			startTouchData = null;
			touchDuration = 0;
			touchStarted = false;
			receivingDrag = !dragOnLongTap;
	
			dragStarted = false;
			if (m_DraggingGameObject != null)
			{
				objectToCopy.SetActive(true);
				Destroy(m_DraggingGameObject);
			}

			CurrentTouchId = int.MinValue;
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (IsSecondTap(eventData))
		{
			return;
		}

		// Stops scroll inertia so the list holds still under a press that may become a long-tap
		// drag.
		if (PassDragToParent && parentScroll != null)
		{
			parentScroll.StopMovement();
		}
		CurrentTouchId = eventData.pointerId;

		_canDrop = false;
		shouldTriggerClick = true;
		startTouchData = eventData;
		touchDuration = 0;
		touchStarted = true;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (IsSecondTap(eventData))
		{
			return;
		}

		startTouchData = null;
		touchDuration = 0;
		touchStarted = false;

		// A release without a drag still runs OnEndDrag, which resets receivingDrag and
		// CurrentTouchId and destroys a long-tap clone made without movement.
		if (!dragStarted)
		{
			OnEndDrag(eventData);
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (IsSecondTap(eventData))
		{
			return;
		}

		if (PassDragToParent)
		{
			if (parentScroll != null)
			{
				parentScroll.OnDrag(eventData);
			}
		}
		else if (enableDrag && m_DraggingGameObject != null)
		{
			SetDraggedPosition(eventData);
		}
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (IsSecondTap(eventData))
		{
			return;
		}

		dragStarted = true;
		shouldTriggerClick = false;

		if (PassDragToParent)
		{
			if (parentScroll != null)
			{
				parentScroll.OnBeginDrag(eventData);
			}
		}
		else if (enableDrag)
		{
			CopyObject(eventData);
		}
	}

    public void OnEndDrag(PointerEventData eventData)
	{
		if (IsSecondTap(eventData))
		{
			return;
		}

		receivingDrag = !dragOnLongTap;
		dragStarted = false;

		if (PassDragToParent && parentScroll != null)
		{
			parentScroll.OnEndDrag(eventData);
		}

		if (m_DraggingGameObject != null)
		{
			objectToCopy.SetActive(true);
			Destroy(m_DraggingGameObject);

			OnRelease(eventData);
		}

		CurrentTouchId = int.MinValue;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (IsSecondTap(eventData))
		{
			return;
		}

		if (shouldTriggerClick && ValidateClick)
		{
			TriggerClick();
		}
	}

	private void SetDraggedPosition(PointerEventData data)
	{
		// Uses whatever RectTransform the pointer is over as the plane for the world point; if the
		// conversion fails, the clone stays where it was.
		if (data.pointerEnter != null && data.pointerEnter.transform as RectTransform != null)
			m_DraggingPlane = data.pointerEnter.transform as RectTransform;

		var rt = m_DraggingGameObject.GetComponent<RectTransform>();
		Vector3 globalMousePos;
		if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlane, data.position, data.pressEventCamera, out globalMousePos))
		{
			rt.position = globalMousePos;
		}
	}

	private void StartReceivingDrag()
	{
		shouldTriggerClick = false;
		receivingDrag = true;

		if (enableDrag)
		{
			CopyObject(startTouchData);
		}
	}

	private void CopyObject(PointerEventData eventData)
	{
		if (m_DraggingGameObject == null)
		{
			// The clone is scaled to 1.2, has a CanvasGroup with blocksRaycasts off so drop
			// targets underneath receive the pointer, and gets its own Canvas sorting order so it
			// draws above other UI.
			m_DraggingGameObject = Instantiate(objectToCopy) as GameObject;
			m_DraggingGameObject.transform.SetParent(parentCanvas.transform, false);
			m_DraggingGameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
			m_DraggingGameObject.transform.SetAsLastSibling();

			var canvasGroup = m_DraggingGameObject.AddComponent<CanvasGroup>();
			canvasGroup.blocksRaycasts = false;

			var canvas = m_DraggingGameObject.AddComponent<Canvas>();
			canvas.overrideSorting = true;
			canvas.sortingOrder = draggingObjectSortingOrder;

			m_DraggingPlane = transform as RectTransform;
			SetDraggedPosition(eventData);
			
			// Droppable checks CanDrop, so only a press that produced a clone can be dropped;
			// OnPointerDown clears the flag.
			_canDrop = true;

			objectToCopy.SetActive(false);

			OnPickup();
		}
	}

	public abstract void OnDropped(IDragDropModel dropModel);

	public void SetModel(IDragDropModel model)
	{
		dragDropModel = model;
	}

	public IDragDropModel GetModel()
	{
		return dragDropModel;
	}
	
	protected abstract void TriggerClick();

	protected bool ValidateClick { 
		get {
			float currentTime = Time.time;
			// A click that comes sooner than Const.ClickRestrictTime after the last accepted one
			// returns false and leaves _lastClickTime unchanged, so a burst of taps counts once.
			if (currentTime - _lastClickTime < Const.ClickRestrictTime) 
			{
				return false;
			}
			
			_lastClickTime = currentTime;
			
			return true;
		}
	}

	protected virtual void OnPickup () { }
	protected virtual void OnRelease(PointerEventData eventData) { }
}
