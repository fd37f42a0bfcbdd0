/*
 * Drives the guild form in two modes, chosen by GuildEditModel.IsCreate: creating a guild with a
 * name, or editing an existing guild's description, public/private setting and icon. The screen
 * has an info tab and an icon tab. The icon grid reads its layout and cells from this class, which
 * is the table's IUITableViewDataSource. Create and Save pass the trimmed form values to the
 * model. Success replaces the navigation stack with the guild home scene for that guild, and
 * failure shows an error popup.
 */
using System;
using System.Collections.Generic;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;

public class GuildEditSceneController: SceneController<GuildEditModel>, IUITableViewDataSource
{
    [SerializeField]
    private GameObject _infoTab;
    [SerializeField]
    private GameObject _iconTab;
    [SerializeField]
    private InputField _name;
    [SerializeField]
    private InputField _description;
    [SerializeField]
    private DropDownButton _dropdown;
    [SerializeField]
    private GameObject _createButton;
    [SerializeField]
    private GameObject _saveButton;
    [SerializeField]
    private GameObject _nameInputField;
    [SerializeField]
    private Text _displayName;
    [SerializeField]
    private GameObject _iconCellPrefab;
    [SerializeField]
    private UITableView _iconTableView;
    [SerializeField]
    private Text _header;

    /// <summary>
    /// Order matters: index 0 means public and index 1 means private, and Create and Save send
    /// locked as _lockReqIndex == 1.
    /// </summary>
    private readonly static List<string> Requirements = new List<string>() { "Public", "Private" };

    private int _lockReqIndex;
    private int _selectedIconId;
    /// <summary>
    /// Every cell this class has created, so SelectIcon can clear their checkmarks.
    /// </summary>
    private List<GuildIconCell> _iconCells = new List<GuildIconCell>();

    /// <summary>
    /// Truncates how many cell-plus-spacing widths fit the table. For example, 500 / (90 + 10)
    /// gives 5; a table narrower than one step gives 0.
    /// </summary>
    public virtual int NumberOfColumns
    {
        get
        {
            var width = ((RectTransform)_iconTableView.transform).rect.width;
            return (int)(width / (GetCellWidth() + _iconTableView.HorizontalSpacing));
        }
    }

    public virtual int NumberOfCells
    {
        // A null icon list reads as 0 cells rather than throwing.
        get { return model.GuildIcons == null ? 0 : model.GuildIcons.Count; }
    }

    public virtual float GetCellWidth()
    {
        return _iconCellPrefab.GetComponent<LayoutElement>().preferredWidth;
    }

    public virtual float GetCellHeightForRow(int row)
    {
        return _iconCellPrefab.GetComponent<LayoutElement>().preferredHeight;
    }

    public virtual string GetReusableIdForRow(int row)
    {
        return _iconCellPrefab.name;
    }

    /// <summary>
    /// Used when a cell is reused. It rebinds the icon for this index and sets the checkmark only
    /// if that icon is the selected one.
    /// </summary>
    public virtual void InitializeCell(int row, int index, Transform cell)
    {
        var icon = model.GuildIcons[index];
        var guildCell = cell.GetComponent<GuildIconCell>();
        guildCell.Initialize(icon, SelectIcon);
        guildCell.SetCheckmark(icon.Id == _selectedIconId);
    }

    /// <summary>
    /// Creates a new cell from the prefab and tracks it in _iconCells so later selections can clear
    /// its checkmark.
    /// </summary>
    public virtual Transform InstantiateCell(int row, int index)
    {
        var cell = Instantiate(_iconCellPrefab).GetComponent<GuildIconCell>();
        cell.Initialize(model.GuildIcons[index], SelectIcon);
        _iconCells.Add(cell);
        return cell.transform;
    }

    protected override void SceneController_OnModelChanged()
    {
        Initialize();
    }

    public void Create()
    {
        // A lock index of 1 (Private) sends locked as true.
        model.Create(_name.text.Trim(), _description.text.Trim(), _selectedIconId, _lockReqIndex == 1, HandleCreated, HandleError);
    }

