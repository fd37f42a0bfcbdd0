using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One of the player's units in the stage footer, numbered by its place among the shown units.
/// </summary>
public class FooterUnitIcon : MonoBehaviour
{
	public Text indexLabel;

	public GamerCurrentStage.GamerStageUnit Unit { get; private set; }

	public void Init(GamerCurrentStage.GamerStageUnit unit, int index)
	{
		Unit = unit;
		indexLabel.text = index.ToString();
	}
}
