/*
 * Fills a raid boss HP bar and labels. Init sets the static data and the maximum HP;
 * UpdateInstance then shows current HP, the player's damage and whether the player holds the MVP
 * or junior MVP slot. Fields that are null-checked are optional; the others must be assigned.
 */
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;

public class RaidBossStatsController : MonoBehaviour {
  [SerializeField] private SliderWrapper hpSlider;
  [SerializeField] private Text hpText;
  [SerializeField] private Text levelText;
  [SerializeField] private Text nameText;
  [SerializeField] private Image affinityIcon;
  [SerializeField] private Image raceIcon;
  [SerializeField] private GameObject damageContainer;
  [SerializeField] private Text damageText;
  [SerializeField] private GameObject mvpContainer;
  [SerializeField] private GameObject juniorMvpContainer;
  private int maxHp;

  public void Init(RaidBoss raidDM) {
    // UpdateInstance scales the slider by this value, so Init must run first.
    maxHp = raidDM.Hp;
    levelText.text = raidDM.DisplayLevel.ToString();
    if(nameText != null) {
      nameText.text = raidDM.Name;
    }
    if(affinityIcon != null) {
      CharacterStatsBase.SetAffinityIcon(affinityIcon, (Const.Affinity)raidDM.Affinity);
    }
    if(raceIcon != null) {
      CharacterStatsBase.SetRaceIcon(raceIcon, (Const.Race)raidDM.Race);
    }
  }
  public void UpdateInstance(RaidBossInstance rb) {
    var hp = rb.Hp;
    // Group separators without decimals, so 1234567 shows as 1,234,567.
    hpText.text = hp.ToString("#,0");
    hpSlider.SetValues(0f, maxHp, hp);
    var damageByMe = rb.GetDamageByMe();
    if(damageContainer != null) {
      // Hidden only when damage is negative; zero still shows.
      damageContainer.SetActive(damageByMe >= 0);
    }
    if(damageText != null) {
      damageText.text = damageByMe.ToString("#,0");
    }
    if(mvpContainer == null && juniorMvpContainer == null) {
      return;
    }
    var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
    // Slot 0 drives the MVP container and slot 1 the junior one; an empty slot or another player
    // hides that container.
    var mvps = rb.GetMVPs();
    if(mvpContainer != null) {
      mvpContainer.SetActive((mvps[0] != null) && (gamer.Id == mvps[0].Id));
    }
    if(juniorMvpContainer != null) {
      juniorMvpContainer.SetActive((mvps[1] != null) && (gamer.Id == mvps[1].Id));
    }
  }
}
