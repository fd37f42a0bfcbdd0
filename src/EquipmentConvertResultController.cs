/*
 * Drives the conversion result panel. It shows the predicted rarity, cost and success chance
 * whenever the materials change, animates a success bar while a conversion runs, and then shows
 * either the crafted equipment or a failure. The scene controller calls OnMaterialChanged after
 * each material edit, PlayConvertAnimation when an attempt starts and HandleConvertResult once the
 * server answers, while ResetUI returns the panel to its empty state. MoveBar tweens the bar
 * through one shared HOTween tweener, and Update rewrites the percentage label from the bar's
 * current value every frame, so the label follows the tween. The rare flag set in
 * OnMaterialChanged chooses which particle and glow objects appear.
 */
using Holoville.HOTween;
using UnityEngine;
using System.Collections;
using BridaFen.MVP;
using UnityEngine.UI;

public class EquipmentConvertResultController : MonoBehaviour
{
    [SerializeField]
    private EquipmentInfoComponent _equipmentInfo;

    [SerializeField]
    private Text _cost;
    
    [SerializeField]
    private Text _multiCost;

    [SerializeField]
    private RarityComponent _rarity;

    [SerializeField]
    private BBButton _convertButton;

    [SerializeField]
    private BBButton _multiConvertButton;

    [SerializeField]
    private BBButton _okButton;

    [SerializeField]
    private BBButton _stopButton;

    [SerializeField]
    private GameObject _craftParticle;

    [SerializeField]
    private GameObject _rareCraftParticle;

    [SerializeField]
    private GameObject _success;

    [SerializeField]
    private GameObject _fail;

    [SerializeField]
    private GameObject _glow;

    [SerializeField]
    private GameObject _rareGlow;

    [SerializeField]
    private GameObject _barContainer;

    [SerializeField]
    private Slider _successBar;

    [SerializeField]
    private Slider _extraSuccessBar;

    [SerializeField]
    private Text _successLabel;

    [SerializeField]
    private Text _rarityLabel;

    [SerializeField]
    private float _convertAnimationTime = 3;

    [SerializeField]
    private float _resultAnimationTime = 2.5f;

    [SerializeField]
    private float _barMovementTime = 0.5f;

    [SerializeField]
    private float _barFinishTime = 0.2f;

    /// <summary>
    /// Current bar tween, kept so MoveBar can kill an unfinished one before starting the next; two
    /// live tweens would both write the slider value.
    /// </summary>
    private Tweener barTween;

    /// <summary>
    /// Success chance from the last OnMaterialChanged; after a failed attempt the bar settles back
    /// to this value.
    /// </summary>
    private float cachedSuccessProbability = 0f;
    /// <summary>
    /// Chance after one more failed attempt, shown on the extra bar once a failure is displayed.
    /// </summary>
    private float cachedFutureProbability = 0f;

    /// <summary>
    /// True when the predicted result rarity is above 5; it picks the rare particle and glow
    /// objects instead of the normal ones.
    /// </summary>
    private bool rareCraft;

    /// <summary>
    /// Set only by a failed result, so the next OnMaterialChanged keeps the extra bar's value for
    /// that one call and then clears the flag.
    /// </summary>
    private bool showExtraBar;

    private void Start()
    {
        ResetUI();
    }

    /// <summary>
    /// Leaves the convert button visible but not interactive until OnMaterialChanged enables it,
    /// and sets the bar value directly instead of tweening it.
    /// </summary>
    public void ResetUI()
    {
        _equipmentInfo.Initialize(null);
        _equipmentInfo.gameObject.SetActive(false);
        _craftParticle.SetActive(false);
        _rareCraftParticle.SetActive(false);
        _convertButton.gameObject.SetActive(true);
        _convertButton.interactable = false;
        _multiConvertButton.interactable = false;
        _okButton.gameObject.SetActive(false);
        _cost.text = string.Empty;
        _multiCost.text = string.Empty;
        _rarity.Init(0, 0);
        _success.SetActive(false);
        _fail.SetActive(false);
        _barContainer.SetActive(true);
        _successBar.value = 0;
        _successBar.animator.enabled = false;
        _extraSuccessBar.value = 0;
        _successLabel.gameObject.SetActive(true);
        _rarityLabel.text = string.Empty;
        cachedFutureProbability = 0;
        SetMultiConvertActive(true);
    }

    /// <summary>
    /// Locks both convert buttons and enables stop. The multi button stays visible only when no
    /// further attempts follow (multiConvert false), otherwise the stop button replaces it. The bar
    /// is raised to 95% and the coroutine waits for that tween before switching the bar's animator
    /// on, then waits _convertAnimationTime.
    /// </summary>
    public IEnumerator PlayConvertAnimation(bool multiConvert)
    {
        _convertButton.interactable = false;
        _multiConvertButton.interactable = false;
        _stopButton.interactable = true;
        _successLabel.gameObject.SetActive(false);
        _craftParticle.SetActive(!rareCraft);
        _rareCraftParticle.SetActive(rareCraft);
        SetMultiConvertActive(!multiConvert);
        // When the bar already sits at 0.95 or higher, no tween is started and the animator keeps
        // its current state.
        if (_successBar.value < 0.95f)
        {
            MoveBar(0.95f, _barMovementTime);
            // Polled once per frame; barTween cannot be null here because MoveBar has just
            // assigned it.
            while (!barTween.isComplete)
            {
                yield return null;
            }
            _successBar.animator.enabled = true;
        }
        yield return new WaitForSeconds(_convertAnimationTime);
    }

