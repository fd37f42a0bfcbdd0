/*
 * Holds a PvP match result that Newtonsoft.Json fills from the keys named in the attributes, with
 * nested types for bonus items, the league point breakdown and a per-slot leader summary.
 * SetPlatoonResult builds that summary locally from battle winners and decks instead of from JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

public class PvpResult
{
    [JsonProperty("rankBefore")]
    public int rankBefore { get; set; }

    [JsonProperty("rankAfter")]
    public int rankAfter { get; set; }

    [JsonProperty("winStreakAfter")]
    public int winStreakAfter { get; set; }

    /// <summary>
    /// GetPlayerWin in PvPSceneModel reads this flag from each team's entry.
    /// </summary>
    [JsonProperty("win")]
    public bool win { get; set; }

    [JsonProperty("reward")]
    public long reward { get; set; }

    [JsonProperty("rewards")]
    public RewardDesc[] rewards { get; set; }

    [JsonProperty("total_battles_won")]
    public int totalBattlesWon { get; set; }

    [JsonProperty("total_battles")]
    public int totalBattles { get; set; }

    // (C102134-C)PvP勝利ボーナスを追加しました。
    [JsonProperty("bonus")]
    public PvpBonus[] Bonus { get; set; }

    public class PvpBonus
    {
        /// <summary>
        /// ボーナスの置所
        /// 1:通常
        /// 2:イベントボーナス
        /// </summary>
        [JsonProperty("productType")]
        public int ProductType { get; set; }

        /// <summary>
        /// ボーナスの案件もと
        /// 1:MOM
        /// </summary>
        [JsonProperty("productId")]
        public int ProductId { get; set; }

        /// <summary>
        /// ボーナスの個数
        /// </summary>
        [JsonProperty("quantity")]
        public int Quantity { get; set; }

        /// <summary>
        /// 昇格ガチャ情報
        /// </summary>
        [JsonProperty("extraResults")]
        public ExtraResult[] ExtraResults { get; set; }
    }

    [JsonProperty("fromLeague")]
    public int FromLeague { get; set; }

    [JsonProperty("toLeague")]
    public int ToLeague { get; set; }

    // v3 PvPの変更に合わせて追加
    [JsonProperty("lpDetail")]
    public LpDetailDesc LpDetail { get; set; }
    /// <summary>
    /// The breakdown fields are kept exactly as received; nothing here combines them into Total.
    /// </summary>
    public class LpDetailDesc
    {
        [JsonProperty("total")]
        public int Total { get; set; }

        [JsonProperty("baseWin")]
        public int BaseWin { get; set; }

        [JsonProperty("baseLose")]
        public int BaseLose { get; set; }

        [JsonProperty("liveMatchBonus")]
        public int LiveMatchBonus { get; set; }

        [JsonProperty("roundKOBonus")]
        public int RoundKOBonus { get; set; }

        [JsonProperty("multiplier")]
        public float Multiplier { get; set; }
    }

    // Platoon変更される前のバトル勝敗/選手用データ(V4)
    [JsonProperty("platoonResult")]
    public PlatoonMatchResult PlatoonResult { get; set; }

    public class PlatoonMatchResult
    {
        // バトル結果
        [JsonProperty("battleWinners")]
        public List<string> battleWinners { get; set; }

        // リーダーの情報
        [JsonProperty("playerLeaders")]
        public List<int> playerLeaders { get; set; }

        [JsonProperty("opponentLeaders")]
        public List<int> opponentLeaders { get; set; }
    }

    /// <summary>
    /// Platoon変更されたあとでも演出のため正しいデータを渡すための計算コード
    /// </summary>
    /// <param name="battleWinners"></param>
    /// <param name="playerDeck"></param>
    /// <param name="opponentDeck"></param>
    public void SetPlatoonResult(List<string> battleWinners, BattleDeck playerDeck, BattleDeck opponentDeck)
    {
        var pr = new PlatoonMatchResult();

        var playerLeaderIds = new List<int>();
        var opponentLeaderIds = new List<int>();

        // Stores the caller's list reference itself, not a copy.
        pr.battleWinners = battleWinners;

        // Always three slots, indices 0 to 2; a null deck yields 0 for each of its slots, so both
        // lists always get three entries.
        for (int i = 0; i < 3; i++)
        {
            int playerLeaderId = 0;
            int opponentLeaderId = 0;
            if (playerDeck != null)
            {
                playerLeaderId = playerDeck.GetDeckLeaderCharacterId(i);
            }

            if (opponentDeck != null)
            {
                opponentLeaderId = opponentDeck.GetDeckLeaderCharacterId(i);
            }

            playerLeaderIds.Add(playerLeaderId);
            opponentLeaderIds.Add(opponentLeaderId);
        }

        pr.playerLeaders = playerLeaderIds;
        pr.opponentLeaders = opponentLeaderIds;
        // Replaces any earlier summary, including one read from platoonResult.
        this.PlatoonResult = pr;
    }
}
