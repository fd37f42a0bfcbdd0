/*
 * Fills a progress bar with the gamer's current energy as a fraction of maximum energy, on Start
 * and on each UpdateProgressBar call.
 */
using UnityEngine;
using BridaFen.Supernova.Client;

namespace Core
{
	public class EnergyBar : MonoBehaviour
	{
		public UIProgressBar progressBar;
		private Gamer gamer;
		
		public void Start()
		{
			UpdateProgressBar();
		}

		public void UpdateProgressBar()
		{
			gamer = BridaFen.Supernova.Client.ModelManager.Instance.Get<Gamer>();
			progressBar.value = ((float)gamer.Energy) / ((float)gamer.GetGamerSync().MaxEnergy);
		}
	}
}
