/// <summary>
/// Carries the boosted character, the material character id, and the level boost values before and
/// after; the constructor assigns each argument unchanged.
/// </summary>
public class MaxLevelBoostParam
{
	public IGamerCharacterStats character;

	public int materialCharacterId;

	public int levelBoostBefore;

	public int levelBoostAfter;

	public MaxLevelBoostParam(IGamerCharacterStats character, int materialId, int boostBefore, int boostAfter)
	{
		this.character = character;
		materialCharacterId = materialId;
		levelBoostBefore = boostBefore;
		levelBoostAfter = boostAfter;
	}
}
