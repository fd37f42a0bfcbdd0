/*
 * A single research cell in the tree, holding its research, the click callback from the scene
 * controller and the assigned commander id read from the player's progressing research. The
 * Selected, Completed and IsUnlocked setters each update the edge color, overlay, lock, check and
 * tap-to-assign visuals. Selected uses the completed and unlocked state, so the controller sets
 * Completed right after Initialize.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ThriftMasterData;
using BridaFen.Common;

public class TreeCell : MonoBehaviour
{
    public Color selectedColor;
    public Color unselectedColor;
    public Color completedColor;
    
    public Image edge;
    
    public BBButton button;
    public ItemThumbnail commanderFace;
    public TextureProxy textureProxy;

    public GameObject lockIcon;
    public GameObject checkIcon;
    public GameObject overlay;
    public GameObject tapToAssign;

    private bool _selected;

    private bool _isUnlocked;

    private bool _completed;

    private event Action<TreeCell> OnCellClick;

    public int CharacterAssigned
    {
        get;
        private set;
    }

    public Research Research
    {
        get;
        private set;
    }

    /// <summary>
    /// A commander is read only for unlocked research, matched by the research id as a string key.
    /// The cell shows that commander's face, or otherwise the research effect icon.
    /// </summary>
    public void Initialize(Research research, Action<TreeCell> onClick)
    {
        this.Research = research;
        this.OnCellClick = onClick;

        IsUnlocked = research.IsUnlocked;

        lockIcon.SetActive(!IsUnlocked);
        
        CharacterAssigned = 0;
        if (IsUnlocked)
        {
            var grRes = SuperNovaModelManager.Instance.Get<Gamer>().Research.ProgressingItems.TryGetValue(research.Id.ToString());
            if (grRes != null)
            {
                CharacterAssigned = grRes.AssignedCharacter;
            }
            tapToAssign.SetActive(false);
        }
        else
        {
            tapToAssign.SetActive(false);
        }
        
        // Applies the unselected visuals for the fresh state; no selection is kept across
        // Initialize calls.
        Selected = false;

        commanderFace.Clear();
        textureProxy.Clear();

        if (CharacterAssigned > 0)
        {           
            commanderFace.LoadThumbnail(Const.ProductType.Character, CharacterAssigned, Const.CharacterAssetType.Face);
        }
        else
        {
            var masterData = SuperNovaModelManager.Instance.Get<MasterData>();
            var researchEffect = masterData.ResearchEffect[research.Effect];
            var iconId = researchEffect.Icon;

            textureProxy.ChangeAsset(string.Format("Assets/AssetBundles/Research/{0}", iconId));
        }
    }                
       
    
    /// <summary>
    /// Forwards the click to the callback registered in Initialize, if any.
    /// </summary>
    public void OnClick()
    {
        if (OnCellClick != null)
        {
            OnCellClick(this);
        }
    }

    /// <summary>
    /// When selected, an unlocked, incomplete cell with no commander shows the overlay and the
    /// tap-to-assign prompt. When deselected, a completed cell hides both and uses the completed
    /// color. Otherwise the overlay stays only for locked cells with no commander.
    /// </summary>
    public bool Selected
    {
        get
        {
            return _selected;
        }
        set
        {
            _selected = value;
            if (_selected)
            {
                edge.color = selectedColor;
                if (!_completed && Research.IsUnlocked)
                {
                    var charAssigned = CharacterAssigned;
                    if (charAssigned == 0)
                    {
                        overlay.SetActive(true);
                        tapToAssign.SetActive(true);
                    }
                }
            }
            else
            {
                if (_completed)
                {
                    overlay.SetActive(false);
                    tapToAssign.SetActive(false);
                    edge.color = completedColor;
                }
                else
                {
                    edge.color = unselectedColor;
                    var charAssigned = CharacterAssigned;
                    if (charAssigned == 0 && !_isUnlocked)
                    {
                        overlay.SetActive(true);
                    }
                    else
                    {
                        overlay.SetActive(false);
                    }

                    tapToAssign.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Setting true also forces the completed edge color. Setting false leaves the edge color to
    /// the next Selected update.
    /// </summary>
    public bool Completed
    {
        get
        {
            return _completed;
        }
        set
        {
            _completed = value;
            checkIcon.SetActive(value);
            if (value)
            {
                edge.color = completedColor;
            }
        }
    }

    /// <summary>
    /// A locked cell shows both the lock icon and the overlay.
    /// </summary>
    public bool IsUnlocked
    {
        get
        {
            return _isUnlocked;
        }
        set
        {
            _isUnlocked = value;
            lockIcon.SetActive(!value);
            overlay.SetActive(!value);
        }
    }
}
