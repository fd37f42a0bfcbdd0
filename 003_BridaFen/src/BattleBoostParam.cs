using System;
using System.Collections;

/// <summary>
/// Cut-in parameters for a battle boost: the title shown for the duration, the coroutine that
/// shows the boosts and the action that hides them again.
/// </summary>
public class BattleBoostParam
{
	public string Title { get; private set; }
	public float Duration { get; private set; }
	public IEnumerator ShowBoosts { get; private set; }
	public Action HideBoosts { get; private set; }

	public BattleBoostParam(string title, float duration, IEnumerator showBoosts, Action hideBoosts)
	{
		Title = title;
		Duration = duration;
		ShowBoosts = showBoosts;
		HideBoosts = hideBoosts;
	}
}
