/// <summary>
/// One line of chat shown in the chat header: a player's message or a master data announcement.
/// </summary>
public class ChatMessage
{
  public enum MessageType
  {
    Chat,
    Announcement,
  }

  public ChatMessage(string sender, string message, ThriftMasterData.ChatAnnouncement announcement)
  {
    Sender = sender;
    Message = message;
    Announcement = announcement;
  }

  public MessageType Type { get; set; }

  public string Sender { get; private set; }

  public string Message { get; private set; }

  /// <summary>Unix time (seconds) the message was sent; 0 for announcements.</summary>
  public long Timestamp { get; set; }

  public ThriftMasterData.ChatAnnouncement Announcement { get; private set; }
}
