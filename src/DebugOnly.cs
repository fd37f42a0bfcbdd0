using UnityEngine;

/// <summary>
/// Shows its object only if AppConfig.EnableDebug is true at Start.
/// </summary>
public class DebugOnly : MonoBehaviour
{
	void Start()
	{
		gameObject.SetActive(AppConfig.EnableDebug);
	}
}
