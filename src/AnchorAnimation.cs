/*
 * Copies four public integers onto the absolute offsets of this object's UIWidget top, bottom,
 * left and right anchors every frame, in the editor as well, so editing or animating the fields
 * moves the anchors. Awake seeds the fields from the current offsets, so starting changes nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof(UIWidget))]
public class AnchorAnimation : MonoBehaviour
{
    private UIWidget widget;
    public int anchorTop;
    public int anchorBottom;
    public int anchorLeft;
    public int anchorRight;

    private void Awake()
    {
        widget = gameObject.GetComponent <UIWidget> ();
        anchorTop = widget.topAnchor.absolute;
        anchorBottom = widget.bottomAnchor.absolute;
        anchorLeft = widget.leftAnchor.absolute;
        anchorRight = widget.rightAnchor.absolute;
    }

    void Update()
    {
        if (widget != null)
        {
            widget.topAnchor.absolute = anchorTop;
            widget.bottomAnchor.absolute = anchorBottom;
            widget.leftAnchor.absolute = anchorLeft;
            widget.rightAnchor.absolute = anchorRight;
        }
    }
}
