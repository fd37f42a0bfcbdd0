/// <summary>
/// The news list scene's model; the scene reads the news from the master data itself.
/// </summary>
public class NewsListSceneModel
{
}
