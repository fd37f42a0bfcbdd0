/*
 * Holds the restriction checker and the deck index whose tab opens first (0 unless given), and
 * selects the squad restrictions popup scene.
 */
using UnityEngine;
using BridaFen.MVP;

public class SquadRestrictionsPopupModel : PopupModel
{
    public SquadRestrictionsPopupModel(SquadRestrictionsChecker restrictions, int deckIndex = 0)
    {
        this.scene = SceneName.SquadRestrictionsPopupScene;
        Restrictions = restrictions;
		DeckIndex = deckIndex;
    }

	public SquadRestrictionsChecker Restrictions { get; private set; }
	public int DeckIndex { get; private set; }
}
