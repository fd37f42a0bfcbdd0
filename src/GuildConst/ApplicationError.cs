namespace GuildConst
{
	/// <summary>
	/// The server's error codes for guild requests (SupernovaError.ErrorCode).
	/// </summary>
	public enum ApplicationError
	{
		ERROR_INVALID_GUILD_NAME = 4001001,
		ERROR_PROFANITY = 4001002,
		ERROR_GAMER_NOT_IN_GUILD = 4001003,
		ERROR_GUILD_ALREADY_EXISTS = 4001004,
		ERROR_GUILD_DOES_NOT_EXIST = 4001005,
		ERROR_ILLEGAL_GUILD_OPERATION = 4001006,
		ERROR_GAMER_ALREADY_IN_GUILD = 4001007,
		ERROR_GUILD_FULL = 4001008
	}
}
