using UnityEngine;
using BridaFen.Common;

namespace Core
{
	/// <summary>
	/// Shows the battle energy bar from two slot arrays. One array shows capacity and the other
	/// shows current energy.
	/// </summary>
	public class BattleEnergyBar : MonoBehaviour
	{
		public GameObject[] battleEnergyBGs;
		public GameObject[] battleEnergys;

		Gamer gamer;

		public void Start()
		{
			gamer = SuperNovaModelManager.Instance.Get<Gamer>();
			UpdateProgressBar(gamer.BattleEnergy, gamer.GetGamerSync().MaxBattleEnergy);
		}

		/// <summary>
		/// Example: with 5 slots, max 3 and current 1, background slots 0–2 show and only fill slot
		/// 0 shows. Values beyond an array's length change nothing.
		/// </summary>
		public void UpdateProgressBar(int curEnergy, int maxEnergy)
		{
			for (int i = 0; i < battleEnergyBGs.Length; i++)
			{
				battleEnergyBGs[i].SetActive(i < maxEnergy);
			}
			for (int i = 0; i < battleEnergys.Length; i++)
			{
				battleEnergys[i].SetActive(i < curEnergy);
			}
		}
	}
}
