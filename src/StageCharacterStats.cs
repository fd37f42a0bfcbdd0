/// <summary>
/// A commander of a unit on the stage map: the master character, with the HP, stats and level
/// the stage holds for it (the stage's own record, not the player's roster).
/// </summary>
public class StageCharacterStats : CharacterStats
{
    private readonly GamerCurrentStage.GamerStageUnitCharacter stageCharacter;

    public StageCharacterStats(GamerCurrentStage.GamerStageUnitCharacter stageCharacter, int classId)
        : base(stageCharacter.CharId, stageCharacter.Level)
    {
        this.stageCharacter = stageCharacter;
        ClassId = classId;
    }

    public int ClassId { get; private set; }

    public override int Hp { get { return stageCharacter.CurrentHp; } }

    public override int Attack { get { return stageCharacter.Attack; } }

    public override int Defense { get { return stageCharacter.Defense; } }

    public override int Wisdom { get { return stageCharacter.Wisdom; } }

    public override int Level { get { return stageCharacter.Level; } }

    public override int LevelMax { get { return stageCharacter.MaxLevel; } }
}
