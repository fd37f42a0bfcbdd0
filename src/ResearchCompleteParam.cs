/// <summary>
/// Holds a research's name, icon path and description; the constructor takes the name first and the
/// description last.
/// </summary>
public class ResearchCompleteParam
{
	public string Description;
	public string ResearchName;
	public string IconPath;

	public ResearchCompleteParam (string researchName, string iconPath, string description)
	{
		Description = description;
		ResearchName = researchName;
		IconPath = iconPath;
	}
}
