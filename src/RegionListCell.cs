/*
 * Base list cell for a region: it shows the name, disables the button for locked regions, and
 * raises onButtonClick with the region id when clicked. Subclasses override Initialize and add
 * status visuals after calling the base.
 */
using System;

using ThriftMasterData;

using UnityEngine;
using UnityEngine.UI;

public class RegionListCell : MonoBehaviour {
  [SerializeField] protected Text regionName;
  [SerializeField] protected GameObject reqText;
  [SerializeField] protected Text reqLeagueId;
  [SerializeField] protected Image statusImage;

  private Action<int> buttonClick;
  /// <summary>
  /// Custom accessors wrap the private delegate so OnItemClick can invoke it; it stays null until a
  /// handler subscribes.
  /// </summary>
  public event Action<int> onButtonClick{
    add { buttonClick += value; }
    remove { buttonClick -= value; }
  }

  public int RegionId { get; protected set; }

  public virtual void Initialize(Region region, GamerProgress.StatusType status)
  {
    RegionId = region.Id;
    if (regionName != null)
    {
      regionName.text = region.RegionName;
    }
    var button = GetComponent<Button>();
    if (button != null)
    {
      button.interactable = !(status == GamerProgress.StatusType.Locked);
    }
  }

  public void SetReqLeagueData(PvpLeague leagueData)
  {
    // If either the text object or the league data is missing, the requirement text stays hidden.
    if (reqText == null || leagueData == null) return;

    reqText.SetActive(true);
    reqLeagueId.text = leagueData.Name;
  }

  public void OnItemClick() {
    if (buttonClick != null)
    {
      buttonClick(RegionId);
    }
  }
}
