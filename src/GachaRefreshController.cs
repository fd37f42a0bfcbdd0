using BridaFen.Supernova.Client;
using UnityEngine;

/// <summary>
/// Keeps the shown draws' shared purchase limits current: every refreshInterval seconds it asks
/// /gacha again (its GachaRefreshResponse stores the new GachaSync) and the limit bars under it
/// read them again.
/// </summary>
public class GachaRefreshController : MonoBehaviour
{
	public float refreshInterval = 30f;

	private int[] gachaIds = new int[0];
	private float nextRefresh;
	private bool requesting;

	public void Setup(int[] gachaIds)
	{
		this.gachaIds = gachaIds ?? new int[0];
		nextRefresh = Time.realtimeSinceStartup + refreshInterval;
	}

	private void Update()
	{
		if (gachaIds.Length == 0 || requesting || Time.realtimeSinceStartup < nextRefresh)
		{
			return;
		}
		requesting = true;
		Singleton<BBRequest>.Instance.Get<SupernovaResponseData<GachaRefreshResponse>>("/gacha", response =>
		{
			requesting = false;
			nextRefresh = Time.realtimeSinceStartup + refreshInterval;
			foreach (GachaGlobalLimitBarController bar in GetComponentsInChildren<GachaGlobalLimitBarController>(true))
			{
				bar.Refresh();
			}
		}, false);
	}
}
