/*
 * Collects battle breadcrumbs (character selects, skill uses, skill cut-ins and the background id)
 * on top of the AnomalyAnalytics data, under short JSON keys for Newtonsoft serialization. Each
 * breadcrumb holds two parallel lists, where entry i of the id list belongs with entry i of
 * TimeStamp. Reset must run before any Record call, because the breadcrumb properties start out
 * null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

public class BattleAnomalyAnalytics : AnomalyAnalytics
{
	[JsonProperty("charSelect")]
	public CharacterIdBreadcrumb CharacterSelect { get; set; }

	[JsonProperty("skills")]
	public SkillIdBreadcrumb Skills { get; set; }

	[JsonProperty("skillCutin")]
	public CharacterIdBreadcrumb SkillCutins { get; set; }

	[JsonProperty("backgroundId")]
	public string BackgroundId { get; set; }

	/// <summary>
	/// The two lists stay the same length only while every change goes through AddBreadcrumb and
	/// Clear. Assigning one list through its setter can unpair them.
	/// </summary>
	public class CharacterIdBreadcrumb
	{
		public CharacterIdBreadcrumb()
		{
			CharId = new List<int>();
			TimeStamp = new List<string>();
		}

		[JsonProperty("charId")]
		public List<int> CharId { get; set; }

		[JsonProperty("timeStamp")]
		public List<string> TimeStamp { get; set; }
		
		public void Clear()
		{
			CharId.Clear();
			TimeStamp.Clear();
		}
		
		public void AddBreadcrumb(int charId, string timeStamp)
		{
			CharId.Add(charId);
			TimeStamp.Add(timeStamp);
		}
	}

	public class SkillIdBreadcrumb
	{
		public SkillIdBreadcrumb()
		{
			SkillId = new List<int>();
			TimeStamp = new List<string>();
		}

		[JsonProperty("skillId")]
		public List<int> SkillId { get; set; }

		[JsonProperty("timeStamp")]
		public List<string> TimeStamp { get; set; }
		
		public void Clear()
		{
			SkillId.Clear();
			TimeStamp.Clear();
		}

		public void AddBreadcrumb(int skillId, string timeStamp)
		{
			SkillId.Add(skillId);
			TimeStamp.Add(timeStamp);
		}
	}

	/// <summary>
	/// Replaces the breadcrumb objects and zeroes the base counters. BackgroundId keeps its last
	/// value.
	/// </summary>
	public void Reset()
	{
		CharacterSelect = new CharacterIdBreadcrumb();
		Skills = new SkillIdBreadcrumb();
		SkillCutins = new CharacterIdBreadcrumb();
		FrameTimeAnomalies = new List<string>();
		HeapAnomalies = new List<string>();
		FrameTimeAnomalyCount = 0;
		HeapAnomalyCount = 0;
		StartTimeStamp = string.Empty;
		MeanFrameTime = 0;
	}

	public void RecordBackgroundId(string bgId)
	{
		BackgroundId = bgId;
	}

	public void RecordSkillUse(int skillId)
	{
		// The stamp is server time, formatted by the base DateTimeToString.
		Skills.AddBreadcrumb(skillId, DateTimeToString(BridaFen.Supernova.Client.ServerTime.CurrentServerTime));
	}

	public void RecordSkillCutin(int charId)
	{
		SkillCutins.AddBreadcrumb(charId, DateTimeToString(BridaFen.Supernova.Client.ServerTime.CurrentServerTime));
	}

	public void RecordCharacterSelect(int characterId)
	{
		// Unlike the skill records, this stamp comes from BBUtils.BuildCurrentUtcTimeString.
		CharacterSelect.AddBreadcrumb(characterId, BBUtils.BuildCurrentUtcTimeString());
	}
}
