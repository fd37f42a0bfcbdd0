/*
 * Builds the player's footer bar. UpdateView reads the player team's units from the current stage
 * model and skips hidden ones. It creates one icon under the layout grid for each unit Id, and
 * footerUnits stores it so later calls reuse it.
 */
using System.Collections.Generic;
using BridaFen.Common;
using UnityEngine;
using UnityEngine.UI;

public class StageFooter : MonoBehaviour
{
	public GameObject footerUnitPrefab;

	public HorizontalLayoutGroup footerUnitGrid;


	/// <summary>
	/// Maps a unit Id to its icon object; an Id already in here gets no new icon and no Init call
	/// on later updates.
	/// </summary>
	private Dictionary<int,GameObject> footerUnits = new Dictionary<int, GameObject>();

	public void UpdateView()
	{
		var gamerCurrentStage = SuperNovaModelManager.Instance.Get<GamerCurrentStage>();
		var units = gamerCurrentStage.GetUnits(Const.Team.Player);

		// A 1-based position counted over visible units only; for example, the third non-hidden
		// unit is named "unit_3".
		int index = 1;

		foreach ( var unit in units)
		{
			if (unit.Hidden)
				continue;
			
			FooterUnitIcon footerUnitIcon = null;

			if (!footerUnits.ContainsKey(unit.Id))
			{
				var newFooterUnitIcon = Instantiate(footerUnitPrefab) as GameObject;
				footerUnitIcon = newFooterUnitIcon.GetComponent<FooterUnitIcon>();
				newFooterUnitIcon.transform.SetParent(footerUnitGrid.transform);
				// Scale is reset to one after reparenting so the icon keeps its prefab size inside
				// the grid.
				newFooterUnitIcon.transform.localScale = Vector3.one;
			
				footerUnits[unit.Id] = newFooterUnitIcon;
			}

			if (footerUnitIcon != null)
			{
				footerUnitIcon.name = string.Format("unit_{0}", index);
				footerUnitIcon.Init(unit, index);
			}

			index++;
		}
	}
		
}
