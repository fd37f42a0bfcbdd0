using System;
using System.Collections.Generic;
using ThriftMasterData;
using BridaFen.Supernova.Client;
using BridaFen.Common;

public class EventStatus
{

	public class Event
	{
		[Newtonsoft.Json.JsonProperty("id")]
		public int Id { get; set; }
		
		[Newtonsoft.Json.JsonProperty("analyticId")]
		public int AnalyticId { get; set; }
		
		[Newtonsoft.Json.JsonProperty("seriesId")]
		public int? SeriesId { get; set; }
		
		[Newtonsoft.Json.JsonProperty("name")]
		public string Name { get; set; }
		
		[Newtonsoft.Json.JsonProperty("description")]
		public string Description { get; set; }
		
		[Newtonsoft.Json.JsonProperty("startAt")]
		public int StartAt { get; set; }
		
		[Newtonsoft.Json.JsonProperty("endAt")]
		public int EndAt { get; set; }
		
		[Newtonsoft.Json.JsonProperty("finalizeAt")]
		public int? FinalizeAt { get; set; }
	    
		[Newtonsoft.Json.JsonProperty("destroyAt")]
		public int? DestroyAt { get; set; }
	    
		[Newtonsoft.Json.JsonProperty("day")]
		public int? Day { get; set; }
	    
		[Newtonsoft.Json.JsonProperty("dayStartAt")]
		public int? DayStartAt { get; set; }
	    
		[Newtonsoft.Json.JsonProperty("dayEndAt")]
		public int? DayEndAt { get; set; }
		
		[Newtonsoft.Json.JsonProperty("type")]
		public string Type { get; set; }
		
		[Newtonsoft.Json.JsonProperty("enableEP")]
		public bool EnableEp { get; set; }
		
		[Newtonsoft.Json.JsonProperty("enableLB")]
		public bool EnableLb { get; set; }
		
		[Newtonsoft.Json.JsonProperty("enableGuildEP")]
		public bool EnableGuildEp { get; set; }
		
		[Newtonsoft.Json.JsonProperty("enableGuildLB")]
		public bool EnableGuildLb { get; set; }
		
		[Newtonsoft.Json.JsonProperty("mainEvent")]
		public bool IsMainEvent { get; set; }
		
		[Newtonsoft.Json.JsonProperty("active")]
		public bool IsActive { get; set; }
		
		[Newtonsoft.Json.JsonProperty("contents")]
		public object Contents { get; set; }
		
