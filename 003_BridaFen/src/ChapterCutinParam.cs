/// <summary>
/// Cut-in parameters for the opening of a chapter: its title, the name shown under it, the
/// character on screen and the background.
/// </summary>
public class ChapterCutinParam
{
	public string Title { get; private set; }
	public string Name { get; private set; }
	public int CharId { get; private set; }
	public string BgPath { get; private set; }

	public ChapterCutinParam(string title, string name, int charId, string bgPath)
	{
		Title = title;
		Name = name;
		CharId = charId;
		BgPath = bgPath;
	}
}
