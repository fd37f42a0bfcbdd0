/// <summary>
/// The league badge with its rank stars; the newer name of PvPRankIconProxy.
/// </summary>
public class PvpRankProxy : PvPRankIconProxy
{
}
