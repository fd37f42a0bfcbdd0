/*
 * Carries a user's guild name and guild icon id read from JSON, and parses such JSON into an
 * instance.
 */
using Newtonsoft.Json;
using System;

namespace TournamentWrapper
{
    public class TournamentUserData
    {
        public TournamentUserData()
        {
        }

        [JsonProperty("userGuildName")]
        public string userGuildName
        {
            get;
            set;
        }


        [JsonProperty("userGuildIconId")]
        public int userGuildIconId
        {
            get;
            set;
        }


        public static TournamentUserData Deserialize(string data)
        {
            TournamentUserData result;
            try
            {
                result = JsonConvert.DeserializeObject<TournamentUserData>(data);
            }
            catch (Exception)
            {
                // Any parse failure is swallowed and returns a blank object instead, so
                // userGuildName is null and userGuildIconId is zero rather than an exception
                // reaching the caller.
                result = new TournamentUserData();
            }
            return result;
        }
    }
}
