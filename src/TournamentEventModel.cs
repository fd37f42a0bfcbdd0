/*
 * Holds the state of one tournament event screen: the master-data tournament record, the event,
 * and flags that the scene controller reads and resets. The constructor looks the tournament up by
 * id in master data. RegsiterOnServer posts a registration for the event id and calls back
 * afterwards. ShowCasedRewardItem finds the user's zone and the round whose index equals the
 * user's next or last round, then returns the first item of that round's first reward.
 */
using BridaFen.Common;
using BridaFen.Supernova.Client;
using static GamerReward;
using ThriftMasterData;
using System;
using System.Collections.Generic;

using TournamentWrapper;

using static EventStatus;

public class TournamentEventModel
{
    /// <summary>
    /// Set once the registration intro has been seen, so later visits go straight to zone
    /// selection.
    /// </summary>
    public bool RegSceneAlreadyShown;
    public ThriftMasterData.Tournament TournamentData { get; private set; }
    public Event Event { get; private set; }
    public PvpResultsPopupModel PvpResultModel { get; set; }
    /// <summary>
    /// Set when the player leaves for the squad from a lost PvP result; the scene shows the defeat
    /// popup on its next model change and clears it.
    /// </summary>
    public bool ShowDefeatPopUp;

    public string SnovaTournamentId
    {
        get
        {
            return TournamentData.SnovaTournamentId;
        }
    }

    public TournamentEventModel(int tournamentId, Event eventStatusEvt)
    {
        MasterData masterData = SuperNovaModelManager.Instance.Get<MasterData>();
        TournamentData = masterData.Tournament[tournamentId];
        Event = eventStatusEvt;
    }

    public void RegsiterOnServer(Action afterRegister)
    {
        BBRequest request = Singleton<BBRequest>.Instance;
        TournamentRegisterRequest param = new TournamentRegisterRequest(Event.Id);
        // Only the success callback is wired, and it ignores the response body and just runs
        // afterRegister.
        request.Post<SupernovaResponseData<SyncResponse>>("/tournament/createGamerTournament",param,
            (SyncResponse) =>
            {
                afterRegister();
            }, true);
    }

    public RewardItem ShowCasedRewardItem()
    {
        if (TournamentManager.SnovaZoneForUser == null)
        {
            return null;
        }

        TournamentZone userZone = TournamentZone.DataZoneIdForSnovaZoneId(TournamentManager.SnovaZoneForUser.id);
        List<TournamentRound> rounds = TournamentRound.GetRoundsForZone(userZone.Id);
        foreach (TournamentRound round in rounds)
        {
            if (round.SnovaRoundIndex == TournamentManager.NextOrLastRoundForUser)
            {
                // Expects each matching round to have at least one reward, and that reward at
                // least one item.
                TournamentReward reward = TournamentReward.GetRewardsForRound(round.Id)[0];
                GamerReward gamerReward = new GamerReward(reward.RewardId);

                return gamerReward.GetRewardItemList()[0];
            }
        }
        // Null when no zone is known for the user or no round matches the next or last round
        // index.
        return null;
    }
}
