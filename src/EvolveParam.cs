
/// <summary>
/// Data for the evolve cutin: the character before and after evolving.
/// </summary>
public class EvolveParam
{
	public int OriginalCharId;
	public int EvolvedCharId;

	public EvolveParam(int origId, int evolvedId)
	{
		OriginalCharId = origId;
		EvolvedCharId = evolvedId;
	}
}
