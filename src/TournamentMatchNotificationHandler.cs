using BridaFen.InGameNotification;
using UnityEngine;

/// <summary>
/// Tournament match notification handler.
/// </summary>
public class TournamentMatchNotificationHandler : INotificationHandler 
{
	/// <summary>
	/// Initializes a new instance of the <see cref="TournamentMatchNotificationHandler"/> class.
	/// </summary>
	public TournamentMatchNotificationHandler(TournamentMatchParams matchParams, EventStatus.Event evt)
	{
		// The tournament id is copied out here because OnNotificationTriggered acts only when it
		// is above zero.
		_tournamentId = evt.TournamentId;
		// Tournament matches always open as platoon battles with no rank type, whatever the event
		// holds.
		_matchSceneModel = new PvpMatchSceneModel(
			Const.PvpMatchupType.Tournament,
			Const.PvpBattleType.PLATOON,
			Const.PvpRankType.NONE,
			evt);
		_matchSceneModel.TournamentParams = matchParams;
	}
	
	/// <summary>
	/// Raises the notification triggered event.
	/// </summary>
	public void OnNotificationTriggered()
	{
		// A handler built from an event with a zero or negative tournament id does nothing when
		// tapped.
		if (_matchSceneModel != null && _tournamentId > 0)
		{
			// The scene on top is told to force-exit before the stack is rebuilt, so it can
			// release state it would otherwise keep.
			var currentScene = BridaFen.MVP.Singleton<BridaFen.MVP.MVPStack>.Instance.Peek();
			if (currentScene != null)
			{
				currentScene.OnForceExit();
			}
			// The stack is rebuilt as home, then tournament progress, then the match, so backing
			// out of the match lands on the tournament screen.
			BridaFen.MVP.Singleton<BridaFen.MVP.MVPStack>.Instance.Push(new BridaFen.MVP.Scene(BridaFen.MVP.SceneName.HomeScene),
				BridaFen.MVP.StackBehaviour.ReplaceAll | BridaFen.MVP.StackBehaviour.History | BridaFen.MVP.StackBehaviour.DontPop);

			BridaFen.MVP.Singleton<BridaFen.MVP.MVPStack>.Instance.Push(new BridaFen.MVP.Scene(BridaFen.MVP.SceneName.TournamentEventProgressScene,
				new TournamentEventModel(this._tournamentId, _matchSceneModel.CurrentEvent)),
				BridaFen.MVP.StackBehaviour.History);

			// Launch the match directly.
			BridaFen.MVP.Singleton<BridaFen.MVP.MVPStack>.Instance.Push(new BridaFen.MVP.Scene(BridaFen.MVP.SceneName.PvpMatchScene, _matchSceneModel));
		}
	}
	
	/// <summary>
	/// Determines if notification uses the MatchParams.
	/// </summary>
	/// <returns><c>true</c> if is notification for match.</returns>
	/// <param name="matchParams">Match parameters.</param>
	public bool IsNotificationForMatch(TournamentMatchParams matchParams)
	{
		if (this._matchSceneModel != null)
		{
			var matchSceneParams = this._matchSceneModel.TournamentParams;
			if (matchSceneParams != null)
			{
				// Two notifications count as the same match only when both the data-model
				// tournament id and the match id agree.
				return (matchSceneParams.DataModelTournamentId == matchParams.DataModelTournamentId 
					&& matchSceneParams.MatchId == matchParams.MatchId);
			}
		}
		// A handler with no stored params never matches, so callers looking for duplicates will
		// not find it.
		return false;
	}
	
	
	#region variables
	/// <summary>The match parameters.</summary>
	private PvpMatchSceneModel _matchSceneModel;

	private int _tournamentId;
	#endregion
}
