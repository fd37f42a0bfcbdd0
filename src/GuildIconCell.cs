/*
 * One tappable icon in the guild icon grid: it loads the icon's texture by id, shows a checkmark
 * when selected and reports the selection to its owner.
 */
using System;
using UnityEngine;

public class GuildIconCell: MonoBehaviour
{
    [SerializeField]
    private TextureProxy _textureProxy;
    [SerializeField]
    private GameObject _checkmark;

    private Action<GuildIconCell> _onSelect;

    public ThriftMasterData.GuildIcon GuildIcon { get; private set; }

    public void Initialize(ThriftMasterData.GuildIcon icon, Action<GuildIconCell> onSelect)
    {
        GuildIcon = icon;
        _textureProxy.ChangeAsset(AssetPath.GetGuildIconAssetPath(GuildIcon.Id));
        _onSelect = onSelect;
    }

    public void SetCheckmark(bool isChecked)
    {
        _checkmark.SetActive(isChecked);
    }

    /// <summary>
    /// Acts only when the checkmark is off: it turns the checkmark on and notifies _onSelect.
    /// Tapping an already selected icon does nothing.
    /// </summary>
    public void Select()
    {
        if (!_checkmark.activeSelf)
        {
            _checkmark.SetActive(true);
            if (_onSelect != null)
            {
                _onSelect(this);
            }
        }
    }
}
