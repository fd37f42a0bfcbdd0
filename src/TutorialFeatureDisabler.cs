/// <summary>
/// Features the tutorial holds back ("Guild", "Research", "News", "Banner", "Events", "Retreat",
/// "KeepFighting"...): each is enabled once the tutorial is complete.
/// </summary>
public static class TutorialFeatureDisabler
{
	public static bool GetFeatureEnabled(string featureName)
	{
		return TutorialController.IsTutorialComplete;
	}
}
