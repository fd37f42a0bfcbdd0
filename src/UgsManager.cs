/*
 * Sends UGS opponent searches to the server and reports results through caller callbacks. Both
 * searches stop early while the player is in a stage, showing a popup whose callback reports a
 * fixed error code; the guild search also checks gold first. A failed response calls the error
 * callback and then shows a popup chosen from the error code. The class also writes returned event
 * records into the player and guild models and holds the last search result for the stage that
 * follows.
 */
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using System;
using UnityEngine;

public class UgsManager
{
    /// <summary>
    /// Set by UgsStageDetailModel.OnStageStart with the detail scene's search result when a stage
    /// starts.
    /// </summary>
    public static UgsSearchResponse SearchCache { set; get; }

    public static void SearchByTier(int eventId, int tierId, long stageId, int difficulty, long prevGamerId, Action<UgsSearchResponse> onSuccess, Action<int, string> onErr)
    {
		if (SuperNovaModelManager.Instance.Get<Gamer>().IsInStage)
		{
			// The error callback is handed to the popup and is not called here directly.
			SceneRouter.ShowStageInProgressPopup(() => { onErr(1023001, "Gamer Already In Battle."); return; });
			return;
		}
		// Doubled braces are literal braces in the JSON. Event, tier and previous gamer ids are
		// sent as quoted strings, while stage and difficulty are sent as numbers, e.g.
		// {"eventId":"5", "tierId":"2", "stageId":300, "difficulty":1, "prevGamerId":"0"}.
		var dataString = string.Format("{{\"eventId\":\"{0}\", \"tierId\":\"{1}\", \"stageId\":{2}, \"difficulty\":{3}, \"prevGamerId\":\"{4}\"}}", eventId, tierId, stageId, difficulty, prevGamerId);
        Singleton<BBRequest>.Instance.Post<SupernovaResponseData<UgsSearchResponse>>("/ugs/searchTier", dataString, (result) =>
        {
            if (result.Success)
            {
                if (onSuccess != null)
                {
                    onSuccess(result.Result);
                }
            }
            else
            {
                if (onErr != null)
                {
                    onErr(result.ErrorCode, result.Reason);
                }
                // The popup is shown after the caller's error callback, for every failed response.
                HandleSearchFailure(TIER_SEARCH_TITLE_KEY, result.ErrorCode);
            }
        }, true);
    }

    public static void SearchByGuild(int goldCost, int eventId, long guildId, long stageId, int difficulty, long prevGamerId, Action onInsufficientGold, Action<UgsSearchResponse> onSuccess, Action<int, string> onErr)
    {
		if (SuperNovaModelManager.Instance.Get<Gamer>().IsInStage)
		{
			SceneRouter.ShowStageInProgressPopup(() => { onErr(1023001, "Gamer Already In Battle."); return; });
			return;
		}
		// No request is sent when gold is short; the gold itself is not deducted here.
		if (CheckForEnoughGold(goldCost, onInsufficientGold))
        {
            var dataString = string.Format("{{\"eventId\":\"{0}\", \"guildId\":\"{1}\", \"stageId\":{2}, \"difficulty\":{3}, \"prevGamerId\":\"{4}\"}}", eventId, guildId, stageId, difficulty, prevGamerId);
            Singleton<BBRequest>.Instance.Post<SupernovaResponseData<UgsSearchResponse>>("/ugs/searchGuild", dataString, (result) =>
            {
                if (result.Success)
                {
                    if (onSuccess != null)
                    {
                        onSuccess(result.Result);
                    }
                }
                else
                {
                    if (onErr != null)
                    {
                        onErr(result.ErrorCode, result.Reason);
                    }
                    HandleSearchFailure(GUILD_SEARCH_TITLE_KEY, result.ErrorCode);
                }
            }, true);
        }
    }

    /// <summary>
    /// Each record is applied only when it is given and its model is loaded, so either record can
    /// be null.
    /// </summary>
    public static void UpdateUgsRecords(int eventId, UgsRecord gamerRecord, UgsRecord guildRecord)
    {
        if (gamerRecord != null)
        {
            GamerUgs gamerUgs = SuperNovaModelManager.Instance.Get<GamerUgs>();
            if (gamerUgs != null)
            {
                gamerUgs.SetEventRecord(eventId, gamerRecord);
            }
        }

        if (guildRecord != null)
        {
            GuildUgs guildUgs = SuperNovaModelManager.Instance.Get<GuildUgs>();
            if (guildUgs != null)
            {
                guildUgs.SetEventRecord(eventId, guildRecord);
            }
        }
    }

    private static bool CheckForEnoughGold(int cost, Action onInsufficientGold)
    {
        Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
        // A cost of 500 passes with exactly 500 gold and fails with 499, which calls the callback
        // and opens the currency popup on its gold tab.
        var hasEnoughGold = gamer.Gold >= cost;
        if (!hasEnoughGold)
        {
            if (onInsufficientGold != null)
            {
                onInsufficientGold();
            }

            CurrencyPopupManager.Show(null, null, CurrencyPopupModel.TabCategory.Gold);
        }
        return hasEnoughGold;
    }

    private static void HandleSearchFailure(string titleKey, int errCode)
    {
        // Each listed code maps to its own body key, and any other code falls to the default body;
        // the title key tells tier and guild searches apart.
        switch (errCode)
        {
            case 1027012:
                ShowSearchFailedPopup(titleKey, "ugs_search_no_event_content");
                break;
            case 1027013:
                ShowSearchFailedPopup(titleKey, "ugs_search_invalid_tier_content");
                break;
            case 1027014:
                ShowSearchFailedPopup(titleKey, "ugs_search_no_tier_opponent_content");
                break;
            case 1027015:
                ShowSearchFailedPopup(titleKey, "ugs_search_not_enough_item_content");
                break;
            case 1027016:
                ShowSearchFailedPopup(titleKey, "ugs_search_same_guild_content");
                break;
            case 1027018:
                ShowSearchFailedPopup(titleKey, "ugs_search_no_guild_opponent_content");
                break;
            default:
                ShowSearchFailedPopup(titleKey, "ugs_search_default_error_content");
                break;
        }
    }

    private static void ShowSearchFailedPopup(string localizedTitleKey, string localizedBodyKey)
    {
        var popup = StandardPopupDataModel.Ok(BBLocalization.Get(localizedTitleKey), BBLocalization.Get(localizedBodyKey));
        BridaFen.MVP.Singleton<BridaFen.MVP.MVPStack>.Instance.Push(new Popup(popup, popup.scene, true));
    }

    private const string TIER_SEARCH_TITLE_KEY = "ugs_tier_search_failed_title";
    private const string GUILD_SEARCH_TITLE_KEY = "ugs_guild_search_failed_title";
}
