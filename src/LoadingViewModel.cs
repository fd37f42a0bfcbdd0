/// <summary>
/// What one caller of LoadingPopupManager asked to be shown while it waits.
/// </summary>
public class LoadingViewModel
{
	public enum HintType
	{
		None,
		Normal,
		Tips,
		PvE,
		PvP
	}

	public float Delay;
	public HintType Hint;
	public bool ShowBackground;
}
