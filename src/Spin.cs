using UnityEngine;

/// <summary>
/// Turns its object around Z at a steady speed (degrees per second); used as the boosted-race glow on icons.
/// </summary>
public class Spin : MonoBehaviour
{
	public float speed = 90f;

	void Update()
	{
		transform.Rotate(0f, 0f, speed * Time.deltaTime);
	}
}
