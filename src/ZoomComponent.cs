/*
 * Zooms an orthographic camera between a minimum and a maximum size, starting at
 * defaultCameraSize, and lets the zoom be locked.
 */
using UnityEngine;

public class ZoomComponent : MonoBehaviour
{
	public Camera targetCamera;

	public float cameraMinSize;

	public float cameraMaxSize;

	public float defaultCameraSize;

	private float savedCameraSize;

	private float referenceSize;

	private bool zoomLocked;

	public void Start()
	{
		this.targetCamera.orthographicSize = this.defaultCameraSize;
	}

	public float GetCurrentCameraSize()
	{
		return this.targetCamera.orthographicSize;
	}

	public void LockCameraSize()
	{
		this.zoomLocked = true;
	}

	public void UnLockCameraSize()
	{
		this.zoomLocked = false;
	}

	public void SetReferenceSize()
	{
		this.referenceSize = this.targetCamera.orthographicSize;
	}

	public void ChangeSize(float delta, float sensitivity)
	{
		if (!this.zoomLocked)
		{
			float sizeChange = delta * sensitivity;
			// The new size is worked out from the stored reference, not from the current size, so
			// SetReferenceSize must be called when a gesture starts; for example, reference 5,
			// delta 4 and sensitivity 0.5 give 7, which is then clamped to the range.
			float size = Mathf.Clamp(this.referenceSize + sizeChange, this.cameraMinSize, this.cameraMaxSize);
			this.targetCamera.orthographicSize = size;
		}
	}
}
