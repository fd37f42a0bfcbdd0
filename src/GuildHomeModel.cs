/*
 * Holds the guild scene's navigation ids and the current member record, and wraps each guild
 * server call. Every request method follows one pattern: on success it copies the response's
 * GamerGuild into this model and then invokes the optional success callback; on failure it passes
 * the error code and reason to the optional error callback and leaves GamerGuild untouched.
 */
using System.Collections.Generic;
using System;
using BridaFen.MVP;
using BridaFen.Supernova.Client;

public class GuildHomeModel {
	public long GuildId { get; set; }
	public long VisitId { get; set; }
	public string UgsSessionId { get; set; }
	public GamerGuild GamerGuild { get; set; }

	public void Search(string search, Action<List<Guild>> cb = null, Action<int, string> err = null) {
		// Escapes the text so spaces or an ampersand in a guild name cannot break the query
		// string.
		search = Uri.EscapeDataString(search);
		BBRequest.Instance.Get<SupernovaResponseData<GuildListResponse>>("/guild/search?name=" + search, (response) => {
			if (response.Success) {
				// Read through GuildData's getter, which returns the shared store's current
				// GamerGuild.
				GamerGuild = response.Result.GuildData.GamerGuild;
				if (cb != null) cb(response.Result.Guilds);
			} else {
				if (err != null) err(response.ErrorCode, response.Reason);
			}
		});
	}

	public void Recommend(Action<List<Guild>> cb = null, Action<int, string> err = null) {
		BBRequest.Instance.Get<SupernovaResponseData<GuildListResponse>>("/guild/recommend", (response) => {
			if (response.Success) {
				GamerGuild = response.Result.GuildData.GamerGuild;
				if (cb != null) cb(response.Result.Guilds);
			} else {
				if (err != null) err(response.ErrorCode, response.Reason);
			}
		});
	}

	public void Join(long id, Action cb = null, Action<int, string> err = null) {
		// Sends the id as a JSON string, e.g. {"id":"42"}; the doubled braces are format escapes.
		BBRequest.Instance.Post<SupernovaResponseData<GuildResponse>>("/guild/join", string.Format("{{\"id\":\"{0}\"}}", id), (response) => {
			if (response.Success) {
				GamerGuild = response.Result.GuildData.GamerGuild;
				if (cb != null) cb();
			} else {
				if (err != null) err(response.ErrorCode, response.Reason);
			}
		});
	}

	public void Request(long id, Action cb = null, Action<int, string> err = null) {
		BBRequest.Instance.Post<SupernovaResponseData<GuildResponse>>("/guild/request", string.Format("{{\"id\":\"{0}\"}}", id), (response) => {
			if (response.Success) {
				GamerGuild = response.Result.GuildData.GamerGuild;
				if (cb != null) cb();
			} else {
				if (err != null) err(response.ErrorCode, response.Reason);
			}
		});
	}

	public void Detail(long id, Action<GuildDetail> cb = null, Action<int, string> err = null) {
		BBRequest.Instance.Get<SupernovaResponseData<GuildDetailResponse>>("/guild/detail?id="+id, (response) => {
			if (response.Success) {
				GamerGuild = response.Result.GuildData.GamerGuild;
				if (cb != null) cb(response.Result.Detail);
			} else {
				if (err != null) err(response.ErrorCode, response.Reason);
			}
		});
	}

	public void Leave(Action cb = null, Action<int, string> err = null) {
		// Leaving names no guild, so the body is empty.
		BBRequest.Instance.Post<SupernovaResponseData<GuildResponse>>("/guild/leave", string.Empty, (response) => {
			if (response.Success) {
				GamerGuild = response.Result.GuildData.GamerGuild;
				if (cb != null) cb();
			} else {
				if (err != null) err(response.ErrorCode, response.Reason);
			}
		});
	}

	public void Process(long requestId, bool accept, Action<long,bool> cb = null, Action<int, string> err = null) {
		// bool.ToString gives True or False, so it is lowercased to form a JSON literal, e.g.
		// {"id":"7", "accept":false}.
		var dataString = string.Format("{{\"id\":\"{0}\", \"accept\":{1}}}",requestId, accept.ToString().ToLower());
		BBRequest.Instance.Post<SupernovaResponseData<GuildResponse>>("/guild/process", dataString, (response) => {
			if (response.Success) {
				GamerGuild = response.Result.GuildData.GamerGuild;
				// Passes the request id and decision back to the success callback, not anything
				// from the response.
				if (cb != null) cb(requestId, accept);
			} else {
				if (err != null) err(response.ErrorCode, response.Reason);
			}
		});
	}
}
