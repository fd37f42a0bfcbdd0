/*
 * Holds one PvP menu entry's settings and hands them to a click handler. The event-based Init
 * takes battle and rank types from the event and sets the matchup type to NONE; the other Init
 * takes explicit types with no event.
 */
using UnityEngine;
using System;

public class PvpMenuCell : MonoBehaviour
{
	private EventStatus.Event evt;
	private Const.PvpMatchupType matchupType;
	private Const.PvpBattleType battleType;
	private Const.PvpRankType rankType;
	private Action<EventStatus.Event, Const.PvpMatchupType, Const.PvpBattleType, Const.PvpRankType> onClick;
	
	public void Init(
		EventStatus.Event evt,
		Action<EventStatus.Event, Const.PvpMatchupType, Const.PvpBattleType, Const.PvpRankType> onClick)
	{
		this.evt = evt;
		this.matchupType = Const.PvpMatchupType.NONE;
		this.battleType = evt.PvpBattleType;
		this.rankType = evt.PvpRankType;
		this.onClick = onClick;
	}

	public void Init(
		Const.PvpMatchupType matchupType,
		Const.PvpBattleType battleType,
		Const.PvpRankType rankType,
		Action<EventStatus.Event, Const.PvpMatchupType, Const.PvpBattleType, Const.PvpRankType> onClick)
	{
		this.evt = null;
		this.matchupType = matchupType;
		this.battleType = battleType;
		this.rankType = rankType;
		this.onClick = onClick;
	}
	
	public void OnCellClick()
	{
		// A click before either Init, or with a null handler, does nothing.
		if (onClick != null)
		{
			onClick(this.evt, this.matchupType, this.battleType, this.rankType);
		}
	}
}
