/*
 * Shows the continue price from purchase entry 1 on this object's label. For a cost of at most 1,
 * it switches bloodSigilText to the singular localized text.
 */
using UnityEngine;
using BridaFen.Supernova.Client;
using ThriftMasterData;

[RequireComponent(typeof(UILabel))]
public class ContinueCost : MonoBehaviour 
{
	public UILabel bloodSigilText;
	
	// Use this for initialization
	void Start () 
	{
        var ascCost = ModelManager.Instance.Get<MasterData>().Purchase[1].AscCost;
		if(ascCost <= 1)
		{
			// Show Singular
			bloodSigilText.text = Localization.instance.Get("ui_blood_sigil");
		}

		// For a cost above 1 the bloodSigilText caption is left as authored.
		GetComponent<UILabel>().text = ascCost.ToString();
	}
}
