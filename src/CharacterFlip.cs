using UnityEngine;

/// <summary>
/// Sits on a character prefab whose art must be mirrored its own way; Flip mirrors it on X.
/// </summary>
public class CharacterFlip : MonoBehaviour
{
	public void Flip()
	{
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
	}
}
