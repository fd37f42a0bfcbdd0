/*
 * Holds the game id, phase and turn from a PubNub message, and tests the phase against the end and
 * abandon names with exact, case-sensitive string comparison.
 */
using Pathfinding.Serialization.JsonFx;

namespace PubnubBB2
{
    public class PubnubGameState
    {
        const string EndPhase = "end";
        const string AbandonPhase = "abandon";

        [JsonName("id")]
        public string id { get; set; }
        [JsonName("phase")]
        public string phase { get; set; }
        [JsonName("turn")]
        public int turn { get; set; }

        public bool IsEndPhase
        {
            get { return phase.Equals(EndPhase); }
        }
        public bool IsAbandonPhase
        {
            get { return phase.Equals(AbandonPhase); }
        }
    }
}
