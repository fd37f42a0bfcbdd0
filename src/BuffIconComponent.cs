/*
 * Draws a row of buff and debuff icons for one battle character. Start requests the shared sprite
 * library from BuffIconProxy, and UpdateBuffs stores the character's cached buff effects; both
 * paths then call UpdateIcons. UpdateIcons does nothing until the library arrives, so buffs set
 * early are drawn when the load callback fires. Icons are pooled as Image children of the layout:
 * reused by index, instantiated when there are too few, and destroyed when there are too many.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class BuffIconComponent : MonoBehaviour
{
    [SerializeField] private LayoutGroup layout;
    [SerializeField] private GameObject iconPrefab;
    
    private SpriteLibrary iconLibrary;
    /// <summary>
    /// Dictionary iteration order decides the order of the icons in the layout.
    /// </summary>
    private Dictionary<int, BuffEffectWrapper> buffEffects = new Dictionary<int, BuffEffectWrapper>();

    /// <summary>
    /// The values 0, 1 and 2 correspond to the integer IconColorType carried by each
    /// BuffEffectWrapper.
    /// </summary>
    private enum IconColorType
    {
        Dynamic,
        Debuff,
        Buff
    };

    void Start()
    {
        BuffIconProxy.Instance.LoadIconLibrary((SpriteLibrary library) =>
        {
            this.iconLibrary = library;
            UpdateIcons();
        });
    }

    public void UpdateBuffs(BattleCharacter battleCharacter)
    {
        buffEffects = battleCharacter.GetCachedBuffEffects();
        UpdateIcons();
    }

    private void UpdateIcons()
    {
        if (iconLibrary == null) return;


        var icons = layout.transform.GetComponentsInChildren<Image>();

        int i = 0;
        foreach (KeyValuePair<int, BuffEffectWrapper> kv in buffEffects)
        {
            Image iconImage = null;
            if (i < icons.Length && icons[i] != null)
            {
                iconImage = icons[i];
            }
            else
            {
                GameObject go = GameObject.Instantiate(iconPrefab) as GameObject;

                go.transform.SetParent(layout.transform);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                go.SetActive(true);

                iconImage = go.GetComponent<Image>();
            }

            if (iconImage != null)
            {
                iconImage.sprite = iconLibrary.GetSprite(kv.Value.IconName);

                // Stat buffs (atk, def, wis, hp) are coloured by their BuffedValue. Every other
                // effect is coloured by its Magnitude.
                float value = IsStatsBuff(kv.Value.Key) ? kv.Value.BuffedValue : kv.Value.Magnitude;
                iconImage.color = GetBuffIconColor(kv.Value.IconColorType, value);
            }

            i++;
        }

        // Example: five existing icons and three effects destroy the last two. DestroyImmediate
        // removes them at once, so the next call's GetComponentsInChildren no longer finds them.
        for (int j = i; j < icons.Length; j++)
        {
            DestroyImmediate(icons[j].gameObject);
            icons[j] = null;
        }
    }

    private bool IsStatsBuff(string effectKey)
    {
        switch(effectKey)
        {
            case "atk" :
            case "def" :
            case "wis" :
            case "hp" :
                return true;

            default :
                return false;
        }
    }

    /// <summary>
    /// Dynamic picks the colour by the sign of value: 0.2 gives the buff colour, -0.2 the debuff
    /// colour and 0 the normal colour. An int outside 0..2 keeps the normal colour.
    /// </summary>
    private Color GetBuffIconColor(int iconColorType, float value)
    {
        IconColorType iconColor = (IconColorType)iconColorType;
        Color returnColor = Const.StatsNormalColor;

        switch(iconColor)
        {
            case IconColorType.Debuff:
                returnColor = Const.StatsDebuffColor;
            break;
            
            case IconColorType.Buff:
                returnColor = Const.StatsBuffColor;
            break;

            case IconColorType.Dynamic:
                if (value > 0)
                {
                    returnColor = Const.StatsBuffColor;
                }
                else if (value < 0)
                {
                    returnColor = Const.StatsDebuffColor;
                }
                else
                {
                    returnColor = Const.StatsNormalColor;
                }
            break;
        }

        return returnColor;
    }
}
