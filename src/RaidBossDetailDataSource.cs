/*
 * Supplies rows to a table view for a raid boss's detail popup: row 0 is the boss info cell and
 * every later row is one attacker entry. The constructor builds the entry list once from the
 * instance: an attacker can appear in several rows, one per role they hold (assist, scout, MVP,
 * junior MVP, finisher). The entries are sorted, and then the local player's row is placed first.
 * Heights are measured up front from the prefabs so the table can lay out rows before any cell
 * exists.
 */
using System;
using System.Collections.Generic;
using BridaFen;
using BridaFen.Common;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;

public class RaidBossDetailDataSource : IUITableViewDataSource {
    /// <summary>
    /// One table row: the attacker plus the role that row displays.
    /// </summary>
    private class Attacker {
        public RaidBossAttacker attacker;
        public Const.RaidBossRewardType rewardType;
    }

    private GameObject infoPrefab;
    private GameObject playerPrefab;

    private float infoHeight;
    private float playerHeight;

    private RaidBossInstance rbInstance;
    private List<Attacker> attackers;

    private RaidBossDetailDataSource() {}

    public RaidBossDetailDataSource(RaidBossInstance rbInstance, GameObject infoPrefab, GameObject playerPrefab) {
        this.rbInstance = rbInstance;
        this.infoPrefab = infoPrefab;
        this.playerPrefab = playerPrefab;

        // The info row height depends on the instance (hidden social and guild sections shrink
        // it), so it is measured from the prefab's component here.
        this.infoHeight = infoPrefab.GetComponent<RaidBossDetailInfoListItem>().GetHeight(rbInstance);
        this.playerHeight = playerPrefab.GetComponent<LayoutElement>().preferredHeight;

        this.attackers = new List<Attacker>();

        Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();

        // Looks up the local gamer by id; null when the player has not attacked this boss.
        RaidBossAttacker myAttacker = rbInstance.Attackers.TryGetValue(gamer.Id);
        RaidBossAttacker scout = rbInstance.GetScout();
        RaidBossAttacker[] mvps = rbInstance.GetMVPs();
        RaidBossAttacker finisher = rbInstance.GetFinisher();

        // Every attacker other than the local player gets an Assist row; each then gets one more
        // row for each role they hold.
        foreach (RaidBossAttacker attacker in rbInstance.Attackers.Values) {
            if (myAttacker == null || attacker.Id != myAttacker.Id) {
                this.attackers.Add(new Attacker {
                    attacker = attacker,
                    rewardType = Const.RaidBossRewardType.Assist
                });
            }
            if (attacker.Id == scout.Id) {
                this.attackers.Add(new Attacker {
                    attacker = attacker,
                    rewardType = Const.RaidBossRewardType.Scout
                });
            }
            if (mvps[0] != null && attacker.Id == mvps[0].Id) {
                this.attackers.Add(new Attacker {
                    attacker = attacker
                });
            }
            if (mvps[1] != null && attacker.Id == mvps[1].Id) {
                this.attackers.Add(new Attacker {
                    attacker = attacker,
                    rewardType = Const.RaidBossRewardType.JuniorMvp
                });
            }
            if (finisher != null && attacker.Id == finisher.Id) {
                this.attackers.Add(new Attacker {
                    attacker = attacker,
                    rewardType = Const.RaidBossRewardType.Finisher
                });
            }
        }

        // Sorts by reward type value, then by ascending damage within a type; this runs before the
        // local player's row is inserted, so that row is not sorted.
        this.attackers.Sort(SortList);

        // Inserted at index 0 of the list, which is table row 1, right under the info row.
        if (myAttacker != null) {
            this.attackers.Insert(0, new Attacker {
                attacker = myAttacker,
                rewardType = Const.RaidBossRewardType.Assist
            });
        }
    }

    /// <summary>
    /// Within one reward type, damage 200 sorts before damage 500 because 200 - 500 is negative;
    /// across types the enum's integer values decide the order.
    /// </summary>
    private int SortList(Attacker a, Attacker b) {
        if (a.rewardType == b.rewardType) {
            return a.attacker.Damage - b.attacker.Damage;
        }
        return (int)a.rewardType - (int)b.rewardType;
    }

    /// <summary>
    /// Row 0 uses the info prefab and all other rows the player prefab; the prefab name doubles as
    /// the reuse id, so the table recycles the two kinds apart.
    /// </summary>
    private GameObject GetPrefab(int row) {
        return row == 0 ? infoPrefab : playerPrefab;
    }

    #region IUITableViewDataSource implementation
    public int NumberOfColumns {
        get {
            return 1;
        }
    }

    public int NumberOfCells {
        get {
            // One extra cell for the info row at index 0.
            return this.attackers.Count + 1;
        }
    }

    public float GetCellWidth() {
        return infoPrefab.GetComponent<LayoutElement>().preferredWidth;
    }

    public float GetCellHeightForRow(int row) {
        return row == 0 ? this.infoHeight : this.playerHeight;
    }

    public string GetReusableIdForRow(int row) {
        return this.GetPrefab(row).name;
    }

    public void InitializeCell(int row, int index, Transform cell) {
        if (row == 0) {
            RaidBossDetailInfoListItem cellController = cell.GetComponent<RaidBossDetailInfoListItem>();
            cellController.Init(this.rbInstance);
        }
        else {
            RaidBossDetailPlayerListItem cellController = cell.GetComponent<RaidBossDetailPlayerListItem>();
            // Row indices are offset by one because row 0 is the info cell; passing false for
            // checkMyId highlights every role row, not just the local player's.
            Attacker attacker = this.attackers[row - 1];
            cellController.Init(attacker.attacker, attacker.rewardType, false);
        }
    }

    public Transform InstantiateCell(int row, int index) {
        return UnityEngine.Object.Instantiate(this.GetPrefab(row)).transform;
    }
    #endregion
}
