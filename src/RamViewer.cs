/*
 * Displays the PerfLib heap size, or 0 when reporting is disabled, giving the base class 150 as
 * its sample count.
 */
using BridaFen.Common.Singleton;
using BridaFen.PerfLib;
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(Text))]
public class RamViewer : StatViewerBase
{
	private const int WAIT_SECONDS = 5;
	private const int SAMPLE_COUNT = 150;
	protected override int sampleCount => 150;
	public override float CurrentValueInFrame => Value;
	public override float Value => Reporting.IsPerfLibEnabled() ? Singleton<PerfLibController>.Instance.HeapSize : 0f;
}
