/*
 * Keeps one static BattleAnomalyAnalytics record for the current battle.
 * StartRecordingBattleBreadcrumbs resets it and hooks the two anomaly detectors. The Record
 * methods and UpdateBattleMeanFrameTime fill it in. ReportBattleBreadcrumbs sends it as a
 * BATTLE/BREADCRUMBS event and resets it. The raid boss reports read the stage id and battle UUID
 * from static properties, so those must be set before the matching report.
 */
using System;
using System.Collections.Generic;
using BridaFen.PerfLib;

/// <summary>
/// Battle and raid boss parts of Reporting: the breadcrumbs of the battle in progress (characters
/// selected, skills, cut-ins, background, frame time and heap anomalies) and raid boss analytics.
/// </summary>
public static partial class Reporting
{
	private const string RaidBossCategory = "RAID_BOSS";

	/// <summary>
	/// The record is created once and reused, and the Reset in its initializer gives the first
	/// battle a clean record.
	/// </summary>
	private static readonly BattleAnomalyAnalytics battleBreadcrumbs = NewBattleBreadcrumbs();
	private static int meanFrameTimeSamples;

	public static int RaidBossFoundStageId { get; set; }
	public static string RaidBossBattleUUID { get; set; }

	private static BattleAnomalyAnalytics NewBattleBreadcrumbs()
	{
		var crumbs = new BattleAnomalyAnalytics();
		crumbs.Reset();
		return crumbs;
	}

	public static void StartRecordingBattleBreadcrumbs(AnomalyDetector frameTimeDetector, AnomalyDetector heapDetector)
	{
		battleBreadcrumbs.Reset();
		meanFrameTimeSamples = 0;
		battleBreadcrumbs.StartTimeStamp = BBUtils.BuildCurrentUtcTimeString();
		// Each anomaly appends its UTC time string, and the count is kept equal to the list's
		// length.
		frameTimeDetector.AnomalyDetected += detector =>
		{
			battleBreadcrumbs.FrameTimeAnomalies.Add(BBUtils.BuildCurrentUtcTimeString());
			battleBreadcrumbs.FrameTimeAnomalyCount = battleBreadcrumbs.FrameTimeAnomalies.Count;
		};
		heapDetector.AnomalyDetected += detector =>
		{
			battleBreadcrumbs.HeapAnomalies.Add(BBUtils.BuildCurrentUtcTimeString());
			battleBreadcrumbs.HeapAnomalyCount = battleBreadcrumbs.HeapAnomalies.Count;
		};
	}

	public static void UpdateBattleMeanFrameTime(float frameTime)
	{
		meanFrameTimeSamples++;
		// This is a running mean with no stored history: samples 16 then 20 move it from 0 to 16
		// at n=1, then to 16 + (20 − 16) / 2 = 18 at n=2.
		battleBreadcrumbs.MeanFrameTime += (frameTime - battleBreadcrumbs.MeanFrameTime) / meanFrameTimeSamples;
	}

	public static void RecordBattleBackgroundBreadcrumbs(string backgroundId)
	{
		battleBreadcrumbs.RecordBackgroundId(backgroundId);
	}

	public static void RecordBattleSkillUseBreadcrumbs(int skillId)
	{
		battleBreadcrumbs.RecordSkillUse(skillId);
	}

	public static void RecordBattleSkillCutinBreadcrumbs(int characterId)
	{
		battleBreadcrumbs.RecordSkillCutin(characterId);
	}

	public static void RecordBattleCharacterSelectBreadcrumbs(int characterId)
	{
		battleBreadcrumbs.RecordCharacterSelect(characterId);
	}

	/// <summary>
	/// Sends the breadcrumbs of the battle that ends, and starts a new set.
	/// </summary>
	public static void ReportBattleBreadcrumbs()
	{
		// ReportAnalytics serializes the record to JSON immediately, so resetting the same object
		// afterwards does not alter what was sent.
		ReportAnalytics("BATTLE", "BREADCRUMBS", battleBreadcrumbs);
		battleBreadcrumbs.Reset();
		// Resetting the sample count along with the record keeps old frames from weighting the
		// next battle's mean.
		meanFrameTimeSamples = 0;
	}

	public static void ReportRaidBossEncounter(RaidBossInstance instance)
	{
		// stageId is whatever RaidBossFoundStageId last held, 0 if it was never set.
		ReportAnalytics(RaidBossCategory, "ENCOUNTER", new Dictionary<string, object> {
			{ "raidBossId", instance.Id }, { "defId", instance.DefId }, { "stageId", RaidBossFoundStageId } });
	}

	public static void ReportRaidBossEncounterAction(RaidBossInstance instance, string action)
	{
		ReportAnalytics(RaidBossCategory, "ENCOUNTER_ACTION", new Dictionary<string, object> {
			{ "raidBossId", instance.Id }, { "action", action }, { "stageId", RaidBossFoundStageId } });
	}

	public static void ReportRaidBossBattleStart(RaidBossInstance instance, int battleEnergyUsed, string decks, string leaderIds)
	{
		// uuid comes from RaidBossBattleUUID, which is null until assigned; the start and end
		// events share that value.
		ReportAnalytics(RaidBossCategory, "BATTLE_START", new Dictionary<string, object> {
			{ "raidBossId", instance.Id }, { "uuid", RaidBossBattleUUID }, { "energy", battleEnergyUsed },
			{ "decks", decks }, { "leaders", leaderIds } });
	}

	public static void ReportRaidBossBattleEnd(RaidBossInstance instance, RaidBossBattleEndReportingInfo info)
	{
		ReportAnalytics(RaidBossCategory, "BATTLE_END", new Dictionary<string, object> {
			{ "raidBossId", instance.Id }, { "uuid", RaidBossBattleUUID }, { "info", info } });
	}
}
