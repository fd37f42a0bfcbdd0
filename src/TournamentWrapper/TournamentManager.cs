/*
 * Holds client-side state for one tournament and wraps the registration, tournament, next-match
 * and bracket service calls. Each Fetch method returns at once through its callback when its
 * stored value is present, its time cache has not expired for that tournament id, and forceFetch
 * is false. Otherwise it shows a loading popup, calls the service, stores the result in a static
 * property and then invokes a callback. The read-only properties derive rank, round and zone from
 * whatever the last fetches stored. Zone lookups search SnovaCurrentTournament, so
 * FetchTournamentData must succeed before them.
 */
using System.Collections.Generic;

using BridaFen.TournamentModule;
using BridaFen.TournamentModule.Model;
using BridaFen.MVP;

using Newtonsoft.Json;
using Action = System.Action;
using System;
using BridaFen.Common;

namespace TournamentWrapper
{
    public static class TournamentManager
    {
        /// <summary>
        /// Every service callback below treats both values as the connection-failure case, which
        /// offers a retry popup instead of calling onError.
        /// </summary>
        private const int NO_CONNECTION_ERROR_CODE_IOS = -1;
        private const int NO_CONNECTION_ERROR_CODE_ANDROID = 0;

        /// <summary>
        /// Each cache is keyed by tournament id. Every callback records the id with UpdateParams,
        /// whether or not the call failed.
        /// </summary>
        private static TimeInputCache<string> _lastTournamentFetch;
        private static TimeInputCache<string> _lastMatchFetch;
        private static TimeInputCache<string> _lastBracketFetch;

        public static Tournament SnovaCurrentTournament { get; private set; }
        public static TournamentBracketZone SnovaLastBracket { get; private set; }
        public static TournamentUpcomingMatch SnovaNextMatch { get; private set; }

        /// <summary>
        /// Ranks the user from the first round of the last bracket: 1 for the winner of the main
        /// match tree, 2 for its loser, 3 and 4 for the winner and loser of the consolation match.
        /// It returns 5 when no bracket is held or the user matches none of these. The checks run
        /// in that order, and the first hit decides.
        /// </summary>
        public static int CurrentRank
        {
            get
            {
                if (SnovaLastBracket != null) {
                    long userId = SuperNovaModelManager.Instance.Get<Gamer>().Id;
                    // Expects rounds to hold at least one entry; only rounds[0] is read.
                    TournamentBracket bracket = SnovaLastBracket.rounds[0].bracket;
                    TournamentUser winner = bracket.matchTree.GetUserByResult(true);
                    if (winner != null && winner.userId == userId) return 1;

                    TournamentUser loser = bracket.matchTree.GetUserByResult(false);
                    if (loser != null && loser.userId == userId) return 2;

                    TournamentUser comrade1 = bracket.consolationMatch.GetUserByResult(true);
                    if (comrade1 != null && comrade1.userId == userId) return 3;

                    TournamentUser comrade2 = bracket.consolationMatch.GetUserByResult(false);
                    if (comrade2 != null && comrade2.userId == userId) return 4;
                }
                return 5;
            }
        }

        /// <summary>
        /// opponentId is nullable. A null or non-positive id, such as 0, counts as no opponent.
        /// </summary>
        public static bool HasOpponent
        {
            get
            {
                return
                    HasNextMatch
                    && SnovaNextMatch.opponentId != null
                    && SnovaNextMatch.opponentId > 0;
            }
        }

        /// <summary>
        /// A stored match counts only while its scheduledEndTime is still in the future. Once that
        /// moment passes, this returns false even though SnovaNextMatch stays set.
        /// </summary>
        public static bool HasNextMatch
        {
            get
            {
                return SnovaNextMatch != null &&
                       TimeHelper.GetTimeSpanUntil(SnovaNextMatch.scheduledEndTime).TotalSeconds > 0;
            }
        }

        /// <summary>
        /// Prefers the zone of the upcoming match and falls back to the zone of the last bracket.
        /// </summary>
        public static TournamentZone SnovaZoneForUser
        {
            get
            {
                if (SnovaNextMatch != null) {
                    return snovaZoneForZoneId(SnovaNextMatch.zoneId);
                }
                if (SnovaLastBracket != null) {
                    return snovaZoneForZoneId(SnovaLastBracket.zoneId);
                }
                return null;
            }
        }

        public static int CurrentRound
        {
            get
            {
                // SnovaZoneForUser is evaluated up to three times here, and each evaluation is a
                // fresh search of the zone list. The result is 1 when no zone is found or its
                // index is null.
                return SnovaZoneForUser != null && SnovaZoneForUser.currentRoundIndex != null
                    ? (int) SnovaZoneForUser.currentRoundIndex
                    : 1;
                //少なくとも1
            }
        }

        public static int NextMatchRound
        {
            get
            {
                return SnovaNextMatch == null ? 
                    1 : SnovaNextMatch.roundIndex;
            }
        }

        public static int LastBracketRound
        {
            get
            {
                // Returns 1 unless a bracket with at least one round is held; in that case it
                // returns the first round's index.
                return SnovaLastBracket != null
                       && SnovaLastBracket.rounds != null
                       && SnovaLastBracket.rounds.Count > 0 ?
                    SnovaLastBracket.rounds[0].roundIndex :
                    1;
            }
        }

