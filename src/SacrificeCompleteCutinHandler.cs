/*
 * Plays the cut-in for a character whose four stat souls are all shown as sacrificed. A coroutine
 * points the character proxy at the character and fills the soul thumbnails. It then writes the
 * stats without equipment and the cooldown before and after. After a set delay, it turns on the
 * particles and the info panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SacrificeCompleteCutinHandler : CutinHandler<CharacterStats>
{
    /// <summary>
    /// Seconds between filling in the texts and showing the particles and info panel.
    /// </summary>
    [SerializeField]
    private float uiAppearDelay;

    [SerializeField]
    private CharacterProxy characterProxy;

    [SerializeField]
    private SacrificeSoulComponent animatingSoulThumbnail1;

    [SerializeField]
    private SacrificeSoulComponent animatingSoulThumbnail2;

    [SerializeField]
    private SacrificeSoulComponent animatingSoulThumbnail3;

    [SerializeField]
    private SacrificeSoulComponent animatingSoulThumbnail4;

    [SerializeField]
    private SacrificeSoulComponent hpThumbnail;

    [SerializeField]
    private SacrificeSoulComponent atkThumbnail;

    [SerializeField]
    private SacrificeSoulComponent defThumbnail;

    [SerializeField]
    private SacrificeSoulComponent wisThumbnail;

    [SerializeField]
    private Text hpValue;

    [SerializeField]
    private Text atkValue;

    [SerializeField]
    private Text defValue;

    [SerializeField]
    private Text wisValue;

    [SerializeField]
    private Text cooldownBefore;

    [SerializeField]
    private Text cooldownAfter;

    [SerializeField]
    private GameObject info;

    [SerializeField]
    private Text infoText;

    protected override void OnParamSet()
    {
        // The coroutine belongs to this component; if the object is disabled or destroyed before
        // the delay ends, the reveal never happens.
        StartCoroutine(PlayAnimation(cutinParam));
    }

    private IEnumerator PlayAnimation(CharacterStats character)
    {
        characterProxy.CharacterId = character.Id;
        var requirement = character.Awakening;

        var hpSoul = character.HpUnlockSoul;
        var atkSoul = character.AttackUnlockSoul;
        var defSoul = character.DefenseUnlockSoul;
        var wisSoul = character.WisdomUnlockSoul;

        // The animating and the static thumbnails get the same arguments, one pair per stat in Hp,
        // Attack, Defense, Wisdom order.
        animatingSoulThumbnail1.Init(requirement, hpSoul, Const.SacrificeSoulState.Sacrificed, Const.Stats.Hp, true);
        animatingSoulThumbnail2.Init(requirement, atkSoul, Const.SacrificeSoulState.Sacrificed, Const.Stats.Attack, true);
        animatingSoulThumbnail3.Init(requirement, defSoul, Const.SacrificeSoulState.Sacrificed, Const.Stats.Defense, true);
        animatingSoulThumbnail4.Init(requirement, wisSoul, Const.SacrificeSoulState.Sacrificed, Const.Stats.Wisdom, true);

        hpThumbnail.Init(requirement, hpSoul, Const.SacrificeSoulState.Sacrificed, Const.Stats.Hp, true);
        atkThumbnail.Init(requirement, atkSoul, Const.SacrificeSoulState.Sacrificed, Const.Stats.Attack, true);
        defThumbnail.Init(requirement, defSoul, Const.SacrificeSoulState.Sacrificed, Const.Stats.Defense, true);
        wisThumbnail.Init(requirement, wisSoul, Const.SacrificeSoulState.Sacrificed, Const.Stats.Wisdom, true);

        // Equipment is left out, so the shown values are the character's own.
        var stats = character.GetAllStatsWithoutEquipments();

        hpValue.text = stats.Hp.ToString();
        atkValue.text = stats.Attack.ToString();
        defValue.text = stats.Defense.ToString();
        wisValue.text = stats.Wisdom.ToString();
        // Before is the base character's skill speed; after is the stats' current cooldown.
        cooldownBefore.text = character.Character.SkillSpeed.ToString();
        cooldownAfter.text = character.Cooldown.ToString();
        infoText.text = BBLocalization.Get("ui_soul_fusion_hero_arises");

        yield return new WaitForSeconds(uiAppearDelay);
        characterProxy.EnableParticles(true, true);
        info.SetActive(true);
    }
}
