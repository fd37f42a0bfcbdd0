/*
 * Shows one suggestion cell for strengthening a squad. Init loads the image for the info's image
 * id and shows its name and help text, and a click hands that same info back through the stored
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using ThriftMasterData;
using System;

public class StrengthenSquadCell : MonoBehaviour
{
    [SerializeField]
    private Text titleText;

    [SerializeField]
    private Text descriptionText;

    [SerializeField]
    private TextureProxy textureProxy;

    private DefeatInfo defeatInfo;
    private event Action<DefeatInfo> onClick;

    public void Init(DefeatInfo defeatInfo, Action<DefeatInfo> onClick)
    {
        this.defeatInfo = defeatInfo;
        this.onClick = onClick;
        this.textureProxy.ChangeAsset(AssetPath.GetPathForStrengthenCell(defeatInfo.ImageId));
        this.titleText.text = defeatInfo.Name;
        this.descriptionText.text = defeatInfo.HelpText;
    }

    public void OnClick()
    {
        if (this.onClick != null)
        {
            this.onClick(this.defeatInfo);
        }
    }
}
