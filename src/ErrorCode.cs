/// <summary>
/// Server error codes (SupernovaResponse.ErrorCode) that the screens name.
/// </summary>
public enum ErrorCode
{
	/// <summary>The raid boss event has ended; its screens show the event-end popup (as for 1003005 elsewhere).</summary>
	RaidBossNotAvailable = 1003005,

	/// <summary>The Facebook account is linked with another player. The server's number for it is not known
	/// here, so no answer matches it.</summary>
	FacebookAlreadyLinkedWithAnother = -1,
}
