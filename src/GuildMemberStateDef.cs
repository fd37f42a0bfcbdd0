/// <summary>
/// Names for the player's guild membership states: wait is a join request the guild has not
/// answered yet.
/// </summary>
public static class GuildMemberStateDef
{
	public const Const.GamerGuildState wait = Const.GamerGuildState.Requested;
}
