using System;
using UnityEngine;
using UnityEngine.UI;
using BridaFen.Common;
using ThriftMasterData;

/// <summary>
/// How far the research shown is: the time left while a commander works on it, "paused" when its
/// progress is saved without an end time, and nothing when no one is assigned.
/// </summary>
public class ResearchProgress : MonoBehaviour
{
	public Text timeLabel;
	public GameObject container;

	public Research Research { get; set; }
	public TreeCell TreeCell { get; set; }

	void Update()
	{
		Gamer.GamerResearch progress = null;
		if (Research != null)
		{
			SuperNovaModelManager.Instance.Get<Gamer>().Research.ProgressingItems.TryGetValue(Research.Id.ToString(), out progress);
		}
		if (container != null)
		{
			container.SetActive(progress != null);
		}
		if (progress != null && timeLabel != null)
		{
			timeLabel.text = TimeLeftText(progress, DateTime.UtcNow);
		}
	}

	/// <summary>Hours, minutes and seconds left; a paused research (no end time) reads as paused.</summary>
	public static string TimeLeftText(Gamer.GamerResearch progress, DateTime now)
	{
		if (progress.CompleteTime == DateTime.MaxValue)
		{
			return BBLocalization.Get("ui_research_paused", "Paused");
		}
		TimeSpan left = progress.CompleteTime.ToUniversalTime() - now;
		if (left <= TimeSpan.Zero)
		{
			return BBLocalization.Get("ui_research_complete", "Complete");
		}
		return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)left.TotalHours, left.Minutes, left.Seconds);
	}
}
