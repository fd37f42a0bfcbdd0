/*
 * Drives the shared multi-sell mode of a list screen. Turning it on swaps the header sell button
 * for a footer that shows a selected counter and a gold total, locks the filter, sort and back
 * buttons, and grows the list layout's height. Subclasses supply the gold total through
 * SelectedValue and fill _selectItems. The per-sale selection limit is read from master data in
 * Start.
 */
using BridaFen.Supernova.Client;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseMultiSellController : MonoBehaviour
{
    [SerializeField]
    protected GameObject _footer;
    [SerializeField]
    protected BBButton _sellFooterButton;
    [SerializeField]
    protected BBButton _sellHeaderButton;
    [SerializeField]
    protected Text _numSelected;
    [SerializeField]
    protected Text _selectedValue;
    [SerializeField]
    protected VerticalLayoutGroup _layout;
    [SerializeField]
    protected int _paddingWhenSelling;
    [SerializeField]
    private BBButton _filter;
    [SerializeField]
    private BBButton _sort;
    [SerializeField]
    private BBButton _backButton;
    private bool _canMultiSell;

    protected abstract int SelectedValue { get; }

    protected List<SelectItem> _selectItems;

    protected bool _enableMultiSelect;

    protected int _maxMultiDismiss;



    /// <summary>
    /// Setting this shows or hides the header sell button at once. EnableMultiSelect also reads it
    /// when leaving multi-select mode, so the header button only returns if selling is allowed.
    /// </summary>
    public bool CanMultiSell
    {
        get { return _canMultiSell; }
        set {
            _canMultiSell = value;
            _sellHeaderButton.gameObject.SetActive(_canMultiSell);
        }
    }

    public void CancelMultiSelect()
    {
        EnableMultiSelect(false);
    }

    public void ToggleMultiSelect()
    {
        EnableMultiSelect(!_enableMultiSelect);
    }

    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    void Start()
    {
        // Start runs after Awake, so the limit stays 0 until the first frame. int.Parse throws if
        // the stored text is not an integer.
        _maxMultiDismiss = int.Parse(ThriftMasterData.KeyValue.GetValue("max_multi_dismiss", null));
    }

    protected virtual void Awake()
    {
        _selectItems = new List<SelectItem>();
    }

    private void SetLayoutPadding(bool isEnabled)
    {
        RectTransform t = _layout.transform as RectTransform;
        // Enabling adds the padding to the layout height and disabling subtracts it. For example,
        // padding 40 turns a height of 600 into 640 and back. The height only returns to its start
        // when enable and disable calls pair up.
        int newPadding = (isEnabled ? _paddingWhenSelling : -_paddingWhenSelling);
        t.sizeDelta = new Vector2(t.sizeDelta.x, t.sizeDelta.y + newPadding);

    }

    protected virtual void EnableMultiSelect(bool enable)
    {
        _enableMultiSelect = enable;
        _backButton.interactable = !enable;

        // The footer sell button starts disabled whenever the mode changes; subclasses enable it
        // once something is selected.
        _sellFooterButton.interactable = false;
        _footer.SetActive(_enableMultiSelect);
        _sellHeaderButton.gameObject.SetActive(!_enableMultiSelect && CanMultiSell);
        // The counter restarts at zero over the limit, for example "0/20" for a limit of 20.
        _numSelected.text = string.Format("{0}/{1}", 0, _maxMultiDismiss);
        _selectedValue.text = string.Format("{0} Gold", SelectedValue);
        _filter.interactable = !enable;
        _sort.interactable = !enable;

        SetLayoutPadding(enable);
    }

    /// <summary>
    /// Only the two sell buttons, filter and sort are affected; the back button keeps its state.
    /// </summary>
    public virtual void ShowButtons(bool enable)
    {
        _sellHeaderButton.gameObject.SetActive(enable);
        _sellFooterButton.gameObject.SetActive(enable);
        _filter.gameObject.SetActive(enable);
        _sort.gameObject.SetActive(enable);
    }
}
