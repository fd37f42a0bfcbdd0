/*
 * Plays the cut-in for one soul sacrificed into one stat of a character. The coroutine points the
 * proxy at the character, shows the soul as sacrificed for the target stat and starts the stat
 * increase display. It waits characterAppearDelay before the particles, then uiAppearDelay more
 * before the info panel.
 */
using System.Collections;
using UnityEngine;

public class SoulSacrificeCutinHandler : CutinHandler<SoulSacrificeParam>
{
    [SerializeField]
    private float characterAppearDelay;

    [SerializeField]
    private float uiAppearDelay;

    [SerializeField]
    private CharacterProxy characterProxy;

    [SerializeField]
    private SacrificeSoulComponent sacrificedSoul;

    [SerializeField]
    private StatIncreaseComponent statIncrease; 

    [SerializeField]
    private GameObject info;

    [SerializeField]
    private UnityEngine.UI.Text infoText;

    protected override void OnParamSet()
    {
        StartCoroutine(PlayAnimation(cutinParam.character, cutinParam.soul, cutinParam.stat));
    }

    private IEnumerator PlayAnimation(IGamerCharacterStats character, SoulStats soul, Const.Stats targetStat)
    {
        characterProxy.CharacterId = character.Id;

        var awakeningRequirements = character.Awakening;
        sacrificedSoul.Init(awakeningRequirements, soul.ID, Const.SacrificeSoulState.Sacrificed, targetStat, true);
        statIncrease.Init(character, targetStat);
        infoText.text = BBLocalization.Get("ui_soul_fusion_successful");

        // The delays add up: 0.5 and 1.0 seconds show the info panel 1.5 seconds after the
        // parameter is set.
        yield return new WaitForSeconds(characterAppearDelay);
        characterProxy.EnableParticles(true, true);

        yield return new WaitForSeconds(uiAppearDelay);
        info.SetActive(true);
    }
}
