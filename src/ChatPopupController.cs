using System.Collections.Generic;
using System.Linq;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The guild chat popup that the chat header opens (pushed with no model): the guild chat
/// channel's recent lines, the ones ChatService gets while it is open, and a line the player
/// sends to the channel.
/// </summary>
public class ChatPopupController : View
{
	private const int HistoryCount = 50;

	[SerializeField]
	private Text lines;

	[SerializeField]
	private InputField input;

	[SerializeField]
	private BBButton sendButton;

	private readonly List<ChatMessage> messages = new List<ChatMessage>();

	private string channel;

	public override bool CanCreateView(object model)
	{
		return true;
	}

	public override void OnInitialized()
	{
		var guild = SuperNovaModelManager.Instance.Get<Guild>();
		channel = guild != null && guild.Id > 0 ? guild.ChatChannel : null;
		sendButton.interactable = channel != null;
		Show();
		if (channel == null)
		{
			return;
		}
		PubnubManager.History<ChatMessage>(channel, PubnubManager.LogSource.CHAT, HistoryCount, (ch, history) =>
		{
			messages.InsertRange(0, history.Where(m => m != null && !messages.Any(n => n.Timestamp == m.Timestamp && n.Sender == m.Sender)));
			Show();
		});
		Singleton<ChatService>.Instance.OnMessageReceived += HandleMessageReceived;
	}

	private void OnDestroy()
	{
		if (Singleton<ChatService>.Exists)
		{
			Singleton<ChatService>.Instance.OnMessageReceived -= HandleMessageReceived;
		}
	}

	private void HandleMessageReceived(string ch)
	{
		var message = Singleton<ChatService>.Instance.GetLastMessage(ch);
		if (ch == channel && message != null && !messages.Contains(message))
		{
			messages.Add(message);
			Show();
		}
	}

	private void Show()
	{
		lines.text = string.Join("\n", messages.OrderBy(m => m.Timestamp).Select(m => string.Format("{0}: {1}", m.Sender, m.Message)).ToArray());
	}

	/// <summary>
	/// The line goes out on the channel and comes back to every member, this player too.
	/// </summary>
	public void OnSendClick()
	{
		string text = input.text.Trim();
		if (channel == null || text.Length == 0)
		{
			return;
		}
		var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		PubnubManager.Publish(channel, PubnubManager.LogSource.CHAT, new { sender = gamer.Nickname, message = text, timestamp = ServerTime.CurrentServerUnixTime }, null);
		input.text = string.Empty;
	}

	public void OnCloseClick()
	{
		Singleton<MVPStack>.Instance.Pop(StackItem);
	}
}
