/*
 * Shows a character's remaining skill cooldown on a label. The label stays blank when the active
 * skill id is zero or less, and SetText writes any other text.
 */
using UnityEngine;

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
            countText.text = character.SkillCooldown.ToString();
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
