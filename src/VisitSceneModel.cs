/*
 * Holds the visited gamer's profile, the two guild records and the deck type whose decks count as
 * main. It builds flat arrays of character stats from those decks and posts guild rank-change and
 * kick requests, whose results reach optional callbacks.
 */
using System.Collections.Generic;
using System.Linq;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using UnityEngine;


public class VisitSceneModel
{
    private VisitSceneModel() { }

    public VisitSceneModel(GamerProfile profile, GamerGuild gamerGuild = null,
                            GamerGuild visitingGamerGuild = null, Const.DeckType mainDeckType = Const.DeckType.Normal)
    {
        Profile = profile;
        GamerGuild = gamerGuild;
        VisitingGamerGuild = visitingGamerGuild;
        MainDeckType = mainDeckType;
    }

    public GamerProfile Profile { get; private set; }
    public GamerGuild GamerGuild { get; set; }
    public GamerGuild VisitingGamerGuild { get; set; }

    public Const.DeckType MainDeckType { get; private set; }

    public List<List<Gamer.Character>> MainDecks
    {
        get
        {
            // Any other deck type yields null, and callers treat that as having no main decks.
            switch (MainDeckType)
            {
                case Const.DeckType.Normal:
                    return Profile.Decks;
                case Const.DeckType.Platoon:
                    return Profile.PlatoonDecks;
                case Const.DeckType.Ugs:
                    return Profile.UgsDecks;
                default:
                    return null;
            }
        }
    }

    public CharacterProfileStats[] MainCharacterStats
    {
        get
        {
            // Characters are flattened deck by deck and slot by slot, with null slots skipped, so
            // decks [[A, null], [B]] give [A, B]. The detail scene indexes into this order.
            var decks = MainDecks;
            List<CharacterProfileStats> profileStats = new List<CharacterProfileStats>();
            if (decks != null && decks.Count > 0)
            {
                foreach (List<Gamer.Character> characterDeck in decks)
                {
                    foreach (Gamer.Character character in characterDeck)
                    {
                        if (character != null)
                        {
                            profileStats.Add(new CharacterProfileStats(character, Profile));
                        }
                    }
                }
            }

            return profileStats.ToArray();
        }
    }

    public CharacterProfileStats[] PvpCharacterStats
    {
        get
        {
            List<CharacterProfileStats> profileStats = new List<CharacterProfileStats>();
            // Same flattening as MainCharacterStats, but over the profile's PvP decks.
            foreach (var characterDeck in Profile.PvpDecks)
            {
                foreach (Gamer.Character character in characterDeck)
                {
                    if (character != null)
                    {
                        profileStats.Add(new CharacterProfileStats(character, Profile));
                    }
                }
            }

            return profileStats.ToArray();
        }
    }


    public void ChangeRank(long gamerId, int rank, System.Action<int> cb = null, System.Action<int> err = null)
    {
        // Braces are doubled to escape them in string.Format, so gamerId 42 and rank 3 give
        // {"id":"42", "rank":"3"}.
        var strData = string.Format("{{\"id\":\"{0}\", \"rank\":\"{1}\"}}", gamerId, rank);

        BBRequest.Instance.Post("/guild/change_rank", strData, (SupernovaResponseData<GuildResponse> response) =>
        {
            if (response.Success)
            {
                if (cb != null)
                {
                    // The success callback receives the rank that was requested, not a value read
                    // from the response.
                    cb(rank);
                }
            }
            else
            {
                if (err != null)
                {
                    // Both callbacks are optional, and a missing one just skips the notification.
                    err(response.ErrorCode);
                }
            }
        });
    }

    public void Kick(long gamerId, System.Action cb = null, System.Action<int> err = null)
    {
        // Posts only the member id, for example {"id":"42"}, and success and failure reach cb and
        // err the same way as in ChangeRank.
        var strData = string.Format("{{\"id\":\"{0}\"}}", gamerId);

        BBRequest.Instance.Post("/guild/kick", strData, (SupernovaResponseData<GuildResponse> response) =>
        {
            if (response.Success)
            {
                if (cb != null)
                {
                    cb();
                }
            }
            else
            {
                if (err != null)
                {
                    err(response.ErrorCode);
                }
            }
        });
    }
}
