using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// PvP parts of Reporting: breadcrumbs with their data, and the research tree a league change unlocks;
/// also the crafting of equipment that the convert screen reports, and a permanence event's stage end.
/// </summary>
public static partial class Reporting
{
	private const string ResearchCategory = "RESEARCH";

	public static void ReportPvpBreadcrumb(string message, Dictionary<string, object> data)
	{
		ReportPvpBreadcrumb(data == null ? message : message + " " + JsonConvert.SerializeObject(data));
	}

	public static void ReportCrafting(EquipmentStats result, Const.ProductType productType, int[] materialIds)
	{
		ReportAnalytics("CRAFTING", productType.ToString(), new Dictionary<string, object> {
			{ "result", result == null ? 0 : result.ID }, { "materials", materialIds } });
	}

	public static void ReportPermanenceStageEnd(int eventId, long stageId, int[] deadCharacterIds, bool isCleared)
	{
		ReportAnalytics("PERMANENCE", "STAGE_END", new Dictionary<string, object> {
			{ "eventId", eventId }, { "stageId", stageId }, { "dead", deadCharacterIds }, { "cleared", isCleared } });
	}

	public static void ReportResearchTreeUnlock(int treeId)
	{
		ReportAnalytics(ResearchCategory, "TREE_UNLOCK", new Dictionary<string, object> { { "treeId", treeId } });
	}
}
