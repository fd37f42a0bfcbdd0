/*
 * Wraps a UI Toggle as a selectable item. Initialize sets visibility, state and interactability
 * before it installs the callback. After that, toggle changes pass the current isOn to the
 * callback and play a sound while selection is enabled. The background follows interactability and
 * the checkmark follows selection.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using BridaFen.MVP;

public class SelectItem: MonoBehaviour
{
    [SerializeField]
    GameObject[]    _selectionObjects;
    [SerializeField]
    Toggle          _toggle;
    [SerializeField]
    GameObject      _background;
    [SerializeField]
    GameObject      _checkmark;

    Action<bool>    _onSelected;
    bool            _canPlaySound;

    /// <summary>
    /// Starts with the selection objects hidden and sound off until Initialize or EnableSelection
    /// turns them on.
    /// </summary>
    private void Awake()
    {
        EnableSelection(false);
    }

    /// <summary>
    /// The listener is added and removed in pairs, so a disabled item does not react and listeners
    /// do not pile up across enable cycles.
    /// </summary>
    private void OnEnable()
    {
        _toggle.onValueChanged.AddListener(Toggle);
    }

    private void OnDisable()
    {
        _toggle.onValueChanged.RemoveListener(Toggle);
    }
   
    private void Toggle(bool isOn)
    {
        if (_onSelected != null)
        {
            _onSelected(IsSelected);
            if (_canPlaySound == true)
            {
                SoundManager.SoundEffect effect = IsSelected == true ? SoundManager.SoundEffect.SE_CHAR_ALERT_002 : SoundManager.SoundEffect.SE_CHAR_ALERT_001;
                Singleton<SoundManager>.Instance.PlaySoundEffect(effect, 0f);
            }
        }
    }

    public void Initialize(bool isEnabled, 
                           bool isSelected, 
                           bool interactable,
                           Action<bool> onSelected)
    {
        // Clearing the callback first means setting IsSelected below, which can raise
        // onValueChanged, does not call the previous owner's callback.
        _onSelected = null;
        EnableSelection(isEnabled);
        IsSelected = isSelected;
        Interactable = interactable;
        _onSelected = onSelected;
    }

    public bool IsSelected 
    {
        get
        {
            return _toggle.isOn;
        }
        set
        {
            _checkmark.SetActive(value);
            _toggle.isOn = value;
        }
    }

    public bool Interactable 
    {
        get
        {
            return _toggle.interactable;       
        }
        set
        {
            _toggle.interactable = value;
            _background.SetActive(Interactable);
            _checkmark.SetActive(IsSelected);
        }
    }
    
    public void EnableSelection(bool enable)
    {
        _canPlaySound = enable;
        _background.SetActive(Interactable);
        foreach (var obj in _selectionObjects)
        {
            obj.SetActive(enable);
        }
    }
}
