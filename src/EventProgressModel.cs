using BridaFen.Common;

/// <summary>
/// The event progress scene's model: the event whose progress is shown, and the player's or the
/// guild's points and rank in it (SelectedState picks which).
/// </summary>
public class EventProgressModel
{
	public int EventId { get; private set; }

	public EventStatus.Event EventStatusEvent { get; private set; }

	public Const.EventPointType SelectedState { get; set; }

	public EventData GamerEvent { get; private set; }

	public GuildEventData GuildEvent { get; private set; }

	public EventProgressModel(int eventId)
	{
		EventId = eventId;
		SelectedState = Const.EventPointType.Solo;
	}

	/// <summary>
	/// Reads the event and the player's and guild's standing in it from the model store; a missing
	/// entry counts as no points and no rank.
	/// </summary>
	public void RefreshData()
	{
		EventStatusEvent = EventStatus.Event.GetEvent(EventId);
		Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		GamerEvent = gamer == null ? null : gamer.GetGamerEvent(EventId);
		Guild guild = SuperNovaModelManager.Instance.Get<Guild>();
		GuildEvent = guild == null ? null : guild.GetGuildEventData(EventId);
	}

	private EventData SelectedData
	{
		get { return SelectedState == Const.EventPointType.Guild ? GuildEvent : GamerEvent; }
	}

	public long Score
	{
		get { return SelectedData == null ? 0 : SelectedData.Score; }
	}

	public int Rank
	{
		get { return SelectedData == null ? 0 : SelectedData.Rank; }
	}
}
