/*
 * Describes the JSON reply to a gift claim. JsonFx maps each key named in a JsonName attribute
 * onto the member that follows it, with one GiftClaimedResult per claimed gift. GetAllExtraResults
 * flattens the extra results of every claimed gift into a single array, keeping their order.
 */
using Pathfinding.Serialization.JsonFx;

namespace GiftScene
{
    public class GiftClaimResponse : SyncResponse
    {
        [JsonName("giftClaimedResult")]
        public GiftClaimedResult[] GiftClaimedResults { get; set; }

        //全てのExtraResultsを配列として返す
        public ExtraResult[] GetAllExtraResults()
        {
            // A null result array, null entries and null ExtraResults are all skipped, so the
            // method returns an empty array rather than null when there is nothing.
            System.Collections.Generic.List<ExtraResult> extraResults = new System.Collections.Generic.List<ExtraResult>();

            if(GiftClaimedResults != null)
            {
                foreach(GiftClaimResponse.GiftClaimedResult cr in GiftClaimedResults)
                {
                    if (cr != null && cr.ExtraResults != null)
                    {
                        extraResults.AddRange(cr.ExtraResults);
                    }
                }
            }
            return extraResults.ToArray();
        }

        public class GiftClaimedResult
        {
            [JsonName("id")]
            public int Id { get; set; }

            [JsonName("type")]
            public int Type { get; set; }

            [JsonName("value")]
            public int Value { get; set; }

            [JsonName("quantity")]
            public int Quantity { get; set; }

            /// <summary>
            /// ExpireAt and ReceivedAt stay raw int values, and no date conversion happens here.
            /// </summary>
            [JsonName("expireAt")]
            public int ExpireAt { get; set; }

            [JsonName("msg")]
            public string Msg { get; set; }

            [JsonName("receivedAt")]
            public int ReceivedAt { get; set; }

            [JsonName("extraResults")]
            public ExtraResult[] ExtraResults { get; set; }
        }
    }

}
