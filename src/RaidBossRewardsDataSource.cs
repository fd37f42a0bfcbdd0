/*
 * Table data source for the reward list: one column and one cell per reward. Every cell is sized
 * from the prefab's LayoutElement and shares one reuse id. The animation controller sets
 * isAnimating, which decides whether each cell gets its row for a staggered reveal or -1 to show
 * at once.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class RaidBossRewardsDataSource : IUITableViewDataSource
{
  private GameObject prefab;
  private List<ThriftMasterData.RaidBossGamerReward> rbRewards;
  public bool isAnimating;

  public RaidBossRewardsDataSource (GameObject prefab, List<ThriftMasterData.RaidBossGamerReward> rbRewards) {
    this.prefab = prefab;
    this.rbRewards = rbRewards;
    this.isAnimating = false;
  }

  public float GetCellWidth() {
    return prefab.GetComponent<LayoutElement>().preferredWidth;
  }

  public float GetCellHeightForRow(int row) {
    return prefab.GetComponent<LayoutElement>().preferredHeight;
  }

  public string GetReusableIdForRow (int row) {
    return prefab.name;
  }

  public void InitializeCell (int row, int index, Transform cell) {
    var rbrew = cell.GetComponent<RaidBossRewardListItemController> ();
    // index picks the reward, and row is passed on only while animating.
    rbrew.Configure (rbRewards [index], isAnimating ? row : -1);
  }

  public Transform InstantiateCell (int row, int index) {
    GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
    return go.transform;
  }

  public int NumberOfColumns {
    get { return 1; }
  }

  public int NumberOfCells {
    get { return rbRewards.Count; }
  }
}
