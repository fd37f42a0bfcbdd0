/// <summary>
/// The research scene's model; the scene reads the research trees from the master data itself.
/// </summary>
public class ResearchSceneModel
{
}
