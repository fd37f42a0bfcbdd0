/*
 * Plays a level-up effect as a coroutine: the text and flame effect stay visible for the length
 * the animation handler reports for "LevelUp", then hide along with the overlay particle. Callers
 * yield on PlayLevelUpAnimation to wait for the whole effect. ShowBackgroundParticle toggles the
 * overlay on its own, and the effect always ends with the overlay off.
 */
using UnityEngine;
using System.Collections;

public class LevelUpAnimationHandler : MonoBehaviour
{
    public GameObject levelUpText;
    public GameObject flameParticle;
    public GameObject overlayParticle;
    public GameObject statsParticle;

    public AnimationHandler animationHandler;

    public IEnumerator PlayLevelUpAnimation(CharacterStats levelUpStats, StatsInitializer statsInitializer)
    {
        yield return StartCoroutine(PlayAnimation(levelUpStats, statsInitializer));
    }

    public void ShowBackgroundParticle(bool flag)
    {
        overlayParticle.SetActive(flag);
    }

    IEnumerator PlayAnimation(CharacterStats levelUpStats, StatsInitializer statsInitializer)
    {
        levelUpText.SetActive(true);
        flameParticle.SetActive(true);
        yield return new WaitForSeconds(animationHandler.GetAnimationDuration("LevelUp"));
        levelUpText.SetActive(false);
        flameParticle.SetActive(false);
        ShowBackgroundParticle(false);
    }
}
