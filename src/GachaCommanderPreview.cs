/*
 * Holds label references for a gacha commander preview's level, evolution, experience and stats;
 * it has no logic.
 */
using UnityEngine;
using BridaFen.Supernova.Client;

public class GachaCommanderPreview : MonoBehaviour
{
  public UILabel lvLabel;
  public UILabel evoLabel;
  public UILabel xpLabel;

  public UILabel hpLabel;
  public UILabel atkLabel;
  public UILabel wisLabel;
  public UILabel defLabel;

}
