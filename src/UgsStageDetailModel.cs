/*
 * Gathers what the UGS stage detail screen shows from a search response and the current UGS event.
 * Stage data, costs, opponent details and race boosts are filled in only when the event gives a
 * default stage id above zero; otherwise they keep their default values, such as 0 and null.
 */
using BridaFen.Common;
using System.Collections.Generic;
using ThriftMasterData;

public class UgsStageDetailModel
{	
	public UgsStageDetailModel(UgsSearchResponse response, Const.UgsSearchType searchType, string notificationId)
    {
		StageId = 0;
		NotificationId = notificationId;
		EventStatus.Event currentEvent = SuperNovaModelManager.Instance.Get<EventStatus>().GetCurrentUgsEvent();
		if (currentEvent != null)
        {
			EventId = currentEvent.Id;
			StageId = currentEvent.GetDefaultStageId();
        }

		if (StageId > 0)
        {
			MasterData masterData = SuperNovaModelManager.Instance.Get<MasterData>();
			StageInfo = masterData.GetStageInfo(StageId, 1);
			Stage = masterData.Stage[StageId];
			SearchResult = response;
			OpponentId = response.OpponentId;
			// The start cost is the tier's energy cost, or 0 when the response resolved no tier.
			StartStageCost = response.Tier == null ? 0 : response.Tier.EnergyCost;
			SearchType = searchType;
			// Only guild searches have a search cost, looked up from the player's highest league;
			// tier searches cost 0.
			if (SearchType == Const.UgsSearchType.GuildSearch)
			{
				GamerPvp pvp = SuperNovaModelManager.Instance.Get<Gamer>().Pvp;
				int currentLeague = pvp.HighestLeague; 
				SearchCost = UgsSearchCost.GetCostForLeague(currentLeague);
			}
			else
			{
				SearchCost = 0;
			}

			if(response.OpponentUgs != null)
			{
				OpponentMessage = response.OpponentUgs.UgsMessage;
			}

			RaceBoosts = StageInfo.GetRaceMatchBonusList();
		}
	}

	public long StageId { private set; get; }
	public StageInfo StageInfo { private set; get; }
	public Stage Stage { private set; get; }
	public UgsSearchResponse SearchResult { private set; get; }
	public int StartStageCost { private set; get; }
	public int SearchCost { private set; get; }
	public Const.UgsSearchType SearchType { private set; get; }
	public long OpponentId { private set; get; }
	public string NotificationId { private set; get; }
	public int EventId { private set; get; }
	public string OpponentMessage { private set; get; }
	public List<RaceMatchBonus> RaceBoosts { private set; get; }

	public string StageName {
		get
		{
			// The localized template is filled with the opponent's nickname.
			return string.Format(BBLocalization.Get("player_stage_name"), SearchResult.Nickname);
		}
	}

	public GamerDeck GamerDeck
	{
		get
		{
			// Read from the player model on each access rather than stored.
			Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
			return gamer.Decks;
		}
	}

	public int EpReward
	{
		get
		{
			return SearchResult == null || SearchResult.Tier == null ? 0 : SearchResult.Tier.EpReward;
		}
	}

	public void OnStageStart()
	{
		UgsManager.SearchCache = SearchResult;
	}
}