        public static int NextOrLastRoundForUser
        {
            // While an unexpired match is held, its round is used; otherwise the last bracket's
            // round is used. Each of these defaults to 1.
            get { return HasNextMatch ? NextMatchRound : LastBracketRound; }
        }

        public static TournamentZone snovaZoneForZoneId(string snovaZoneId)
        {
            // Returns null when no zone has that id, because List.Find yields the default value.
            // SnovaCurrentTournament must be non-null.
            return SnovaCurrentTournament.zones.Find(x => x.id == snovaZoneId);
        }

        /// <summary>
        /// An unknown zone fires onError. When the fee can't be paid, neither callback fires,
        /// because the currency popup is shown instead.
        /// </summary>
        public static void RegisterForTournament(string snovaTournamentId, string snovaZoneId, Action onRegister, Action onError)
        {
            var zone = snovaZoneForZoneId(snovaZoneId);
            if (zone == null)
            {
                onError();
                return;
            }

            //ASCが足りないならショートカットショップへ
            var balance = SuperNovaModelManager.Instance.Get<ASCBalance>();
            // A missing balance model counts as zero. Example: with a fee of 100 ASC and a balance
            // of 60, the popup opens and the method returns.
            var ascBalance = balance != null ? balance.Balance : 0;
            if (zone.registrationFeeItemType == "ASC" && zone.registrationFee > ascBalance)
            {
                CurrencyPopupManager.Show(
                    () => ASCBalance.SyncBalance(),
                    null,
                    CurrencyPopupModel.TabCategory.Sigil);
                return;
            }

            // The guild name and icon go into the serialized user data only when the user is in a
            // guild with a positive id; otherwise those fields keep their defaults.
            TournamentUserData tournamentUserData = new TournamentUserData();
            var gamerGuild = SuperNovaModelManager.Instance.Get<GamerGuild>();
            var guild = SuperNovaModelManager.Instance.Get<Guild>();
            if (gamerGuild.State == Const.GamerGuildState.HasGuild && guild != null && guild.Id>0) {
                tournamentUserData.userGuildName = guild.DisplayName;
                tournamentUserData.userGuildIconId = guild.Icon;
            }

            var loading = LoadingPopupManager.Show();
            RegistrationService.register(
                new TournamentHttpRequestProxy(),
                snovaTournamentId,
                snovaZoneId,
                JsonConvert.SerializeObject(tournamentUserData),
                (TournamentError error) =>
                {
                    // The loading popup is hidden first so that it closes on every path, including
                    // the retry path.
                    LoadingPopupManager.Hide(loading);
                    if (error != null)
                    {
                        switch (error.errorCode)
                        {
                            //通信のエラー
                            case NO_CONNECTION_ERROR_CODE_IOS:
                            case NO_CONNECTION_ERROR_CODE_ANDROID:
                                {
                                    // The retry re-runs the whole method, so the zone and fee
                                    // checks are repeated.
                                    ShowCannotConnect(
                                        () => RegisterForTournament(snovaTournamentId, snovaZoneId, onRegister, onError)
                                    );
                                    return;
                                }
                            default:
                                {
                                    //その他のエラー
                                    onError();
                                    return;
                                }
                        }
                    }
                    //何も異常がなければこのままスルー
                    ASCBalance.SyncBalance();
                    onRegister();
                }
            );
        }

        public static void FetchTournamentData(string snovaTournamentId, Action onFetch, Action onError, bool forceFetch=false)
        {
            // The cache path calls onFetch without any network call or loading popup.
            if (SnovaCurrentTournament!=null && !_lastTournamentFetch.IsExpired(snovaTournamentId) && !forceFetch)
            {
                onFetch();
                return;
            }

            var loading = LoadingPopupManager.Show();
            TournamentService.GetTournament(
                new TournamentHttpRequestProxy(),
                snovaTournamentId,
                (Tournament tournament, TournamentError error) =>
                {
                    // The result is stored before the error check, so a failed call still replaces
                    // the held tournament with the value passed to the callback.
                    SnovaCurrentTournament = tournament;

                    LoadingPopupManager.Hide(loading);
                    _lastTournamentFetch.UpdateParams(snovaTournamentId);
                    if (error == null)
                    {
                        onFetch();
                        return;
                    }
                    switch(error.errorCode)
                    {
                        //通信のエラー
                        case NO_CONNECTION_ERROR_CODE_IOS:
                        case NO_CONNECTION_ERROR_CODE_ANDROID:
                            {
                                // The retry passes along the same forceFetch value.
                                ShowCannotConnect(
                                () => FetchTournamentData(snovaTournamentId, onFetch, onError, forceFetch)
                                );
                                return;
                            }
                        default:
                            {
                                //その他のエラー
                                onError();
                                return;
                            }
                    }
                }
            );
        }

