using System;
using System.Collections;

/// <summary>
/// Data for the battle boost cutin: its title, how long it stays, the routine that shows the boosts
/// and the action that hides them.
/// </summary>
public class BattleBoostParam
{
	public string		title;
	public float		duration;
	public IEnumerator	showBoosts;
	public Action		hideBoosts;

	public BattleBoostParam(string title, float duration, IEnumerator showBoosts, Action hideBoosts)
	{
		this.title = title;
		this.duration = duration;
		this.showBoosts = showBoosts;
		this.hideBoosts = hideBoosts;
	}
}
