/*
 * Ties a UILabel's styling to a selectable preset. Update compares the public type with the last
 * applied value and calls UpdateLabel when they differ, in play mode and, through
 * ExecuteInEditMode, in the editor. UpdatePreset only sets the field, so the refresh happens on
 * the following Update.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
[ExecuteInEditMode]
public class BBLabelPreset : MonoBehaviour {

    public enum PresetType
    {
        MrTiger112,
        MrTiger67,
        MrTiger36,
        MrTiger20,
        HelveticaNeue30,
        HelveticaNeue26,
        HelveticaNeue23,
        Ballet56,
        Ballet36,
        Ballet30,
        MainFooterSelected,
    }

    public PresetType type;
    private PresetType _type;

	// Use this for initialization
	void Start () {
        UpdateLabel();
	}
	
	// Update is called once per frame
	void Update () {
        if (_type != type)
        {
            UpdateLabel();
            _type = type;
        }
	}

    void SetFontByPath(UILabel label, string fontPath)
    {
        label.trueTypeFont = Resources.Load(fontPath) as Font;
    }

    Color ColorFromHex(string hex)
    {
        // Reads the first six characters as hex pairs for red, green and blue with alpha 255;
        // "FF8000" gives (255,128,0,255). Fewer than six characters or non-hex digits throw.
        byte r = System.Byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
        byte g = System.Byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
        byte b = System.Byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }

    public void UpdatePreset(PresetType type)
    {
        this.type = type;
    }

    public void UpdateLabel()
    {
    }


}
