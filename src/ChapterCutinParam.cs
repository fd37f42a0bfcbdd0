
/// <summary>
/// Data for the chapter cutin: its title, the chapter name, the character shown and the background.
/// </summary>
public class ChapterCutinParam
{
	public string	title;
	public string	name;
	public int		charId;
	public string	bgPath;

	public ChapterCutinParam(string title, string name, int charId, string bgPath)
	{
		this.title = title;
		this.name = name;
		this.charId = charId;
		this.bgPath = bgPath;
	}
}
