using Pathfinding.Serialization.JsonFx;
using System.Collections.Generic;

namespace GachaScene
{
    /// <summary>
    /// Bundle of information to retrieve from server regarding data on gacha
    /// </summary>
    public class GachaResponse : GamerSyncResponse
    {
        /// <summary>
        /// Represents information on a character granted by a gacha
        /// </summary>
        public class GachaResult
        {
            /// <summary>
            /// The type of the result.
            /// </summary>
            [JsonName("productType")]
            public int ProductType { get; set; }

            /// <summary>
            /// The ID of the character from the result.
            /// </summary>
            [JsonName("productId")]
            public int ProductId { get; set; }

            /// <summary>
            /// The amount of the result.
            /// </summary>
            [JsonName("quantity")]
            public int Quantity { get; set; }

            /// <summary>
            /// Extra results attached to this single result; may be absent, so readers check for
            /// null.
            /// </summary>
            [JsonName("extraResults")]
            public ExtraResult[] ExtraResults { get; set; }
        }

        /// <summary>
        /// All basis gachas (per 06_01_component_structure.pdf)
        /// </summary>
        [JsonName("basic")]
        public Gacha[] Basic { get; set; }
        /// <summary>
        /// All exclusive gachas (per 06_01_component_structure.pdf)
        /// </summary>
        [JsonName("exclusive")]
        public Gacha[] Exclusive { get; set; }

        /// <summary>
        /// Information about the characters granted from the current gacha (per 06_01_component_structure.pdf) could have vowel change appear multiple times
        /// </summary>
        [JsonName("gachaResult")]
        public GachaResult[] GachaResults { get; set; }

        /// <summary>
        /// Information about the char and extracharacters got from the gacha.
        /// </summary>
        [JsonName("gachaExtraResult")]
        public GachaResult[] GachaExtraResults { get; set; }

        /// <summary>
        /// Get an array of <see cref="Character">Characters</see> id received through gacha.
        /// </summary>
        /// <returns></returns>
        public int[] GetResultCharacterIds()
        {
            // Returns an empty array rather than null when no results were sent.
            var characterIds = new List<int>();
            if (GachaResults != null)
            {
                // One id per result entry, in server order; duplicates are kept and Quantity is
                // ignored.
                foreach (var result in GachaResults)
                    characterIds.Add(result.ProductId);
            }
            return characterIds.ToArray();
        }

        /// <summary>
        /// Return the bonus characters for the each romulator that gives the bonus character.
        /// </summary>
        /// <returns>An array of characters</returns>
        public ExtraResult[] GetMainExtraResults()
        {
            // Flattens the extra results of every main result into one array; entries without
            // extras add nothing.
            List<ExtraResult> characters = new List<ExtraResult>();
            if (GachaResults != null)
            {
                foreach (GachaResult result in GachaResults)
                {
                    if (result.ExtraResults != null)
                        characters.AddRange(result.ExtraResults);
                }
            }
            return characters.ToArray();
        }

        /// <summary>
        /// Return characters obtained from gacha, for each romulator that gives the bonus character.
        /// </summary>
        /// <returns>An array of characters</returns>
        public ExtraResult[] GetGachaExtraResults()
        {
            // Same flattening as GetMainExtraResults, but over the separate gachaExtraResult list.
            List<ExtraResult> characters = new List<ExtraResult>();
            if (GachaExtraResults != null)
            {
                foreach (GachaResult result in GachaExtraResults)
                {
                    if (result.ExtraResults != null)
                        characters.AddRange(result.ExtraResults);
                }
            }
            return characters.ToArray();
        }
    }
}
