using UnityEngine;

/// <summary>
/// A highlight that turns its object about Z while active (the boosted race icon's ring).
/// </summary>
public class Spin : MonoBehaviour
{
	public float degreesPerSecond = 90f;

	void Update()
	{
		transform.Rotate(0f, 0f, -degreesPerSecond * Time.deltaTime);
	}
}