    public void Save()
    {
        // The name is not sent when editing; the guild's Id identifies it.
        model.Edit(model.Guild.Id, _description.text.Trim(), _selectedIconId, _lockReqIndex == 1, HandleEdited, HandleError);
    }

    public void GuildInfoTabClick()
    {
        LoadUI(true);
    }

    public void IconTabClick()
    {
        LoadUI(false);
    }

    private void LoadUI(bool isInfo)
    {
        _infoTab.SetActive(isInfo);
        _iconTab.SetActive(!isInfo);
    }

    /// <summary>
    /// Expects a non-empty GuildIcons list, since it indexes [0] for the default. Edit mode then
    /// replaces that default with the guild's current icon.
    /// </summary>
    private void Initialize()
    {
        LoadUI(true);

        // Set default icon. Need this to be populated before user can select an icon.
        _selectedIconId = model.GuildIcons[0].Id;

        _iconTableView.DataSource = this;
        if (model.IsCreate)
        {
            _header.text = "Guild Creation";
            _nameInputField.SetActive(true);
            _createButton.SetActive(true);
            _saveButton.SetActive(false);
            _displayName.gameObject.SetActive(false);
            _displayName.text = string.Empty;
            _lockReqIndex = 0;
            // The dropdown starts on Public in create mode; SelectRequirement stores later picks.
            _dropdown.Init(Requirements, Requirements[_lockReqIndex], SelectRequirement);
        }
        else
        {
            _header.text = "Edit Guild";
            _nameInputField.SetActive(false);
            _createButton.SetActive(false);
            _saveButton.SetActive(true);
            _displayName.gameObject.SetActive(true);
            _displayName.text = model.Guild.DisplayName;
            _description.text = model.Guild.DisplayDescription;
            // Maps the guild's Locked flag back to the dropdown index: true is Private (1).
            _lockReqIndex = model.Guild.Locked ? 1 : 0;
            _dropdown.Init(Requirements, Requirements[_lockReqIndex], SelectRequirement);
            _selectedIconId = model.Guild.Icon;
        }
    }

    private void SelectRequirement(int index, string text)
    {
        _lockReqIndex = index;
    }

    /// <summary>
    /// Only clears the other checkmarks; the tapped cell's own checkmark was already turned on in
    /// GuildIconCell.Select.
    /// </summary>
    private void SelectIcon(GuildIconCell cell)
    {
        _selectedIconId = cell.GuildIcon.Id;
        foreach (var c in _iconCells)
        {
            if (c != cell)
            {
                c.SetCheckmark(false);
            }
        }
    }

    /// <summary>
    /// Opens the guild home scene for the new guild, with the cached GamerGuild, and replaces the
    /// whole stack so going back does not return to this form.
    /// </summary>
    private void HandleCreated(Guild guild)
    {
      var gamerGuild = BridaFen.Common.SuperNovaModelManager.Instance.Get<GamerGuild>();
      var model = new GuildHomeModel()
      {
        GuildId = guild.Id,
        GamerGuild = gamerGuild
      };
      MVPStack.Instance.Push(new Scene(SceneName.GuildHomeScene, null) { Model = model }, StackBehaviour.ReplaceAll);
    }

    private void HandleEdited(Guild guild)
    {
      var gamerGuild = BridaFen.Common.SuperNovaModelManager.Instance.Get<GamerGuild>();
      var model = new GuildHomeModel()
      {
        GuildId = guild.Id,
        GamerGuild = gamerGuild
      };
      MVPStack.Instance.Push(new Scene(SceneName.GuildHomeScene, null) { Model = model }, StackBehaviour.ReplaceAll);
    }

    /// <summary>
    /// The popup has no OK action, so the form stays open and can be submitted again.
    /// </summary>
    private void HandleError(int errorCode, string reason)
    {
        var errorDataModel = StandardPopupDataModel.Ok(
            BBLocalization.Get("error_guild_error_title"),
            Guild.ErrorCodeToString(errorCode),
            null);
        Singleton<BridaFen.MVP.MVPStack>.Instance.Push(new BridaFen.MVP.Popup(errorDataModel, errorDataModel.scene), StackBehaviour.None);
    }
}
