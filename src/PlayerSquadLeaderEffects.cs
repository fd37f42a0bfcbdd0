/*
 * Switches a squad member's leader decoration. A leader gets the skill object, the skill's name
 * when one is given, and the leader background colour. A non-leader only loses the skill object,
 * so the background colour and name text are left as they were.
 */
using UnityEngine;
using BridaFen.Supernova.Client;

public class PlayerSquadLeaderEffects : MonoBehaviour
{
    public GameObject leaderSkillObject;
    public UILabel leaderSkillName;
    public Color leaderColor;
    public UISprite leaderBackground;

    public void SetIsLeader (bool isLeader, ThriftMasterData.LeaderSkill leaderSkill)
    {
        if (isLeader)
        {
            leaderSkillObject.SetActive (true);
            if (leaderSkill != null)
            {
                leaderSkillName.text = leaderSkill.Name;
            }
            leaderBackground.color = leaderColor;

        } else
        {
            leaderSkillObject.SetActive (false);
        }
    }
}
