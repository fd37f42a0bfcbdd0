/*
 * Runs the reward popup's reveal as a small state machine: PLAYERS (player particles), CHEST (open
 * animation), LIST (table fills), then STOP. For each step, ExecuteStep sets the buttons, chest
 * visibility, scrolling and the data source's isAnimating flag, then starts that step's coroutine.
 * SkipStep or a chest click ends the running coroutine and moves one step ahead. The chest prefab
 * loads once in parallel, and clicks are ignored until it finishes. Init relies on Start having
 * already run, because Start assigns tableScroll and resets the step state.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class RaidBossRewardsAnimationController : MonoBehaviour
{
  [SerializeField] private float tableDelay = 1f;
  [SerializeField] private float bigTableDelay = 1f;
  [SerializeField] private float playerParticlesDelay = 1f;
  [SerializeField] private GameObject okButton;
  [SerializeField] private GameObject skipButton;
  [SerializeField] private GameObject chestButton;
  [SerializeField] private PrefabProxy chestProxy;
  [SerializeField] private UITableView tableView;
  [SerializeField] private RaidBossPlayerHighlight[] playerHighlights;

  private int raidBossDefId;
  private bool showPlayersParticles;
  private RaidBossRewardsDataSource dataSource;
  private ScrollRect tableScroll;

  /// <summary>
  /// START until the first PLAYERS or CHEST step, LOADING while the prefab loads, and FINISH
  /// afterwards, even when no animator was found.
  /// </summary>
  private enum ChestLoadingStep { START, LOADING, FINISH }
  public enum Step { STOP, PLAYERS, CHEST, LIST }

  private Step currentStep;
  private IEnumerator currentCoroutine;

  private ChestLoadingStep chestLoading;
  private Animator chestAnimator;

  void Start() {
    skipButton.SetActive(false);
    chestButton.SetActive(false);

    tableScroll = tableView.GetComponent<ScrollRect>();

    currentStep = Step.STOP;
    currentCoroutine = null;

    chestLoading = ChestLoadingStep.START;
  }

  public void Init(int raidBossDefId, bool showPlayersParticles, RaidBossRewardsDataSource dataSource) {
    this.raidBossDefId = raidBossDefId;
    this.showPlayersParticles = showPlayersParticles;
    this.dataSource = dataSource;

    ExecuteStep(Step.PLAYERS);
  }

  private void ExecuteStep(Step step) {
    // Re-entering the current step does nothing, so its running coroutine is not restarted.
    if (currentStep == step) {
      return;
    }

    currentStep = step;
    okButton.SetActive(step == Step.LIST || step == Step.STOP);
    skipButton.SetActive(step == Step.CHEST);
    chestButton.SetActive(step == Step.PLAYERS);

    chestProxy.gameObject.SetActive(step == Step.PLAYERS || step == Step.CHEST);
    // Scrolling is only allowed once the sequence reaches STOP.
    tableScroll.enabled = (step == Step.STOP);
    // While this is true, the data source passes row indices to cells, which then stagger their
    // reveal.
    dataSource.isAnimating = (step != Step.STOP);

    if (chestLoading == ChestLoadingStep.START && (step == Step.PLAYERS || step == Step.CHEST)) {
      chestLoading = ChestLoadingStep.LOADING;
      StartCoroutine(LoadChestCoroutine());
    }
   
    switch (step) {     
    case Step.PLAYERS:
      // Without particles nothing is assigned here, so PLAYERS waits for a chest click or skip.
      if (showPlayersParticles) {
        currentCoroutine = PlayerParticlesCoroutine();
      }
      break;
    case Step.CHEST:
      currentCoroutine = OpenChestCoroutine();
      break;
    case Step.LIST:
      currentCoroutine = ShowListCoroutine();
      break;
    case Step.STOP:
      StopCurrentCoroutine();
      break; 
    }

    // After STOP, currentCoroutine has been cleared, so nothing starts.
    if (currentCoroutine != null) {
      StartCoroutine(currentCoroutine);
    }
  }

  /// <summary>
  /// Moves one step forward: PLAYERS shows every player's particles and goes to CHEST, and CHEST
  /// goes to LIST. LIST and STOP cannot be skipped.
  /// </summary>
  public void SkipStep() {
    StopCurrentCoroutine();
 
    switch (currentStep) {
    case Step.PLAYERS:
      foreach (var h in playerHighlights) {
        h.ShowParticles();
      }
      ExecuteStep(Step.CHEST);
      break;
    case Step.CHEST:
      ExecuteStep(Step.LIST);
      break;
    }
  }

  IEnumerator LoadChestCoroutine() {
    chestProxy.ChangeAsset(AssetPath.GetRaidBossChestAssetPath(raidBossDefId));
    // Waits for the proxy's load to finish before reading Prefab.
    yield return StartCoroutine(chestProxy.WaitForLoad());

    if (chestProxy.Prefab != null) {
      chestAnimator = chestProxy.Prefab.GetComponent<Animator>();
    }

    if (chestAnimator == null) {
      Log.Error("No chest animation found for raidboss def id {0}", raidBossDefId);
    }

    chestLoading = ChestLoadingStep.FINISH;
  }

  public void OnChestClick() {
    // Chest clicks before loading finishes are dropped, so CHEST never starts before it is known
    // whether an animator exists.
    if (chestLoading != ChestLoadingStep.FINISH) {
      return;
    }
    SkipStep();
  }

  void StopCurrentCoroutine() {
    if (currentCoroutine != null) {
      StopCoroutine(currentCoroutine);
      currentCoroutine = null;
    }
  }

  IEnumerator PlayerParticlesCoroutine() {
    foreach (var h in playerHighlights) {
      h.ShowParticles();
      // Only highlighted players add a pause. For example, three highlighted players with a 1 s
      // delay take about 3 s in total.
      if (h.IsHighlighted) { 
        yield return new WaitForSeconds(playerParticlesDelay);
      }
    }
  }

  IEnumerator OpenChestCoroutine() {
    if (chestAnimator != null) {
      chestAnimator.SetTrigger("Open");
      // Waiting one frame lets the Open trigger take effect, so the state info read next gives the
      // open clip's length rather than the previous state's.
      yield return null;
      yield return new WaitForSeconds(chestAnimator.GetCurrentAnimatorStateInfo(0).length);
    }
    // With no animator, the chest step passes straight to LIST.
    ExecuteStep(Step.LIST);
  }
    
  IEnumerator ShowListCoroutine() {
    tableView.DataSource = dataSource;

    // tableDelay applies when particles were shown (the single-boss popup), and bigTableDelay
    // applies otherwise (the multiple-rewards popup).
    yield return new WaitForSeconds(showPlayersParticles ? tableDelay : bigTableDelay);

    ExecuteStep(Step.STOP);
  }
}
