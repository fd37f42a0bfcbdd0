/*
 * Member row: fills rank, EP and event rank text, showing - for zero or negative values, and shows
 * the PVP league badge only for a positive league, indexing master data by that number.
 */
using UnityEngine;
using UnityEngine.UI;
using BridaFen.Common;
using ThriftMasterData;
using System;

public class GuildMemberCell : GuildBaseMemberCell {
	[SerializeField] Text _rank;
	[SerializeField] Text _eventRank;
	[SerializeField] Text _ep;
	[SerializeField] PvpRankProxy _pvpRankProxy;

	public override void Initialize(GamerGuild gamerGuild, Action<GamerGuild> onClick) {
		base.Initialize(gamerGuild, onClick);
		// Shows the enum member's name as the rank text.
		_rank.text = gamerGuild.GuildRank.ToString();
		_ep.text = gamerGuild.Ep <= 0 ? "-" : gamerGuild.Ep.ToString();
		_eventRank.text = string.Format("Event Rank: {0}", gamerGuild.EventRank <= 0 ? "-" : gamerGuild.EventRank.ToString());

		if (gamerGuild.PvpLeague > 0) {
			_pvpRankProxy.gameObject.SetActive(true);
			_pvpRankProxy.League = SuperNovaModelManager.Instance.Get<MasterData>().PvpLeague[gamerGuild.PvpLeague];
		} else {
			_pvpRankProxy.gameObject.SetActive(false);
		}
	}
}
