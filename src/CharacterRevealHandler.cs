/*
 * Plays a character reveal in two coroutines the caller starts itself. RevealCharacter plays a
 * sound, swaps the shown character and optionally turns on effects, then moves the camera animator
 * to "show" after a delay. RevealInfo fills the name, subtitle and rarity, then picks the banner
 * text, animation, particles and thumbnail from the get-type in the param. HideCharacter and
 * HideInfo undo the two reveals separately.
 */
using UnityEngine;
using System.Collections;
using BridaFen.Supernova.Client;

public class CharacterRevealHandler : MonoBehaviour
{
    public GameObject effects;
    /// <summary>
    /// Effects are switched on only when this is true, but HideCharacter turns them off either way.
    /// </summary>
    public bool showEffects;
    
    public GameObject infos;
    
    public Animator characterCameraAnimator;
    
    public UILabel characterName;
    public UILabel characterSubtitle;
    public CharacterRarityContainer rarityContainer;

    public UILabel mainLabel;
    public UILabel secondaryLabel;
    public Animator mainLabelAnimator;
    public Animator secondaryLabelAnimator;
    public CharacterProxy characterProxy;
    public BBItemThumbnail thumbnail;
    public GameObject ascensionParticles;

    private void Start()
    {        
    }

    /// <summary>
    /// The sound and the character swap happen at once; only the camera change waits for delay
    /// seconds, and only when this runs as a coroutine.
    /// </summary>
    public IEnumerator RevealCharacter(float delay, int charId)
    {
        Singleton<SoundManager>.Instance.PlaySoundEffect(SoundManager.SoundEffect.AddCharacter);
        characterProxy.CharacterId = charId;
        if (effects != null && showEffects)
        {
            effects.SetActive(true);
        }
        yield return new WaitForSeconds(delay);
        // A fade time of 0 jumps straight to the "show" state.
        characterCameraAnimator.CrossFade("show", 0f);
    }

    public void HideCharacter()
    {
        characterCameraAnimator.CrossFade("default", 0.0f);

        if (effects != null)
        {
            effects.SetActive(false);
        }
    }

    public IEnumerator RevealInfo(CharacterStats stats, GetCharaParam param)
    {
        infos.SetActive(true);

        characterName.text = stats.Name;
        characterSubtitle.text = stats.SecondaryTitle;

        // The second argument is true when the character has an evolution target (EvolvesInto
        // above 0).
        rarityContainer.SetRarity(stats.Rarity, stats.EvolvesInto > 0);

        // Update Labels
        string addType = param.Type.ToUpper();

        // Both sides are upper-cased, so the match ignores case ("add" matches Add). A type
        // matching none of the four branches leaves the labels, particles and thumbnail as they
        // were.
        if (addType == Const.GetCharacterType.Add.ToString().ToUpper())
        {
            ascensionParticles.SetActive(false);

            mainLabel.text = Localization.instance.Get("ui_new");
            mainLabelAnimator.CrossFade("revealCenter", 0.0f);

            secondaryLabelAnimator.gameObject.SetActive(false);
            thumbnail.gameObject.SetActive(false);

        }
        else if (addType == Const.GetCharacterType.Ascension.ToString().ToUpper())
        {
            ascensionParticles.SetActive(true);

            mainLabel.text = Localization.instance.Get("ui_max_lvl_up");
            mainLabelAnimator.CrossFade("revealCenter", 0.0f);

            secondaryLabelAnimator.gameObject.SetActive(false);
            thumbnail.gameObject.SetActive(false);

            // Ascension also records the "character_ascended" tutorial condition.
            TutorialController tutorialController = Singleton<TutorialController>.Instance;
            tutorialController.AddCondition("character_ascended");
        }
        else if (addType == Const.GetCharacterType.Gold.ToString().ToUpper())
        {
            ascensionParticles.SetActive(false);

            mainLabel.text = Localization.instance.Get("ui_got_items");
            mainLabelAnimator.CrossFade("revealMain", 0.0f);

            secondaryLabelAnimator.gameObject.SetActive(true);
            secondaryLabelAnimator.CrossFade("revealSecondary", 0.0f);

            thumbnail.gameObject.SetActive(true);
            // Gold always shows item thumbnail 1, not a value taken from the param.
            thumbnail.LoadThumbnail(Const.ProductType.Item, 1);

        }
        else if (addType == Const.GetCharacterType.Soul.ToString().ToUpper() || addType == Const.GetCharacterType.Soul_Inbox.ToString().ToUpper())
        {
            ascensionParticles.SetActive(false);

            mainLabel.text = Localization.instance.Get("ui_got_soul");
            mainLabelAnimator.CrossFade("revealMain", 0.0f);

            secondaryLabelAnimator.gameObject.SetActive(true);
            secondaryLabelAnimator.CrossFade("revealSecondary", 0.0f);

            thumbnail.gameObject.SetActive(true);
            // Soul and Soul_Inbox share this branch, and param.Value is passed as the soul's
            // product id.
            thumbnail.LoadThumbnail(Const.ProductType.Soul, param.Value);

        }

        // Yields once, so the caller resumes on the frame after the info is filled in.
        yield return 0;
    }

    public void HideInfo()
    {
        infos.SetActive(false);
    }
}
