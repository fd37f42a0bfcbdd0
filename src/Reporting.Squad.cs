using System.Collections.Generic;

/// <summary>
/// Squad parts of Reporting: items used on a permanence event's commanders and the strategy-point
/// boosts used on a guild stage or platoon squad.
/// </summary>
public static partial class Reporting
{
	public static void ReportPermanenceItemUse(int eventId, int itemId, int characterId)
	{
		ReportAnalytics("PERMANENCE", "ITEM_USE", new Dictionary<string, object> {
			{ "eventId", eventId }, { "itemId", itemId }, { "characterId", characterId } });
	}

	public static void ReportSpBoostItemsUsed(int itemId, int amount, int totalPoints)
	{
		ReportAnalytics("SP_BOOST", "ITEM_USE", new Dictionary<string, object> {
			{ "itemId", itemId }, { "amount", amount }, { "totalPoints", totalPoints } });
	}
}
