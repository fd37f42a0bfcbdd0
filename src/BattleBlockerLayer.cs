/*
 * While active, this layer absorbs clicks. During animation it also raycasts through the click
 * point and forwards the click to any handler whose name matches a collider that was hit.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleBlockerLayer : MonoBehaviour
{
	private const int RayCastDistance = 100;

	public BattleSelector battleSelector;

	private bool isAnimation = false;

	private class AllowedClickHandler
	{
		public string name;
		public System.Action handleOnClick;
	}
	/// <summary>
	/// Each entry pairs a collider name with the action to run when a collider with that name is
	/// under the click.
	/// </summary>
	List<AllowedClickHandler> AllowedClickHandlers;

	void Awake()
	{
		InitAllowedClickHandlers();
	}

	void InitAllowedClickHandlers()
	{
		// This reads battleSelector when Awake runs, so that reference must be assigned
		// beforehand.
		AllowedClickHandlers = new List<AllowedClickHandler>()
		{
			new AllowedClickHandler() {name = "toggleButton", handleOnClick = battleSelector.OnToggleButtonClick}
		};
	}

	public void SetEnable(bool enable, bool isAnimation)
	{
		if (!enable) {
			gameObject.SetActive(false);
		} else {
			gameObject.SetActive(true);
			// isAnimation changes only when the layer is enabled; disabling keeps the previous
			// value.
			this.isAnimation = isAnimation;
		}
	}

	public void OnClick()
	{
		if (isAnimation && AllowedClickHandlers != null && AllowedClickHandlers.Count > 0) {
			Camera currentCamera = NGUITools.FindCameraForLayer(gameObject.layer);

			// RaycastAll returns every hit within 100 units, so a handler runs once for each
			// matching collider, even one behind other colliders.
			RaycastHit[] hits = Physics.RaycastAll (currentCamera.ScreenPointToRay(Input.mousePosition), RayCastDistance);

			foreach (RaycastHit hit in hits) {
				foreach (AllowedClickHandler handler in AllowedClickHandlers) {
					if (hit.collider.name==handler.name) {
						handler.handleOnClick();
					}
				}
			}
		}
	}
}
