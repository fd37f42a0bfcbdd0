/*
 * Sets up one side of a battle skill cut-in: it optionally gives the character proxy an object
 * pool, orients the character, sets its label and starts its particles, and later empties the
 * proxy.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleCutinComponent : MonoBehaviour {
	[SerializeField]
	private CharacterProxy characterProxy;

	[SerializeField]
	private Text label;

	[SerializeField]
	private bool flipFacingRight;

	public void Init(int characterId, string labelText, ObjectPool pool = null)
	{
		CharacterStats characterStats = new CharacterStats(characterId);
		if (pool != null)
		{
			characterProxy.SetObjectPool(pool);
		}
		// Flips when the character's facing matches flipFacingRight: facing right with the flag
		// true flips, and facing left with the flag false also flips; a mismatch leaves it
		// unflipped.
		characterProxy.ShouldFlip = (characterStats.Character.FacingRight && flipFacingRight) || (!characterStats.Character.FacingRight && !flipFacingRight);
		characterProxy.CharacterId = characterId;
		label.text = labelText;
		characterProxy.EnableParticles(true, true);
	}

	public void ReleasePooledObject()
	{
		characterProxy.Empty();
	}
}
