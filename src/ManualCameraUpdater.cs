/*
 * Keeps a camera's z aligned with a target transform and scales its orthographic size to the root
 * canvas it sits under. Awake caches the transform and camera, records the starting orthographic
 * size once, and aligns z. Start finds the root canvas when none is assigned and applies the size.
 * UpdateCameraSize reruns Awake outside play mode or before caching, so the editor context menu
 * also works.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class ManualCameraUpdater : MonoBehaviour
{
	[SerializeField] bool useXRatio = false;
	[SerializeField] bool useYRatio = true;

	[SerializeField] float _initialCameraSize = 0;
	Transform _cacheTransform;
	Camera _cacheCamera;
	public Transform TargetTransform;
	public Canvas canvas;

	void Awake()
	{
		_cacheTransform = transform;
		_cacheCamera = GetComponent<Camera>();
		// Zero means no size was serialized, so the camera's current size becomes the baseline
		// that later divisions use.
		if(_initialCameraSize == 0) {
			_initialCameraSize = _cacheCamera.orthographicSize;
		}

		UpdatePosition();
	}

	void Start() {
		if(canvas == null) {
			canvas = gameObject.GetComponentInParent<Canvas>();

			// Climbs parent by parent until it reaches a root canvas or the top of the hierarchy.
			while(canvas != null && !canvas.isRootCanvas && canvas.transform.parent != null) {
				canvas = canvas.transform.parent.GetComponentInParent<Canvas>();
			}
		}

		UpdateCameraSize();
	}

	[ContextMenu("Update camera position")]
	void UpdatePosition()
	{
		if (TargetTransform != null)
		{
			var transformPosition = _cacheTransform.position;
			transformPosition.z = TargetTransform.position.z;
			_cacheTransform.position = transformPosition;
		}
	}

	[ContextMenu("Update camera Size")]
	public void UpdateCameraSize() {
		if (_cacheCamera == null || !Application.isPlaying) {
			Awake();
		}

		if(canvas == null) {
			return;
		}

		if (canvas.transform.lossyScale.x != 1 && canvas.transform.lossyScale.y != 1) {
			var canvasTransform = canvas.GetComponent<RectTransform>();

			var width = canvasTransform.sizeDelta.x;
			var height = canvasTransform.sizeDelta.y;
			// Example: a 1920x1080 canvas gives ratioX 1.78 and ratioY 1. With a lossyScale of
			// 0.005, ratioY becomes 200, so an initial size of 540 becomes 2.7.
			var ratioX = Mathf.Max(width / height, 1);
			var ratioY = Mathf.Max(height / width, 1);
			ratioX /= canvas.transform.lossyScale.x;
			ratioY /= canvas.transform.lossyScale.y;

			// Exactly one flag must be set; with both or neither, the size stays unchanged.
			if (useXRatio && !useYRatio) {
				_cacheCamera.orthographicSize = _initialCameraSize / ratioX;
			}
			else if(useYRatio && !useXRatio) {
				_cacheCamera.orthographicSize = _initialCameraSize / ratioY;
			}
		}
	}
}
