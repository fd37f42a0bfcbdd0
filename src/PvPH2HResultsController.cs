/*
 * Coroutine for the head-to-head win sequence: it sets the streak text, waits half a second, plays
 * the reward sound and shows the streak, then waits one second before calling onComplete.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PvpH2HResultsController: MonoBehaviour {

    [SerializeField]
    private GameObject winStreak;
    [SerializeField]
    private Text streakText;

    public IEnumerator PlayWinAnimation(PvpResult result, System.Action onComplete) {
        streakText.text = result.winStreakAfter.ToString();
        yield return new WaitForSeconds(0.5f);
        BridaFen.MVP.Singleton<SoundManager>.Instance.PlaySoundEffect(SoundManager.SoundEffect.GetReward);
        winStreak.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        // onComplete is called without a null check, so callers must pass one.
        onComplete();
    }
}
