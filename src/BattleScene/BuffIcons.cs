/*
 * Shows a unit's buff icons. Icon paths from all buffs are joined in order, and each slot shows
 * its matching path or is hidden when that path is null or absent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BattleScene
{
	public class BuffIcons : MonoBehaviour {
		public UISprite[] buffIcons;

		public void UpdateBuffs(List<BattleBuff> buffs)
		{
			List<string> texts = new List<string>();
			foreach (var buff in buffs)
			{
				texts.AddRange(buff.GetIconPaths());
			}

			for (int i=0; i<buffIcons.Length; i++)
			{
				if (i < texts.Count && texts[i]!=null)
				{
					string icon = texts[i];
					buffIcons[i].gameObject.SetActive(true);
					buffIcons[i].spriteName = icon;					
				}
				else
				{									
					buffIcons[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
