/*
 * Scroll view that, when a drag ends and the content does not overflow the panel along its scroll
 * axis, springs back to a stored origin. SetOrigin records that origin; until it is called the
 * origin is the zero vector.
 */
using UnityEngine;

public class BBUIScrollView : UIScrollView {

	public bool resetOnEndOfList = true;
	private Vector3 origin;

	void Start() 
	{
		onDragFinished += DragDone;
	}

	public void SetOrigin()
	{
		origin = transform.localPosition;
	}
	
	public void SetOrigin(Vector3 myOrigin)
	{
		origin = myOrigin;
	}
	
	private void DragDone()
	{
		if (!ScrollViewFilled() && resetOnEndOfList)
		{
			SpringPanel.Begin(gameObject, origin, 13f);
		}
	}
	
	private bool ScrollViewFilled()
	{
		// Horizontal views compare content width with panel width; others compare height.
		if (canMoveHorizontally)
		{
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
			Vector3 bOrigin = bounds.size;
			
			if (bOrigin.x > GetComponent<UIPanel>().width && resetOnEndOfList)
			{
				// Overflowing content is kept inside the panel, while short content is left free
				// for the spring back.
				restrictWithinPanel = true;
				return true;
			}
			
			restrictWithinPanel = false;
			return false;
		}
		
		Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(transform);
		Vector3 siZe = bound.size;
		
		if (siZe.y > GetComponent<UIPanel>().height && resetOnEndOfList)
		{
			restrictWithinPanel = true;
			return true;
		}
		
		restrictWithinPanel = false;
		return false;
	}
}
