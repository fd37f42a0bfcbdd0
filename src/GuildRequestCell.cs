/*
 * Join-request row that shows the applicant's EP, event rank and PVP badge the same way as the
 * member row, and keeps an accept or reject callback. Accept and Reject pass the base cell's
 * _gamerGuild with true or false; before Initialize, or with a null callback, they do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using ThriftMasterData;
using BridaFen.Common;
using System;

public class GuildRequestCell : GuildBaseMemberCell {
	[SerializeField] Text _eventRank;
	[SerializeField] Text _ep;
	[SerializeField] PvpRankProxy _pvpRankProxy;

	/// <summary>
	/// Set by Initialize; while null the Accept and Reject buttons are inert.
	/// </summary>
	Action<GamerGuild,bool> _onProcess;

	public void Initialize(GamerGuild gamerGuild, Action<GamerGuild> onClick, Action<GamerGuild,bool> onProcess) {
    	base.Initialize(gamerGuild, onClick);
		_onProcess = onProcess;
		_ep.text = gamerGuild.Ep <= 0 ? "-" : gamerGuild.Ep.ToString();
		_eventRank.text = string.Format("Event Rank: {0}", gamerGuild.EventRank <= 0 ? "-" : gamerGuild.EventRank.ToString());
		
		if (gamerGuild.PvpLeague > 0) {
			_pvpRankProxy.gameObject.SetActive(true);
			_pvpRankProxy.League = SuperNovaModelManager.Instance.Get<MasterData>().PvpLeague[gamerGuild.PvpLeague];
		} else {
			_pvpRankProxy.gameObject.SetActive(false);
		}
	}

	public void Accept() {
		if(_onProcess != null) _onProcess(_gamerGuild, true);
	}

	public void Reject() {
		if (_onProcess != null) _onProcess(_gamerGuild, false);
	}
}