        /// <summary>
        /// Success calls onAlreadyRegistered. Only code 28002 leads to onNeedToRegister, and the
        /// error paths other than connection failures clear SnovaNextMatch.
        /// </summary>
        public static void FetchMatchData(string snovaTournamentId, Action onAlreadyRegistered, Action onNeedToRegister, Action onError, bool forceFetch = false)
        {
            if (SnovaNextMatch != null && !_lastMatchFetch.IsExpired(snovaTournamentId) && !forceFetch)
            {
                onAlreadyRegistered();
                return;
            }

            var loading = LoadingPopupManager.Show();
            BracketService.GetNextMatch(
                new TournamentHttpRequestProxy(),
                snovaTournamentId,
                (TournamentUpcomingMatch match, TournamentError error) =>
                {
                    SnovaNextMatch = match;
                    LoadingPopupManager.Hide(loading);
                    _lastMatchFetch.UpdateParams(snovaTournamentId);

                    //成功時
                    if (error == null)
                    {
                        onAlreadyRegistered();
                        return;
                    }
                    //エラー
                    switch (error.errorCode)
                    {
                        //登録なし
                        case 28003:
                        case 28004:
                        case 28005:
                        case 28007:
                            SnovaNextMatch = null;
                            onAlreadyRegistered();
                            return;
                        case 28002:
                            SnovaNextMatch = null;
                            onNeedToRegister();
                            return;
                        //通信エラー
                        case NO_CONNECTION_ERROR_CODE_IOS:
                        case NO_CONNECTION_ERROR_CODE_ANDROID:
                            {
                                // On a connection failure, SnovaNextMatch keeps the value assigned
                                // from this callback while the retry popup is shown.
                                ShowCannotConnect(
                                () => FetchMatchData(snovaTournamentId, onAlreadyRegistered, onNeedToRegister, onError, forceFetch)
                                );
                                return;
                            }
                        //その他エラー
                        default:
                            SnovaNextMatch = null;
                            onError();
                            return;
                    }

                }
            );
        }

        public static void FetchLastBracket(string snovaTournamentId, Action onFetchComplete, Action onError, bool forceFetch=false)
        {
            if (SnovaLastBracket!=null && !_lastBracketFetch.IsExpired(snovaTournamentId) && !forceFetch)
            {
                onFetchComplete();
                return;
            }

            var loading = LoadingPopupManager.Show();
            BracketService.GetPlayerBrackets(
                new TournamentHttpRequestProxy(),
                snovaTournamentId,
                (List<TournamentBracketZone> bracketZone, TournamentError error) =>
                {
                    // The bracket is cleared at the start of the callback, so every path except a
                    // non-empty list leaves it null. Only the first zone of a non-empty list is
                    // kept.
                    SnovaLastBracket = null;
                    LoadingPopupManager.Hide(loading); 
                    _lastBracketFetch.UpdateParams(snovaTournamentId);

                    if (error == null && bracketZone != null && bracketZone.Count > 0)
                    {
                        SnovaLastBracket = bracketZone[0];
                        onFetchComplete();
                        return;
                    }
                    // An empty or null list without an error still completes. SnovaLastBracket
                    // stays null, so CurrentRank then yields 5.
                    if (error == null)
                    {
                        onFetchComplete();
                        return;
                    }
                    //エラー処理
                    switch (error.errorCode)
                    {
                        //通信エラー
                        case NO_CONNECTION_ERROR_CODE_IOS:
                        case NO_CONNECTION_ERROR_CODE_ANDROID:
                            {
                                ShowCannotConnect(
                                () => FetchLastBracket(snovaTournamentId, onFetchComplete, onError, forceFetch)
                                );
                                return;
                            }
                        //エントリーしていないので抜ける
                        case 28006:
                            {
                                onFetchComplete();
                                return;
                            }
                        //その他エラー
                        default:
                            SnovaLastBracket = null;
                            onError();
                            return;
                    }
                },
                true);
        }

        /// <summary>
        /// Pushes a connection-error popup onto the MVP stack. onRetry is given only to the popup
        /// model, so the retried call starts through that popup.
        /// </summary>
        private static void ShowCannotConnect(Action onRetry)
        {
            var model = StandardPopupDataModel.ConnectionError(onRetry);
            var mvp = Singleton<MVPStack>.Instance;
            mvp.Push(new Popup(model, model.scene, true), StackBehaviour.None, null);
        }

        /// <summary>
        /// Adds tournament and match identifiers to the analytics data only while a match is
        /// pending. Dictionary.Add throws if any of these keys is already present, and
        /// SnovaCurrentTournament must be loaded.
        /// </summary>
        public static void AddTournamentAnalyticsBattleData(Dictionary<string, object> data)
        {
            if (!HasNextMatch) return;

            data.Add("tournamentSELLEVANId", SnovaCurrentTournament.id);
            data.Add("tournamentZoneSELLEVANId", SnovaNextMatch.zoneId);
            data.Add("roundId", SnovaNextMatch.roundId);
            data.Add("roundIndex", SnovaNextMatch.roundIndex);
            data.Add("tierIndex", SnovaNextMatch.tierIndex);
            data.Add("bracketId", SnovaNextMatch.bracketId);
            data.Add("matchId", SnovaNextMatch.matchId);
        }
    }
}