		public T GetContents <T> ()
		{
			// Contents is held as an untyped object, so it is serialized back to JSON and then
			// deserialized into T; every call pays for a full round trip and returns a fresh copy,
			// so changes to the result never reach Contents.
			return Newtonsoft.Json.JsonConvert.DeserializeObject <T> (Newtonsoft.Json.JsonConvert.SerializeObject (Contents));
		}
		
		
		// Event States
		public bool IsEnded {
			// Times are Unix seconds compared against server time, not device time; EndAt itself
			// already counts as ended.
			get { return ServerTime.CurrentServerUnixTime >= EndAt; }
		}
		
		
		public bool IsStarted {
			get { return ServerTime.CurrentServerUnixTime >= StartAt; }
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="EventStatus+Event"/> is finalized.
		/// </summary>
		/// <value><c>true</c> if this instance is finalized otherwise, <c>false</c>.</value>
		/// @see IsClosing
		/// @see IsLive
		/// @see GetSortedListOfLiveEvents
		/// @see GetAnyLiveEventByType
		public bool IsFinalized {
			// A null FinalizeAt means the event never finalizes, so IsClosing stays true until
			// IsActive turns false.
			get { return FinalizeAt != null && ServerTime.CurrentServerUnixTime >= (int)FinalizeAt; }
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="EventStatus+Event"/> is destroyed.
		/// </summary>
		/// <value><c>true</c> if this instance is destroyed otherwise, <c>false</c>.</value>
		/// @see IsFinalized
		/// @see IsLive
		/// @see GetSortedListOfLiveEvents
		/// @see GetAnyLiveEventByType
		public bool IsDestroyed {
			// A null DestroyAt means the event is never treated as destroyed.
			get { return DestroyAt != null && ServerTime.CurrentServerUnixTime >= (int)DestroyAt; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is daily.
		/// </summary>
		/// <value><c>true</c> if this instance is daily; otherwise, <c>false</c>.</value>
		public bool IsDaily {
			// This is true whenever Day is anything other than -1, null included, so only an
			// explicit -1 marks a non-daily event.
			get { return (Day != -1 || Day == null); }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is daily and currently started.
		/// </summary>
		/// <value><c>true</c> if this instance is daily started; otherwise, <c>false</c>.</value>
		public bool IsDailyStarted {
			// Also requires IsLive, so a daily event is never counted as started outside the
			// event's overall window; a null DayStartAt counts as not started.
			get { return (IsDaily && IsLive && DayStartAt != null && ServerTime.CurrentServerUnixTime >= (int)DayStartAt); }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is daily and currently ended.
		/// </summary>
		/// <value><c>true</c> if this instance is daily ended; otherwise, <c>false</c>.</value>
		public bool IsDailyEnded {
			get { return (IsDaily && DayEndAt != null && ServerTime.CurrentServerUnixTime >= (int)DayEndAt); }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is daily and currently live.
		/// </summary>
		/// <value><c>true</c> if this instance is daily; otherwise, <c>false</c>.</value>
		/// @see IsLive
		/// @see GetSortedListOfLiveEvents
		/// @see GetAnyLiveEventByType
		public bool IsDailyLive {
			// IsLive and IsDaily are already checked inside IsDailyStarted; they are repeated here
			// without changing the result.
			get { return (IsDaily && IsLive && IsDailyStarted && !IsDailyEnded); }
		}

		/// <summary>
		/// Returns the maximum end time among all similar events in this series.
		/// If the event has no series ID, returns just the end time on this event.
		/// </summary>
		public int SeriesEndAt {
			get {
				if (SeriesId == null) {
					return EndAt;
				}
				int endAt = EndAt;
				// Scans the shared EventStatus model, not the instance this event belongs to; if
				// no model is loaded, the event's own EndAt is returned.
				EventStatus status = SuperNovaModelManager.Instance.Get <EventStatus> ();
				if (status != null) {
					foreach (Event evt in status.Events) {
						// Nullable equality, so only events carrying the same non-null series ID
						// are compared.
						if (evt.SeriesId == SeriesId && evt.EndAt > endAt) {
							endAt = evt.EndAt;
						}
					}
				}
				return endAt;
			}
		}

		/// <summary>
		/// Returns the earliest start time among all similar events in this series.
		/// If the event has no series ID, returns just the start time on this event.
		/// </summary>
		public int SeriesStartAt {
			get {
				if (SeriesId == null) {
					return StartAt;
				}
				int startAt = StartAt;
				// Same lookup as SeriesEndAt, but keeping the smallest StartAt; for example,
				// series starts of 100 and 50 with this event at 80 give 50.
				EventStatus status = SuperNovaModelManager.Instance.Get <EventStatus> ();
				if (status != null) {
					foreach (Event evt in status.Events) {
						if (evt.SeriesId == SeriesId && evt.StartAt < startAt) {
							startAt = evt.StartAt;
						}
					}
				}
				return startAt;
			}
		}



		/// <summary>
		/// Gets a value indicating whether this <see cref="EventStatus+Event"/> should show event progress.
		/// </summary>
		/// <value><c>true</c> if should show event progress; otherwise, <c>false</c>.</value>
		public bool ShouldShowEventProgress {
			// Daily events never show progress, even when EP or LB is enabled.
			get { return IsMainEvent && (EnableEp || EnableLb) && !IsDaily; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is live.
		/// </summary>
		/// <value><c>true</c> if this instance is live; otherwise, <c>false</c>.</value>
		/// @see IsFinalized
		/// @see IsDestroyed
		/// @see IsClosing
		/// @see GetSortedListOfLiveEvents
		/// @see GetAnyLiveEventByType
		public bool IsLive {
			get { return IsActive && IsStarted && !IsEnded; }
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is closing. An active event is closing when it's started and it's
		/// not finalized. The menu icons are hidden, the timer shows the countdown to the finalizing date and the players are 
		/// asked to log in.
		/// </summary>
		/// <value><c>true</c> if this instance is closing; otherwise, <c>false</c>.</value>
		public virtual bool IsClosing {
			// Unlike IsLive this ignores EndAt, so an event stays closing from its start until
			// FinalizeAt, which covers the period after EndAt.
			get { return IsActive && IsStarted && !IsFinalized; }
		}
		
		public Const.PvpBattleType PvpBattleType {
			get {
				// Every PvP accessor deserializes Contents again, so reading several of them costs
				// one JSON round trip each.
				EventPvp pvp = this.GetContents<EventPvp> ();
				return 
				(Const.PvpBattleType) (
					(pvp == null) ? 1 : pvp.BattleType
				);
			}
		}
		
		public Const.PvpRankType PvpRankType {
			get {
				EventPvp pvp = this.GetContents<EventPvp> ();
				return 
				(Const.PvpRankType) (
					(pvp == null) ? 0 : pvp.RankType
				);
			}
		}
		
		public int TournamentId {
			get {
				EventPvp pvp = this.GetContents<EventPvp> ();
				return 
				(pvp == null) ? 0 : pvp.TournamentId;
			}
		}
		
		public bool IsPlatoon {
			get {
				// Both conditions are needed because non-PvP contents can still deserialize into
				// EventPvp and produce a battle type.
				return (Type == "Pvp" &&
					PvpBattleType == Const.PvpBattleType.PLATOON);
			}
		}
		
		public bool IsPvpTournament {
			get {
				// Any positive tournament ID counts; the default when no payload exists is 0.
				return (TournamentId > 0);
			}
		}
		
		public string PvpBackgroundPrefab {
			get {
				EventPvp pvp = this.GetContents<EventPvp>();
				return 
				(pvp == null) ? string.Empty : pvp.BackgroundPrefab;
			}
		}

		/// <summary>
		/// Gets the default sp cost for the event.
		/// </summary>
		/// <value>the default sp cost.</value>
		public int DefaultSpCost {
			get {
				EventPvp pvp = this.GetContents<EventPvp> ();
				return 
				(pvp != null) ? pvp.DefaultSpCost : 0;
			}
		}

		/// <summary>
		/// Gets the sp item identifier for the event.
		/// </summary>
		/// <value>the sp item identifier.</value>
		public int SpItemId {
			get {
				EventPvp pvp = this.GetContents<EventPvp> ();
				return 
				(pvp != null) ? pvp.SpItemId : 0;
			}
		}

		/// <summary>
		/// Gets the sp item boost amount for the event.
		/// </summary>
		/// <value>the sp item boost amount.</value>
		public int SpItemBoost {
			get {
				EventPvp pvp = this.GetContents<EventPvp> ();
				return 
				(pvp != null) ? pvp.SpItemBoost : 0;
			}
		}

		/// <summary>
		/// The maximum amount of sp the player stores for the event
		/// </summary>
		public int SpHardCap {
			get {
				EventPvp pvp = this.GetContents<EventPvp> ();
				return 
				(pvp != null) ? pvp.SpHardCap : 0;
			}
		}

		/// <summary>
		/// The switch for the sp usage mechanism. Zero is temporary, 1 is permanent.
		/// </summary>
		public Const.EventSpUsage SpUsageSwitch {
			get {
				EventPvp pvp = this.GetContents<EventPvp> ();
				// The raw integer is cast with no range check, so values outside the enum pass
				// through unchanged.
				return (Const.EventSpUsage)
				((pvp != null) ? pvp.SpUsageSwitch : 0);
			}
		}
		
		public bool IsStageLbEnabled {
			get {
				if (this.Type == "SD") {
					EventSD sd = this.GetContents <EventSD> ();
					if (sd != null && sd.EnableStageLb) {
						return true;
					}
				}
				return false;
			}
		}
		
		/// <summary>
		/// Returns the event with the given ID.
		/// </summary>
		/// <param name="eventId">
		/// A <see cref="System.Int32"/>
		/// </param>
		/// <returns>
		/// A <see cref="EventStatus.Event"/>
		/// </returns>
		public static EventStatus.Event GetEvent (int eventId)
		{
			EventStatus status = SuperNovaModelManager.Instance.Get <EventStatus> ();
			if (status != null) {
				foreach (EventStatus.Event evt in status.Events) {
					if (evt.Id == eventId) {
						return evt;
					}
				}
			}
			
			return null;
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="EventStatus+Event"/> should show the event points.
		/// </summary>
		/// <value><c>true</c> if should show EP; otherwise, <c>false</c>.</value>
		public bool ShouldShowEp {
			get {
				// PvpRankType falls back to 0 without a PvP payload, so this depends on how 0 maps
				// in Const.PvpRankType.
				return (EnableEp && IsMainEvent && PvpRankType == Const.PvpRankType.ELO);
			}
		}
		
		/// <summary>
		/// Returns the default stage ID for a story event
		/// </summary>
		/// <returns>
		/// A <see cref="System.Int32"/>
		/// </returns>
		public long GetDefaultStageId ()
		{
			if (Type == "SD") {
				// This assumes SD contents are present: a null EventSD throws here instead of
				// returning 0.
				List <ThriftMasterData.Region> regions = GetContents <EventSD> ().Regions;
				if (regions.Count > 0) {
					// Only the first region's first default stage is used; regions come back in
					// the master data dictionary's enumeration order.
					List <long> defaultStages = regions[0].DefaultStages;
					if (defaultStages.Count > 0) {
						return defaultStages[0];
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="EventStatus+Event"/> is an event with a raid boss.
		/// </summary>
		/// <value><c>true</c> if this instance is a raid boss event; otherwise, <c>false</c>.</value>
		public bool IsRaidBossEvent {
			get {
				if (Type == "SD") {
					EventSD  eventSD = GetContents<EventSD>();
	
					return (eventSD != null && eventSD.IsRaidBoss == true);
		        }

				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this s-dungeon event has permanence.
		/// </summary>
		/// <value><c>true</c> if this instance has permanence; otherwise, <c>false</c>.</value>
		public bool HasPermanence {
			get {
				if (Type == "SD") {
					EventSD  eventSD = GetContents<EventSD>();
	
					return (eventSD != null && eventSD.HasPermanence == true);
		        }

				return false;
			}
		}

		/// <summary>
		/// Determines if Dead Characters are permamently defeated if lose battle
		/// </summary>
		/// <value><c>true</c> if this instance has characters that can die otherwise, <c>false</c>.</value>
		public bool CanReset {
			get {
				if (Type == "SD") {
					EventSD eventSD = GetContents<EventSD>();
					
					// Permanence alone is not enough; the gamer must also hold SD data keyed by
					// this event's ID as a string.
					return (eventSD != null && eventSD.HasPermanence &&
						SuperNovaModelManager.Instance.Get<Gamer>().Sd.ContainsKey(Id.ToString()));
				}
				
				return false;
			}
		}
		
		/// <summary>
		/// Determines whether the specified character is defeated
		/// </summary>
		/// <param name="characterId">Character identifier to check (master ID)</param>
		/// <returns>true if the character is dead otherwise false</returns>
		public bool IsCharacterDead(int characterId){
			
			if (Type == "SD") {
				EventSD eventSD = GetContents<EventSD>();
				
				if(eventSD != null && eventSD.HasPermanence){
					// The string form of Id is the dictionary key; a missing entry yields null,
					// which reads as not dead.
					GamerSD gamerSD = SuperNovaModelManager.Instance.Get<Gamer>().Sd.TryGetValue(Id.ToString(), null);

					if((gamerSD != null) && (gamerSD.IsCharacterDead(characterId))){
						return true;
					}
				}
	        }
			
			return false;
		}
		
	}
	
	public class EventPvp
	{
		[Newtonsoft.Json.JsonProperty("eventId")]
		public int EventId { get; set; }
		
		[Newtonsoft.Json.JsonProperty("battleType")]
		public int BattleType { get; set; }
		
		[Newtonsoft.Json.JsonProperty("rankType")]
		public int RankType { get; set; }
		
		[Newtonsoft.Json.JsonProperty("tournamentId")]
		public int TournamentId { get; set; }
		
		[Newtonsoft.Json.JsonProperty("backgroundPrefab")]
		public string BackgroundPrefab { get; set; }

		[Newtonsoft.Json.JsonProperty ("defaultSpCost")]
		public int DefaultSpCost { get; set; }

		[Newtonsoft.Json.JsonProperty ("spItemId")]
		public int SpItemId { get; set; }

		[Newtonsoft.Json.JsonProperty ("spItemBoost")]
		public int SpItemBoost { get; set; }

		[Newtonsoft.Json.JsonProperty ("spHardCap")]
		public int SpHardCap { get; set; }

		[Newtonsoft.Json.JsonProperty ("spUsageSwitch")]
		public int SpUsageSwitch { get; set; }
		
	}
	
	public class EventSD
	{
		[Newtonsoft.Json.JsonProperty("eventId")]
		public int EventId { get; set; }
		
		[Newtonsoft.Json.JsonProperty("worldId")]
		public int WorldId { get; set; }

		[Newtonsoft.Json.JsonProperty("subType")]
		public int SubType { get; set; }
		
		[Newtonsoft.Json.JsonProperty("enableStageLb")]
		public bool EnableStageLb { get; set; }
		
		[Newtonsoft.Json.JsonProperty("isRaidBoss")]
		public bool IsRaidBoss { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="EventStatus+EventSD"/> has permanence.
		/// If true, characters have health bars and can die permanently.
		/// </summary>
		/// <value><c>true</c> if this instance has permanence otherwise, <c>false</c>.</value>
		[Newtonsoft.Json.JsonProperty("hasPermanence")]
		public bool HasPermanence { get; set; }

		// Client Side Only

		/// <summary>
		/// Gets a list of the regions belonging to this instance by matching the world ID
		/// </summary>
		/// <returns>
		/// A <see cref="List"/>
		/// </returns>
		public List <ThriftMasterData.Region> Regions {
			get {
				List <ThriftMasterData.Region> regions = new List <ThriftMasterData.Region> ();
				// Rebuilt from master data on every read, so callers should cache the result
				// rather than read it inside loops.
				foreach (ThriftMasterData.Region region in SuperNovaModelManager.Instance.Get<MasterData>().Region.Values) {
					if (region.WorldId == WorldId) {
						regions.Add (region);
					}
				}
				return regions;
			}
		}

		public static bool DoesEventSDExist {
			get {
				EventStatus status = SuperNovaModelManager.Instance.Get <EventStatus> ();
				// The "SD" literal must match EventType.SD and the Type values sent by the server.
				return (status != null && status.IsEventTypeAvailable("SD", true));
			}
		}
		
	}
	
	[Newtonsoft.Json.JsonProperty("events")]
	public Event[] Events { get; set; }

	/// <summary>
	/// Returns an event for the given story event stage. If the stage doesn't belong to a live event, returns NULL.
	/// </summary>
	/// <param name="stageId">a story event stage ID from MasterData</param>
	public Event GetLiveEventForStage (long stageId)
	{
		foreach (Event evt in Events) {
			// Uses IsClosing, not IsLive, so a stage still maps to its event after EndAt until
			// finalize.
			if (evt.Type == "SD" && evt.IsClosing) {
				EventSD eventSD = evt.GetContents <EventSD> ();
				// The indexer throws when stageId is missing from master data; this runs only once
				// an SD event is closing.
				Stage stage = SuperNovaModelManager.Instance.Get<MasterData>().Stage [stageId];
				// Matches by world ID, not region, so every stage in the event's world belongs to
				// it.
				if (eventSD.WorldId == stage.WorldId) {
					return evt;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// A shortcut method for retrieving the EventStatus model and returning the live raid boss event from Events List.
	/// If the event is not available, returns NULL.
	/// </summary>
	public static Event GetCurrentRaidEvent()
	{
		EventStatus eventStatus = SuperNovaModelManager.Instance.Get <EventStatus> ();
		
		if (eventStatus != null){
			return eventStatus.GetCurrentRaidBossEvent();
		}

		return null;
	}

	/// <summary>
	/// Returns the open event SD for a given region ID (a super dungeon's world ID). Returns NULL if event 
	/// is not available for this region. 
	/// </summary>
	/// <param name="regionId">A region ID from MasterData</param>
	public static Event GetLiveEventForRegion (int regionId)
	{
		EventStatus status = SuperNovaModelManager.Instance.Get <EventStatus> ();
		
		if (status != null) {
			foreach (Event evt in status.Events) {
				// Regions are built anew for each SD event checked; the first live match in array
				// order is returned.
				if (evt.Type == "SD" && evt.IsLive) {
					EventSD evtSD = evt.GetContents <EventSD> ();
					if (evtSD.Regions.Find (delegate(ThriftMasterData.Region r) { return r.Id == regionId; }) != null) {
						return evt;
					}
				}
			}
		}
		
		return null;
	}
	
	public bool IsEventStage (long stageId)
	{
		// No liveness check here, so stages of ended or inactive SD events still count as event
		// stages.
		foreach (Event evt in Events) {
			if (evt.Type == "SD") {
				EventSD evtSD = evt.GetContents <EventSD> ();
				Stage stage = SuperNovaModelManager.Instance.Get<MasterData>().Stage [stageId];
				if (evtSD.Regions.Find (delegate(ThriftMasterData.Region r) { return r.Id == stage.RegionId; }) != null) {
					return true;
				}
			}
		}
		
		return false;
	}
	
	public static bool IsEventRegion (int regionId)
	{
		ThriftMasterData.Region region;
		
		return (SuperNovaModelManager.Instance.Get<MasterData>().Region.TryGetValue (regionId, out region) && 
			region.WorldId > 1);
	}
	
	public static bool IsDailyRegion (int regionId)
	{
		List <int> dungeonRegions = KeyValue.GetIntList ("daily_dungeon_worlds");
		
		// The values are compared against a region ID even though the key names worlds.
		return (dungeonRegions.Count > 0 && dungeonRegions.Contains (regionId));
	}
	
	public static bool IsEventRegionAvailable (int regionId)
	{
		return GetLiveEventForRegion (regionId) != null;
	}

	/// <summary>
	/// Returns true if feature "Events" is enabled for the gamer
	/// </summary>
	public static bool IsEventsEnabledForGamer {
		get { return TutorialFeatureDisabler.GetFeatureEnabled ("Events"); }
	}
	
	/// <summary>
	/// Returns an event by type which is live (all regular events work with this rule)
	/// </summary>
	/// <param name="includeDaily">Used to exclude looking up daily events, defaulted true.</param>
	public Event GetAnyLiveEventByType (string type, bool includeDaily = true)
	{
		foreach (Event evt in Events) {
			if (evt.Type == type && evt.IsLive) {
				// Skips daily events instead of stopping, so a later non-daily event of the same
				// type can still be returned.
				if (!includeDaily && evt.IsDaily) {
					continue;
				}
				return evt;
			}
		}
		return null;
	}

	/// <summary>
	/// A special function to return the current tournament event for SP
	/// </summary>
	public Event GetCurrentTournamentEvent()
	{
		return Array.Find(Events, 
		  delegate (Event evt) {
			return evt.IsLive && evt.IsPvpTournament;
		  }
		);
	}

	/// <summary>
	/// Returns true if event type is available (all regular events work with this rule)
	/// </summary>
	/// <param name="includeDaily">Used to exclude looking up daily events, defaulted true.</param>
	public bool IsEventTypeAvailable (string type, bool includeDaily = true)
	{
		return (GetAnyLiveEventByType (type, includeDaily) != null);
	}
    
	public bool IsEventTypeAvailableForGamer (string type, bool includeDaily = true)
	{
		return IsEventsEnabledForGamer && IsEventTypeAvailable (type, includeDaily);
	}

	/// <summary>
	/// Returns the live event (all regular events work with this rule) with event points or null if there is no such event.
	/// When multiple events with EP are live at the same time, the first one that gets returned.
	/// </summary>
	public Event GetCurrentMainEvent ()
	{
		// Array order decides which event wins when several qualify.
		foreach (Event evt in Events) {
			if (evt.IsLive && evt.ShouldShowEventProgress) {
				return evt;
			}
		}
		return null;
	}

	public Event GetCurrentUgsEvent()
	{
        // The first live story (SD) event: its default stage is the guild stage that every
        // caller fights on.
        return Array.Find(Events,
          delegate(Event evt) {
            return evt.IsLive && evt.Type == EventType.SD;
          });
	}

	/// <summary>
	/// Get the live raid boss event
	/// </summary>
	/// <returns>The live raid boss event.</returns>
	public Event GetCurrentRaidBossEvent()
	{
		return Array.Find(Events, 
			delegate (Event evt) { 
				return evt.IsLive && evt.IsMainEvent && evt.IsRaidBossEvent; });
	}
	
	public List <Event> GetSortedListOfLiveSDEvents ()
	{
		return GetSortedListOfLiveEvents ("SD");
	}
	
	public List <Event> GetSortedListOfLivePvpEvents ()
	{
		return GetSortedListOfLiveEvents ("Pvp");
	}
	
	private List <Event> GetSortedListOfLiveEvents (string type)
	{
		List <Event> resultList = new List <Event> ();
		
		foreach (Event evt in Events) {
			if (evt.Type == type && evt.IsLive) {
				// Daily events also have to be inside their current day window; non-daily events
				// only need IsLive.
				if (evt.IsDaily && !evt.IsDailyLive) {
					continue;
				}
				resultList.Add (evt);
			}
		}
		
		// Main events come first, then the latest EndAt, then the highest Id, which gives every
		// pair a strict order.
		resultList.Sort (delegate(Event e1, Event e2) {
				int result = e2.IsMainEvent.CompareTo (e1.IsMainEvent);
				if (result == 0) {
					result = e2.EndAt.CompareTo (e1.EndAt);
				}
				if (result == 0) {
					result = e2.Id.CompareTo (e1.Id);
				}
				return result;
			});
		
		return resultList;
	}
	
	public static class EventType
	{
		public const string SD = "SD";
		public const string PVP = "Pvp";
	}
	
}
