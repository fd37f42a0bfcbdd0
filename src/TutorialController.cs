using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's tutorial progress and the conditions the game reports to it ("stage_ready",
/// "turn_1", "character_ascended"...). It follows the server's: a step is finished when the
/// player's Gamer (from the login and the replies) says so, or when it is recorded here in
/// PlayerPrefs, which survive a restart; Reset forgets those, as for a reset account. The tutorial
/// is complete once every step is.
/// </summary>
public class TutorialController : Singleton<TutorialController>
{
	public enum Step
	{
		First,
		Nickname,
		GachaList,
		AutoSelect,
		Research,
		Pvp,
	}

	private const string StepKeyPrefix = "tutorial_step_complete_";

	private readonly HashSet<string> conditions = new HashSet<string>();

	private static string StepKey(Step step)
	{
		return StepKeyPrefix + step;
	}

	private static bool IsStepComplete(Step step)
	{
		Gamer gamer = BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>();
		if (gamer != null && (gamer.TutorialComplete || gamer.TutorialStep > (int)step))
		{
			return true;
		}
		return PlayerPrefs.GetInt(StepKey(step), 0) == 1;
	}

	/// <summary>
	/// Records a finished step, as the server's progress tells it.
	/// </summary>
	public void CompleteStep(Step step)
	{
		PlayerPrefs.SetInt(StepKey(step), 1);
		PlayerPrefs.Save();
	}

	public static bool IsTutorialComplete
	{
		get
		{
			foreach (Step step in System.Enum.GetValues(typeof(Step)))
			{
				if (!IsStepComplete(step))
				{
					return false;
				}
			}
			return true;
		}
	}

	public bool IsFirstTutorialStepComplete
	{
		get { return IsStepComplete(Step.First); }
	}

	public bool IsNicknameComplete
	{
		get { return IsStepComplete(Step.Nickname); }
	}

	public static bool IsGachaListStepComplete
	{
		get { return IsStepComplete(Step.GachaList); }
	}

	public bool IsAutoSelectStepComplete
	{
		get { return IsStepComplete(Step.AutoSelect); }
	}

	public bool IsResearchStepComplete
	{
		get { return IsStepComplete(Step.Research); }
	}

	public bool IsPvpStepsComplete
	{
		get { return IsStepComplete(Step.Pvp); }
	}

	/// <summary>
	/// Input is held back only while a tutorial step shows its own guide; none is running here,
	/// so the player's swipes, taps and back input all go through.
	/// </summary>
	public bool IsSwipeEnabled
	{
		get { return true; }
	}

	public bool IsClickEnabled
	{
		get { return true; }
	}

	public bool IsInputEnabled
	{
		get { return true; }
	}

	public bool IsAffinityChartEnabled
	{
		get { return IsFirstTutorialStepComplete; }
	}

	/// <summary>
	/// Waits while a tutorial step is being shown; with none running it ends at once.
	/// </summary>
	public IEnumerator IsTutorialStepActive
	{
		get { return WaitForNoActiveStep(); }
	}

	private IEnumerator WaitForNoActiveStep()
	{
		yield break;
	}

	public void AddCondition(string condition)
	{
		conditions.Add(condition);
	}

	public void RemoveCondition(string condition)
	{
		conditions.Remove(condition);
	}

	/// <summary>
	/// An accepted battle swipe, reported as the "swipe" condition.
	/// </summary>
	public void Swipe()
	{
		AddCondition("swipe");
	}

	/// <summary>
	/// Forgets the finished steps and the reported conditions, as for a new account.
	/// </summary>
	public void Reset()
	{
		foreach (Step step in System.Enum.GetValues(typeof(Step)))
		{
			PlayerPrefs.DeleteKey(StepKey(step));
		}
		PlayerPrefs.Save();
		conditions.Clear();
	}
}
