/*
 * Wraps a raid boss reward item together with a sort level used to rank it. The reward constructor
 * derives that level once, from the product type, then from item master data, then from a few
 * fixed ids. The event point constructor skips this classification: it sets the level to Ep
 * directly and flags ignoreType.
 */
using System;
using BridaFen.Common;

namespace ThriftMasterData
{
    public class RaidBossGamerReward
    {
        public Const.RaidBossRewardType type;
        public GamerReward.RewardItem reward;
        /// <summary>
        /// True only when built by the event point constructor; the other constructor sets it
        /// false.
        /// </summary>
        public bool ignoreType;
        public RaidBossGamerRewardSortLevel sortLevel;

        public RaidBossGamerReward(Const.RaidBossRewardType t, GamerReward.RewardItem r)
        {
            type = t;
            reward = r;
            ignoreType = false;
            // Computed once, so later changes to reward do not update sortLevel.
            sortLevel = GetSortLevel();
        }

        /// <summary>
        /// Builds an event point reward with Id -10; type keeps its default and sortLevel is Ep.
        /// </summary>
        public RaidBossGamerReward(int ep)
        {
            reward = new GamerReward.RewardItem
            {
                Id = RaidBoss.epRewardId,
                Quantity = ep,
                Name = BBLocalization.Get("ui_event_points", null)
            };
            ignoreType = true;
            sortLevel = RaidBossGamerRewardSortLevel.Ep;
        }

        private RaidBossGamerRewardSortLevel GetSortLevel()
        {
            // Product type is checked first, so a Character, Soul, Gear or InAppCurrency reward
            // never reaches the id checks below.
            switch ((Const.ProductType)reward.Type)
            {
                case Const.ProductType.Character: // Character
                    return RaidBossGamerRewardSortLevel.Character;

                case Const.ProductType.Soul: // Soul
                case Const.ProductType.Gear: // Gear
                    return RaidBossGamerRewardSortLevel.Equipment;

                case Const.ProductType.InAppCurrency: // InAppCurrency
                    return RaidBossGamerRewardSortLevel.InAppCurrency;
	        }

            if (reward.Id == 12 || reward.Id == 13) {
                return RaidBossGamerRewardSortLevel.VigorPotion;
            }

            // Null when the id has no master data entry, which leaves only the id checks and the
            // Other fallback.
            Item item = SuperNovaModelManager.Instance.Get<MasterData>().Item.TryGetValue(reward.Id, null);
            if (item != null)
            {
                switch ((Const.ItemType)item.ItemType)
                {
                    case Const.ItemType.Consumable: // Consumable
                        return RaidBossGamerRewardSortLevel.Item;

                    case Const.ItemType.Material: // Material
                        return RaidBossGamerRewardSortLevel.Material;
                }
            }

            // Id 5 reaches here only when its item, if any, is neither Consumable nor Material.
            if (reward.Id == 5)
            {
                return RaidBossGamerRewardSortLevel.Item;
            }

            if (reward.Id == RaidBoss.epRewardId)
            {
                return RaidBossGamerRewardSortLevel.Ep;
            }
            
            // Gold
            if (reward.Id == 1)
            {
                return RaidBossGamerRewardSortLevel.Gold;
            }
            
            // Found items of any other ItemType become Gem, unless their id matched 5, the event
            // point id or 1 earlier.
            if (item != null)
            {
                return RaidBossGamerRewardSortLevel.Gem;
            }

            return RaidBossGamerRewardSortLevel.Other;
        }
       

        /// <summary>
        /// Declaration order gives underlying values 0 (InAppCurrency) to 9 (Other).
        /// </summary>
        public enum RaidBossGamerRewardSortLevel {
            InAppCurrency,
            Character,
            Equipment,
            VigorPotion,
            Material,
            Item,
            Ep,
            Gem,
            Gold,
            Other,
        }
    }
}
