/*
 * Describes gacha catalog entries as read from JSON by JsonFx, mapping each serialized key onto a
 * property through JsonName. A Gacha holds its offers, and each GachaOffer holds its preview
 * products; GachaResponse carries arrays of Gacha. GachaOffer adds two computed properties that
 * turn its raw schedule fields into DateTime values, choosing between hour-of-day fields and Unix
 * timestamps by the claim limit type.
 */
using BridaFen.Supernova.Client;
using Pathfinding.Serialization.JsonFx;
using System;

namespace GachaScene
{
    public class Gacha
    {
        /// <summary>
        /// Pairs a product type with a product id for an offer's previewsProducts array.
        /// </summary>
        public class PreviewProduct
        {
            //PreviewProduct
            [JsonName("productType")]
            public int ProductType { get; set; }
            [JsonName("productId")]
            public int ProductId { get; set; }
        }
        /// <summary>
        /// One offer within a gacha; every field comes straight from JSON, and only StartTime and
        /// EndTime compute anything.
        /// </summary>
        public class GachaOffer
        {
            [JsonName("id")]
            public int Id { get; set; }
            [JsonName("name")]
            public string Name { get; set; }
            [JsonName("expireAt")]
            public long ExpireAt { get; set; }
            [JsonName("maxBatchOfferClaim")]
            public int MaxBatchOfferClaim { get; set; }
            [JsonName("displayOrder")]
            public int DisplayOrder { get; set; }
            [JsonName("showConfirmationPopup")]
            public string ShowConfirmationPopup { get; set; }
            [JsonName("startAt")]
            public long StartAt { get; set; }
            [JsonName("endAt")]
            public long EndAt { get; set; }
            /// <summary>
            /// Read only by the type 3 path of StartTime, where the hours are added to local
            /// midnight, so a value above 23 rolls into the following day.
            /// </summary>
            [JsonName("startHour")]
            public int StartHour { get; set; }
            [JsonName("endHour")]
            public int EndHour { get; set; }
            [JsonName("currencyId")]
            public int CurrencyId { get; set; }
            [JsonName("priority")]
            public int Priority { get; set; }
            [JsonName("previewsBuckets")]
            public int[] PreviewsBuckets { get; set; }
            [JsonName("prefabFilepath")]
            public string PrefabFilepath { get; set; }
            [JsonName("gachaWeightId")]
            public int GachaWeightId { get; set; }
            [JsonName("price")]
            public int Price { get; set; }
            [JsonName("paymentType")]
            public int PaymentType { get; set; }
            [JsonName("offerClaimLimit")]
            public int OfferClaimLimit { get; set; }
            [JsonName("spinCount")]
            public int SpinCount { get; set; }
            [JsonName("nextOfferId")]
            public int NextOfferId { get; set; }
            /// <summary>
            /// Selects how StartTime and EndTime are built: value 3 uses StartHour and EndHour on
            /// today's date, and any other value uses StartAt and EndAt.
            /// </summary>
            [JsonName("offerClaimLimitType")]
            public int OfferClaimLimitType { get; set; }
            [JsonName("gachaId")]
            public int GachaId { get; set; }
            [JsonName("availableSpinCount")]
            public int AvailableSpinCount { get; set; }
            [JsonName("previewsProducts")]
            public PreviewProduct[] PreviewProducts { get; set; }

            /// <summary>
            /// Recomputed on every read from DateTime.Now, so for type 3 the window follows the
            /// device's current local date. Example: StartHour 9 gives 09:00 of whatever day it is
            /// when read.
            /// </summary>
            public DateTime StartTime
            {
                get
                {
                    switch (OfferClaimLimitType)
                    {
                        case 3: //Daily
                            // Builds today's local midnight from the year, month and day of the
                            // clock, dropping the time of day.
                            DateTime dateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                            return dateTime + TimeSpan.FromHours(StartHour);
                    }
                    // Other claim limit types use the StartAt Unix timestamp, converted by
                    // ServerTime.
                    return ServerTime.UnixTimeStampToDateTime(StartAt);
                }
            }

            /// <summary>
            /// Mirrors StartTime with EndHour and EndAt. Example: type 3 with StartHour 9 and
            /// EndHour 21 gives 09:00 to 21:00 today; EndHour 24 ends at the next midnight.
            /// </summary>
            public DateTime EndTime
            {
                get
                {
                    switch (OfferClaimLimitType)
                    {
                        case 3: //Daily
                            DateTime dateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                            return dateTime + TimeSpan.FromHours(EndHour);
                    }
                    return ServerTime.UnixTimeStampToDateTime(EndAt);
                }
            }
        }

        [JsonName("id")]
        public int Id { get; set; }
        [JsonName("name")]
        public string Name { get; set; }
        [JsonName("description")]
        public string Description { get; set; }
        [JsonName("gachaType")]
        public int GachaTypye { get; set; }
        /// <summary>
        /// StartAt and EndAt of the gacha are stored as int, and this class does not convert them
        /// to DateTime.
        /// </summary>
        [JsonName("startAt")]
        public int StartAt { get; set; }
        [JsonName("endAt")]
        public int EndAt { get; set; }
        [JsonName("displayOrder")]
        public int DisplayOrder { get; set; }
        [JsonName("gachaTab")]
        public string GachaTab { get; set; }
        /// <summary>
        /// The offers of this gacha, each carrying its own schedule, price and preview products.
        /// </summary>
        [JsonName("gachaOffers")]
        public GachaOffer[] GachaOffers { get; set; }
    }
}
