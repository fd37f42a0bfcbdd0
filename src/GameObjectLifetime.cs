using UnityEngine;

/// <summary>
/// How long an effect object plays: it is destroyed duration seconds after it starts.
/// </summary>
public class GameObjectLifetime : MonoBehaviour
{
	public float duration = 1.0f;

	void Start()
	{
		Destroy(gameObject, duration);
	}
}
