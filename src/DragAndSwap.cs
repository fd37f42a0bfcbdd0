/*
 * NGUI drag-and-drop item that swaps places with whatever item already sits in the container it is
 * dropped on. While dragging, every child widget's depth is raised by depthChange so the item
 * draws on top, and release lowers it again. On a drop onto an occupied container, the occupant
 * moves into this item's current parent, and the two items exchange portrait sizes, asset types
 * and border sizes. OnSwap is then raised with both objects; the second argument is null when the
 * container was empty.
 */
using UnityEngine;
using System;

public class DragAndSwap : UIDragDropItem {
	private bool depthChanged = false;
	private bool dragStarted = false;
	private int depthChange = 10;

	public event Action<GameObject,GameObject> OnSwap;

    private void Update()
    {
        // A second touch during a drag ends it at once, dropping onto whatever the UI camera is
        // hovering.
        if (dragStarted && (Input.touchCount > 1))
            OnDragDropRelease(UICamera.hoveredObject);
    }

	protected override void OnDragDropStart()
	{
		dragStarted = true;
		ChangeDepth(depthChange);
		depthChanged = true;
		base.OnDragDropStart();
	}

	protected override void OnDragDropMove(Vector3 delta)
	{
		// depthChanged keeps the depth from being raised twice, so the move raises it only if the
		// start did not.
		if(!depthChanged){
			ChangeDepth(depthChange);//change depth
			depthChanged = true;
		}
		
		base.OnDragDropMove(delta);
		
	}

	protected override void OnDragDropRelease(GameObject surface)
	{
        dragStarted = false;
		if(depthChanged){
			ChangeDepth(-depthChange);//revert depth to normal.
		}
		depthChanged = false;
		// A drop outside any container snaps the item back to its parent's origin without swapping
		// or raising OnSwap.
		surface = GetContainer(surface);
		if (surface == null)
		{
			// Enable the collider already while the tween is playing backwards
			collider.enabled = true;
			transform.localPosition = Vector3.zero;
			return;
		}
		
		//swap the portrait sizes of both character icons
		UITexture thisUiTexture = GetComponentInChildren<UITexture> ();
		GameObject swapGameObject = null;

		// Only the first child of the target container is treated as its occupant.
		if(surface.transform.childCount>0){
			Transform childAtSurface = surface.transform.GetChild(0);
			childAtSurface.parent = base.transform.parent;		// item will revert to container, set this first to reset localPosition
			childAtSurface.localPosition = Vector3.zero;
			
			if(thisUiTexture != null){
				UITexture surfacePortrait = childAtSurface.GetComponentInChildren<UITexture>();
				if(surfacePortrait != null){
					// Width and height are exchanged so each portrait takes the size the other
					// had.
					int width=surfacePortrait.width,height=surfacePortrait.height;
					surfacePortrait.width = thisUiTexture.width;
					surfacePortrait.height = thisUiTexture.height;
					thisUiTexture.width = width;
					thisUiTexture.height = height;
				}
			}

			swapGameObject = childAtSurface.gameObject;
			SwapAssetType(gameObject, swapGameObject);
		}
		
		base.OnDragDropRelease(surface);
		
		// Enable the collider already while the tween is playing backwards
		collider.enabled = true;
		transform.localPosition = Vector3.zero;

		if (OnSwap != null)
		{
			OnSwap(gameObject, swapGameObject);
		}
	}

	private void ChangeDepth(int depthChange){
		UIWidget[] widgets = gameObject.GetComponentsInChildren<UIWidget>();
		foreach (UIWidget widget in widgets) {
			widget.depth = widget.depth+depthChange;
		}
	}
	
	/// <summary>
	/// Exchanges asset type and border size between the two items' SquadCharacterInitializer
	/// components, so both objects must carry one.
	/// </summary>
	private void SwapAssetType(GameObject go1, GameObject go2){
		SquadCharacterInitializer si1 = go1.GetComponent<SquadCharacterInitializer>();
		SquadCharacterInitializer si2 = go2.GetComponent<SquadCharacterInitializer>();
		
		Const.CharacterAssetType swap = si1.assetType;
		si1.ChangeType(si2.assetType);
		si2.ChangeType(swap);

		Vector2 b1 = si1.border.localSize;
		si1.border.width = si2.border.width;
		si1.border.height = si2.border.height;
		si2.border.width = (int)b1.x;
		si2.border.height = (int)b1.y;
	}
	
	/// <summary>
	/// Walks up from the hit object through its parents and returns the first one with a
	/// UIDragDropContainer, or null if none is found up to the root.
	/// </summary>
	private GameObject GetContainer(GameObject surface)
	{
		while (surface != null)
		{
			UIDragDropContainer container = surface.GetComponent<UIDragDropContainer>();
			if (container != null)
			{
				return surface;
			}
			
			Transform parent = surface.transform.parent;
			if (parent == null)
			{
				return null;
			}
			
			surface = parent.gameObject;
		}
		
		return null;
	}
}
