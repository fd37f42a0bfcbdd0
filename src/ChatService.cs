using System;
using System.Collections.Generic;
using System.Linq;
using BridaFen.Common;

/// <summary>
/// The player's guild chat over PubNub: while the player is in a guild it is joined to the
/// guild's chat and UGS channels (it follows the stored GamerGuild and Guild), keeps each
/// channel's newest message, and tells listeners when a channel is joined, left or gets a message.
/// </summary>
public class ChatService : Singleton<ChatService>
{
	public event Action<string> OnMessageReceived;
	public event Action<string> OnJoin;
	public event Action<string> OnLeave;

	private readonly List<string> _channels = new List<string>();
	private readonly Dictionary<string, ChatMessage> _lastMessages = new Dictionary<string, ChatMessage>();

	public ChatMessage GetLastMessage(string channel)
	{
		ChatMessage message;
		return channel != null && _lastMessages.TryGetValue(channel, out message) ? message : null;
	}

	private void Update()
	{
		var wanted = GuildChannels();
		foreach (var channel in _channels.Where(c => !wanted.Contains(c)).ToList())
		{
			Leave(channel);
		}
		foreach (var channel in wanted.Where(c => !_channels.Contains(c)).ToList())
		{
			Join(channel);
		}
	}

	private static List<string> GuildChannels()
	{
		var channels = new List<string>();
		var gg = SuperNovaModelManager.Instance.Get<GamerGuild>();
		var guild = SuperNovaModelManager.Instance.Get<Guild>();
		if (gg != null && gg.State == Const.GamerGuildState.HasGuild && guild != null && guild.Id > 0)
		{
			foreach (var channel in new[] { guild.ChatChannel, guild.UgsChannel })
			{
				if (!string.IsNullOrEmpty(channel) && !channels.Contains(channel))
				{
					channels.Add(channel);
				}
			}
		}
		return channels;
	}

	private void Join(string channel)
	{
		_channels.Add(channel);
		var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		PubnubManager.InstantiatePubnub(AppConfig.pubnubPublishKey, AppConfig.pubnubSubscribeKey, AppConfig.pubnubSecretKey, gamer != null ? gamer.Id.ToString() : string.Empty);
		PubnubManager.Subscribe<ChatMessage>(channel, PubnubManager.LogSource.CHAT_JOIN, Receive);
		// The newest message already sent is shown at once, as if it had just arrived.
		PubnubManager.History<ChatMessage>(channel, PubnubManager.LogSource.CHAT_JOIN, 1, (ch, messages) =>
		{
			if (messages.Count > 0)
			{
				Receive(ch, messages[0]);
			}
		});
		if (OnJoin != null)
		{
			OnJoin(channel);
		}
	}

	private void Leave(string channel)
	{
		_channels.Remove(channel);
		_lastMessages.Remove(channel);
		PubnubManager.Unsubscribe(channel, PubnubManager.LogSource.CHAT);
		if (OnLeave != null)
		{
			OnLeave(channel);
		}
	}

	/// <summary>
	/// Only a message of a joined channel that is not older than the one kept counts.
	/// </summary>
	private void Receive(string channel, ChatMessage message)
	{
		ChatMessage last;
		if (message == null || !_channels.Contains(channel)
			|| (_lastMessages.TryGetValue(channel, out last) && message.Timestamp < last.Timestamp))
		{
			return;
		}
		_lastMessages[channel] = message;
		if (OnMessageReceived != null)
		{
			OnMessageReceived(channel);
		}
	}
}
