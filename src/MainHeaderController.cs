/*
 * Shows the player's gold and both energy meters, reading the gamer model on Start and then
 * roughly once a second from Update; the click handlers open the currency popup on the Sigil or
 * Gold tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainHeaderController : MonoBehaviour
{

	public Text gold;
	public EnergyComponent energy;
	public EnergyComponent battleEnergy;

	float timeElapsed = 0f;		

	public void Start ()
	{
		UpdateView ();
	}
	
	public void UpdateView ()
	{
		Gamer gamer = BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer> ();
		GamerSync gamerSync = gamer.GetGamerSync ();

		gold.text = gamer.Gold.ToString ();
	
		int recoverAt = gamer.Stats.RecoverAt;
		int battleRecoverAt = gamer.Stats.BattleRecoverAt;

		energy.UpdateView (gamer.Energy, gamerSync.MaxEnergy, recoverAt);
		battleEnergy.UpdateView (gamer.BattleEnergy, gamerSync.MaxBattleEnergy, battleRecoverAt);
	}

	public void Update ()
	{
		timeElapsed += Time.deltaTime;
		if (timeElapsed >= 1f) { //1 second
			UpdateView ();
			// Zeroing instead of subtracting one second drops any time past the second, so
			// refreshes drift slightly later.
			timeElapsed = 0f;
		}
	}

	public void OnCurrencyClick ()
	{
		CurrencyPopupManager.Show (null, null, CurrencyPopupModel.TabCategory.Sigil, 0);
	}

	public void OnGoldClick ()
	{
		CurrencyPopupManager.Show (null, null, CurrencyPopupModel.TabCategory.Gold, 0);
	}
}
