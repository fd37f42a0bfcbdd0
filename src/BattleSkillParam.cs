/// <summary>
/// Bundles the character id, skill name, team and object pool that ShowBattleSkillCutin hands to
/// the battle skill cutin in one object.
/// </summary>
public class BattleSkillParam
{
    public int CharId; 
    public string SkillName;
    public Const.Team Team;
    public ObjectPool ObjectPool;

    public BattleSkillParam(int charId, string skillName, Const.Team team, ObjectPool pool)
    {
        CharId = charId;
        SkillName = skillName;
        Team = team;
        ObjectPool = pool;
    }
}
