using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows how much of a draw's shared purchase limit (GachaSync) is used. A draw with no limit
/// hides the bar; the callback learns whether the draw can still be bought.
/// </summary>
public class GachaGlobalLimitBarController : MonoBehaviour
{
	public Slider bar;
	public Text countLabel;
	public Text commanderLabel;

	private int gachaId;
	private Action<bool> onAvailabilityChanged;

	public void Init(int gachaId, Action<bool> onAvailabilityChanged = null)
	{
		this.gachaId = gachaId;
		this.onAvailabilityChanged = onAvailabilityChanged;
		Refresh();
	}

	/// <summary>
	/// Reads the stored limits again, as after a GachaRefreshResponse.
	/// </summary>
	public void Refresh()
	{
		GachaSync gachaSync = BridaFen.Common.SuperNovaModelManager.Instance.Get<GachaSync>();
		GachaSync.GachaRefreshItem item = null;
		if (gachaSync != null && gachaSync.GachaRefreshInfo != null)
		{
			gachaSync.GachaRefreshInfo.TryGetValue(gachaId.ToString(), out item);
		}

		bool limited = item != null && item.Max > 0;
		gameObject.SetActive(limited);
		bool available = !limited || item.Purchased < item.Max;
		if (limited)
		{
			if (bar != null)
			{
				bar.value = Mathf.Clamp01((float)item.Purchased / item.Max);
			}
			if (countLabel != null)
			{
				countLabel.text = item.Purchased + "/" + item.Max;
			}
			if (commanderLabel != null)
			{
				commanderLabel.text = item.CommanderName;
			}
		}

		if (onAvailabilityChanged != null)
		{
			onAvailabilityChanged(available);
		}
	}
}
