/*
 * Flashes the attached Image red on a frame-time anomaly or green on a heap anomaly, then fades it
 * back to its starting color. Handlers subscribe only when PerfLib reporting is enabled; otherwise
 * source and target colors stay equal.
 */
using BridaFen.Common.Singleton;
using BridaFen.PerfLib;
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(Image))]
public class AnomalyViewer : MonoBehaviour
{
	private PerfLibController perfLib;
	private Image image;
	private Color sourceColor;
	private Color targetColor;
	private float t;
	private void Awake()
	{
		image = GetComponent<Image>();
		sourceColor = (targetColor = image.color);
		if (Reporting.IsPerfLibEnabled())
		{
			perfLib = Singleton<PerfLibController>.Instance;
		}
		SetupListeners();
	}
	private void Update()
	{
		image.color = Color.Lerp(sourceColor, targetColor, t);
		// Reaches 1 after half a second; Color.Lerp clamps values above 1, so the target color
		// then holds.
		t += Time.deltaTime / 0.5f;
	}
	private void HandleFrameTimeAnomaly(AnomalyDetector detector)
	{
		sourceColor = Color.red;
		t = 0f;
	}
	private void HandleHeapAnomaly(AnomalyDetector detector)
	{
		sourceColor = Color.green;
		t = 0f;
	}
	private void SetupListeners()
	{
		if (!(perfLib == null))
		{
			perfLib.FrameTimeDetector.AnomalyDetected += HandleFrameTimeAnomaly;
			perfLib.HeapDetector.AnomalyDetected += HandleHeapAnomaly;
		}
	}
}
