/// <summary>
/// The news scene's model: the folder of the news prefab (News.PrefabFilepath) that the scene shows.
/// </summary>
public class NewsContentModel
{
	public string PrefabPath { get; private set; }

	public NewsContentModel(string prefabPath)
	{
		PrefabPath = prefabPath;
	}
}
