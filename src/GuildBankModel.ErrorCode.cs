/// <summary>
/// The server's error codes for guild bank requests (/guildbank/*), as the bank screen tells
/// them apart.
/// </summary>
public partial class GuildBankModel
{
    public static class ErrorCode
    {
        public const int GamerHasNoGuild = (int)GuildConst.ApplicationError.ERROR_GAMER_NOT_IN_GUILD;
        public const int ItemNotTradable = 4002001;
        public const int InvalidResourceIds = 4002002;
        public const int GuildBankNotEnough = 4002003;
        public const int GuildBankBuyLimit = 4002004;
    }
}
