/*
 * Fills a fixed row of sprite slots with the icon names of all given buffs, in buff order and then
 * icon order. Slots past the last icon, or whose icon name is null, are hidden, and icons beyond
 * the number of slots are not shown.
 */
using System.Collections.Generic;
using UnityEngine;
using BattleBuff = BattleScene.BattleBuff;

/// <summary>
/// Utility class to display appropriately planted buff icons
/// to a list of buffs
/// </summary>
public class BuffIcons : MonoBehaviour
{
    public UISprite[] buffIcons;

    public void UpdateBuffs(List<BattleBuff> buffs)
    {
        List<string> iconPaths = new List<string>();
        foreach (var buff in buffs)
        {
            iconPaths.AddRange(buff.GetIconPaths());
        }
        

        for (int i = 0; i < buffIcons.Length; i++)
        {
            if (i < iconPaths.Count && iconPaths[i] != null)
            {
                string curIconPath = iconPaths[i];
                buffIcons[i].gameObject.SetActive(true);
                buffIcons[i].spriteName = curIconPath;
            }
            else
            {
                buffIcons[i].gameObject.SetActive(false);
            }
        }
    }
}
