using UnityEngine;

namespace BattleScene {
	public class AffinityIcon : MonoBehaviour
	{
		public UISprite icon;
	
		void Start()
		{
		}
	
		// Update is called once per frame
		void Update()
		{
		}
	
		/// <summary>
		/// Sets the icon.
		/// </summary>
		/// <param name='affinity'>
		/// Affinity.
		/// </param>
		public void SetAffinityIcon(Const.Affinity affinity)
		{
			// Melee is the default, so None or any unlisted affinity shows the melee icon.
			string iconPath = "icn_affinity_melee";
			if (affinity == Const.Affinity.Range)
			{
				iconPath = "icn_affinity_range";
			}
			else if (affinity == Const.Affinity.Cavalry)
			{
				iconPath = "icn_affinity_cavalry";
			}
			icon.spriteName = iconPath;
		}
	}
}