    /// <summary>
    /// A null result counts as failure. On success the bar fills to 1; on failure it falls back to
    /// cachedSuccessProbability and the extra bar shows cachedFutureProbability. After
    /// _resultAnimationTime, success hides the bar and shows OK, while failure keeps the convert
    /// button and shows stop instead of multi if more attempts follow.
    /// </summary>
    public IEnumerator HandleConvertResult(EquipmentStats resultEquipment, bool multiConvert)
    {
        bool isSuccess = resultEquipment != null;
        GameObject resultAnimObj = isSuccess ? _success : _fail;
        _equipmentInfo.Initialize(resultEquipment);
        _equipmentInfo.gameObject.SetActive(isSuccess);
        // Stops the animator that PlayConvertAnimation started before the final tween.
        _successBar.animator.enabled = false;
        MoveBar(isSuccess ? 1 : cachedSuccessProbability, _barFinishTime);
        showExtraBar = !isSuccess; 
        _extraSuccessBar.value = showExtraBar ? cachedFutureProbability : 0;
        if (isSuccess)
        {
            StopConvertAnimation();
        }
        resultAnimObj.SetActive(true);
        yield return new WaitForSeconds(_resultAnimationTime);
        resultAnimObj.SetActive(false);
        _craftParticle.SetActive(false);
        _rareCraftParticle.SetActive(false);
        _barContainer.SetActive(!isSuccess);
        _successLabel.gameObject.SetActive(!isSuccess);
        _okButton.gameObject.SetActive(isSuccess);
        _convertButton.gameObject.SetActive(!isSuccess);
        // multiConvert here means at least one more attempt is queued, so only a lone or final
        // failure offers the multi button again.
        _multiConvertButton.gameObject.SetActive(!isSuccess && !multiConvert);
        _stopButton.gameObject.SetActive(isSuccess ? false : multiConvert);
    }

    /// <summary>
    /// Rebuilds the panel from the model. For example, a predicted rarity of 6 sets rareCraft, and
    /// a cost of 100 shows 100 on the single button and MaxMultiConverts × 100 on the multi button.
    /// While a batch is still running (multiConvert true), both buttons stay non-interactive.
    /// </summary>
    public void OnMaterialChanged(EquipmentConvertSceneModel convertModel, bool multiConvert)
    {
        int rarity = convertModel.GetPredictedResultRarity();
        rareCraft = rarity > 5;
        _rarity.Init(rarity, 0);
        // Rarity 0 means no material is assigned, so the label is left empty.
        _rarityLabel.text = rarity != 0 ? string.Format(BBLocalization.Get("crafting_rarity", "{0} Crafting"), Const.GetRarityString(rarity, 0)) : string.Empty;
        _convertButton.interactable = convertModel.CanStartConvert() && !multiConvert;
        _multiConvertButton.interactable = _convertButton.interactable;
        int cost = convertModel.GetConvertCost();
        _cost.text = cost <= 0 ? string.Empty : cost.ToString();
        _multiCost.text = cost <= 0 ? string.Empty : (Const.MaxMultiConverts * cost).ToString();
        bool hasMaterial = convertModel.GetMaterialCount() > 0;
        _glow.SetActive(hasMaterial && !rareCraft);
        _rareGlow.SetActive(hasMaterial && rareCraft);
        // The extra bar survives only the first call after a failed result; any later material
        // change clears it.
        if (!showExtraBar)
        {
            _extraSuccessBar.value = 0;
        }
        showExtraBar = false;
        cachedSuccessProbability = convertModel.GetSuccessProbability();
        cachedFutureProbability = convertModel.GetSuccessProbability(true);
        MoveBar(cachedSuccessProbability, _barMovementTime);
    }

    public void SetMultiConvertActive(bool active)
    {
        _multiConvertButton.gameObject.SetActive(active);
        _stopButton.gameObject.SetActive(!active);
    }

    public void StopConvertAnimation()
    {
        _stopButton.interactable = false;
    }

    /// <summary>
    /// Kills an unfinished tween and starts a new one from the bar's current value toward amount.
    /// </summary>
    private void MoveBar(float amount, float time)
    {
        if (barTween != null && !barTween.isComplete)
        {
            barTween.Kill();
        }
        barTween = HOTween.To(_successBar, time, "value", amount);
    }

    private void Update()
    {
        // The "0%" format multiplies by 100 and rounds, so a bar value of 0.95 becomes "95%".
        _successLabel.text = string.Format(BBLocalization.Get("crafting_success", "{0} Success"), _successBar.value.ToString("0%"));
    }
}
