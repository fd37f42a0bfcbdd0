/*
 * Per-icon data: face texture proxy, name label, and the stage unit shown.
 */
using UnityEngine;

public class MoveFooterUnitIcon : MonoBehaviour {

    public TextureReplaceProxy TextureReplaceProxy;
    public UILabel NameLabel;

    [HideInInspector]
    public GamerCurrentStage.GamerStageUnit Unit;
}
