/*
 * Shows the player's nickname, gold, energy and an energy recovery countdown in the main header,
 * reading the Gamer model from ModelManager. Update refreshes the nickname every frame and
 * everything else about once per second.
 */
using UnityEngine;
using BridaFen.Supernova.Client;
using Core;

public class MainHeader : MonoBehaviour
{
	public UILabel nickname;
	public UILabel gold;
	public UILabel energy;
	public UILabel energyRecoverTimer;
	public UILabel energyFullRecover;
	public EnergyBar pveEnergyBar;
	public BattleEnergyBar pvpEnergyBar;

	private int energyRecoverAt;
	private int battleEnergyRecoverAt;

	private float timeElapsed;

	// Use this for initialization
	public void Start ()
	{
		energyRecoverTimer.gameObject.SetActive(false);
		energyFullRecover.gameObject.SetActive(false);

		UpdateView();
	}

	public void UpdateView ()
	{
		Gamer myGamer = ModelManager.Instance.Get<Gamer>();
		GamerSync myGamerSync = myGamer.GetGamerSync();

		nickname.text = myGamer.Nickname;

		Gamer.Item itemGold;
		// Gold is read from the Items entry with key "1"; if that entry is missing, the label
		// shows 0.
		if (myGamer.Items.TryGetValue("1", out itemGold)) {
			gold.text = itemGold.Quantity.ToString();
		} else {
			gold.text = "0";
		}

		int energyRecoverAt = myGamer.Stats.RecoverAt;
		int serverTime = ServerTime.CurrentServerUnixTime;
		// Both values are Unix seconds. A recover time at or before the server time means energy
		// is full, so the timer is hidden.
		bool isFull = (energyRecoverAt <= serverTime);
		if (!isFull) {
			energyRecoverTimer.gameObject.SetActive(true);
			energyFullRecover.gameObject.SetActive(true);

			// For example, 5430 s remaining shows as 01:30 in hours:minutes; the leftover 30 s are
			// dropped.
			System.TimeSpan closeTime = System.TimeSpan.FromSeconds((energyRecoverAt - serverTime));
			energyRecoverTimer.text = string.Format("{0:D2}:{1:D2}", closeTime.Hours, closeTime.Minutes);
		} else {
			energyRecoverTimer.gameObject.SetActive(false);
			energyFullRecover.gameObject.SetActive(false);
		}

		energy.text = string.Format("{0}/{1}", myGamer.Energy, myGamerSync.MaxEnergy);
		pveEnergyBar.UpdateProgressBar();
		pvpEnergyBar.UpdateProgressBar(myGamer.BattleEnergy, myGamerSync.MaxBattleEnergy);
	}

	public void Update()
	{
		Gamer myGamer = ModelManager.Instance.Get<Gamer>();
		nickname.text = myGamer.Nickname;

		timeElapsed += Time.deltaTime;
		// timeElapsed resets to zero instead of subtracting one second, so each refresh interval
		// runs slightly longer than one second.
		if (timeElapsed >= 1.0f) {
			UpdateView ();
			timeElapsed = 0.0f;
		}
	}

	public void OnCurrencyClick()
	{
		CurrencyPopupManager.Show();
	}
}
