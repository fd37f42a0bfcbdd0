/*
 * Read-only data for the bracket scene: the zone to draw, which may be null, and the subtitle
 * text.
 */
using BridaFen.TournamentModule.Model;

public class TournamentBracketSceneModel
{
    public TournamentBracketZone Zone { get; private set; }
    public string SubTitle { get; private set; }

    public TournamentBracketSceneModel(TournamentBracketZone zone, string subTitle)
    {
        this.Zone = zone;
        this.SubTitle = subTitle;
    }
}
