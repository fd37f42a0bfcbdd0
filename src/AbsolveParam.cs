
/// <summary>
/// Data for the absolve cutin: the character and the soul released.
/// </summary>
public class AbsolveParam
{
	public int CharacterId;
	public int SoulId;

	public AbsolveParam(int characterId, int soulId)
	{
		CharacterId = characterId;
		SoulId = soulId;
	}
}
