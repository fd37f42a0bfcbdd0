/*
 * Drives the detail screen for a guild the player is viewing. Load fills the member count and
 * chooses which of the join, request and request-sent controls to show. Join and Request call the
 * model, but ask for confirmation in a popup first when the player already has a pending request.
 * Successful calls raise OnJoined or OnRequested for whoever listens to this controller.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using BridaFen.MVP;

public class GuildDetailsController : GuildBaseDetailController {

	[SerializeField]
	private GameObject _joinButton;

	[SerializeField]
	private GameObject _requestButton;

	[SerializeField]
	private GameObject _requestSent;

	[SerializeField]
	private Text _memberCount;


	public event Action OnJoined = delegate { };
	public event Action OnRequested = delegate { };


	private void Start() {
		// Kept blank until Load has a member list to count.
		_memberCount.text = string.Empty;
	}

	/// <summary>
	/// True when the player has a pending request to any guild with a positive id, not necessarily
	/// the guild on screen.
	/// </summary>
	private bool IsGuildRequested()
	{
		return _model != null &&
			   _model.GamerGuild != null &&
			   _model.GamerGuild.State == Const.GamerGuildState.Requested &&
			   _model.GamerGuild.GuildId > 0;
	}

	public void Join()
	{
		if (_model == null ||
			_detail == null ||
			_detail.Guild == null) {
			// The logged values are booleans showing which of the objects was null.
			Log.Error("Unable to trigger Join Action.\n Some of required objects are null. _model: {0}, _detail {1}, _detail.Guild: {2}", _model == null, _detail == null, _detail == null || _detail.Guild == null);
			return;
		}

		if (IsGuildRequested())
		{
			var joinPopupModel = StandardPopupDataModel
				.CancelOk(BBLocalization.Get("popup_title_confirm_guild_join_request"),
						  BBLocalization.Get("popup_content_confirm_guild_join_request"),
						 (() =>
						  {
							  _model.Join(_detail.Guild.Id, Joined, HandleError);
						  }));

			MVPStack.Instance.Push(new Popup(joinPopupModel, joinPopupModel.scene));
		}
		else if (_model != null && _detail != null && _detail.Guild != null) {
			_model.Join(_detail.Guild.Id, Joined, HandleError);
		}
	}

	public void Request()
	{
		if (IsGuildRequested())
		{
			var requestPopupModel = StandardPopupDataModel
				.CancelOk(BBLocalization.Get("popup_title_confirm_guild_join_request"),
						  BBLocalization.Get("popup_content_confirm_guild_join_request"),
						  (() =>
						  {
							  _model.Request(_detail.Guild.Id, Requested, HandleError);
						  }));

			MVPStack.Instance.Push(new Popup(requestPopupModel, requestPopupModel.scene));
		}
		else
		{
			_model.Request(_detail.Guild.Id, Requested, HandleError);
		}
	}


	private void Joined() {
		OnJoined();
	}


	private void Requested() {
		OnRequested();
	}


	protected override void Load(GuildDetail detail) {
		base.Load(detail);
		if (_detail != null && _detail.Guild != null && _detail.Members != null) {
			_memberCount.text = string.Format("{0}/{1}", _detail.Members.Count, Const.MaxGuildMembers);
			_joinButton.SetActive(!_detail.Guild.Locked);
			// Example: a player with a request pending at guild 7 who views locked guild 9 sees
			// the request button. Viewing guild 7 instead hides the button and shows the
			// request-sent marker. A player who already has a guild sees neither.
			_requestButton.SetActive(_detail.Guild.Locked && _model.GamerGuild.GuildId != _detail.Guild.Id && _model.GamerGuild.State != Const.GamerGuildState.HasGuild);
			_requestSent.SetActive(_detail.Guild.Locked && _model.GamerGuild.GuildId == _detail.Guild.Id && _model.GamerGuild.State == Const.GamerGuildState.Requested);
		}
	}
}
