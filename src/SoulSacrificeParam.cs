/// <summary>
/// Bundles the affected character, the soul, the stat and a newly-awakened flag into one object;
/// the constructor assigns each argument to its public field.
/// </summary>
public class SoulSacrificeParam
{
	public IGamerCharacterStats	character;		// エボルヴ or ソウルを行われたキャラクター
	public SoulStats			soul;			// エボルヴかソウルを開放したソウル
	public Const.Stats			stat;			// エボルヴ元のステータスかソウルで開放したステータス
	public bool					newlyAwakened;	// newly awakenedか

	public SoulSacrificeParam(IGamerCharacterStats character, SoulStats soul, Const.Stats stat, bool newlyAwakened)
	{
		this.character = character;
		this.soul = soul;
		this.stat = stat;
		this.newlyAwakened = newlyAwakened;
	}
}
