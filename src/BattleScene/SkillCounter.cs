/*
 * Writes a character's remaining skill cooldown to a label, or blanks the label when the character
 * has no active skill id above 0. SetText writes any string directly.
 */
using UnityEngine;

namespace BattleScene
{
    public class SkillCounter : MonoBehaviour {
        public UILabel countText;
    
        // Use this for initialization
        void Start () {
        
        }
    
        // Update is called once per frame
        void Update () {
        
        }

        public void SetSkillCooldown(BattleCharacter character)
        {
            if (character.Character.ActiveSkillId > 0)
            {
                countText.text = "" + character.SkillCooldown;
            }
            else
            {
                countText.text = string.Empty;
            }
        }

        public void SetText(string text)
        {
            countText.text = text;
        }
    }
}
